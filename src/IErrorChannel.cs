/*
 * Contract for sending an exception through an asynchronous channel.
 */
namespace EditorModule.MessageSystem;

public interface IErrorChannel
{
    Task Send(Exception exception);
}
