/*
 * Defines the messages the tests send and CalculatorConsumer, which registers its handlers in both
 * constructors. Greet, Unknown and the Shape hierarchy are plain commands. Add and Fail carry a
 * return address header whose channel receives an Answer or an ErrorResult. Saved and Opened are
 * events, and only Saved has a handler. Handlers record what they processed in Handled.
 */
using EditorModule.MessageSystem.CommandHeaders;
using System.Threading.Channels;
using UniformResourceName;

namespace EditorModule.MessageSystem.Tests;

// The plugin's side of the contract, as the tests join it: its commands, events, results and
// message consumer.

public sealed class Answer : CommandResult
{
    public Answer(int value) => Value = value;
    public int Value { get; }
}

public sealed class Greet : Command
{
    public Greet(string name) => Name = name;
    public string Name { get; }
}

public sealed class Unknown : Command
{
}

/// <summary>
/// Has a registration of its own in CalculatorConsumer, so Square, which has none, is dispatched to
/// the Shape handler.
/// </summary>
public abstract class Shape : Command
{
}

public sealed class Square : Shape
{
}

public sealed class Add : ReturnAddressCommand<Answer>
{
    public Add(int left, int right, ReturnAddressHeader<Answer> header) : base(header)
    {
        Left = left;
        Right = right;
    }

    public int Left { get; }
    public int Right { get; }
}

public sealed class Fail : ReturnAddressCommand<Answer>
{
    /// <summary>
    /// The handler sends back the ErrorResult held here unchanged, so tests can check that it
    /// reaches the failure callback by reference.
    /// </summary>
    public Fail(ErrorResult error, ReturnAddressHeader<Answer> header) : base(header) => Error = error;
    public ErrorResult Error { get; }
}

public sealed class Saved : OutsideEvent
{
    public Saved()
    {
    }

#pragma warning disable CS0618
    public Saved(string senderEditorPluginName) : base(senderEditorPluginName)
    {
    }

    public Saved(Urn senderPluginUrn) : base(senderPluginUrn)
    {
    }
#pragma warning restore CS0618
}

public sealed class Opened : Event
{
}

/// <summary>
/// Greets, adds, fails on request and records what it handled.
/// </summary>
public class CalculatorConsumer : MessageConsumer
{
    /// <summary>
    /// Handlers append to this public list in the order they run, and tests read it once the
    /// consumer has completed.
    /// </summary>
    public readonly List<string> Handled = new();

    public CalculatorConsumer(Func<Exception, Task> handleError) : base(handleError)
    {
        Register();
    }

    /// <summary>
    /// With a null channel, each message is handled inline on the sender's task.
    /// </summary>
    public CalculatorConsumer(Func<Exception, Task> handleError, Channel<object>? channel) : base(handleError, channel)
    {
        Register();
    }

    public override Urn PluginUrn { get; } = Urn.FromNss("calculator");

    /// <summary>
    /// Both constructors share these registrations. Their order matters because the first handler
    /// that matches a command wins, so the second Greet handler never records in these tests.
    /// </summary>
    private void Register()
    {
        RegisterCommandHandler<Greet>(command =>
        {
            // An empty name throws before anything is recorded, and the failure test relies on
            // this.
            if (command.Name.Length == 0) throw new ArgumentException("no name");
            Handled.Add(command.Name);
            return Task.CompletedTask;
        });
        RegisterCommandHandler<Greet>(command =>
        {
            Handled.Add("second handler " + command.Name);
            return Task.CompletedTask;
        });
        // Send's result is converted with AsTask because handlers return Task. For example, Add(2,
        // 3) sends Answer(5) back through the command's channel.
        RegisterCommandHandler<Add>(command => command.Header.ReturnChannel.Send(new Answer(command.Left + command.Right)).AsTask());
        RegisterCommandHandler<Fail>(command => command.Header.ReturnChannel.Send(command.Error).AsTask());
        RegisterCommandHandler<Shape>(command =>
        {
            Handled.Add("shape " + command.GetType().Name);
            return Task.CompletedTask;
        });
        RegisterEventHandler<Saved>(saved =>
        {
            Handled.Add("saved");
            return Task.CompletedTask;
        });
    }
}
