/*
 * Checks the shared result and error types. It covers singleton results, how ErrorCode prints and
 * when it counts as empty, the resource-based messages of the exception types, ChannelLocation
 * equality, and how ErrorChannel forwards an exception to its delegate and completes with the
 * delegate's task.
 */
namespace EditorModule.MessageSystem.Tests;

public class ResultsAndErrorsTests
{
    [Fact]
    public void ResultsHaveSingleInstances()
    {
        Assert.Same(SuccessfulResult.Instance, SuccessfulResult.Instance);
        Assert.Same(CanceledResult.Instance, CanceledResult.Instance);
    }

    [Fact]
    public void ErrorCodePrintsCategoryAndHexAndIsEmptyWithoutCategory()
    {
        // 26 is 0x1A, so the code prints the category followed by the value in uppercase hex
        // padded to four digits. 0x12345 needs five digits and is printed in full.
        Assert.Equal("ST001A", new ErrorCode(ErrorCategory.ST, 26).ToString());
        Assert.Equal("ST12345", new ErrorCode(ErrorCategory.ST, 0x12345).ToString());
        // Emptiness depends on the category alone. A zero value with ST is not empty, while
        // ErrorCategory.None is empty whatever the value.
        Assert.False(new ErrorCode(ErrorCategory.ST, 0).IsEmty);
        Assert.True(new ErrorCode(ErrorCategory.None, 26).IsEmty);
    }

    [Fact]
    public void ExceptionsTakeTheirMessagesFromResources()
    {
        var command = new Greet("ann");
        var handler = new CalculatorConsumer(_ => Task.CompletedTask);

        // Only the unsupported-command message is compared in full. The other messages are checked
        // only by the text they contain or start with.
        Assert.Equal($"Command '{command}' is not supported by '{handler}'", new UnhandledCommandException(command, handler).Message);
        Assert.Contains(command.ToString()!, new UnhandledCommandException(command, new TimeoutException()).Message);
        Assert.Contains(typeof(SystemErrorResult).FullName!, new UnhandledErrorResultException(new SystemErrorResult(new TimeoutException())).Message);
        Assert.Contains(typeof(SystemErrorResult).FullName!, new UnhandledErrorResultException(new SystemErrorResult(new TimeoutException()), new TimeoutException()).Message);
        Assert.StartsWith("At '{0}' channel command", new ContractException(new TimeoutException()).Message);
        Assert.StartsWith("Message channel was closed", new MessageQueueClosedException().Message);
    }

    [Fact]
    public void ChannelLocationIsAnOrdinalDictionaryKey()
    {
        // Equality is ordinal and uses all three parts. A different case in either string, or a
        // different number, gives a different key.
        var locations = new Dictionary<ChannelLocation, string> { [new ChannelLocation("c1", "Editor", 1)] = "found" };

        Assert.Equal("found", locations[new ChannelLocation("c1", "Editor", 1)]);
        Assert.False(locations.ContainsKey(new ChannelLocation("c1", "editor", 1)));
        Assert.False(locations.ContainsKey(new ChannelLocation("c1", "Editor", 2)));
        Assert.True(new ChannelLocation("c1", "Editor", 1) != new ChannelLocation("C1", "Editor", 1));
    }

    [Fact]
    public async Task ErrorChannelHandsTheExceptionToItsDelegate()
    {
        var delivered = new TaskCompletionSource();
        Exception? received = null;
        var channel = new ErrorChannel(exception =>
        {
            received = exception;
            return delivered.Task;
        });
        var error = new TimeoutException();

        // Send calls the delegate at once, since received is already set here. Its task follows
        // the delegate's task and stays incomplete until delivered is set.
        var sending = channel.Send(error);

        Assert.Same(error, received);
        Assert.False(sending.IsCompleted);
        delivered.SetResult();
        await sending;
    }
}
