namespace EditorModule.MessageSystem;

/// <summary>
/// The span of a completion edit, from one line/character <see cref="Position"/> to another.
/// </summary>
public readonly struct Range
{
    public Range(Position start, Position end)
    {
        Start = start;
        End = end;
    }

    public Position Start { get; }
    public Position End { get; }
}
