/*
 * Exception for an ErrorResult type that no handler accepted; its message is the resource format
 * filled with the result's full type name.
 */
using EditorModule.MessageSystem.Properties;

namespace EditorModule.MessageSystem;

public class UnhandledErrorResultException : Exception
{
    /// <summary>
    /// A null result throws NullReferenceException while the message is being built.
    /// </summary>
    public UnhandledErrorResultException(ErrorResult result)
        : base(string.Format(Resources.ErrorResultNotSupported, result.GetType().FullName))
    {
    }
    
    public UnhandledErrorResultException(ErrorResult result, Exception innerException)
        : base(string.Format(Resources.ErrorResultNotSupported, result.GetType().FullName), innerException)
    {
    }
}
