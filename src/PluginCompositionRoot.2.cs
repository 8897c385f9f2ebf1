using System.Collections.Generic;
using Avalonia.Controls.Templates;

namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет точку компоновки плагина.
/// </summary>
public abstract class PluginCompositionRoot
{
    /// <summary>
    /// Получить перечисление <see cref="IMessageConsumer"/>.
    /// </summary>
    /// <returns>Перечисление <see cref="IMessageConsumer"/>.</returns>
    public abstract IEnumerable<MessageConsumer> GetMessageConsumers();
    
    /// <summary>
    /// Получить перечисление <see cref="IDocumentFactory"/>.
    /// </summary>
    /// <returns>Перечисление <see cref="IDocumentFactory"/>.</returns>
    public abstract IEnumerable<IDocumentFactory> GetDocumentFactory();
    
    /// <summary>
    /// Derived types override ViewLocator; the default falls back to this obsolete property, which
    /// is null unless overridden.
    /// </summary>
    [Obsolete($"см. {nameof(ViewLocator)}")]
    public virtual IDataTemplate ViewLocatorNew { get; }
    public virtual IDataTemplate ViewLocator { get => ViewLocatorNew; }
}
