/*
 * Finds the view for a view model by mapping its full type name to a view type name through the
 * supplied function. Build creates that view, or returns a TextBlock that names the failed step.
 * Match accepts only ObservableObject instances whose name maps to a non-null view name.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using CommunityToolkit.Mvvm.ComponentModel;
using FunctionalProgramming;

namespace EditorModule.MessageSystem;

public class ViewLocator : IDataTemplate
{
    private readonly Func<string, string> _matchDataContextToView;

    public ViewLocator(Func<string, string> matchDataContextToView)
    {
        // Memoized, so repeated lookups for the same type name reuse the first mapping.
        _matchDataContextToView = matchDataContextToView.Memoize();
    }
    
    public Control Build(object? data)
    {
        // Null data has no type name and yields the Invalid Data Type block.
        return (data?.GetType().FullName)
            .AsOption()
            .Map(s => _matchDataContextToView(s))
            .Match<Control>(viewName =>
                {
                    // The view type is searched only in the data object's own assembly; a name
                    // that is not found there yields the Not Found block.
                    return data!.GetType().Assembly.GetType(viewName)
                        .AsOption()
                        .Match<Control>(type =>
                        {
                            // CreateInstance needs a parameterless constructor, and the cast
                            // throws if the created object is not a Control.
                            return (Control)Activator
                                .CreateInstance(type)
                                .AsOption()
                                .GetOrElse(() => new TextBlock { Text = "Create Instance Failed: " + viewName });
                        }, () => new TextBlock { Text = "Not Found: " + viewName });
                },
                () => new TextBlock { Text = "Invalid Data Type" });
    }

    public bool Match(object? data)
    {
        // Data that is not an ObservableObject is rejected before the mapping function runs.
        return data
            .AsOption()
            .Where(o => o is ObservableObject)
            .Match(o => o
                    .GetType()
                    .FullName
                    .AsOption()
                    .Match(s => _matchDataContextToView(s) != null, () => false),
                () => false);
    }
}
