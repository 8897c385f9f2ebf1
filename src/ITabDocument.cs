/*
 * Lets callers ask whether a tab document has been modified.
 */
namespace EditorModule.MessageSystem;

public interface ITabDocument
{
    bool IsModified();
}
