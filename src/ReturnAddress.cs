/*
 * Routes replies back to the callbacks of whoever created a reply channel. Each created channel
 * gets its own queue and a task that calls ok for results or failure for ErrorResult values.
 * Senders write through their channel into one shared queue, and a single runner task forwards
 * each message to the creator's queue, found by channel identity. After forwarding the first
 * message of a single-message channel, the runner completes that channel's queue. Callback
 * exceptions and routing failures go to the unhandledError delegate.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using System.Threading.Tasks;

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
    /// Weak keys: once nothing else references a message channel its entry can go, and the Handler
    /// finalizer then completes the writer so its task ends.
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
            // The flag keeps the writer from being completed twice, whichever of Dispose and the
            // finalizer runs first.
            if (!_disposed) Writer.TryComplete();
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
    /// Представляет возможность добавлять/удалять обработчики сообщения, а также отправлять сообщения конкретному обработчику
    /// </summary>
    public ReturnAddress(Func<Exception, Task> unhandledError)
    {
        _unhandledError = unhandledError ?? throw new ArgumentNullException(nameof(unhandledError));
        // A weak table keeps no channel alive, so a handler entry goes away once its channel is no
        // longer referenced.
        _handles = new ConditionalWeakTable<BaseMessageChannel, Handler>();
        _channel = Channel.CreateUnbounded<ReturnMessage>(new UnboundedChannelOptions { SingleReader = true });

        _runner = Task.Run(async () =>
        {
            // All replies pass through one reader, so replies from one channel reach their handler
            // in the order they were sent.
            await foreach (var msg in _channel.Reader.ReadAllAsync())
            {
                // A channel without an entry is reported as InvalidOperationException, and its
                // message is skipped.
                if (!_handles.TryGetValue(msg.Channel, out var handler))
                {
                    await unhandledError(new InvalidOperationException());
                    continue;
                }

                var messageQueueWasClosed = false;
                try
                {
                    await handler.Writer.WriteAsync(msg.InternalMessage);
                }
                catch (ChannelClosedException)
                {
                    // A handler queue already completed by Dispose rejects the write, which is
                    // reported as MessageQueueClosedException carrying the message text.
                    // A completed handler means the message came after the one-shot reply or after
                    // shutdown, so it is reported instead.
                    messageQueueWasClosed = true;
                }

                if (messageQueueWasClosed)
                {
                    await unhandledError(new MessageQueueClosedException(string.Format(Properties.Resources.MessageQueueWasClosed, msg.InternalMessage)));
                    continue;
                }

                // Single-message channels have their handler queue completed right after
                // forwarding, so the handler task finishes once that one message has been
                // processed.
                if (msg.Channel.IsAutoCompleted()) // Если у канала гарантированна отправка только одного сообщения, то завершаем его.
                    handler.Dispose();
                // Drops the reference right away so the handler is not kept alive until the next
                // message arrives.
                handler = null;
            }
        });
    }

    /// <summary>
    /// The returned channel accepts one Send in total, result or error; a channel from
    /// CreateChannel accepts any number.
    /// </summary>
    /// <inheritdoc/>
    public IMessageChannel<TMessage> CreateSingleMessageChannel<TMessage>(Func<TMessage, Task> ok, Func<ErrorResult, Task> failure)
        where TMessage : CommandResult
    {
        // The channel must be registered before it is returned, or the dispatcher cannot find a
        // handler for the first send.
        var messageChannel = new AutoClosedMessageChannel<TMessage>(_channel.Writer);
        this.RegisterMessageChannel(messageChannel, ok, failure);
        return messageChannel;
    }

    /// <inheritdoc/>
    public IMessageChannel<TMessage> CreateChannel<TMessage>(Func<TMessage, Task> ok, Func<ErrorResult, Task> failure)
        where TMessage : CommandResult
    {
        var messageChannel = new MessageChannel<TMessage>(_channel.Writer);
        this.RegisterMessageChannel(messageChannel, ok, failure);
        return messageChannel;
    }

    /// <summary>
    /// Завершить работу
    /// </summary>
    public async Task Complete()
    {
        // Calling Complete a second time throws, because the writer is already completed.
        _channel.Writer.Complete();
        // Waiting for the runner first ensures every queued reply has been forwarded before the
        // handler queues are closed.
        await _runner;
        var handlers = _handles.Select(item => item.Value).ToArray();
        foreach (var handler in handlers)
        {
            handler.Dispose();
        }

        // Returns only after every ok and failure callback still queued has run.
        await Task.WhenAll(handlers.Select(item => item.Completion));
    }

    private void RegisterMessageChannel<TMessage>(BaseMessageChannel messageChannel, Func<TMessage, Task> ok, Func<ErrorResult, Task> failure)
        where TMessage : CommandResult
    {
        // Each channel gets its own queue and task, so a slow callback holds up only its own
        // replies.
        var channel = Channel.CreateUnbounded<CommandResult>(new UnboundedChannelOptions { SingleReader = true });
        // Runs until the handler queue is completed by Dispose, the finalizer or Complete;
        // exceptions from callbacks, including a failed cast, are reported and never stop the
        // loop.
        var task = Task.Run(async () =>
        {
            await foreach (var message in channel.Reader.ReadAllAsync())
            {
                if (message is ErrorResult error)
                    await OnError(error);
                else
                {
                    // The cast holds because the channel's Send methods accept only TMessage or
                    // ErrorResult.
                    try
                    {
                        await ok((TMessage)message);
                    }
                    catch (Exception e)
                    {
                        // Callback exceptions are reported and the loop keeps running for later
                        // messages.
                        await _unhandledError(e);
                    }
                }
            }

            async Task OnError(ErrorResult error)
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
        });
        // The handler task only reads its own queue, and nothing writes to that queue until this
        // entry exists, because the channel is returned to callers only after registration.
        _handles.Add(messageChannel, new Handler(channel.Writer, task));
    }
}
