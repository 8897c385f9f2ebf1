/*
 * Error categories; None is first, so it is the default value.
 */
namespace EditorModule.MessageSystem;

public enum ErrorCategory
{
    None,
    ST
}
