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
    /// This overload has no source, so the source placeholder is left empty.
    /// </summary>
    public UnhandledCommandException(Command command, Exception innerException)
        : base(string.Format(Resources.CommandNotSupported, command, null), innerException)
    {
    }
}
