/*
 * Base for popup windows that stay placed relative to their owner window. A popup's position is
 * the owner's origin plus a fixed initial offset plus an optional extra point. When the owner is
 * maximized, the origin is the working area of its screen. The constructor applies every
 * decorator, then subscribes to the owner's size and location changes and to its own Loaded event,
 * and each of these repositions the popup. Closing marks the instance closed, removes those
 * subscriptions, detaches the decorators and reactivates the owner. After that, Show and Loaded
 * throw, so a closed popup must be replaced by a new instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

using VideoOS.UI.Common.WPF.Annotations;

using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.Bases;

public abstract class StickyPopupWindow
    : Window
{
    [NotNull] private Lazy<IEnumerable<IWindowDecorator>> WindowDecorators { get; }

    public bool IsClosed { get; private set; }

    internal Point InitialOffsetPoint { get; }

    protected StickyPopupWindow(
        [NotNull] Window ownerWindow,
        [NotNull] Lazy<IEnumerable<IWindowDecorator>> windowDecorators,
        Point initialOffset)
    {
        ownerWindow.NullCheck();

        Owner = ownerWindow;

        windowDecorators.NullCheck();

        WindowDecorators = windowDecorators;
        WindowDecorators.Value.ForEach(decorator => decorator.Decorate(this));

        Owner.SizeChanged += WindowSizeChanged;
        Owner.LocationChanged += WindowLocationChanged;
        Loaded += WindowLoaded;

        InitialOffsetPoint = initialOffset;
    }


    /// <summary>
    /// When the owner is maximized, the working area of the screen holding its window handle is
    /// used instead of its Left and Top. Otherwise the owner's bounds are cast to int, which drops
    /// fractional parts.
    /// </summary>
    private System.Drawing.Rectangle GetRectangleMainWindow()
    {
        if (Owner.WindowState == WindowState.Maximized)
        {
            var handle = new WindowInteropHelper(Owner).Handle;
            var screen = Screen.FromHandle(handle);
            return screen.WorkingArea;
        }

        else
        {
            return new(

                (int)Owner.Left,
                (int)Owner.Top,
                (int)Owner.ActualWidth,
                (int)Owner.ActualHeight);
        }
    }

    /// <summary>
    /// Only reacts when the owner is maximized or minimized, so resizing a normal owner window does
    /// not move the popup through this path.
    /// </summary>
    private void WindowSizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (Owner.WindowState != WindowState.Normal)
        {
            UpdateStickyPopupLocation();
        }
    }

    /// <summary>
    /// Skipped while the owner is maximized, because the origin then comes from the screen working
    /// area rather than the owner's Left and Top.
    /// </summary>
    private void WindowLocationChanged(object sender, EventArgs e)
    {
        if (Owner.WindowState != WindowState.Maximized)
        {
            UpdateStickyPopupLocation();
        }
    }

    private void WindowLoaded(object sender, RoutedEventArgs args)
    {
        if (IsClosed)
        {
            throw new InvalidOperationException("This popup has already been closed. Please create a new instance instead.");
        }
        UpdateStickyPopupLocation();
    }

    /// <summary>
    /// Example: an owner at (100, 50), an offset of (20, 30) and a newPoint of (5, 5) put the popup
    /// at Left 125 and Top 85. With the default point, only the owner origin and the offset count.
    /// </summary>
    protected void UpdateStickyPopupLocation(Point newPoint = default)
    {

        var rectangle = GetRectangleMainWindow();


        Left = newPoint.X + InitialOffsetPoint.X + rectangle.Location.X;
        Top = newPoint.Y + InitialOffsetPoint.Y + rectangle.Location.Y;
    }

    public new void Show()
    {
        if (IsClosed)
        {
            throw new InvalidOperationException("This popup has already been closed. Please create a new instance instead.");
        }

        base.Show();
    }

    protected override void OnClosed(EventArgs e)
    {
        // IsClosed is set first so that any later Show or Loaded call throws. Unsubscribing from
        // the owner stops its events from moving this window after it has closed.
        IsClosed = true;

        Owner.SizeChanged -= WindowSizeChanged;
        Owner.LocationChanged -= WindowLocationChanged;
        Loaded -= WindowLoaded;

        WindowDecorators.Value.ForEach(decorator => decorator.Detach(this));
        Owner.Activate();
        base.OnClosed(e);
    }
}
