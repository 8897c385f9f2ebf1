using UniformResourceName;

namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет сообщение, которое не обязательно может быть отправлено через компоновщик компонента, но оно предназначено,
/// например, для внешних компонентов, переднесенных в это решение, через поддержку движка приложения.
/// </summary>
public abstract class OutsideEvent : Event
{
   
    /// <summary>
    /// Инициализировать внешнее событие <see cref="OutsideEvent"/>.
    /// </summary>
    /// <param name="senderEditorPluginName"> Имя плагина, отправившего это <see cref="OutsideEvent"/> событие.</param>
    [Obsolete($"см. {nameof(OutsideEvent)}()")]
    protected OutsideEvent(string senderEditorPluginName) 
        : base(senderEditorPluginName)
    {
            
    }

    /// <summary>
    /// Инициализировать внешнее событие <see cref="OutsideEvent"/>.
    /// </summary>
    /// <param name="senderPluginUrn">URN-плагинe, отправившего это <see cref="OutsideEvent"/> событие.</param>
    [Obsolete($"см. {nameof(OutsideEvent)}()")]
    protected OutsideEvent(Urn senderPluginUrn) 
        : base(senderPluginUrn)
    {
    }

    /// <summary>
    /// Инициализировать внешнее событие <see cref="OutsideEvent"/>.
    /// </summary>
    protected OutsideEvent()
    {
    }
}
