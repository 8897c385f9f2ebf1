/*
 * Abstract root of every reply; reply channels carry only CommandResult subtypes.
 */
namespace EditorModule.MessageSystem;

/// <summary>
/// Базовый класс для всех типов ответов
/// Представляет результат выполнения команды.
/// </summary>
/// <remarks>
/// Базовый тип не вызывается
/// </remarks>
public abstract class CommandResult
{
    /// <summary>
    /// Инициализировать результат выполнения команды.
    /// </summary>
    protected CommandResult()
    {
    }
}
