/*
 * Consumer identified by a plugin URN that accepts untyped messages asynchronously.
 */
using UniformResourceName;

namespace EditorModule.MessageSystem;

public interface IMessageConsumer
{
    Urn PluginUrn { get; }
    Task SendMessage(object message);
}
