/*
 * One-shot reply channel. The first Send, of either a result or an error, is written to the shared
 * ReturnAddress queue, and every later Send throws MessageQueueClosedException instead.
 */
using System.Threading;
using System.Threading.Channels;

namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет автоматически закрывающийся для отправки сообщений канал
/// </summary>
/// <typeparam name="TMessage">Тип возвращаемого сообщения</typeparam>
internal sealed class AutoClosedMessageChannel<TMessage> : BaseMessageChannel, IMessageChannel<TMessage>, IErrorMessageChannel
    where TMessage : CommandResult
{
    /// <summary>
    /// Канал репоста сообщения
    /// </summary>
    private readonly ChannelWriter<ReturnAddress.ReturnMessage> _writer;
    /// <summary>
    /// 0 until the first Send, then 1 for good.
    /// Set to 1 by the first send; it is never reset, so each channel sends once.
    /// </summary>
    private int _isOnlyOne;

    /// <summary>
    /// Инициализировать новый экземпляр <see cref="AutoClosedMessageChannel{TMessage}"/>
    /// </summary>
    /// <param name="writer">Канал репоста сообщения</param>
    internal AutoClosedMessageChannel(ChannelWriter<ReturnAddress.ReturnMessage> writer)
    {
        _writer = writer;
    }

    internal override bool IsAutoCompleted() => true;

    /// <summary>
    /// Отправить сообщение по каналу обратного адреса
    /// </summary>
    /// <param name="message">Отправляемое сообщение</param>
    /// <exception cref="MessageQueueClosedException">Исключение, что сообщение уже отправлено</exception>
    public ValueTask Send(TMessage message)
    {
        // Exchange sets the flag and returns the old value atomically, so when two threads race,
        // only one sees 0 and writes.
        return Interlocked.Exchange(ref _isOnlyOne, 1) == 0 // Гарантирует только одну отправку
            ? _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, message))
            : throw new MessageQueueClosedException(string.Format(Properties.Resources.MessageQueueWasClosed, message));
    }

    /// <summary>
    /// Отправить сообщение по каналу об ошибки
    /// </summary>
    /// <param name="error">Ошибка, определнная сообщением <see cref="ErrorResult"/></param>
    /// <exception cref="MessageQueueClosedException">Исключение, что сообщение уже отправлено</exception>
    public ValueTask Send(ErrorResult error)
    {
        // The error path shares the same flag, so a result and an error together still count as
        // one message.
        return Interlocked.Exchange(ref _isOnlyOne, 1) == 0
            ? _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, error))
            : throw new MessageQueueClosedException(string.Format(Properties.Resources.MessageQueueWasClosed, error));
    }
}
