using EditorModule.MessageSystem.Properties;

namespace EditorModule.MessageSystem;

public class UnhandledCommandException : Exception
{
    /// <summary>
    /// The message formats both the command and the object that could not handle it.
    /// </summary>
    public UnhandledCommandException(Command command, object source)
        : base(string.Format(Resources.CommandNotSupported, command, source))
    {
    }
    
    /// <summary>
    /// This overload passes only the command to the format string, so the source placeholder gets
    /// no argument.
    /// </summary>
    public UnhandledCommandException(Command command, Exception innerException)
        : base(string.Format(Resources.CommandNotSupported, command), innerException)
    {
    }
}
