/*
 * Assembly-level attribute naming a context; since AllowMultiple defaults to false, an assembly
 * can carry only one.
 */
namespace EditorModule.MessageSystem;

[AttributeUsage(AttributeTargets.Assembly)]
public class IsolatedPluginAttribute : Attribute
{
	public string ContextName { get; }

	public IsolatedPluginAttribute(string contextName)
	{
		ContextName = contextName;
	}
}
