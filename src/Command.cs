/*
 * Abstract root of command messages that MessageConsumer dispatches to registered handlers.
 */
namespace EditorModule.MessageSystem;

/// <summary>
/// Базовый класс для всех команд
/// </summary>
public abstract class Command
{
    protected Command()
    {
    }
}
