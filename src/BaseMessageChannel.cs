/*
 * Non-generic base of reply channels, letting ReturnAddress key its handlers and ask
 * IsAutoCompleted without knowing the message type.
 */
namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет канал передачи обратного сообщения
/// </summary>
internal abstract class BaseMessageChannel
{
    /// <summary>
    /// True when the channel can carry only one message; the dispatcher then closes its handler
    /// after delivery.
    /// </summary>
    internal abstract bool IsAutoCompleted();
}
