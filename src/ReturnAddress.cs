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

public sealed class ReturnAddress : IReturnAddress
{
    private readonly Func<Exception, Task> _unhandledError;
    /// <summary>
    /// Weak keys: once nothing else references a message channel its entry can go, and the Handler
    /// finalizer then completes the writer so its task ends.
    /// </summary>
    private readonly ConditionalWeakTable<BaseMessageChannel, Handler> _handles;
    private readonly Channel<ReturnMessage> _channel;
    private readonly Task _runner;

    internal readonly struct ReturnMessage
    {
        internal BaseMessageChannel Channel { get; }

        internal CommandResult InternalMessage { get; }

        internal ReturnMessage(BaseMessageChannel channel, CommandResult internalMessage)
        {
            Channel = channel;
            InternalMessage = internalMessage;
        }
    }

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

        private void DisposePart()
        {
            // The flag keeps the writer from being completed twice, whichever of Dispose and the
            // finalizer runs first.
            if (!_disposed) Writer.TryComplete();
            _disposed = true;
        }

        ~Handler()
        {
            DisposePart();
        }
    }

    public ReturnAddress(Func<Exception, Task> unhandledError)
    {
        _unhandledError = unhandledError ?? throw new ArgumentNullException(nameof(unhandledError));
        _handles = new ConditionalWeakTable<BaseMessageChannel, Handler>();
        _channel = Channel.CreateUnbounded<ReturnMessage>(new UnboundedChannelOptions { SingleReader = true });

        _runner = Task.Run(async () =>
        {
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
                if (msg.Channel.IsAutoCompleted())
                    handler.Dispose();
                handler = null;
            }
        });
    }

    /// <summary>
    /// The returned channel accepts one Send in total, result or error; a channel from
    /// CreateChannel accepts any number.
    /// </summary>
    public IMessageChannel<TMessage> CreateSingleMessageChannel<TMessage>(Func<TMessage, Task> ok, Func<ErrorResult, Task> failure)
        where TMessage : CommandResult
    {
        var messageChannel = new AutoClosedMessageChannel<TMessage>(_channel.Writer);
        this.RegisterMessageChannel(messageChannel, ok, failure);
        return messageChannel;
    }

    public IMessageChannel<TMessage> CreateChannel<TMessage>(Func<TMessage, Task> ok, Func<ErrorResult, Task> falure)
        where TMessage : CommandResult
    {
        var messageChannel = new MessageChannel<TMessage>(_channel.Writer);
        this.RegisterMessageChannel(messageChannel, ok, falure);
        return messageChannel;
    }

    public async Task Complete()
    {
        // Calling Complete a second time throws, because the writer is already completed.
        _channel.Writer.Complete();
        // Waiting for the runner first ensures every queued reply has been forwarded before the
        // handler queues are closed.
        await _runner;
        var handlers = _handles.Select(item => item.Value).ToArray();
        foreach (var writer in handlers)
        {
            writer.Dispose();
        }

        // Returns only after every ok and failure callback still queued has run.
        await Task.WhenAll(handlers.Select(item => item.Completion));
    }

    private void RegisterMessageChannel<TMessage>(BaseMessageChannel messageChannel, Func<TMessage, Task> ok, Func<ErrorResult, Task> failure)
        where TMessage : CommandResult
    {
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
                    try
                    {
                        await ok((TMessage)message);
                    }
                    catch (Exception e)
                    {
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
