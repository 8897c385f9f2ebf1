using System.Threading.Channels;

namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет канал передачи обратного сообщения
/// </summary>
internal abstract class BaseMessageChannel
{
    /// <summary>
    /// True when the channel can carry only one message; the dispatcher then closes its handler
    /// after delivery.
    /// </summary>
    internal abstract bool IsAutoCompleted();
}

/// <summary>
/// Представляет канал передачи обратного сообщения
/// </summary>
internal sealed class MessageChannel<TMessage> : BaseMessageChannel, IMessageChannel<TMessage>, IErrorMessageChannel
    where TMessage : CommandResult
{
    /// <summary>
    /// Канал репоста сообщения
    /// </summary>
    private readonly ChannelWriter<ReturnAddress.ReturnMessage> _writer;

    /// <summary>
    /// Инициализировать новый экземпляр <see cref="MessageChannel{TMessage}"/>
    /// </summary>
    /// <param name="writer">Канал репоста сообщения</param>
    internal MessageChannel(ChannelWriter<ReturnAddress.ReturnMessage> writer)
    {
        _writer = writer;
    }
    
    /// <summary>
    /// Отправить сообщение по каналу обратного адреса
    /// </summary>
    /// <param name="message">Отправляемое сообщение</param>
    public ValueTask Send(TMessage message)
    {
        // The message is tagged with this channel so the ReturnAddress dispatcher can find its
        // registered handler.
        return _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, message));
    }
    
    /// <summary>
    /// An ongoing channel stays open for any number of messages until the ReturnAddress is
    /// completed.
    /// </summary>
    internal override bool IsAutoCompleted() => false;

    /// <summary>
    /// Отправить сообщение по каналу обратного адреса об ошибки
    /// </summary>
    /// <param name="error">Ошибка, определнная сообщением <see cref="ErrorResult"/></param>
    public ValueTask Send(ErrorResult error)
    {
        return _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, error));
    }
}

/// <summary>
/// Представляет автоматически закрывающийся для отправки сообщений канал
/// </summary>
/// <typeparam name="TMessage">Тип возвращаемого сообщения</typeparam>
internal sealed class AutoClosedMessageChannel<TMessage> : BaseMessageChannel, IMessageChannel<TMessage>, IErrorMessageChannel where TMessage : CommandResult
{
    /// <summary>
    /// Канал репоста сообщения
    /// </summary>
    private readonly ChannelWriter<ReturnAddress.ReturnMessage> _writer;

    /// <summary>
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
        // Exchange is atomic, so only one of several concurrent senders sees 0, and any later send
        // throws.
        if(Interlocked.Exchange(ref _isOnlyOne, 1) == 0) // Гарантирует только одну отправку
        {
            return _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, message));    
        }
        throw new MessageQueueClosedException(string.Format(Properties.Resources.MessageQueueWasClosed, message));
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
        if(Interlocked.Exchange(ref _isOnlyOne, 1) == 0) // Гарантирует только одну отправку
        {
            return _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, error));    
        }
        throw new MessageQueueClosedException(string.Format(Properties.Resources.MessageQueueWasClosed, error));
    }
}
