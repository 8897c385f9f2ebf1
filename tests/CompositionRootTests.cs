/*
 * Checks how a plugin composition root behaves. An empty root has no view locator, consumers or
 * factories. The V2 members of a root that overrides only the older members return the objects of
 * those members. A factory that does not implement IDocumentFactoryV2 throws only when the V2
 * sequence is enumerated, not when it is requested.
 */
using Avalonia.Controls.Templates;
using UniformResourceName;

namespace EditorModule.MessageSystem.Tests;

#pragma warning disable CS0618, CS0672
public class CompositionRootTests
{
    private sealed class EmptyRoot : PluginCompositionRoot
    {
    }

    private sealed class OldStyleRoot : PluginCompositionRoot
    {
        public readonly CalculatorConsumer Consumer = new(_ => Task.CompletedTask);
        public readonly IDataTemplate Locator = new ViewLocator(name => name);

        public override IDataTemplate? ViewLocatorNew => Locator;

        public override IEnumerable<MessageConsumer> GetMessageConsumers()
        {
            yield return Consumer;
        }

        /// <summary>
        /// NoteFactory implements the V2 interface, and the test expects the V2 sequence to yield
        /// this same factory with a DocumentUrn equal to its PluginUrn "notes".
        /// </summary>
        public override IEnumerable<IDocumentFactory> GetDocumentFactory()
        {
            yield return new NoteFactory();
        }
    }

    private sealed class V1Root : PluginCompositionRoot
    {
        public override IEnumerable<IDocumentFactory> GetDocumentFactory()
        {
            yield return new V1Factory();
        }
    }

    private sealed class NoteFactory : IDocumentFactoryV2
    {
        public Urn PluginUrn { get; } = Urn.FromNss("notes");

        public Task<TabDocument> CreateDocument(Guid componentUId) => Task.FromResult<TabDocument>(new NoteTab());
    }

    private sealed class V1Factory : IDocumentFactory
    {
        public Task<TabDocument> CreateDocument(Guid componentUId) => Task.FromResult<TabDocument>(new NoteTab());
    }

    [Fact]
    public void DefaultsAreEmpty()
    {
        var root = new EmptyRoot();

        Assert.Null(root.ViewLocator);
        Assert.Empty(root.GetMessageConsumersV2());
        Assert.Empty(root.GetDocumentFactoryV2());
    }

    [Fact]
    public void V2MembersFallBackToTheObsoleteOnes()
    {
        var root = new OldStyleRoot();

        Assert.Same(root.Locator, root.ViewLocator);
        Assert.Same(root.Consumer, Assert.Single(root.GetMessageConsumersV2()));
        var factory = Assert.Single(root.GetDocumentFactoryV2());
        Assert.Equal("notes", factory.DocumentUrn.NamespaceSpecificString);
    }

    [Fact]
    public void FactoryThatIsNoV2FailsWhenEnumerated()
    {
        var factories = new V1Root().GetDocumentFactoryV2();

        // Getting the sequence does not throw. The cast fails only when ToList enumerates it,
        // because V1Factory is not an IDocumentFactoryV2.
        Assert.Throws<InvalidCastException>(() => factories.ToList());
    }
}
