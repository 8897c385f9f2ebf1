/*
 * Raised when a reply goes to a closed queue; ReturnAddress and AutoClosedMessageChannel format
 * its message from the MessageQueueWasClosed resource.
 */
namespace EditorModule.MessageSystem;

public class MessageQueueClosedException : Exception
{
    public MessageQueueClosedException() : base(Properties.Resources.MessageQueueWasClosed)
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
