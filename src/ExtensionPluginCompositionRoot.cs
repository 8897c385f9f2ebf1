/*
 * Abstract root an extension plugin implements to supply its namespace identifier, view locator
 * and document factories; unlike PluginCompositionRoot, all three are required.
 */
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using UniformResourceName;

namespace EditorModule.MessageSystem;

public abstract class ExtensionPluginCompositionRoot
{
    public abstract Nid NamespaceIdentifier { get; }

    public abstract IDataTemplate ViewLocator { get; }

    public abstract IEnumerable<IDocumentFactoryV2> GetDocumentFactory();
}
