using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.UI.Common.WPF.Behaviors.Input;
using VideoOS.UI.Common.WPF.Utils;
using InputEventArgs = VideoOS.UI.Common.WPF.Behaviors.Input.InputEventArgs;

namespace VideoOS.UI.Common.WPF.Behaviors;

/// <summary>
/// BehaviorBase implementation for handling mouse inputs on a FrameworkElement.
/// </summary>
public class MouseInputBehavior : BehaviorBase<FrameworkElement>, IMouseInput
{
    #region DependencyProperties

    /// <summary>
    /// Parent container in which the object with Mouse interaction can be dragged. <see cref="LimitBoundsToParentContainer"/>
    /// </summary>
    public static readonly DependencyProperty ParentContainerProperty =
        DependencyProperty.Register(
            nameof(ParentContainer),
            typeof(FrameworkElement),
            typeof(MouseInputBehavior),
            new PropertyMetadata(null));

    /// <summary>
    /// If enabled, Bounds the draggable area to <see cref="ParentContainer"/>, otherwise returns global coordinates.
    /// </summary>
    public static readonly DependencyProperty LimitBoundsToParentContainerProperty =
        DependencyProperty.Register(
            nameof(LimitBoundsToParentContainer),
            typeof(bool),
            typeof(MouseInputBehavior),
            new PropertyMetadata(true));

    /// <summary>
    /// When enabled, the associated object will raise <see cref="MouseInputBehavior.MouseLeftButtonDoubleClicked"/> when double clicking the object.
    /// </summary>
    public static readonly DependencyProperty IsDoubleClickEnabledProperty =
        DependencyProperty.Register(
            nameof(IsDoubleClickEnabled),
            typeof(bool),
            typeof(MouseInputBehavior),
            new PropertyMetadata(true));

    /// <summary>
    /// Provider to decide if double clicking is enabled or not on a specific <see cref="MouseInputBehavior"/>. <see cref="IsDoubleClickEnabled"/>
    /// </summary>
    public static readonly DependencyProperty IsDoubleClickEnabledProviderProperty =
        DependencyProperty.Register(
            nameof(IsDoubleClickEnabledProvider),
            typeof(Func<bool>),
            typeof(MouseInputBehavior),
            new PropertyMetadata(null));

    /// <summary>
    /// When enabled, the associated object will raise <see cref="MouseInputBehavior.LongPressStarted"/> when pressing and holding down the mouse the the object.
    /// </summary>
    public static readonly DependencyProperty IsLongPressEnabledProperty =
        DependencyProperty.Register(
            nameof(IsLongPressEnabled),
            typeof(bool),
            typeof(MouseInputBehavior),
            new PropertyMetadata(false));

    /// <summary>
    /// Provider to decide if long press is enabled or not on a specific <see cref="MouseInputBehavior"/>. <see cref="IsLongPressEnabled"/>
    /// </summary>
    public static readonly DependencyProperty IsLongPressEnabledProviderProperty =
        DependencyProperty.Register(
            nameof(IsLongPressEnabledProvider),
            typeof(Func<bool>),
            typeof(MouseInputBehavior),
            new PropertyMetadata(null));

    /// <summary>
    /// When enabled, the object can be dragged using the LMB.
    /// </summary>
    public static readonly DependencyProperty IsDraggingEnabledProperty =
        DependencyProperty.Register(
            nameof(IsDraggingEnabled),
            typeof(bool),
            typeof(MouseInputBehavior),
            new PropertyMetadata(true));

    /// <summary>
    /// Provider to decide if dragging is enabled or not on a specific <see cref="MouseInputBehavior"/>. <see cref="IsDraggingEnabled"/>
    /// </summary>
    public static readonly DependencyProperty IsDraggingEnabledProviderProperty =
        DependencyProperty.Register(
            nameof(IsDraggingEnabledProvider),
            typeof(Func<bool>),
            typeof(MouseInputBehavior),
            new PropertyMetadata(null));

    /// <summary>
    /// When enabled, mouse wheel events on the associated object will be handled and raise <see cref="MouseInputBehavior.MouseWheel"/>.
    /// </summary>
    public static readonly DependencyProperty IsMouseWheelEnabledProperty =
        DependencyProperty.Register(
            nameof(IsMouseWheelEnabled),
            typeof(bool),
            typeof(MouseInputBehavior),
            new PropertyMetadata(true));

    /// <summary>
    /// Provider to decide if mouse wheel events on the associated object are enabled or not. <see cref="IsMouseWheelEnabled"/>
    /// </summary>
    public static readonly DependencyProperty IsMouseWheelEnabledProviderProperty =
        DependencyProperty.Register(
            nameof(IsMouseWheelEnabledProvider),
            typeof(Func<bool>),
            typeof(MouseInputBehavior),
            new PropertyMetadata(null));

    /// <summary>
    /// How long the LMB has to be down before a long press is registered in milliseconds.
    /// </summary>
    public static readonly DependencyProperty LongPressStartDelayMillisProperty =
        DependencyProperty.Register(
            nameof(LongPressStartDelayMillis),
            typeof(double),
            typeof(MouseInputBehavior),
            new PropertyMetadata(500.0));

    /// <summary>
    /// Movement in pixels needed by the mouse cursor to differentiate between a mouse click and a drag operation.
    /// </summary>
    public static readonly DependencyProperty DragThresholdDistanceProperty =
        DependencyProperty.Register(
            nameof(DragThresholdDistance),
            typeof(double),
            typeof(MouseInputBehavior),
            new PropertyMetadata(10.0));

    /// <summary>
    /// If enabled all mouse events being handled by the behavior will be marked as handled in the Mouse event. <see cref="UIElement.MouseDown"/>
    /// </summary>
    public static readonly DependencyProperty MarkAllEnabledEventsAsHandledProperty =
        DependencyProperty.Register(
            nameof(MarkAllEnabledEventsAsHandled),
            typeof(bool),
            typeof(MouseInputBehavior),
            new PropertyMetadata(false));

    #endregion
    /// <summary>
    /// Fires once per press. The tick handler sets the long press as started and stops the timer,
    /// so holding the button longer never raises LongPressStarted a second time.
    /// </summary>
    private readonly DispatcherTimer _longPressTimer = new DispatcherTimer();
    /// <summary>
    /// Runs for one system double click time after a single click. A second press that arrives
    /// while it runs is counted as a double click, even if WPF reports ClickCount 1.
    /// </summary>
    private readonly DispatcherTimer _doubleClickEdgeCaseTimer = new DispatcherTimer();
    private Point? _mouseLeftButtonDownPoint;
    /// <summary>
    /// Read from a continuation scheduled on the UI thread after a delay. It is set back to false
    /// by a double click, a drag, capture loss or the delayed click itself.
    /// </summary>
    private volatile bool _mouseLeftButtonClickInProgress;
    private bool _mouseLeftButtonDoubleClickInProgress;
    private bool _mouseRightButtonClickInProgress;
    private bool _isDragging;
    private bool _isLongPressing;

    /// <summary>
    /// Parent container in which the object with Mouse interaction can be dragged. <see cref="LimitBoundsToParentContainer"/>
    /// </summary>
    public FrameworkElement ParentContainer
    {
        get => (FrameworkElement)GetValue(ParentContainerProperty);
        set => SetValue(ParentContainerProperty, value);
    }

    /// <summary>
    /// If enabled, Bounds the draggable area to <see cref="ParentContainer"/>, otherwise returns global coordinates.
    /// </summary>
    public bool LimitBoundsToParentContainer
    {
        get => (bool)GetValue(LimitBoundsToParentContainerProperty);
        set => SetValue(LimitBoundsToParentContainerProperty, value);
    }

    /// <summary>
    /// When enabled, the associated object will raise <see cref="MouseInputBehavior.MouseLeftButtonDoubleClicked"/> when double clicking the object.
    /// </summary>
    public bool IsDoubleClickEnabled
    {
        get
        {
            // Each read asks the provider again and writes the answer with SetCurrentValue. The
            // provider therefore wins over a bound value, and the binding stays in place.
            if (IsDoubleClickEnabledProvider != null) 
                SetCurrentValue(IsDoubleClickEnabledProperty, IsDoubleClickEnabledProvider());

            return (bool)GetValue(IsDoubleClickEnabledProperty);
        }
        set => SetValue(IsDoubleClickEnabledProperty, value);
    }

    /// <summary>
    /// Provider to decide if double clicking is enabled or not on a specific <see cref="MouseInputBehavior"/>. <see cref="IsDoubleClickEnabled"/>
    /// </summary>
    public Func<bool> IsDoubleClickEnabledProvider
    {
        get => (Func<bool>)GetValue(IsDoubleClickEnabledProviderProperty);
        set => SetValue(IsDoubleClickEnabledProviderProperty, value);
    }

    /// <summary>
    /// When enabled, the associated object will raise <see cref="MouseInputBehavior.LongPressStarted"/> when pressing and holding down the mouse the the object.
    /// </summary>
    public bool IsLongPressEnabled
    {
        get
        {
            // Same pattern as IsDoubleClickEnabled: the provider result replaces the current value
            // on every read.
            if (IsLongPressEnabledProvider != null) 
                SetCurrentValue(IsLongPressEnabledProperty, IsLongPressEnabledProvider());

            return (bool)GetValue(IsLongPressEnabledProperty);
        }
        set => SetValue(IsLongPressEnabledProperty, value);
    }

    /// <summary>
    /// Provider to decide if long press is enabled or not on a specific <see cref="MouseInputBehavior"/>. <see cref="IsLongPressEnabled"/>
    /// </summary>
    public Func<bool> IsLongPressEnabledProvider
    {
        get => (Func<bool>)GetValue(IsLongPressEnabledProviderProperty);
        set => SetValue(IsLongPressEnabledProviderProperty, value);
    }

    /// <summary>
    /// When enabled, the object can be dragged using the LMB.
    /// </summary>
    public bool IsDraggingEnabled
    {
        get
        {
            // Same pattern: CanDrag reads this, so the provider is called on every mouse move.
            if (IsDraggingEnabledProvider != null) 
                SetCurrentValue(IsDraggingEnabledProperty, IsDraggingEnabledProvider());

            return (bool)GetValue(IsDraggingEnabledProperty);
        }
        set => SetValue(IsDraggingEnabledProperty, value);
    }

    /// <summary>
    /// Provider to decide if dragging is enabled or not on a specific <see cref="MouseInputBehavior"/>. <see cref="IsDraggingEnabled"/>
    /// </summary>
    public Func<bool> IsDraggingEnabledProvider
    {
        get => (Func<bool>)GetValue(IsDraggingEnabledProviderProperty);
        set => SetValue(IsDraggingEnabledProviderProperty, value);
    }

    /// <summary>
    /// When enabled, mouse wheel events on the associated object will be handled and raise <see cref="MouseInputBehavior.MouseWheel"/>.
    /// </summary>
    public bool IsMouseWheelEnabled
    {
        get
        {
            // Same pattern: the provider is asked again on every wheel event.
            if (IsMouseWheelEnabledProvider != null) 
                SetCurrentValue(IsMouseWheelEnabledProperty, IsMouseWheelEnabledProvider());

            return (bool)GetValue(IsMouseWheelEnabledProperty);
        }
        set => SetValue(IsMouseWheelEnabledProperty, value);
    }

    /// <summary>
    /// Provider to decide if mouse wheel events on the associated object are enabled or not. <see cref="IsMouseWheelEnabled"/>
    /// </summary>
    public Func<bool> IsMouseWheelEnabledProvider
    {
        get => (Func<bool>)GetValue(IsMouseWheelEnabledProviderProperty);
        set => SetValue(IsMouseWheelEnabledProviderProperty, value);
    }

    /// <summary>
    /// How long the LMB has to be down before a long press is registered in milliseconds.
    /// </summary>
    public double LongPressStartDelayMillis
    {
        get => (double)GetValue(LongPressStartDelayMillisProperty);
        set => SetValue(LongPressStartDelayMillisProperty, value);
    }

    /// <summary>
    /// Movement in pixels needed by the mouse cursor to differentiate between a mouse click and a drag operation.
    /// </summary>
    public double DragThresholdDistance
    {
        get => (double)GetValue(DragThresholdDistanceProperty);
        set => SetValue(DragThresholdDistanceProperty, value);
    }

    /// <summary>
    /// If enabled all mouse events being handled by the behavior will be marked as handled in the Mouse event. <see cref="UIElement.MouseDown"/>
    /// </summary>
    public bool MarkAllEnabledEventsAsHandled
    {
        get => (bool)GetValue(MarkAllEnabledEventsAsHandledProperty);
        set => SetValue(MarkAllEnabledEventsAsHandledProperty, value);
    }

    #region Events

    /// <summary>
    /// Mouse Down event.
    /// </summary>
    public event EventHandler<MouseInputMouseDownUpEventArgs> MouseDown;

    /// <summary>
    /// Mouse Up event.
    /// </summary>
    public event EventHandler<MouseInputMouseDownUpEventArgs> MouseUp;

    /// <summary>
    /// Before contextmenu show event.
    /// </summary>
    public event EventHandler<InputEventArgs> BeforeContextMenuShown;

    /// <summary>
    /// Contextmenu closed event.
    /// </summary>
    public event EventHandler<InputEventArgs> AfterContextMenuClosed;

    /// <summary>
    /// Invoked when long pressing has been determined to be true for a mouse click. <see cref="IsLongPressEnabled"/>
    /// </summary>
    public event EventHandler<InputEventArgs> LongPressStarted;

    /// <summary>
    /// Invoked when LMB been released after initiating <see cref="MouseInputBehavior.LongPressStarted"/>.
    /// </summary>
    public event EventHandler<InputEventArgs> LongPressStopped;

    /// <summary>
    /// Mouse clicked with LMB.
    /// </summary>
    public event EventHandler<InputEventArgs> MouseLeftButtonClicked;

    /// <summary>
    /// Mouse double clicked. <see cref="IsDoubleClickEnabled"/>
    /// </summary>
    public event EventHandler<InputEventArgs> MouseLeftButtonDoubleClicked;

    /// <summary>
    /// Mouse clicked using RMB.
    /// </summary>
    public event EventHandler<InputEventArgs> MouseRightButtonClicked;

    /// <summary>
    /// Initiated the start of a dragging.
    /// </summary>
    public event EventHandler<InputEventArgs> DraggingStarted;

    /// <summary>
    /// Dragging. <see cref="IsDraggingEnabled"/>
    /// </summary>
    public event EventHandler<MouseInputDraggingEventArgs> Dragging;

    /// <summary>
    /// Dragging stopped.
    /// </summary>
    public event EventHandler<InputEventArgs> DraggingStopped;

    /// <summary>
    /// Mouse wheel event. <see cref="IsMouseWheelEnabled"/>
    /// </summary>
    public event EventHandler<MouseInputMouseWheelEventArgs> MouseWheel;
    #endregion

    private FrameworkElement AssociatedObject => GetAssociatedObject();

    private static bool IsControlPressed => Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
    private bool IsDoubleClickEdgeCaseTimerActive => _doubleClickEdgeCaseTimer.IsEnabled;

    /// <summary>
    /// Dragging is refused while some other element holds mouse capture. Without this check, a drag
    /// could start while a different control owns the mouse.
    /// </summary>
    private bool CanDrag => IsDraggingEnabled && (Mouse.Captured == null || Equals(Mouse.Captured, AssociatedObject));

    /// <summary>
    /// MouseInputBehavior Contstructor.
    /// </summary>
    public MouseInputBehavior()
    {
        // Stopping the timer on its first tick makes it a one-shot window. After it stops, a later
        // press counts as a new single click again.
        _doubleClickEdgeCaseTimer.Tick += DoubleClickEdgeCaseTimerOnTick;
    }

    private void DoubleClickEdgeCaseTimerOnTick(object sender, EventArgs e)
    {
        _doubleClickEdgeCaseTimer.Stop();
    }

    /// <inheritdoc />
    protected override void OnSetup()
    {
        var freshAssociatedObject = AssociatedObject;
        if (freshAssociatedObject == null)
        {
            return;
        }

        // Handlers are added only when an associated object exists. OnCleanup removes the same
        // six, so the two lists must stay matched.
        freshAssociatedObject.MouseRightButtonDown += Element_OnMouseRightButtonDown;
        freshAssociatedObject.MouseRightButtonUp += Element_OnMouseRightButtonUp;
        freshAssociatedObject.MouseLeftButtonDown += Element_OnMouseLeftButtonDown;
        freshAssociatedObject.MouseLeftButtonUp += Element_OnMouseLeftButtonUp;
        freshAssociatedObject.MouseMove += Element_OnMouseMove;
        freshAssociatedObject.MouseWheel += Element_OnMouseWheel;
    }

    /// <inheritdoc />
    protected override void Attached()
    {
        if (AssociatedObject is IMouseInputAttachable attachableObject) attachableObject.Attached(this);
        // The Tick handler is added here and removed in Detached, not in OnSetup or OnCleanup.
        _longPressTimer.Tick += LongPressTimerOnTick;
    }

    /// <inheritdoc />
    protected override void OnCleanup()
    {
        var freshAssociatedObject = AssociatedObject;
        if (freshAssociatedObject == null)
        {
            return;
        }

        freshAssociatedObject.MouseRightButtonDown -= Element_OnMouseRightButtonDown;
        freshAssociatedObject.MouseRightButtonUp -= Element_OnMouseRightButtonUp;
        freshAssociatedObject.MouseLeftButtonDown -= Element_OnMouseLeftButtonDown;
        freshAssociatedObject.MouseLeftButtonUp -= Element_OnMouseLeftButtonUp;
        freshAssociatedObject.MouseMove -= Element_OnMouseMove;
        freshAssociatedObject.MouseWheel -= Element_OnMouseWheel;
    }
    
    /// <inheritdoc />
    protected override void Detached()
    {
        if (AssociatedObject is IMouseInputAttachable attachableObject) attachableObject.Detached(this);
        _longPressTimer.Tick -= LongPressTimerOnTick;
        // Drops capture if this element still holds it, so a detached behavior cannot keep the
        // mouse.
        ReleaseMouse();
    }

    private void CaptureMouse()
    {
        if (AssociatedObject != null)
        {
            Mouse.Capture(AssociatedObject);
            // LostMouseCapture resets all click, drag and long press state. Capture taken
            // elsewhere, for example by a context menu, cancels a gesture in progress and raises
            // the stop events.
            Mouse.AddLostMouseCaptureHandler(AssociatedObject, LostMouseCapture);
        }
    }

    private void ReleaseMouse()
    {
        // Capture is released only when this element owns it. Capture taken by another element is
        // never cleared from here.
        if (AssociatedObject != null && Equals(AssociatedObject, Mouse.Captured))
        {
            Mouse.RemoveLostMouseCaptureHandler(AssociatedObject, LostMouseCapture);
            Mouse.Capture(null);
        }
    }

    private void LostMouseCapture(object sender, MouseEventArgs e)
    {
        if (_isDragging)
        {
            DraggingStopped?.Invoke(this, InputEventArgs.Empty);
            _isDragging = false;
        }

        if (_isLongPressing)
        {
            LongPressStopped?.Invoke(this, InputEventArgs.Empty);
            _isLongPressing = false;
        }

        _mouseLeftButtonClickInProgress = false;
        _mouseLeftButtonDoubleClickInProgress = false;
        _mouseRightButtonClickInProgress = false;

        // Marks the lost-capture notification itself as handled, after all gesture flags are
        // cleared.
        e.Handled = true;
    }

    private bool IsMouseOverAssociatedObject()
    {
        if (AssociatedObject == null)
        {
            return false;
        }

        // The position is relative to the element. A null hit result means the cursor is outside
        // it, or only over transparent, non-hit-testable parts.
        return VisualTreeHelper.HitTest(AssociatedObject, Mouse.GetPosition(AssociatedObject)) != null;
    }

    /// <summary>
    /// Right MouseButton Down.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">EventArgs</param>
    private void Element_OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (e.Handled)
        {
            return;
        }

        // The right click is raised on button up only if this flag was set by a down on this
        // element, so an up without a matching down raises MouseUp only.
        _mouseRightButtonClickInProgress = true;

        MouseInputMouseDownUpEventArgs eventArgs = new MouseInputMouseDownUpEventArgs(e.ChangedButton);
        MouseDown?.Invoke(this, eventArgs);

        e.Handled = MarkAllEnabledEventsAsHandled || eventArgs.Handled;
    }

    /// <summary>
    /// Right MouseButton Up.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">EventArgs</param>
    private void Element_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
        if (e.Handled)
        {
            return;
        }

        MouseInputMouseDownUpEventArgs eventArgs = new MouseInputMouseDownUpEventArgs(e.ChangedButton);
        MouseUp?.Invoke(this, eventArgs);
        var handled = eventArgs.Handled;

        if (_mouseRightButtonClickInProgress)
        {
            _mouseRightButtonClickInProgress = false;
            eventArgs = new MouseInputMouseDownUpEventArgs(e.ChangedButton);
            MouseRightButtonClicked?.Invoke(this, eventArgs);
            // Overwrites the MouseUp handled result, so only the click handler's answer counts
            // when a click occurs.
            handled = eventArgs.Handled;
        }

        // Holding Ctrl suppresses the context menu. An empty menu is never opened.
        if (!IsControlPressed && AssociatedObject.ContextMenu != null && AssociatedObject.ContextMenu.HasItems)
        {
            BeforeContextMenuShown?.Invoke(this, InputEventArgs.Empty);
            // Unsubscribed in ContextMenu_OnClosed, so each opening adds exactly one Closed
            // handler.
            AssociatedObject.ContextMenu.Closed += ContextMenu_OnClosed;
            AssociatedObject.ContextMenu.IsOpen = true;
            handled = true;
        }

        e.Handled = MarkAllEnabledEventsAsHandled | handled;
    }

    private void ContextMenu_OnClosed(object sender, RoutedEventArgs e)
    {
        if (sender is ContextMenu menu)
        {
            // Removal uses the sender. AfterContextMenuClosed is raised even if the sender is not
            // a ContextMenu.
            menu.Closed -= ContextMenu_OnClosed;
        }

        AfterContextMenuClosed?.Invoke(this, InputEventArgs.Empty);
    }

    /// <summary>
    /// Mouse Down - initiates the Dragging event and arguments.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">EventArgs</param>
    private void Element_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (e.Handled)
        {
            return;
        }

        MouseInputMouseDownUpEventArgs eventArgs = new MouseInputMouseDownUpEventArgs(e.ChangedButton);
        MouseDown?.Invoke(this, eventArgs);
        var handled = eventArgs.Handled;

        // Store the mouse position
        _mouseLeftButtonDownPoint = e.GetPosition(AssociatedObject);

        var clickCount = e.ClickCount;

        // C# - e.ClickCount is reset to 0 every time the system double click time is exceeded and causes the event to go to the edge case handling further down below.
        // When logic is then triggered after the double click time has passed (~500ms), which is checking if it should invoke the MouseLeftButtonClicked event,
        // the edge case handling triggers a MouseLeftButtonClicked instead of MouseLeftButtonDoubleClicked shortly after MouseLeftButtonDoubleClicked was already invoked; due to the run time to get that far.
        // Mousing double clicking on MainWindow title bar, being heavy loaded, can possibly worsen this problem depending on how the system handles and prioritize threads.
        
        // Edge case - Test on underlying win32 dll level instead (to detect double click ms between req)
        // This could probaby cast problems in future WPF backends.
        if (clickCount == 1 && IsDoubleClickEdgeCaseTimerActive)
        {
            // Forces a double click when WPF reset ClickCount but the press fell inside the system
            // double click time. Stopping the timer keeps a third press from counting as a double
            // click too.
            clickCount = 2;
            _doubleClickEdgeCaseTimer.Stop();
        }

        if (clickCount == 1)
        { // Single click
            // The window length is read from the system on each single click, so changes to the
            // double click setting apply at once.
            _doubleClickEdgeCaseTimer.Interval = TimeSpan.FromMilliseconds(NativeMethods.GetDoubleClickTime());
            _doubleClickEdgeCaseTimer.Start();

            _mouseLeftButtonClickInProgress = true;
            _mouseLeftButtonDoubleClickInProgress = false;
            // A new left press cancels a pending right click, so a later right-button up raises no
            // MouseRightButtonClicked.
            _mouseRightButtonClickInProgress = false;

            if (IsLongPressEnabled)
            {
                _longPressTimer.Interval = TimeSpan.FromMilliseconds(LongPressStartDelayMillis);
                _longPressTimer.Start();
            }

            // Capture keeps move and up events arriving when the cursor leaves the element.
            // Without it, a drag or long press could end without seeing the button release.
            if (CanDrag || IsLongPressEnabled) // We capture the mouse for the drag operation and long press timer only.
            {
                CaptureMouse();
            }
        }
        else
        { // Double click
            // Clearing the click flag makes the pending delayed single-click continuation return
            // without raising MouseLeftButtonClicked.
            _mouseLeftButtonClickInProgress = false;
            _mouseRightButtonClickInProgress = false;

            // Double click handling
            if (IsDoubleClickEnabled && clickCount == 2 && !IsControlPressed)
            {
                _mouseLeftButtonDoubleClickInProgress = true;
            }
        }

        e.Handled = MarkAllEnabledEventsAsHandled | handled;
    }

    /// <summary>
    /// Mouse Up - ends the Dragging event and arguments, either raising the mouse clicked event, the double clicked event, or also identifying a stop to a drag operation initiated previously.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">EventArgs</param>
    private void Element_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        if (e.Handled)
        {
            return;
        }

        MouseInputMouseDownUpEventArgs eventArgs = new MouseInputMouseDownUpEventArgs(e.ChangedButton);
        MouseUp?.Invoke(this, eventArgs);
        var handled = eventArgs.Handled;

        // Runs before click handling, so LongPressStopped fires before any click event of the same
        // release.
        if (StopLongPress())
        {
            handled = true;
        }

        if (_mouseLeftButtonClickInProgress)
        {
            if (IsDoubleClickEnabled)
            {
                // With double click enabled, the single click is held back for this many
                // milliseconds. Example: with a 500 ms setting, a second press within 500 ms turns
                // the pending click into a double click instead.
                var delay = (int)NativeMethods.GetDoubleClickTime();
                var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                // This is nessecary in order to test if the mouse is over AssociatedObject to avoid the unwanted situation where you pressed the mouse over a button, then moved the mouse outside the window bounds and releases the mouse button; which leaves the button still displayed in a pressed state when leaving the window bounds
                if (IsMouseOverAssociatedObject() && !_isDragging && !IsControlPressed)
                {
                    Task.Run(async () =>
                    {
                        // Start a delay Task that will ferst complete after delayed time has passed.
                        await Task.Delay(delay).ContinueWith(t =>
                        {
                            // Runs on the UI thread after the delay. It drops the click if another
                            // element captured the mouse, a double click or drag cleared the flag,
                            // or the context menu is open.
                            if ((Mouse.Captured != null && !Equals(AssociatedObject, Mouse.Captured)) || !_mouseLeftButtonClickInProgress || (AssociatedObject.ContextMenu?.IsOpen ?? false))
                            {
                                return;
                            }

                            // Cleared before the event is raised, so a handler that re-enters
                            // cannot raise the click twice.
                            _mouseLeftButtonClickInProgress = false;
                            ReleaseMouse();
                            MouseLeftButtonClicked?.Invoke(this, InputEventArgs.Empty);
                        }, uiScheduler); // ContinueWith will be scheduled to execute on UI thread when shortest possible double click time has been exceeded.
                    });
                }
            }
            else
            {
                _mouseLeftButtonClickInProgress = false;
                ReleaseMouse();
                var leftButtonEventArgs = new InputEventArgs();
                MouseLeftButtonClicked?.Invoke(this, leftButtonEventArgs);
                handled |= leftButtonEventArgs.Handled;
            }
        }
        else if (_mouseLeftButtonDoubleClickInProgress)
        {
            _mouseLeftButtonDoubleClickInProgress = false;
            ReleaseMouse();
            var doubleLeftButtonEventArgs = new InputEventArgs();
            MouseLeftButtonDoubleClicked?.Invoke(this, doubleLeftButtonEventArgs);
            handled |= doubleLeftButtonEventArgs.Handled;
        }

        if (_isDragging)
        {
            _isDragging = false;
            var point = GetPointElementWasDraggedTo(e);
            // A final Dragging event at the release position is sent before DraggingStopped, so
            // listeners see the end point.
            var movingEventArgs = new MouseInputDraggingEventArgs(_mouseLeftButtonDownPoint.GetValueOrDefault(), point, ParentContainer);
            Dragging?.Invoke(this, movingEventArgs);
            handled |= movingEventArgs.Handled;

            var draggingStoppedEventArgs = new InputEventArgs();
            DraggingStopped?.Invoke(this, draggingStoppedEventArgs);
            handled |= draggingStoppedEventArgs.Handled;
        }

        // Stop tracking
        _mouseLeftButtonDownPoint = null;

        // Release runs even after the delayed single click was scheduled. The continuation's
        // capture check then passes, because no element holds capture.
        ReleaseMouse();
        e.Handled = MarkAllEnabledEventsAsHandled | handled;
    }

    /// <summary>
    /// Mouse is being moved - used for tracking the point and identifying when to start a drag operation.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">EventArgs</param>
    private void Element_OnMouseMove(object sender, MouseEventArgs e)
    {
        if (e.Handled || !CanDrag)
        {
            return;
        }

        var handled = false;
        var point = e.GetPosition(AssociatedObject);

        // Test if Dragging is occurring
        if (e.LeftButton == MouseButtonState.Pressed && !_isDragging)
        {
            // Check if the mouse has moved at least the distance specified by DragThresholdDistance
            if (_mouseLeftButtonDownPoint != null && _mouseLeftButtonClickInProgress)
            {
                // Straight-line distance in element coordinates, and it must exceed the threshold.
                // Example: down at (0,0) and a move to (6,8) gives 10. With the default 10 this
                // does not start a drag; 10.1 would.
                if (Math.Abs(Point.Subtract(_mouseLeftButtonDownPoint.Value, point).Length) > DragThresholdDistance)
                {
                    _isDragging = true;

                    var beginDraggingEventArgs = new InputEventArgs();
                    DraggingStarted?.Invoke(this, beginDraggingEventArgs);
                    handled |= beginDraggingEventArgs.Handled;
                }
            }
        }
        else if (e.LeftButton == MouseButtonState.Released && _isDragging) // Is the user releasing the MouseButton while the mouse isn't up, or are we in capture and the cursor is not over our control
        {
            // Ends a drag when a move shows the button already released, for example after an up
            // that this element never received.
            _isDragging = false;

            var draggingStoppedEventArgs = new InputEventArgs();
            DraggingStopped?.Invoke(this, draggingStoppedEventArgs);
            handled |= draggingStoppedEventArgs.Handled;
        }

        // Carry on with dragging events
        if (_isDragging)
        {
            var localPoint = GetPointElementWasDraggedTo(e);
            var draggingEventArgs = new MouseInputDraggingEventArgs(_mouseLeftButtonDownPoint.GetValueOrDefault(), localPoint, ParentContainer);
            Dragging?.Invoke(this, draggingEventArgs);
            handled |= draggingEventArgs.Handled;
            // Once dragging, the press can no longer become a click on release.
            _mouseLeftButtonClickInProgress = false;
        }

        e.Handled = MarkAllEnabledEventsAsHandled | handled;
    }

    private Point GetPointElementWasDraggedTo(MouseEventArgs e)
    {
        Point point;
        if (ParentContainer != null) // We got to clip the visibility so that we don't show the element outside our allowed parent container - hence this is both for display representation and/or actual moving the element.
        {
            point = e.GetPosition(ParentContainer);

            if (LimitBoundsToParentContainer)
            {
                // Clamps so the element, offset by the grab point, stays inside the container.
                // Example: grab X 20, element 100 wide, container 500 wide gives X between 20 and
                // 420.
                var left = Math.Min(Math.Max(_mouseLeftButtonDownPoint.GetValueOrDefault().X, point.X), ParentContainer.ActualWidth - AssociatedObject.ActualWidth + _mouseLeftButtonDownPoint.GetValueOrDefault().X);
                var top = Math.Min(Math.Max(_mouseLeftButtonDownPoint.GetValueOrDefault().Y, point.Y), ParentContainer.ActualHeight - AssociatedObject.ActualHeight + _mouseLeftButtonDownPoint.GetValueOrDefault().Y);

                return new Point(left, top);
            }
        }
        else
        {
            // With no container, GetPosition(null) gives coordinates relative to the window root,
            // and no clamping applies.
            point = e.GetPosition(null); // Get global coordinates when we don't have any parent container defined.
        }

        return point;
    }

    /// <summary>
    /// Mouse Wheel being scrolled.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">MouseWheelEventArgs</param>
    private void Element_OnMouseWheel(object sender, MouseWheelEventArgs e)
    {
        var handled = false;

        // When disabled, the wheel event is still marked handled if MarkAllEnabledEventsAsHandled
        // is set.
        if (IsMouseWheelEnabled)
        {
            var mouseWheelEventArgs = new MouseInputMouseWheelEventArgs(e.Delta);
            MouseWheel?.Invoke(this, mouseWheelEventArgs);
            handled = mouseWheelEventArgs.Handled;
        }

        e.Handled = MarkAllEnabledEventsAsHandled | handled;
    }

    private bool StopLongPress()
    {
        var handled = false;
        if (_isLongPressing)
        {
            var movingEventArgs = new InputEventArgs();
            LongPressStopped?.Invoke(this, movingEventArgs);
            handled = movingEventArgs.Handled;
        }

        // Stopping also cancels a timer that has not fired yet, so a release before the delay
        // never starts a long press.
        _longPressTimer.Stop();
        _isLongPressing = false;

        return handled;
    }

    private void LongPressTimerOnTick(object sender, EventArgs e)
    {
        _isLongPressing = true;
        LongPressStarted?.Invoke(this, InputEventArgs.Empty);
        _longPressTimer.Stop();
    }
}
