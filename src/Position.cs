/*
 * Immutable line and character pair; both are unsigned, so neither can be negative.
 */
namespace EditorModule.MessageSystem;

public readonly struct Position
{
    public Position(uint line, uint character)
    {
        Line = line;
        Character = character;
    }

    public uint Line { get; }
    public uint Character { get; }
}
