/*
 * Abstract base for failure replies; ReturnAddress routes any ErrorResult to a channel's failure
 * callback instead of ok.
 */
namespace EditorModule.MessageSystem;

public abstract class ErrorResult : CommandResult
{
    protected ErrorResult()
    {
    }
}
