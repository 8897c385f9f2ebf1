/*
 * Requests completion items for the input text at a position within a channel location.
 */
using System.Collections.Immutable;

namespace EditorModule.MessageSystem;

public interface ILanguageServerGateway
{
    Task<ImmutableArray<CompletionItem>> GetCompletion(ChannelLocation channelLocation, string allInputText, uint position);
}
