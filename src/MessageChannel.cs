/*
 * Reusable reply channel. Each Send, whether a result or an error, is tagged with this channel
 * instance and written to the shared ReturnAddress queue, which uses that instance to find the
 * registered callbacks.
 */
using System.Threading.Channels;

namespace EditorModule.MessageSystem;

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
        => _writer = writer;

    /// <summary>
    /// Отправить сообщение по каналу обратного адреса
    /// </summary>
    /// <param name="message">Отправляемое сообщение</param>
    public ValueTask Send(TMessage message) 
        // The message is tagged with this channel so the ReturnAddress dispatcher can find its
        // registered handler.
        => _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, message));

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
        => _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, error));
}
