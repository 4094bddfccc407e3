using System;
using VideoOS.UI.Common.WPF.Behaviors.Input;

namespace VideoOS.UI.Common.WPF.Behaviors;

/// <summary>
/// The mouse input events that <see cref="MouseInputBehavior"/> raises for its element.
/// </summary>
public interface IMouseInput
{
    event EventHandler<MouseInputMouseDownUpEventArgs> MouseDown;
    event EventHandler<MouseInputMouseDownUpEventArgs> MouseUp;
    event EventHandler<InputEventArgs> BeforeContextMenuShown;
    event EventHandler<InputEventArgs> AfterContextMenuClosed;
    event EventHandler<InputEventArgs> LongPressStarted;
    event EventHandler<InputEventArgs> LongPressStopped;
    event EventHandler<InputEventArgs> MouseLeftButtonClicked;
    event EventHandler<InputEventArgs> MouseLeftButtonDoubleClicked;
    event EventHandler<InputEventArgs> MouseRightButtonClicked;
    event EventHandler<InputEventArgs> DraggingStarted;
    event EventHandler<MouseInputDraggingEventArgs> Dragging;
    event EventHandler<InputEventArgs> DraggingStopped;
    event EventHandler<MouseInputMouseWheelEventArgs> MouseWheel;
}

/// <summary>
/// An element that wants to know when a <see cref="MouseInputBehavior"/> is attached to it or detached from it.
/// </summary>
public interface IMouseInputAttachable
{
    void Attached(IMouseInput mouseInput);

    void Detached(IMouseInput mouseInput);
}
