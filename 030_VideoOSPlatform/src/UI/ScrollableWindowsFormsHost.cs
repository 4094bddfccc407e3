using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// A WindowsFormsHost that can sit in a ScrollViewer. A hosted Windows Forms control always
    /// draws on top of WPF content, so the part of it scrolled out of the viewer is clipped away.
    /// </summary>
    public class ScrollableWindowsFormsHost : WindowsFormsHost
    {
        public ScrollableWindowsFormsHost()
        {
            LayoutUpdated += (sender, e) => UpdateClip();
        }

        private void UpdateClip()
        {
            if (Child == null || !IsVisible || ActualWidth <= 0 || ActualHeight <= 0)
                return;
            ScrollViewer viewer = FindScrollViewer();
            if (viewer == null)
            {
                Child.Region = null;
                return;
            }
            // The viewport in this host's coordinates, cut to the host's own size.
            Rect viewport = viewer.TransformToDescendant(this).TransformBounds(new Rect(0, 0, viewer.ViewportWidth, viewer.ViewportHeight));
            viewport.Intersect(new Rect(0, 0, ActualWidth, ActualHeight));
            if (viewport.IsEmpty)
            {
                Child.Region = new System.Drawing.Region(System.Drawing.Rectangle.Empty);
                return;
            }
            // WPF units to device pixels of the hosted control.
            double scaleX = Child.Width / ActualWidth;
            double scaleY = Child.Height / ActualHeight;
            Child.Region = new System.Drawing.Region(new System.Drawing.Rectangle(
                (int)Math.Floor(viewport.X * scaleX), (int)Math.Floor(viewport.Y * scaleY),
                (int)Math.Ceiling(viewport.Width * scaleX), (int)Math.Ceiling(viewport.Height * scaleY)));
        }

        private ScrollViewer FindScrollViewer()
        {
            DependencyObject parent = VisualTreeHelper.GetParent(this);
            while (parent != null && !(parent is ScrollViewer))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as ScrollViewer;
        }
    }
}
