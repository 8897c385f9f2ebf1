/*
 * Lets any command-result message channel produce a return-address header that is built from that
 * same channel.
 */
#region

using EditorModule.MessageSystem.CommandHeaders;

#endregion

namespace EditorModule.MessageSystem;

public static class ReturnAddressExtensions
{
    public static ReturnAddressHeader<TMessage> CreateHeader<TMessage>(this IMessageChannel<TMessage> channel)
        where TMessage : CommandResult
    {
        return new ReturnAddressHeader<TMessage>(channel);
    }
}
