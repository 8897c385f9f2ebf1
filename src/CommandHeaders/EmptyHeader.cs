namespace EditorModule.MessageSystem.CommandHeaders;

/// <summary>
/// A header with no return address; it converts to a <see cref="ReturnAddressHeader{TMessage}"/>
/// whose channel discards results and errors.
/// </summary>
public class EmptyHeader
{
}
