namespace EditorModule.MessageSystem;

public readonly struct UserProjectError
{
    /// <summary>
    /// Location is untyped and may be null when the error has no source position.
    /// </summary>
    public UserProjectError(string header, string text, ErrorCode сode, object? location)
    {
        Header = header;
        Text = text;
        Code = сode;
        Location = location;
    }

    public string Header { get; }
    public string Text { get; }
    public ErrorCode Code { get; }
    public object? Location { get; }
}
