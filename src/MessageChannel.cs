/*
 * Reusable reply channel. Each Send, whether a result or an error, is tagged with this channel
 * instance and written to the shared ReturnAddress queue, which uses that instance to find the
 * registered callbacks.
 */
using System.Threading.Channels;

namespace EditorModule.MessageSystem;

internal sealed class MessageChannel<TMessage> : BaseMessageChannel, IMessageChannel<TMessage>, IErrorMessageChannel
    where TMessage : CommandResult
{
    private readonly ChannelWriter<ReturnAddress.ReturnMessage> _writer;

    internal MessageChannel(ChannelWriter<ReturnAddress.ReturnMessage> writer) 
        => _writer = writer;

    public ValueTask Send(TMessage message) 
        => _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, message));

    internal override bool IsAutoCompleted() => false;

    public ValueTask Send(ErrorResult error) 
        => _writer.WriteAsync(new ReturnAddress.ReturnMessage(this, error));
}
