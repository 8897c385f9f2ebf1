/*
 * Abstract base for internal events, carrying the sending plugin's URN.
 */
using UniformResourceName;

namespace EditorModule.MessageSystem;

/// <summary>
/// Базовый класс для всех внутренних событий
/// </summary>
public abstract class Event
{
    /// <summary>
    /// Init-only, so apart from the constructors it can be set only in an object initializer; the
    /// parameterless constructor leaves it at its default.
    /// </summary>
    public Urn SenderPluginUrn { get; init; }

    [Obsolete("см. SenderPluginUrn")] public string SenderEditorPluginName => SenderPluginUrn.NamespaceSpecificString;

    /// <param name="senderPluginUrn"> URN плагина отправителя </param>
    /// <remarks> 
    /// используйте конструктор без параметров, SenderPluginUrn заполняется автоматически
    /// </remarks>
    [Obsolete("см. Event()")]
    protected Event(Urn senderPluginUrn)
    {
        SenderPluginUrn = senderPluginUrn;
    }

    /// <param name="senderEditorPluginName"> Наименование плагина отправителя события </param>
    /// <remarks> 
    /// используйте конструктор без параметров, SenderPluginUrn заполняется автоматически
    /// </remarks>
    [Obsolete("см. Event()")]
    protected Event(string senderEditorPluginName)
    {
        // Builds the URN from the plugin name as its namespace-specific string, which
        // SenderEditorPluginName returns again.
        SenderPluginUrn = Urn.FromNss(senderEditorPluginName);
    }

    protected Event()
    {
    }
}
