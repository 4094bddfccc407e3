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

        public Rectangle Rect { get; }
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
