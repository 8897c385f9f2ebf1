/*
 * Wraps the channel that a CommandResult or an ErrorResult is sent back on. The non-generic base
 * exposes only error sending. The generic form, built through From, also exposes the typed result
 * channel.
 */
namespace EditorModule.MessageSystem.CommandHeaders;

public class ReturnAddressHeader
{
    public IErrorMessageChannel ReturnChannel { get; }

    internal ReturnAddressHeader(IErrorMessageChannel returnChannel)
    {
        ReturnChannel = returnChannel;
    }

    public static ReturnAddressHeader<TMessage> From<TMessage>(IMessageChannel<TMessage> returnChannel) where TMessage : CommandResult
    {
        return new ReturnAddressHeader<TMessage>(returnChannel);
    }
}

public class ReturnAddressHeader<TMessage> : ReturnAddressHeader where TMessage : CommandResult
{
    /// <summary>
    /// Hides the base property; both properties hold the same object, which is passed to base and
    /// also stored here.
    /// </summary>
    public new IMessageChannel<TMessage> ReturnChannel { get; }
    internal ReturnAddressHeader(IMessageChannel<TMessage> returnChannel) : base(returnChannel)
    {
        ReturnChannel = returnChannel;
    }

    /// <summary>
    /// Lets an EmptyHeader stand in for any typed header; anything sent to its channel completes at
    /// once and is dropped.
    /// </summary>
    public static implicit operator ReturnAddressHeader<TMessage>(EmptyHeader e)
    {
        return new ReturnAddressHeader<TMessage>(new EmptyChannel());
    }

    private sealed class EmptyChannel : IMessageChannel<TMessage>
    {
        public ValueTask Send(TMessage message) => ValueTask.CompletedTask;
        public ValueTask Send(ErrorResult error) => ValueTask.CompletedTask;
    }
}
