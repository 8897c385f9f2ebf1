/*
 * Singleton result that signals cancellation; the private constructor leaves Instance as the only
 * instance.
 */
namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет результат отмены выполнения команды.
/// </summary>
public class CanceledResult : CommandResult
{
    /// <summary>
    /// The private constructor keeps Instance the only canceled result, so it can be compared by
    /// reference.
    /// </summary>
    private CanceledResult()
    {
    }

    /// <summary>
    /// Синглтон-объект отменённого результата выполнения команды.
    /// </summary>
    public static CommandResult Instance { get; } = new CanceledResult();
}
