/*
 * Drives CalculatorConsumer and checks two things: the names its handlers record in Handled, and
 * the exceptions it passes to Report. Each test sends messages and awaits Complete before
 * asserting, except the inline test, which asserts first. The tests cover arrival order, which
 * handler a command reaches, unhandled commands and events, handler failures, the older event
 * constructors, IsRegistered, and handling without a channel.
 */
using UniformResourceName;

namespace EditorModule.MessageSystem.Tests;

public class MessageConsumerTests
{
    /// <summary>
    /// Collects every exception the consumer hands to its error delegate. Adding under a lock keeps
    /// the list consistent if calls come from more than one thread.
    /// </summary>
    private readonly List<Exception> _errors = new();

    private Task Report(Exception exception)
    {
        lock (_errors) _errors.Add(exception);
        return Task.CompletedTask;
    }

    [Fact]
    public async Task CommandsReachTheirHandlerInArrivalOrder()
    {
        var consumer = new CalculatorConsumer(Report);

        await consumer.SendMessage(new Greet("first"));
        await consumer.SendMessage(new Greet("second"));
        await consumer.Complete();

        Assert.Equal(new[] { "first", "second" }, consumer.Handled);
        Assert.Empty(_errors);
    }

    [Fact]
    public async Task FirstMatchingHandlerWinsAndBaseRegistrationTakesDerivedCommands()
    {
        var consumer = new CalculatorConsumer(Report);

        await consumer.SendMessage(new Greet("ann"));
        await consumer.SendMessage(new Square());
        await consumer.Complete();

        // Greet has two handlers, but only the first records. Square has no handler of its own and
        // reaches the one registered for its base type Shape.
        Assert.Equal(new[] { "ann", "shape Square" }, consumer.Handled);
    }

    [Fact]
    public async Task CommandWithoutHandlerReachesTheErrorDelegate()
    {
        var consumer = new CalculatorConsumer(Report);

        await consumer.SendMessage(new Unknown());
        await consumer.Complete();

        Assert.IsType<UnhandledCommandException>(Assert.Single(_errors));
    }

    [Fact]
    public async Task HandlerFailureReachesTheErrorDelegateAndTheQueueGoesOn()
    {
        var consumer = new CalculatorConsumer(Report);

        await consumer.SendMessage(new Greet(""));
        await consumer.SendMessage(new Greet("after"));
        await consumer.Complete();

        // The empty name makes the first Greet handler throw. That exception goes to Report, the
        // second Greet handler does not record, and the following message is still processed.
        Assert.Equal("no name", Assert.IsType<ArgumentException>(Assert.Single(_errors)).Message);
        Assert.Equal(new[] { "after" }, consumer.Handled);
    }

    [Fact]
    public async Task EventsReachTheirHandlerAndUnhandledEventsAreDropped()
    {
        var consumer = new CalculatorConsumer(Report);

        await consumer.SendMessage(new Opened());
        await consumer.SendMessage(new Saved());
        await consumer.Complete();

        // Opened has no handler, so it is dropped without reaching Report, unlike an unhandled
        // command.
        Assert.Equal(new[] { "saved" }, consumer.Handled);
        Assert.Empty(_errors);
    }

#pragma warning disable CS0618
    [Fact]
    public void ObsoleteEventConstructorsSetTheSender()
    {
        var byName = new Saved("notes");
        var byUrn = new Saved(Urn.FromNss("tables"));

        // The name-based constructor also sets a URN with the name as its NSS. The URN-based
        // constructor sets the name from the URN's NSS.
        Assert.Equal("notes", byName.SenderPluginUrn.NamespaceSpecificString);
        Assert.Equal("notes", byName.SenderEditorPluginName);
        Assert.Equal("tables", byUrn.SenderEditorPluginName);
    }
#pragma warning restore CS0618

    [Fact]
    public void IsRegisteredCountsConcreteRegistrationsOnly()
    {
        var consumer = new CalculatorConsumer(Report);

        Assert.True(consumer.IsRegistered<Greet>());
        // Square is dispatched through its Shape registration, yet IsRegistered is false for it:
        // only types registered directly count.
        Assert.False(consumer.IsRegistered<Square>());
        Assert.False(consumer.IsRegistered<Unknown>());
    }

    [Fact]
    public async Task WithoutChannelMessagesAreHandledInline()
    {
        var consumer = new CalculatorConsumer(Report, null);

        // The assertion comes before Complete. With a null channel, the handler has already run
        // when the SendMessage task finishes.
        await consumer.SendMessage(new Greet("now"));

        Assert.Equal(new[] { "now" }, consumer.Handled);
        await consumer.Complete();
    }
}
