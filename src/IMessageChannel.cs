/*
 * Declares a channel that accepts command results asynchronously and also carries the
 * error-channel contract.
 */
namespace EditorModule.MessageSystem;

public interface IMessageChannel<in TMessage> : IErrorMessageChannel where TMessage : CommandResult
{
    ValueTask Send(TMessage message);
}
