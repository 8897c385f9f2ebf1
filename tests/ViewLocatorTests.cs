/*
 * Checks ViewLocator and CachedViewLocator. Both pass a view model's full type name through a
 * mapping function, create the view type it names, and fall back to a TextBlock holding an error
 * text. Map records each name it is asked for and returns null for names ending in Unmapped. The
 * tab test shows CachedViewLocator keeping a tab's view until the tab is closed.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using UniformResourceName;

namespace EditorModule.MessageSystem.Tests;

// The plugin's view models, views and tab; the mapping turns "XViewModel" and "X" into "XView".

public sealed class NoteViewModel : ObservableObject
{
}

public sealed class NoteView : Border
{
}

public sealed class SketchViewModel : ObservableObject
{
}

/// <summary>
/// Derives from no control, and the test expects building it to give the Create Instance Failed
/// text.
/// </summary>
public sealed class SketchView
{
}

/// <summary>
/// The test expects the mapped name of this view model to give the Not Found text.
/// </summary>
public sealed class LostViewModel : ObservableObject
{
}

public sealed class NoteTab : TabDocument
{
    public NoteTab() : base(Guid.NewGuid())
    {
    }

#pragma warning disable CS0672
    public override Urn PluginUrn { get; } = Urn.FromNss("notes");
#pragma warning restore CS0672

    public override bool IsModified() => false;
}

public sealed class NoteTabView : Border
{
}

public class ViewLocatorTests
{
    private readonly List<string> _mapped = new();

    private string Map(string viewModelName)
    {
        _mapped.Add(viewModelName);
        // For example, a full name ending in NoteViewModel becomes one ending in NoteView.
        // Returning null for Unmapped leads to the Invalid Data Type text.
        return viewModelName.EndsWith("Unmapped") ? null! : viewModelName.Replace("ViewModel", "") + "View";
    }

    [Fact]
    public void BuildsTheMappedViewAndMapsEachTypeOnce()
    {
        var locator = new ViewLocator(Map);

        Assert.IsType<NoteView>(locator.Build(new NoteViewModel()));
        Assert.IsType<NoteView>(locator.Build(new NoteViewModel()));

        // Two builds of NoteViewModel call Map only once, so the mapped name is kept per type.
        Assert.Equal(new[] { typeof(NoteViewModel).FullName }, _mapped);
    }

    [Fact]
    public void FailuresBecomeTextBlocks()
    {
        var locator = new ViewLocator(Map);
        var cached = new CachedViewLocator(Map);
        string Text(Control? control) => Assert.IsType<TextBlock>(control).Text!;

        Assert.Equal("Not Found: " + typeof(LostViewModel).FullName!.Replace("ViewModel", "") + "View", Text(locator.Build(new LostViewModel())));
        Assert.Equal("Invalid Data Type", Text(locator.Build(null)));
        // A null mapped name gives the same text as null data.
        Assert.Equal("Invalid Data Type", Text(cached.Build(new Unmapped())));
        Assert.Equal("Create Instance Failed: " + typeof(SketchView).FullName, Text(cached.Build(new SketchViewModel())));
    }

    [Fact]
    public void MatchesOnlyMappedObservableObjects()
    {
        var locator = new ViewLocator(Map);

        Assert.True(locator.Match(new NoteViewModel()));
        Assert.False(locator.Match(new Unmapped()));
        Assert.False(locator.Match(new Greet("not observable")));
        Assert.False(locator.Match(null));
    }

    [Fact]
    public void TabKeepsItsViewUntilItCloses()
    {
        var locator = new CachedViewLocator(Map);
        var tab = new NoteTab();

        var first = locator.Build(tab);
        Assert.IsType<NoteTabView>(first);
        Assert.Same(first, locator.Build(tab));
        // Plain view models get a new view on each build. Only the tab's view is reused.
        Assert.NotSame(locator.Build(new NoteViewModel()), locator.Build(new NoteViewModel()));

        // OnClose returns true, and after it Build creates a new view for the same tab.
        Assert.True(tab.OnClose());
        Assert.NotSame(first, locator.Build(tab));
        // Id is the UniqueId Guid as text, and DocumentUrn has the same NSS as the tab's
        // PluginUrn.
        Assert.Equal(tab.UniqueId.ToString(), tab.Id);
        Assert.Equal("notes", tab.DocumentUrn.NamespaceSpecificString);
    }
}

public sealed class Unmapped : ObservableObject
{
}
