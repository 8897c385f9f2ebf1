using UniformResourceName;

namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет информацию о том, что что-либо произошло с приложением или одним из его компонентов.
/// </summary>
public abstract class Event
{
    /// <summary>
    /// Settable through init so that events built with the parameterless constructor can still
    /// carry the sender.
    /// </summary>
    public Urn SenderPluginUrn { get; init; }
    
    /// <summary>
    /// Имя плагина, отправившего <see cref="OutsideEvent"/> событие.
    /// </summary>
    [Obsolete($"см. {nameof(SenderPluginUrn)}")]
    public string SenderEditorPluginName => SenderPluginUrn.NamespaceSpecificString;

    /// <summary>
    /// Инициализировать внешнее событие <see cref="OutsideEvent"/>.
    /// </summary>
    /// <param name="senderPluginUrn">URN-плагинe, отправившего это <see cref="OutsideEvent"/> событие.</param>
    [Obsolete($"см. {nameof(Event)}()")]
    protected Event(Urn senderPluginUrn)
    {
        // Kept for older plugins; new code sets SenderPluginUrn through an initializer.
        SenderPluginUrn = senderPluginUrn;
    }

    /// <summary>
    /// Инициализировать внешнее событие <see cref="OutsideEvent"/>.
    /// </summary>
    /// <param name="senderEditorPluginName"> Имя плагина, отправившего это <see cref="OutsideEvent"/> событие.</param>
    [Obsolete($"см. {nameof(Event)}()")]
    protected Event(string senderEditorPluginName)
    {
        // A plain plugin name is turned into a URN, and SenderEditorPluginName returns the same
        // string later.
        SenderPluginUrn = Urn.FromNss(senderEditorPluginName);
    }
    
    /// <summary>
    /// Leaves SenderPluginUrn at its default until an initializer sets it.
    /// </summary>
    protected Event()
    {
    }
}
