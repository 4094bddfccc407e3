/*
 * A Button that raises a bubbling IsPressedChanged routed event each time its IsPressed state
 * changes, so ancestors can follow press and release.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.ContentHolderToolbar
{
    public class ContentHolderToolbarButton : Button
    {
        public static readonly RoutedEvent IsPressedChangedEvent = 
            EventManager.RegisterRoutedEvent("IsPressedChanged", 
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ContentHolderToolbarButton));

        public event RoutedEventHandler IsPressedChanged
        {
            add { AddHandler(IsPressedChangedEvent, value); }
            remove { RemoveHandler(IsPressedChangedEvent, value); }
        }
        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);
            // Raised after the base handler has run, so a handler reading IsPressed on the sender
            // sees the new value; the event arguments carry no value of their own.
            RaiseEvent(new RoutedEventArgs(IsPressedChangedEvent));
        }
    }
}
