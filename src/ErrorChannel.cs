/*
 * Wraps an error-reporting delegate as IErrorChannel. Send passes the exception straight to the
 * delegate and returns its task, so awaiting Send awaits the delegate.
 */
namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет канал ошибки <see cref="IErrorChannel"/>.
/// </summary>
public class ErrorChannel : IErrorChannel
{
    /// <summary>
    /// Every error sent through this channel is passed on to this delegate unchanged.
    /// </summary>
    private readonly Func<Exception, Task> _errorChannel;

    /// <summary>
    /// Инициализировать канал ошибки <see cref="ErrorChannel"/>.
    /// </summary>
    /// <param name="errorChannel">Делегат обработки канала ошибки.</param>
    public ErrorChannel(Func<Exception, Task> errorChannel)
    {
        _errorChannel = errorChannel;
    }

    /// <summary>
    /// Отправка ошибки
    /// Отправить результат <see cref="ErrorResult"/>.
    /// </summary>
    /// <param name="exception">Параметры ошибки.</param>
    /// <returns>Асинхронна задача.</returns>
    public Task Send(Exception exception)
    {
        // The caller awaits the delegate's own task, so its failures reach the caller.
        return _errorChannel(exception);
    }
}
