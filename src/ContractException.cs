/*
 * Exception for broken contracts; the inner-exception constructor takes its message from the
 * CommandExecutedWithError resource.
 */
using EditorModule.MessageSystem.Properties;

namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет ошибку работы внутреннего контракта внутри обработчика команды или события
/// </summary>
public class ContractException : Exception
{
    /// <summary>
    /// Инициализирует обработку контракта
    /// </summary>
    /// <param name="message">Сообщение об ошибки</param>
    public ContractException(string message) : base(message)
    {
    }
    
    /// <summary>
    /// Инициализирует обработку контракта
    /// </summary>
    /// <param name="inner">Внутреннее исключения обработчика. Является ошибкой контракта</param>
    public ContractException(Exception inner) : base(Resources.CommandExecutedWithError, inner)
    {
    }
}
