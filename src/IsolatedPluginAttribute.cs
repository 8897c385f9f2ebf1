/*
 * Assembly-level attribute naming a context; since AllowMultiple defaults to false, an assembly
 * can carry only one.
 */
namespace EditorModule.MessageSystem;

/// <summary>
/// Помечает сборку плагина, загружаемую в отдельный контекст.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
public class IsolatedPluginAttribute : Attribute
{
	/// <summary>
	/// Name of the separate load context that the plugin assembly is loaded into.
	/// </summary>
	public string ContextName { get; }

	public IsolatedPluginAttribute(string contextName)
	{
		ContextName = contextName;
	}
}
