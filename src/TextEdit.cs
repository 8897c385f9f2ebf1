/*
 * Immutable edit holding the replacement text and three optional ranges, any of which may be null;
 * none of them is checked.
 */
namespace EditorModule.MessageSystem;

public readonly struct TextEdit
{
    public TextEdit(string newText, Range? range, Range? insertRange, Range? replaceRange)
    {
        NewText = newText;
        Range = range;
        InsertRange = insertRange;
        ReplaceRange = replaceRange;
    }

    public string NewText { get; }
    public Range? Range { get; }
    public Range? InsertRange { get; }
    public Range? ReplaceRange { get; }
}
