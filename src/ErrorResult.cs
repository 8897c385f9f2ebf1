/*
 * Abstract base for failure replies; ReturnAddress routes any ErrorResult to a channel's failure
 * callback instead of ok.
 */
namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет результат выполнения команды, закончившейся ошибкой.
/// </summary>
public abstract class ErrorResult : CommandResult
{
    /// <summary>
    /// Инициализировать результат содержащий ошибку.
    /// </summary>
    protected ErrorResult()
    {
    }
}
