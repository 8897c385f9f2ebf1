/*
 * Extends the document factory contract with a document identifier that by default returns the
 * obsolete plugin identifier.
 */
using UniformResourceName;

namespace EditorModule.MessageSystem;

public interface IDocumentFactoryV2 : IDocumentFactory
{
    /// <summary>
    /// Идентификационный плагин документации.
    /// </summary>
    [Obsolete]
    UniformResourceName.Urn PluginUrn { get; }

    UniformResourceName.Urn DocumentUrn => PluginUrn;
}
