using System;
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using CommunityToolkit.Mvvm.ComponentModel;
using FunctionalProgramming;

namespace EditorModule.MessageSystem
{
    /// <summary>
    /// Given a view model, returns the corresponding view if possible.
    /// </summary>
    public class CachedViewLocator : IDataTemplate
    {
        /// <summary>
        /// Maps a view model's full type name to a view type name; a null result means no view
        /// exists for it.
        /// </summary>
        private readonly Func<string, string> _matchDataContextToView;
        
        /// <summary>
        /// Only views built for a TabDocument are stored, keyed by the tab, so each open tab reuses
        /// its own view.
        /// </summary>
        private readonly Dictionary<object, Control> _cachedViews;
        
        public CachedViewLocator(Func<string, string> matchDataContextToView)
        {
            _matchDataContextToView = matchDataContextToView;
            _cachedViews = new Dictionary<object, Control>();
        }
        
        /// <summary>
        /// A cached view is returned first; otherwise the view type is looked up in the data's own
        /// assembly and created.
        /// </summary>
        public Control Build(object data)
        {
            return data
                .AsOption()
                .Map(o =>
                {
                    return _cachedViews
                        .GetValueOrDefault(o)
                        .AsOption()
                        .GetOrElse(() =>
                        {
                            return _matchDataContextToView(o.GetType().FullName!)
                                .AsOption()
                                .Match(
                                    viewName =>
                                    {
                                        return data.GetType().Assembly
                                            .GetType(viewName)
                                            .AsOption()
                                            .Match(
                                                type =>
                                                {
                                                    // Failures return a TextBlock naming the problem
                                                    // instead of throwing, so a missing view shows up in
                                                    // the UI.
                                                    return Activator.CreateInstance(type)
                                                        .AsOption()
                                                        .Map(o => o as Control)
                                                        .Tap(control =>
                                                        {
                                                            (data as TabDocument).AsOption()
                                                                .Tap(tab =>
                                                                {
                                                                    // The handler is subscribed before caching so the
                                                                    // entry can be removed when the tab closes.
                                                                    tab.Closed += OnTabClosed;
                                                                    // Add throws on a duplicate key, but a tab already
                                                                    // cached is returned by the lookup above and never
                                                                    // reaches this line.
                                                                    _cachedViews.Add(tab, control);
                                                                });
                                                            
                                                        })
                                                        .GetOrElse(() => new TextBlock { Text = $"Create Instance Failed: {viewName}" });
                                                },
                                                () => new TextBlock { Text = $"Not Found: {viewName}" });
                                    },
                                    () => new TextBlock { Text = "Invalid Data Type" });
                        });
                })
                .Unwrap();
        }

        /// <summary>
        /// Only ObservableObject instances with a non-null full type name that the mapping function
        /// resolves are accepted.
        /// </summary>
        public bool Match(object? data)
        {
            return data
                .AsOption()
                .Where(o => o is ObservableObject)
                .Match(
                    o => o.GetType()
                        .FullName
                        .AsOption()
                        .Match(
                            s =>
                            {
                                return _matchDataContextToView(s) is not null;
                            },
                            () => false),
                    () => false);
        }

        /// <summary>
        /// Unsubscribing and removing the entry lets a closed tab and its view be freed.
        /// </summary>
        private void OnTabClosed(object? sender, EventArgs e)
        {
            (sender as TabDocument)
                .AsOption()
                .Tap(document =>
                {
                    document.Closed -= OnTabClosed;
                    _cachedViews.Remove(document);
                });
        }
    }
}
