/*
 * Abstract root an extension plugin implements to supply its namespace identifier, view locator
 * and document factories; unlike PluginCompositionRoot, all three are required.
 */
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using UniformResourceName;

namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет точку компоновки плагина расширения TouchRetoucher. 
/// </summary>
public abstract class ExtensionPluginCompositionRoot
{
    /// <summary>
    /// The URN namespace identifier this extension plugin registers under.
    /// </summary>
    public abstract Nid NamespaceIdentifier { get; }

    /// <summary>
    /// Provides the views for this plugin's view models.
    /// </summary>
    public abstract IDataTemplate ViewLocator { get; }

    /// <summary>
    /// Получить перечисление <see cref="IDocumentFactoryV2"/>.
    /// </summary>
    /// <returns>Перечисление <see cref="IDocumentFactoryV2"/>.</returns>
    public abstract IEnumerable<IDocumentFactoryV2> GetDocumentFactory();
}
