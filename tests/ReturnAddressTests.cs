/*
 * Sends replies back through a ReturnAddress. Channels are made with an Ok callback for answers
 * and a Failure callback for ErrorResults, headers carry a channel into Add and Fail, and
 * CalculatorConsumer replies through them. Unhandled is the error delegate for both the return
 * address and the consumer. Tests that assert on callbacks first await Complete on whatever they
 * created, so every reply has been delivered.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using EditorModule.MessageSystem.CommandHeaders;

namespace EditorModule.MessageSystem.Tests;

public class ReturnAddressTests
{
    /// <summary>
    /// Callbacks are invoked by the return address and the consumer, so these queues accept entries
    /// from any thread and keep their order for the assertions.
    /// </summary>
    private readonly ConcurrentQueue<Exception> _unhandled = new();
    private readonly ConcurrentQueue<int> _answers = new();
    private readonly ConcurrentQueue<ErrorResult> _failures = new();

    private Task Unhandled(Exception exception)
    {
        _unhandled.Enqueue(exception);
        return Task.CompletedTask;
    }

    private Task Ok(Answer answer)
    {
        _answers.Enqueue(answer.Value);
        return Task.CompletedTask;
    }

    private Task Failure(ErrorResult error)
    {
        _failures.Enqueue(error);
        return Task.CompletedTask;
    }

    [Fact]
    public async Task OneShotChannelCarriesOneReplyAndRefusesTheNext()
    {
        var returnAddress = new ReturnAddress(Unhandled);
        var consumer = new CalculatorConsumer(Unhandled);
        var channel = returnAddress.CreateSingleMessageChannel<Answer>(Ok, Failure);

        // Add(2, 3) makes the consumer send Answer(5) over the one-shot channel, which then
        // refuses any further Send with MessageQueueClosedException.
        await consumer.SendMessage(new Add(2, 3, channel.CreateHeader()));
        await consumer.Complete();
        var refused = await Assert.ThrowsAsync<MessageQueueClosedException>(() => channel.Send(new Answer(9)).AsTask());
        await returnAddress.Complete();

        Assert.Equal(new[] { 5 }, _answers);
        Assert.StartsWith("Message channel was closed", refused.Message);
        Assert.Empty(_unhandled);
    }

    [Fact]
    public async Task ErrorResultsGoToFailureNotOk()
    {
        var returnAddress = new ReturnAddress(Unhandled);
        var consumer = new CalculatorConsumer(Unhandled);
        var channel = returnAddress.CreateSingleMessageChannel<Answer>(Ok, Failure);
        var error = new SystemErrorResult(new TimeoutException());

        await consumer.SendMessage(new Fail(error, channel.CreateHeader()));
        await consumer.Complete();
        await returnAddress.Complete();

        // SystemErrorResult is an ErrorResult, so it reaches Failure as the same instance and Ok
        // is never called.
        Assert.Same(error, Assert.Single(_failures));
        Assert.Empty(_answers);
    }

    [Fact]
    public async Task OngoingChannelCarriesRepliesInOrderAndCompleteWaitsForThem()
    {
        var returnAddress = new ReturnAddress(Unhandled);
        // Each reply waits 20 ms in its callback, yet the answers still arrive as 1 to 5. The
        // callbacks run one after another in sending order, and Complete returns only after the
        // last one.
        var channel = returnAddress.CreateChannel<Answer>(async answer =>
        {
            await Task.Delay(20);
            await Ok(answer);
        }, Failure);

        for (var i = 1; i <= 5; i++)
        {
            await channel.Send(new Answer(i));
        }
        await returnAddress.Complete();

        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, _answers);
    }

    [Fact]
    public async Task FailingCallbackReachesUnhandledErrorAndLaterRepliesArrive()
    {
        var returnAddress = new ReturnAddress(Unhandled);
        // Answer 1 makes the callback throw. That exception goes to the return address's error
        // delegate, and Answer 2 is still delivered to Ok.
        var channel = returnAddress.CreateChannel<Answer>(answer =>
            answer.Value == 1 ? throw new InvalidOperationException("bad reply") : Ok(answer), Failure);

        await channel.Send(new Answer(1));
        await channel.Send(new Answer(2));
        await returnAddress.Complete();

        Assert.Equal("bad reply", Assert.Single(_unhandled).Message);
        Assert.Equal(new[] { 2 }, _answers);
    }

    [Fact]
    public async Task UserProjectErrorsTravelToFailure()
    {
        var returnAddress = new ReturnAddress(Unhandled);
        var channel = returnAddress.CreateChannel<Answer>(Ok, Failure);
        // The error is wrapped in a UserProjectErrorResult and sent through a header built by
        // ReturnAddressHeader.From. It arrives at Failure with its text unchanged.
        var error = new UserProjectError("Build", "missing ';'", new ErrorCode(ErrorCategory.ST, 26), null);

        await ReturnAddressHeader.From(channel).ReturnChannel.Send(
            new UserProjectErrorResult(ImmutableArray.Create(error), "calculator", "main"));
        await returnAddress.Complete();

        var result = Assert.IsType<UserProjectErrorResult>(Assert.Single(_failures));
        Assert.Equal("missing ';'", Assert.Single(result.Errors).Text);
    }

    [Fact]
    public void HeadersWrapTheChannel()
    {
        var channel = new ReturnAddress(Unhandled).CreateChannel<Answer>(Ok, Failure);
        var command = new Add(1, 1, ReturnAddressHeader.From(channel));

        // Both ways of making a header keep the same channel instance. The non-generic
        // ReturnAddressCommand view exposes the same header instance.
        Assert.Same(channel, channel.CreateHeader().ReturnChannel);
        Assert.Same(channel, command.Header.ReturnChannel);
        Assert.Same(command.Header, ((ReturnAddressCommand)command).Header);
    }

    [Fact]
    public async Task EmptyHeaderDiscardsResultsAndErrors()
    {
        // The Answer from Add and the ErrorResult from Fail are both dropped, and nothing reaches
        // Unhandled.
        var command = new Add(1, 2, new EmptyHeader());
        var consumer = new CalculatorConsumer(Unhandled);

        await consumer.SendMessage(command);
        await consumer.SendMessage(new Fail(new SystemErrorResult(new TimeoutException()), new EmptyHeader()));
        await consumer.Complete();

        Assert.Empty(_unhandled);
    }
}
