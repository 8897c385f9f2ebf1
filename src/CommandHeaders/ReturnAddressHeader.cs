namespace EditorModule.MessageSystem.CommandHeaders;

public class ReturnAddressHeader
{
    public IErrorMessageChannel ReturnChannel { get; }

    internal ReturnAddressHeader(IErrorMessageChannel returnChannel)
    {
        ReturnChannel = returnChannel;
    }

    /// <summary>
    /// Typed factory; the base header keeps only the error side of the channel.
    /// </summary>
    public static ReturnAddressHeader<TMessage> From<TMessage>(IMessageChannel<TMessage> returnChannel) where TMessage : CommandResult
    {
        return new ReturnAddressHeader<TMessage>(returnChannel);
    }
}
