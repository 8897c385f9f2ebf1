namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет результат выполнения команды.
/// </summary>
public abstract class CommandResult
{
    /// <summary>
    /// Инициализировать результат выполнения команды.
    /// </summary>
    protected CommandResult()
    {
    }
}
