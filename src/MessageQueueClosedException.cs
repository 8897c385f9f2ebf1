/*
 * Raised when a reply goes to a closed queue; ReturnAddress and AutoClosedMessageChannel format
 * its message from the MessageQueueWasClosed resource.
 */
using EditorModule.MessageSystem.Properties;

namespace EditorModule.MessageSystem;

/// <summary>
/// Исключение что, попытались отправить в канал уже закрытую очередь сообщений
/// </summary>
public class MessageQueueClosedException : Exception
{
    /// <summary>
    /// Without arguments, the message template is used as it stands, with no value filled in.
    /// </summary>
    public MessageQueueClosedException() : base(Resources.MessageQueueWasClosed)
    {
    }

    public MessageQueueClosedException(string message)
        : base(message)
    {
    }

    public MessageQueueClosedException(string message, Exception inner)
        : base(message, inner)
    {
    }
}
