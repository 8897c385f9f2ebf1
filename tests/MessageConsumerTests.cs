using EditorModule.MessageSystem;
using UniformResourceName;

namespace EditorModule.MessageSystem.Tests;

public class MessageConsumerTests
{
    private sealed class Greet : Command
    {
        public Greet(string name) => Name = name;
        public string Name { get; }
    }

    private sealed class GreetingConsumer : MessageConsumer
    {
        public readonly List<string> Greeted = new();

        public GreetingConsumer(Func<Exception, Task> handleError) : base(handleError)
        {
            RegisterCommandHandler<Greet>(command =>
            {
                Greeted.Add(command.Name);
                return Task.CompletedTask;
            });
        }

        public override Urn PluginUrn { get; } = Urn.FromNss("greeting");
    }

    [Fact]
    public async Task CommandsReachTheirHandlerInArrivalOrder()
    {
        var errors = new List<Exception>();
        var consumer = new GreetingConsumer(e => { errors.Add(e); return Task.CompletedTask; });

        await consumer.SendMessage(new Greet("first"));
        await consumer.SendMessage(new Greet("second"));
        await consumer.Complete();

        Assert.Equal(new[] { "first", "second" }, consumer.Greeted);
        Assert.Empty(errors);
    }
}
