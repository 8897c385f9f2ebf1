/*
 * Abstract base for internal events, carrying the sending plugin's URN.
 */
using UniformResourceName;

namespace EditorModule.MessageSystem;

/// <summary>
/// Базовый класс для всех внутренних событий
/// Представляет информацию о том, что что-либо произошло с приложением или одним из его компонентов.
/// </summary>
public abstract class Event
{
    /// <summary>
    /// Init-only, so apart from the constructors it can be set only in an object initializer; the
    /// parameterless constructor leaves it at its default.
    /// Settable through init so that events built with the parameterless constructor can still
    /// carry the sender.
    /// </summary>
    public Urn SenderPluginUrn { get; init; }

    /// <summary>
    /// Имя плагина, отправившего <see cref="OutsideEvent"/> событие.
    /// </summary>
    [Obsolete("см. SenderPluginUrn")] public string SenderEditorPluginName => SenderPluginUrn.NamespaceSpecificString;

    /// <summary>
    /// Инициализировать внешнее событие <see cref="OutsideEvent"/>.
    /// </summary>
    /// <param name="senderPluginUrn"> URN плагина отправителя </param>
    /// <remarks> 
    /// используйте конструктор без параметров, SenderPluginUrn заполняется автоматически
    /// </remarks>
    [Obsolete("см. Event()")]
    protected Event(Urn senderPluginUrn)
    {
        // Kept for older plugins; new code sets SenderPluginUrn through an initializer.
        SenderPluginUrn = senderPluginUrn;
    }

    /// <summary>
    /// Инициализировать внешнее событие <see cref="OutsideEvent"/>.
    /// </summary>
    /// <param name="senderEditorPluginName"> Наименование плагина отправителя события </param>
    /// <remarks> 
    /// используйте конструктор без параметров, SenderPluginUrn заполняется автоматически
    /// </remarks>
    [Obsolete("см. Event()")]
    protected Event(string senderEditorPluginName)
    {
        // Builds the URN from the plugin name as its namespace-specific string, which
        // SenderEditorPluginName returns again.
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
