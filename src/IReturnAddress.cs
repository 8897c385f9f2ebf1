/*
 * Builds typed result channels from a success callback and an ErrorResult callback, in a
 * single-message form or a general form.
 */
namespace EditorModule.MessageSystem;

public interface IReturnAddress
{
    IMessageChannel<TMessage> CreateSingleMessageChannel<TMessage>(Func<TMessage, Task> ok, Func<ErrorResult, Task> failure) where TMessage : CommandResult;
    IMessageChannel<TMessage> CreateChannel<TMessage>(Func<TMessage, Task> ok, Func<ErrorResult, Task> failure) where TMessage : CommandResult;
}
