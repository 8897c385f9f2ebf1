/*
 * Abstract base for external events. It adds nothing to Event, so its constructors only forward,
 * and SenderPluginUrn behaves the same way.
 */
using UniformResourceName;

namespace EditorModule.MessageSystem;

/// <summary>
/// Базовый класс для всех внешних событий
/// Представляет сообщение, которое не обязательно может быть отправлено через компоновщик компонента, но оно предназначено,
/// например, для внешних компонентов, переднесенных в это решение, через поддержку движка приложения.
/// </summary>
public abstract class OutsideEvent : Event
{
    /// <summary>
    /// Инициализировать внешнее событие <see cref="OutsideEvent"/>.
    /// </summary>
    /// <param name="senderEditorPluginName"> Наименование плагина отправителя события </param>
    /// <remarks> Используйте вариант  с отсустилвием параметров SenderPluginUrn заполнится атоматически </remarks>
    [Obsolete("см. OutsideEvent()")]
    protected OutsideEvent(string senderEditorPluginName) : base(senderEditorPluginName)
    {
    }

    /// <summary>
    /// Инициализировать внешнее событие <see cref="OutsideEvent"/>.
    /// </summary>
    /// <param name="senderPluginUrn"> URN плагина отправителя </param>
    /// <remarks> Используйте вариант c отсустилвием параметров SenderPluginUrn заполнится атоматически </remarks>
    [Obsolete("см. OutsideEvent()")]
    protected OutsideEvent(Urn senderPluginUrn) : base(senderPluginUrn)
    {
    }

    /// <summary>
    /// Инициализировать внешнее событие <see cref="OutsideEvent"/>.
    /// Preferred constructor; SenderPluginUrn stays at its default unless an initializer sets it.
    /// </summary>
    protected OutsideEvent() : base()
    {
    }
}
