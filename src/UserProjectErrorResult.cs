/*
 * Error result that groups user project errors with the plugin and component names they belong to;
 * all values are stored without checks.
 */
using System.Collections.Immutable;

namespace EditorModule.MessageSystem;

public sealed class UserProjectErrorResult : ErrorResult
{
    public ImmutableArray<UserProjectError> Errors {get;}
    
    public UserProjectErrorResult(ImmutableArray<UserProjectError> errors, string pluginName, string componentName)
    {
        PluginName = pluginName;
        ComponentName = componentName;
        Errors = errors;
    }

    public string ComponentName { get; }
    public string PluginName { get; }
}
