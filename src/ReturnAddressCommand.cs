/*
 * Abstract command that carries a ReturnAddressHeader fixed at construction; MessageConsumer still
 * routes its concrete subclasses to handlers registered for this abstract type.
 */
using EditorModule.MessageSystem.CommandHeaders;

namespace EditorModule.MessageSystem;

/// <summary>
/// Команда с адресом возврата
/// </summary>
/// <remarks>
/// Базовый тип не вызывается
/// </remarks>
public abstract class ReturnAddressCommand : Command
{
    public ReturnAddressHeader Header { get; }

    protected ReturnAddressCommand(ReturnAddressHeader header)
    {
        Header = header;
    }
}
