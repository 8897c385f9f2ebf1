/*
 * Wraps an error-reporting delegate as IErrorChannel. Send passes the exception straight to the
 * delegate and returns its task, so awaiting Send awaits the delegate.
 */
namespace EditorModule.MessageSystem;

public class ErrorChannel : IErrorChannel
{
    private readonly Func<Exception, Task> _errorChannel;

    public ErrorChannel(Func<Exception, Task> errorChannel)
    {
        _errorChannel = errorChannel;
    }

    /// <summary>
    /// Отправка ошибки
    /// </summary>
    public Task Send(Exception exception)
    {
        return _errorChannel(exception);
    }
}
