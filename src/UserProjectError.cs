/*
 * Immutable description of one user project error: header, text, code and an optional untyped
 * location, stored exactly as given.
 */
namespace EditorModule.MessageSystem;

public readonly struct UserProjectError
{
    public UserProjectError(string header, string text, ErrorCode code, object? location)
    {
        Header = header;
        Text = text;
        Code = code;
        Location = location;
    }

    public string Header { get; }
    public string Text { get; }
    public ErrorCode Code { get; }
    public object? Location { get; }
}
