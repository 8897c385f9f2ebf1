using System.Runtime.CompilerServices;
using System.Threading.Channels;
using UniformResourceName;

namespace EditorModule.MessageSystem;

public abstract class MessageConsumer : IMessageConsumer
{
    /// <summary>
    /// Handlers are checked in registration order; the first whose type matches wins, so register
    /// specific types before base types.
    /// </summary>
    private readonly List<(Func<Type, bool>, Func<object, Task>)> _handlers = [];
    private readonly Func<Exception, Task> _handleError;
    /// <summary>
    /// Null means messages are handled inline on the caller's task instead of being queued.
    /// </summary>
    private readonly Channel<object>? _channel;
    private readonly Task _completed;
    public abstract Urn PluginUrn { get; }

    protected MessageConsumer(Func<Exception, Task> handleError)
    {
        _handleError = handleError;
        // A single reader means messages are handled one at a time, in the order they were sent.
        var channel = Channel.CreateUnbounded<object>(new UnboundedChannelOptions { SingleReader = true });
        _channel = channel;
        // The reader loop ends only after Complete marks the writer as finished.
        _completed = Task.Run(async () =>
        {
            await foreach (var o in channel.Reader.ReadAllAsync())
            {
                await HandleMessage(o);
            }
        });
    }

    // ReSharper disable once IntroduceOptionalParameters.Global
    private protected MessageConsumer(Func<Exception, Task> handleError, Channel<object>? channel = null)
    {
        _handleError = handleError;
        _channel = channel;
        _completed = channel is not null
            ? Task.Run(async () =>
            {
                await foreach (var o in channel.Reader.ReadAllAsync())
                {
                    await HandleMessage(o);
                }
            })
            : Task.CompletedTask;
    }

    protected void RegisterCommandHandler<TCommand>(Func<TCommand, Task> handle) where TCommand : Command
    {
        // The cast is safe because the predicate only matches TCommand or types derived from it.
        _handlers.Add((IsInheritedOf(typeof(TCommand)), o => handle((TCommand)o)!));
    }

    protected void RegisterEventHandler<TEvent>(Func<TEvent, Task> handle) where TEvent : Event
    {
        _handlers.Add((IsInheritedOf(typeof(TEvent)), o => handle((TEvent)o)!));
    }

    public async Task SendMessage(object message)
    {
        if (_channel is not null)
        {
            await _channel.Writer.WriteAsync(message);
        }
        else
        {
            await HandleMessage(message);
        }
    }

    /// <summary>
    /// TryComplete does not throw if the consumer was already completed; awaiting drains the
    /// messages still queued.
    /// </summary>
    public async Task Complete()
    {
        _channel?.Writer.TryComplete();
        await _completed;
    }

    private Task HandleMessage(object msg)
    {
        return msg switch
        {
            Command command => HandleCommand(command),
            Event ev => HandleEvent(ev),
            _ => throw new NotSupportedException()
        };
    }

    private async Task HandleCommand(Command command)
    {
        var commandType = command.GetType();
        var (_, handle) = _handlers.FirstOrDefault(item => item.Item1.Invoke(commandType));
        if (handle is null)
        {
            // A command no handler accepts is reported as an error, while an unhandled event is
            // silently ignored.
            await _handleError(new UnhandledCommandException(command, this));
            return;
        }

        try
        {
            await handle(command);
        }
        catch (Exception e)
        {
            // Handler exceptions go to the error delegate, so one failing message does not stop
            // the queue.
            await _handleError(e);
        }
    }

    private async Task HandleEvent(Event ev)
    {
        var evType = ev.GetType();
        var (_, handle) = _handlers.FirstOrDefault(item => item.Item1.Invoke(evType));
        if (handle is null)
        {
            return;
        }

        try
        {
            await handle(ev);
        }
        catch (Exception e)
        {
            await _handleError(e);
        }
    }

    private static Func<Type, bool> IsInheritedOf(Type type)
    {
        // Matches the exact type or any subclass; interfaces are not matched.
        return messageType => messageType == type || messageType.IsSubclassOf(type);
    }
}
