/*
 * Contract for asynchronously passing an Event to a handler.
 */
namespace EditorModule.MessageSystem;

public interface IEventHandler
{
    Task Send(Event @event);
}
