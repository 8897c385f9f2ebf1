/*
 * Base for dock tab documents that keys the dock Id to a Guid and raises Closed only when the base
 * close succeeds.
 */
using Dock.Model.Mvvm.Controls;
using UniformResourceName;

namespace EditorModule.MessageSystem;

public abstract class TabDocument : Document, ITabDocument
{
    public Guid UniqueId { get; }
    
    [Obsolete("см. DocumentUrn")]
    public virtual Urn PluginUrn { get; }
    /// <summary>
    /// Defaults to PluginUrn, so subclasses that override only PluginUrn still report a document
    /// URN.
    /// </summary>
    public virtual Urn DocumentUrn => PluginUrn;

    protected TabDocument(Guid uniqueId)
    {
        UniqueId = uniqueId;
        // The dock Id is the Guid's text, so Id and UniqueId always match.
        Id = uniqueId.ToString();
    }

    public event EventHandler? Closed;
    
    public override bool OnClose()
    {
        var result = base.OnClose();
        if (result)
        {
            Closed?.Invoke(this, EventArgs.Empty);
        }
        return result;
    }
    
    public abstract bool IsModified();
}
