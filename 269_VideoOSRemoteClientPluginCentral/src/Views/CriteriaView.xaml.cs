/*
 * Keeps the edited search definition or an activated attribute scrolled into view in the criteria
 * ScrollViewer, and reports whether that viewer is at its bottom. It listens to PropertyChanged on
 * whichever ISearchViewModel is the DataContext; when InEditSearchDefinition changes, it finds the
 * matching category header once layout has run and scrolls to it. ScrollIntoView works out the
 * control's top in content coordinates and either scrolls at once or stores a pending offset in
 * _nextOffset. DoScrollIntoView then applies that offset once at Loaded priority, which merges
 * several requests into a single scroll.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.SearchCategory;
using VideoOS.UI.Common.WPF.Utils;

#endregion using

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views;

/// <summary>
/// UI user control that presents the list with search definitions (filters)
/// </summary>
[SuppressMessage("Sonar", "S2933:Make field 'readonly'", Justification = "This properties must be initialized late")]
public partial class CriteriaView
{
    /// <summary>
    /// Minimum height of the target rectangle, so a control that is not yet measured (ActualHeight
    /// 0) still counts as 39 units tall in the viewport check.
    /// </summary>
    private double _minAttributeEditCtrlHeight = 39;

    /// <inheritdoc />
    public CriteriaView()
    {
        this.InitializeComponent();

        DataContextChanged += CriteriaView_DataContextChanged;
    }

    /// <summary>
    /// Moves the subscription from the old view model to the new one, so only the current view
    /// model drives scrolling.
    /// </summary>
    private void CriteriaView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is ISearchViewModel oldVm)
        {
            oldVm.PropertyChanged -= CriteriaView_PropertyChanged;
        }

        if (e.NewValue is ISearchViewModel newVm)
        {
            newVm.PropertyChanged += CriteriaView_PropertyChanged;
        }
    }

    internal void CriteriaView_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ISearchViewModel.InEditSearchDefinition))
        {
            if (DataContext is not ISearchViewModel vm)
            {
                return;
            }

            if (vm.InEditSearchDefinition == null)
            {
                return;
            }

            // Queued at Loaded priority so it runs after pending layout and the header for the new
            // definition can be found among the descendants.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                var scHeaders = GetCategoryHeaders(_scroll);
                // Matches by reference between the header's DataContext and the definition.
                var scHeader = scHeaders.FirstOrDefault(i => i.DataContext == vm.InEditSearchDefinition);

                if (scHeader != null)
                {
                    // Scrolls immediately and replaces any queued offset.
                    ScrollIntoView(scHeader, overridePendingScrollings: true, isSynchronous: true);
                }
            }));
        }
    }

    internal void SearchDefinitionView_OnDefinitionActivated(object sender, DefinitionActivatedEventArgs e)
    {
        // With no attribute view, the sender is scrolled to and pending scrolls are overridden;
        // with an attribute view, a pending scroll is kept unless the call is synchronous.
        ScrollIntoView(e.AttributeView ?? (FrameworkElement)sender, isSynchronous: e.IsSynchronous, overridePendingScrollings: e.AttributeView is null);
    }

    /// <summary>
    /// Read-only dependency property that only the ScrollChanged handler sets.
    /// </summary>
    private static readonly DependencyPropertyKey ScrollViewerScrolledToBottomPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(ScrollViewerScrolledToBottom), typeof(bool), typeof(CriteriaView),
        new PropertyMetadata(false));

    /// <summary>
    /// Gets whether the scrollviewer has scrolled to the bottom
    /// </summary>
    public bool ScrollViewerScrolledToBottom
    {
        get => (bool)GetValue(ScrollViewerScrolledToBottomProperty);
        private set => SetValue(ScrollViewerScrolledToBottomPropertyKey, value);
    }

    public static readonly DependencyProperty ScrollViewerScrolledToBottomProperty = ScrollViewerScrolledToBottomPropertyKey.DependencyProperty;

    /// <summary>
    /// Pending target offset; null means no scroll is queued.
    /// </summary>
    internal double? _nextOffset;

    private void ScrollIntoView(FrameworkElement ctl, bool overridePendingScrollings, bool isSynchronous)
    {
        // TransformToAncestor throws for an element outside the viewer, so such controls are
        // ignored.
        if (!_scroll.IsAncestorOf(ctl))
        {
            return;
        }

        var transform = ctl.TransformToAncestor(_scroll);
        // The rectangle starts at the current VerticalOffset, so its transformed Top is the
        // content offset: with offset 100 and the control 50 below the viewport top, Top is 150.
        var ctlRectOnScrolViewer = transform.TransformBounds(new Rect(new Point(0, _scroll.VerticalOffset), new Size(ctl.ActualWidth, Math.Max(ctl.ActualHeight, _minAttributeEditCtrlHeight))));

        var ctlInViewport = IsControlInViewPort(ctl, ctlRectOnScrolViewer);

        // A control that is already fully visible is left alone unless the caller overrides.
        if (!overridePendingScrollings & ctlInViewport)
        {
            return;
        }

        // A synchronous request overwrites any pending offset and applies it now, which also
        // clears it.
        if (isSynchronous)
        {
            _nextOffset = ctlRectOnScrolViewer.Top;
            DoScrollIntoView();
        }
        else if (_nextOffset != null && !overridePendingScrollings)
        {
            // A scroll is already queued and this request does not override it, so the queued one
            // stays.
            return;
        }
        else if (_nextOffset == null)
        {
            // The first request queues a single deferred scroll.
            _nextOffset = ctlRectOnScrolViewer.Top;
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(DoScrollIntoView));
        }
        else if (_nextOffset > ctlRectOnScrolViewer.Top)
        {
            // An overriding request keeps the higher target: with pending 300 and new 120 the
            // result is 120, while a lower new top leaves 300 in place.
            _nextOffset = ctlRectOnScrolViewer.Top;
        }
    }

    private bool IsControlInViewPort(FrameworkElement ctl, Rect ctlRect)
    {
        // The viewport rectangle reuses the control's X and width, so only vertical containment
        // decides the result.
        var viewPortRect = new Rect(new Point(ctlRect.X, _scroll.VerticalOffset), new Size(ctl.ActualWidth, _scroll.ViewportHeight));
        return viewPortRect.Contains(ctlRect);
    }

    private IEnumerable<SearchCategoryHeader> GetCategoryHeaders(ScrollViewer container)
    {
        return container.GetDescendants<SearchCategoryHeader>();
    }

    private void DoScrollIntoView()
    {
        // Already applied by a synchronous scroll, so the queued call does nothing.
        if (_nextOffset == null)
        {
            return;
        }

        _scroll.ScrollToVerticalOffset(_nextOffset.Value);
        _nextOffset = null;
    }

    private void _scroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        var scroll = (ScrollViewer)sender;
        // Uses a 1-unit tolerance: with ScrollableHeight 500, an offset of 499.2 counts as the
        // bottom. Content that fits without a visible scrollbar reports false.
        ScrollViewerScrolledToBottom = scroll.VerticalOffset >= (scroll.ScrollableHeight - 1.0) &&
            scroll.ComputedVerticalScrollBarVisibility == Visibility.Visible;
    }
}
