/*
 * Non-generic base of reply channels, letting ReturnAddress key its handlers and ask
 * IsAutoCompleted without knowing the message type.
 */
namespace EditorModule.MessageSystem;

internal abstract class BaseMessageChannel
{
    internal abstract bool IsAutoCompleted();
}
