// Stand-in for Infragistics.Win.UIElement: the area of a control that shows one of its parts (a
// tree node, a cell), with the event that reports the mouse entering or leaving it.
using System;
using System.Drawing;

namespace Infragistics.Win
{
    public class UIElement
    {
        public UIElement(Rectangle rect)
        {
            Rect = rect;
        }

        /// <summary>The area of a part of a control (a row, a cell), which GetContext returns.</summary>
        public UIElement(Rectangle rect, object context)
            : this(rect)
        {
            Context = context;
        }

        public Rectangle Rect { get; }

        private object Context { get; }

        /// <summary>The part the element shows, when it is of the type asked for; else null.</summary>
        public object GetContext(Type type)
        {
            return type.IsInstanceOfType(Context) ? Context : null;
        }

        /// <summary>The innermost element at the point (client coordinates); null outside.</summary>
        public virtual UIElement ElementFromPoint(Point point)
        {
            return Rect.Contains(point) ? this : null;
        }
    }

    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element)
        {
            Element = element;
        }

        public UIElement Element { get; }
    }
}
