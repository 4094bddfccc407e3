/*
 * Lets a window be dragged by holding the left mouse button anywhere on it: Decorate hooks a
 * MouseDown handler that calls DragMove, and Detach unhooks it.
 */
using System.Windows;
using System.Windows.Input;

using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.Bases;

public sealed class DragWindowDecorator : IWindowDecorator
{
    public void Decorate(Window w)
    {
        w.NullCheck();

        // Removing before adding means a second Decorate call on the same window never attaches
        // the handler twice.
        w.MouseDown -= WindowMouseDown;
        w.MouseDown += WindowMouseDown;
    }

    private void WindowMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton == MouseButton.Left)
        {
            sender.NullCheck();

            var sendingWindow = (Window)sender;
            sendingWindow.DragMove();
        }
    }

    public void Detach(Window w)
    {
        w.NullCheck();

        w.MouseDown -= WindowMouseDown;
    }
}
