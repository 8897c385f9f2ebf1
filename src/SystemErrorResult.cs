/*
 * Error result that carries the exception behind a failure.
 */
namespace EditorModule.MessageSystem;

public sealed class SystemErrorResult : ErrorResult
{
    public Exception Exception {get;}
    public SystemErrorResult(Exception exception)
    {
        Exception = exception;
    }
}
