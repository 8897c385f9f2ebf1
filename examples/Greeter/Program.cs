// The editor's side: takes the plugin's consumers, sends a command that carries a one-shot return
// address, then one that no handler takes.
using EditorModule.MessageSystem;
using EditorModule.MessageSystem.CommandHeaders;
using UniformResourceName;

var name = args.Length > 0 ? args[0] : "world";
var consumer = new GreeterPlugin().GetMessageConsumersV2().Single();
var returnAddress = new ReturnAddress(e => Console.Out.WriteLineAsync("Unhandled: " + e.Message));
var replied = new TaskCompletionSource();

var channel = returnAddress.CreateSingleMessageChannel<Greeting>(
    greeting => { Console.WriteLine("Reply: " + greeting.Text); replied.SetResult(); return Task.CompletedTask; },
    error => { Console.WriteLine("Failure: " + error); replied.SetResult(); return Task.CompletedTask; });
await consumer.SendMessage(new Greet(name, channel.CreateHeader()));
await replied.Task;

await consumer.SendMessage(new Farewell());
await ((MessageConsumer)consumer).Complete();
await returnAddress.Complete();

// The plugin's side: its composition root hands out a consumer that answers Greet.
class GreeterPlugin : PluginCompositionRoot
{
    public override IEnumerable<IMessageConsumer> GetMessageConsumersV2()
    {
        yield return new GreeterConsumer();
    }
}

class GreeterConsumer : MessageConsumer
{
    public GreeterConsumer() : base(e => Console.Out.WriteLineAsync("Error: " + e.Message))
    {
        RegisterCommandHandler<Greet>(command =>
            command.Header.ReturnChannel.Send(new Greeting($"Hello, {command.Name}!")).AsTask());
    }

    public override Urn PluginUrn { get; } = Urn.FromNss("greeter");
}

class Greet(string name, ReturnAddressHeader<Greeting> header) : ReturnAddressCommand<Greeting>(header)
{
    public string Name { get; } = name;
}

class Greeting(string text) : CommandResult
{
    public string Text { get; } = text;
}

class Farewell : Command
{
}
