/*
 * Abstract base for external events. It adds nothing to Event, so its constructors only forward,
 * and SenderPluginUrn behaves the same way.
 */
using UniformResourceName;

namespace EditorModule.MessageSystem;

/// <summary>
/// Базовый класс для всех внешних событий
/// </summary>
public abstract class OutsideEvent : Event
{
    /// <param name="senderEditorPluginName"> Наименование плагина отправителя события </param>
    /// <remarks> Используйте вариант  с отсустилвием параметров SenderPluginUrn заполнится атоматически </remarks>
    [Obsolete("см. OutsideEvent()")]
    protected OutsideEvent(string senderEditorPluginName) : base(senderEditorPluginName)
    {
    }

    /// <param name="senderPluginUrn"> URN плагина отправителя </param>
    /// <remarks> Используйте вариант c отсустилвием параметров SenderPluginUrn заполнится атоматически </remarks>
    [Obsolete("см. OutsideEvent()")]
    protected OutsideEvent(Urn senderPluginUrn) : base(senderPluginUrn)
    {
    }

    /// <summary>
    /// Preferred constructor; SenderPluginUrn stays at its default unless an initializer sets it.
    /// </summary>
    protected OutsideEvent() : base()
    {
    }
}
