/*
 * Abstract root of every reply; reply channels carry only CommandResult subtypes.
 */
namespace EditorModule.MessageSystem;

/// <summary>
/// Базовый класс для всех типов ответов
/// </summary>
/// <remarks>
/// Базовый тип не вызывается
/// </remarks>
public abstract class CommandResult
{
    protected CommandResult()
    {
    }
}
