/*
 * Singleton result that signals cancellation; the private constructor leaves Instance as the only
 * instance.
 */
namespace EditorModule.MessageSystem;

public class CanceledResult : CommandResult
{
    private CanceledResult()
    {
    }

    public static CommandResult Instance { get; } = new CanceledResult();
}
