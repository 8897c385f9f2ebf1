/*
 * Base for plugin message handlers. Messages posted with SendMessage go into an unbounded queue
 * that one background task reads, handling them one at a time in arrival order. Each command or
 * event goes to the first registered handler whose type equals the message's type or one of its
 * bases. Handler exceptions and commands without a handler are passed to the constructor's error
 * delegate; events without a handler are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Channels;
using System.Threading.Tasks;
using UniformResourceName;

namespace EditorModule.MessageSystem;

/// <summary>
/// Базовый класс обработчика команд
/// </summary>
public abstract class MessageConsumer : IMessageConsumer
{
    private readonly Func<Exception, Task> _handleError;

    /// <summary>
    /// Each entry pairs a type test, curried on whether abstract registration types may match, with
    /// a delegate that casts the message to the handler's type.
    /// Handlers are checked in registration order; the first whose type matches wins, so register
    /// specific types before base types.
    /// </summary>
    private readonly List<(Func<bool, Func<Type, bool>>, Func<object, Task>)> _handlers = new();

    /// <summary>
    /// Null means messages are handled inline on the caller's task instead of being queued.
    /// </summary>
    private readonly Channel<object>? _channel;
    private readonly Task _completed;

    /// <summary>
    /// Обработчик сообщений
    /// </summary>
    /// <param name="handleError">обработчик ошибок</param>
    protected MessageConsumer(Func<Exception, Task> handleError)
    {
        _handleError = handleError;
        // A single reader means messages are handled one at a time, in the order they were sent.
        var channel = Channel.CreateUnbounded<object>(new UnboundedChannelOptions { SingleReader = true });
        _channel = channel;
        // Single reader, so a slow handler delays every later message.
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

    public abstract Urn PluginUrn { get; }

    /// <summary>
    /// Обработка команды
    /// </summary>
    protected void RegisterCommandHandler<TCommand>(Func<TCommand, Task> handle) where TCommand : Command
    {
        // The cast is safe because the predicate only matches TCommand or types derived from it.
        _handlers.Add((IsInheritedOf(typeof(TCommand)), o => handle((TCommand)o)));
    }

    /// <summary>
    /// Обработка событий
    /// </summary>
    protected void RegisterEventHandler<TEvent>(Func<TEvent, Task> handle) where TEvent : Event
    {
        _handlers.Add((IsInheritedOf(typeof(TEvent)), o => handle((TEvent)o)));
    }

    /// <summary>
    /// Отправка сообщения по каналу
    /// </summary>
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
    /// Проверка регистрации
    /// </summary>
    public bool IsRegistered<TCommand>()
        where TCommand : Command
    {
        // Passes false, so handlers registered for an abstract base type are not counted, although
        // HandleCommand, which passes true, does route concrete commands to them.
        return _handlers.Any(tuple => tuple.Item1.Invoke(false).Invoke(typeof(TCommand)));
    }

    /// <summary>
    /// Окончание выполнения
    /// TryComplete does not throw if the consumer was already completed; awaiting drains the
    /// messages still queued.
    /// </summary>
    public async Task Complete()
    {
        // TryComplete still lets already queued messages be handled before the awaited loop ends;
        // later SendMessage calls return a faulted task.
        _channel?.Writer.TryComplete();
        await _completed;
    }

    private Task HandleMessage(object msg)
    {
        return msg switch
        {
            Command command => HandleCommand(command),
            Event ev => HandleEvent(ev),
            _ => _handleError(new NotSupportedException())
        };
    }

    private async Task HandleCommand(Command command)
    {
        var commandType = command.GetType();
        // When nothing matches, FirstOrDefault on the tuple list yields a default tuple whose
        // Item2 is null; when several handlers match, registration order decides which one runs.
        var handler = _handlers.FirstOrDefault(item => item.Item1.Invoke(true).Invoke(commandType)).Item2;
        if (handler is null)
        {
            // A command no handler accepts is reported as an error, while an unhandled event is
            // silently ignored.
            await _handleError(new UnhandledCommandException(command, this));
            return;
        }

        try
        {
            await handler.Invoke(command);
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
        var eventType = ev.GetType();
        var handler = _handlers.FirstOrDefault(item => item.Item1.Invoke(true).Invoke(eventType)).Item2;
        if (handler is null)
            return;

        try
        {
            await handler.Invoke(ev);
        }
        catch (Exception e)
        {
            await _handleError(e);
        }
    }

    private static Func<bool, Func<Type, bool>> IsInheritedOf(Type type)
    {
        // Example: with a handler registered for an abstract base B, a concrete C deriving from B
        // matches when includeAbstract is true but not when it is false; a handler registered for
        // C itself matches both ways.
        // Matches the exact type or any subclass; interfaces are not matched.
        return includeAbstract => messageType => (includeAbstract || !type.IsAbstract) && (messageType == type || messageType.IsSubclassOf(type));
    }
}
