/*
 * Turns view-model objects into Avalonia views. A caller-supplied function maps the view model's
 * full type name to a view type name, and that type is looked up in the view model's own assembly
 * and instantiated. Views built for TabDocument instances are cached per tab and dropped when the
 * tab raises Closed. Views for any other data are built anew on each call. Failures yield a
 * TextBlock naming the problem instead of throwing.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using CommunityToolkit.Mvvm.ComponentModel;
using FunctionalProgramming;
using System;
using System.Collections.Generic;
using System.Linq;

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
        /// Keyed by the tab object itself; Build only ever adds TabDocument entries.
        /// Only views built for a TabDocument are stored, keyed by the tab, so each open tab reuses
        /// its own view.
        /// </summary>
        private readonly Dictionary<object, Control?> _cachedViews;

        public CachedViewLocator(Func<string, string> matchDataContextToView)
        {
            _matchDataContextToView = matchDataContextToView;
            _cachedViews = new Dictionary<object, Control?>();
        }

        /// <summary>
        /// A cached view is returned first; otherwise the view type is looked up in the data's own
        /// assembly and created.
        /// </summary>
        public Control? Build(object? data)
        {
            // The cache is checked first, so the same tab gets the same control back. On a miss, a
            // null view name gives "Invalid Data Type", a type missing from the data's assembly
            // gives "Not Found", and an instantiation that yields nothing gives "Create Instance
            // Failed".
            return data
                .AsOption()
                .Map(o => _cachedViews
                    .GetValueOrDefault(o)
                    .AsOption()
                    .GetOrElse(() => _matchDataContextToView(o.GetType().FullName!)
                        .AsOption()
                        .Match(
                            viewName => data!.GetType().Assembly.GetType(viewName)
                                .AsOption()
                                .Match(
                                    // Failures return a TextBlock naming the problem
                                    // instead of throwing, so a missing view shows up in
                                    // the UI.
                                    type => Activator
                                        .CreateInstance(type)
                                        .AsOption()
                                        .Map(o => o as Control)
                                        .Tap(control => (data as TabDocument)
                                            .AsOption()
                                            .Tap(tab =>
                                            {
                                                // The handler is subscribed before caching so the
                                                // entry can be removed when the tab closes.
                                                tab.Closed += OnTabClosed;
                                                // Add throws on a duplicate key, but a tab already
                                                // cached is returned by the lookup above and never
                                                // reaches this line.
                                                _cachedViews.Add(tab, control);
                                            }))
                                        .GetOrElse(() => new TextBlock { Text = "Create Instance Failed: " + viewName }),
                                    () => new TextBlock { Text = "Not Found: " + viewName }),
                        () => new TextBlock { Text = "Invalid Data Type" })))
                .Unwrap();
        }

        /// <summary>
        /// True only for ObservableObject instances whose full type name the mapping function turns
        /// into a non-null view name.
        /// Only ObservableObject instances with a non-null full type name that the mapping function
        /// resolves are accepted.
        /// </summary>
        public bool Match(object? data)
        {
            return data.AsOption()
                .Where(o => o is ObservableObject)
                .Match(
                    o => o.GetType().FullName
                        .AsOption()
                        .Match(
                            s => _matchDataContextToView(s) is not null,
                            () => false),
                    () => false);
        }

        /// <summary>
        /// Unsubscribing and removing the entry lets a closed tab and its view be freed.
        /// </summary>
        private void OnTabClosed(object? sender, EventArgs e)
        {
            (sender as TabDocument).AsOption().Tap(document =>
            {
                // Unsubscribing and removing the entry releases the tab and its view, and makes a
                // later Build for that tab create a fresh view.
                document.Closed -= OnTabClosed;
                _cachedViews.Remove(document);
            });
        }
    }
}
