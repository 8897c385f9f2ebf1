/*
 * Abstract root of command messages that MessageConsumer dispatches to registered handlers.
 */
namespace EditorModule.MessageSystem;

/// <summary>
/// Базовый класс для всех команд
/// Представляет сообщение приложению, запрашивающее выполнить некоторое действие.
/// </summary>
public abstract class Command
{
    /// <summary>
    /// Инициализировать команду без результата.
    /// </summary>
    protected Command()
    {
    }
}
