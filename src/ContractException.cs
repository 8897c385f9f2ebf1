/*
 * Exception for broken contracts; the inner-exception constructor takes its message from the
 * CommandExecutedWithError resource.
 */
namespace EditorModule.MessageSystem;

public class ContractException : Exception
{
    public ContractException(string message) : base(message)
    {
    }
    
    public ContractException(Exception inner) : base(Properties.Resources.CommandExecutedWithError, inner)
    {
    }
}
