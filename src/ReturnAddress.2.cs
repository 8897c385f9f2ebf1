using System.Runtime.CompilerServices;
using System.Threading.Channels;
using UniformResourceName;

namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет обратный адресс
/// </summary>
public sealed class ReturnAddress : IReturnAddress
{
    /// <summary>
    /// Обработчик ошибок
    /// </summary>
    private readonly Func<Exception, Task> _unhandledError;

    /// <summary>
    /// Таблица обработчиков
    /// </summary>
    private readonly ConditionalWeakTable<BaseMessageChannel, Handler> _handles;

    /// <summary>
    /// Канал обработки обработчиков
    /// </summary>
    private readonly Channel<ReturnMessage> _channel;
    
    /// <summary>
    /// Главный поток ответов
    /// </summary>
    private readonly Task _runner;
    
    /// <summary>
    /// Представляет возможность добавлять/удалять обработчики сообщения, а также отправлять сообщения конкретному обработчику
    /// </summary>
    public ReturnAddress(Func<Exception, Task> unhandledError)
    {
        ArgumentNullException.ThrowIfNull(unhandledError);
        _unhandledError = unhandledError;
        // A weak table keeps no channel alive, so a handler entry goes away once its channel is no
        // longer referenced.
        _handles = [];

        var channel = Channel.CreateUnbounded<ReturnMessage>(new UnboundedChannelOptions { SingleReader = true });
        _channel = channel;
        _runner = Task.Run(async () =>
        {
            // All replies pass through one reader, so replies from one channel reach their handler
            // in the order they were sent.
            await foreach (var msg in channel.Reader.ReadAllAsync())
            {
                // A reply whose channel has no handler entry is reported to the error delegate and
                // then dropped.
                if (!_handles.TryGetValue(msg.Channel, out var handler))
                {
                    await unhandledError(new InvalidOperationException());
                    continue;
                }

                try
                {
                    await handler.Writer.WriteAsync(msg.InternalMessage);
                }
                catch (ChannelClosedException)
                {
                    // A completed handler means the message came after the one-shot reply or after
                    // shutdown, so it is reported instead.
                    await unhandledError(new MessageQueueClosedException(
                        string.Format(Properties.Resources.MessageQueueWasClosed,
                            msg.InternalMessage)));
                    continue;
                }
                
                // One-shot channels are closed here once their message is delivered, which ends
                // that handler's loop.
                if(msg.Channel.IsAutoCompleted()) // Если у канала гарантированна отправка только одного сообщения, то завершаем его.
                {
                    handler.Dispose();
                }

                // Drops the reference right away so the handler is not kept alive until the next
                // message arrives.
                handler = null;
            }
        });
    }

    /// <inheritdoc/>
    public IMessageChannel<TMessage> CreateSingleMessageChannel<TMessage>(Func<TMessage, Task> ok,
        Func<ErrorResult, Task> failure) where TMessage : CommandResult
    {
        // The channel must be registered before it is returned, or the dispatcher cannot find a
        // handler for the first send.
        var channel = new AutoClosedMessageChannel<TMessage>(_channel.Writer);
        RegisterMessageChannel(channel, ok, failure);
        return channel;
    }
    
    /// <inheritdoc/>
    public IMessageChannel<TMessage> CreateChannel<TMessage>(Func<TMessage, Task> ok, Func<ErrorResult, Task> falure) where TMessage : CommandResult
    {
        var channel = new MessageChannel<TMessage>(_channel.Writer);
        RegisterMessageChannel(channel, ok, falure);
        return channel;
    }

    /// <summary>
    /// Завершить работу
    /// </summary>
    public async Task Complete()
    {
        // The dispatcher is drained first, so every queued reply reaches its handler before the
        // handlers are closed.
        _channel.Writer.Complete();
        await _runner;
        var handlers = _handles.Select(item => item.Value).ToArray();
        foreach (var handler in handlers)
        {
            handler.Dispose();
        }
        // Waits until every handler has processed all the messages it has already received.
        await Task.WhenAll(handlers.Select(item => item.Completion));
    }
    
    private void RegisterMessageChannel<TMessage>(BaseMessageChannel messageChannel, Func<TMessage, Task> ok, Func<ErrorResult, Task> failure)
        where TMessage : CommandResult
    {
        // Each channel gets its own queue and task, so a slow callback holds up only its own
        // replies.
        var channel = Channel.CreateUnbounded<CommandResult>(new UnboundedChannelOptions { SingleReader = true, });
        var channelTask = Task.Run(async () =>
        {
            await foreach (var msgResult in channel.Reader.ReadAllAsync())
            {
                if (msgResult is ErrorResult error)
                {
                    await Failure(error);
                }
                else
                {
                    // The cast holds because the channel's Send methods accept only TMessage or
                    // ErrorResult.
                    var message = (TMessage)msgResult;
                    try
                    {
                        await ok(message);
                    }
                    catch (Exception e)
                    {
                        // Callback exceptions are reported and the loop keeps running for later
                        // messages.
                        await _unhandledError(e);
                    }
                }
            }
        });
        _handles.Add(messageChannel, new Handler(channel.Writer, channelTask));
        return;

        async Task Failure(ErrorResult error)
        {
            try
            {
                await failure(error);
            }
            catch (Exception e)
            {
                await _unhandledError(e);
            }
        }
    }

    /// <summary>
    /// Представляет обработчик канала
    /// </summary>
    private sealed class Handler : IDisposable
    {
        private bool _disposed;
        internal ChannelWriter<CommandResult> Writer { get; }
        internal Task Completion { get; }

        internal Handler(ChannelWriter<CommandResult> writer, Task handlerTask)
        {
            Writer = writer;
            Completion = handlerTask;
        }

        public void Dispose()
        {
            DisposePart();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Завершает работу обработки сообещния
        /// </summary>
        private void DisposePart()
        {
            // TryComplete is harmless if repeated, and the flag keeps Dispose and the finalizer
            // from completing the writer twice.
            if (!_disposed)
            {
                Writer.TryComplete();
            }
            _disposed = true;
        }

        /// <summary>
        /// Completes the writer if the handler is collected without being disposed, so its reading
        /// loop can end.
        /// </summary>
        ~Handler()
        {
            DisposePart();
        }
    }

    /// <summary>
    /// Представляет возвращаемое сообщения
    /// </summary>
    internal readonly struct ReturnMessage
    {
        /// <summary>
        /// Канал передачи обратного сообщения
        /// </summary>
        internal BaseMessageChannel Channel { get; }
        
        /// <summary>
        /// Внутренне, закрытое сообщение
        /// </summary>
        internal CommandResult InternalMessage { get; }
        
        /// <summary>
        /// Pairs a result with the channel that sent it, which serves as the lookup key for its
        /// handler.
        /// </summary>
        internal ReturnMessage(BaseMessageChannel channel, CommandResult internalMessage)
        {
            Channel = channel;
            InternalMessage = internalMessage;
        }
    }
}
