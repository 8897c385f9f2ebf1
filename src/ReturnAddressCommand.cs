/*
 * Abstract command that carries a ReturnAddressHeader fixed at construction; MessageConsumer still
 * routes its concrete subclasses to handlers registered for this abstract type.
 */
using EditorModule.MessageSystem.CommandHeaders;

namespace EditorModule.MessageSystem;

/// <summary>
/// Команда с адресом возврата
/// Представляет сообщение приложению, запрашивающее выполнить некоторое действие с возвращением
/// одного из нескольких конечных <see cref="CommandResult"/> результатов
/// </summary>
/// <remarks>
/// Базовый тип не вызывается
/// </remarks>
public abstract class ReturnAddressCommand : Command
{
    /// <summary>
    /// Заголовок обратного адреса. Необходим для конвертерирования обратного адреса.
    /// </summary>
    public ReturnAddressHeader Header { get; }

    /// <summary>
    /// Инициализировать команду без результата.
    /// </summary>
    /// <param name="header">Заголовок обратного адреса. Необходим для конвертерирования обратного адреса.</param>
    protected ReturnAddressCommand(ReturnAddressHeader header)
    {
        // The base stores the untyped header so callers holding only ReturnAddressCommand can
        // still reach the return address.
        Header = header;
    }
}

/// <summary>
/// Представляет сообщение приложению, запрашивающее выполнить некоторое действие с возвращением конечного результата
/// <typeparam name="TResult">Тип результата выполнения</typeparam>
/// </summary>
public abstract class ReturnAddressCommand<TResult> : ReturnAddressCommand
    where TResult : CommandResult
{
    /// <summary>
    /// Заголовок обратного адреса. Необходим для конвертерирования обратного адреса.
    /// </summary>
    public new ReturnAddressHeader<TResult> Header { get; }

    /// <summary>
    /// Инициализировать команду без результата.
    /// </summary>
    /// <param name="header">Заголовок обратного адреса. Необходим для конвертерирования обратного адреса.</param>
    protected ReturnAddressCommand(ReturnAddressHeader<TResult> header)
        : base(header)
    {
        // The typed header hides the base property; both refer to the same header object.
        Header = header;
    }
}
