/*
 * Creates a tab document for a component Guid; marked obsolete.
 */
namespace EditorModule.MessageSystem;

[Obsolete("см. IDocumentFactoryV2")]
public interface IDocumentFactory
{
    Task<TabDocument> CreateDocument(Guid componentUId);
}
