/*
 * One-shot reply channel. The first Send, of either a result or an error, is written to the shared
 * ReturnAddress queue, and every later Send throws MessageQueueClosedException instead.
 */
using System.Threading;
using System.Threading.Channels;

namespace EditorModule.MessageSystem;

internal sealed class AutoClosedMessageChannel<TMessage> : BaseMessageChannel, IMessageChannel<TMessage>, IErrorMessageChannel
    where TMessage : CommandResult
{
    private readonly ChannelWriter<ReturnAddress.ReturnMessage> _writer;
    /// <summary>
    /// 0 until the first Send, then 1 for good.
    /// </summary>
    private int _isOnlyOne;

    internal AutoClosedMessageChannel(ChannelWriter<ReturnAddress.ReturnMessage> writer)
    {
        _writer = writer;
    }

    internal override bool IsAutoCompleted() => true;

    public ValueTask Send(TMessage message)
    {
        // Exchange sets the flag and returns the old value atomically, so when two threads race,
        // only one sees 0 and writes.
        return Interlocked.Exchange(ref _isOnlyOne, 1) == 0
            ? _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, message))
            : throw new MessageQueueClosedException(string.Format(Properties.Resources.MessageQueueWasClosed, message));
    }

    public ValueTask Send(ErrorResult error)
    {
        return Interlocked.Exchange(ref _isOnlyOne, 1) == 0
            ? _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, error))
            : throw new MessageQueueClosedException(string.Format(Properties.Resources.MessageQueueWasClosed, error));
    }
}
