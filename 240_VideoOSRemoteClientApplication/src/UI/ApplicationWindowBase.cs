/*
 * WPF base window for the client shell. It converts each key event to Windows Forms arguments and
 * passes it to the application controller's keyboard events. It also keeps the window state in
 * sync both ways with a regular window manager. Initialize must run before any key, help or state
 * event, because the handlers go through ControllerManager and _regularWindowManager, which are
 * null until then. Manager-side changes arrive through WindowStateChangedEvent and Loaded and are
 * applied by ApplyApplicationWindowState. User-side changes arrive through StateChanged and are
 * reported back by UpdateWindowState.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.FormIntegration;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Utilities.Validation;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace VideoOS.RemoteClient.Application.UI
{
    /// <summary>
    /// Windows WPF Windows that is part of the RemoteClient Shell.
    /// This is the WPF versions, the Forms Hosts version is <see cref="ApplicationFormBase"/>.
    /// </summary>
    public class ApplicationWindowBase : VideoOSWindow, IApplicationWindow
    {
        /// <summary>
        /// Only Initialize assigns this, taking the value from the window manager, and every key,
        /// help and option lookup goes through it.
        /// </summary>
        public IControllerManager ControllerManager { get; private set; }

        /// <summary>
        /// Marked NotNull, but it stays null until Initialize runs, and both state-sync methods
        /// dereference it.
        /// </summary>
        [NotNull]
        private IRegularWindowManager _regularWindowManager;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public ApplicationWindowBase()
        {
            // Sends the standard WPF Help command, whose default gesture is F1, to the application
            // controller's ShowHelp.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, CommandBinding_ExecutedHelp));
            Loaded += ApplicationWindowBase_Loaded;
            StateChanged += ApplicationWindowBase_StateChanged;
            KeyDown += ApplicationWindowBase_KeyDown;
            KeyUp += ApplicationWindowBase_KeyUp;
            // Removes any implicit ScrollViewer style keyed by the type from this window's own
            // dictionary, so scroll viewers inside resolve their style further up the resource
            // lookup.
            Resources.Remove(typeof(ScrollViewer));
            VideoOSStyleFocusVisualStyle.SetIsEnabled(this, false);
        }

        private void ApplicationWindowBase_KeyUp(object sender, KeyEventArgs e)
        {
            // The controller's keyboard events take Windows Forms arguments; if any subscriber
            // marks the converted event handled, that is copied back to stop WPF routing.
            var windowsFormsKeyEvent = FormWPFKeyboardHandling.ConvertKeys(e);
            ControllerManager.ApplicationController.KeyboardEvents.SignalKeyUp(windowsFormsKeyEvent);
            if (windowsFormsKeyEvent.Handled)
            {
                e.Handled = true;
            }

            // When the key comes from a tree view item, numpad Multiply and Return with no
            // modifier held are also signalled as KeyPress characters '*' and '\r'; if Ctrl, Shift
            // or Alt is held, nothing extra is sent.
            if (e.OriginalSource is TreeViewItem)
            {
                if (e.Key == Key.Multiply)
                {
                    var ctrl = Keyboard.Modifiers;
                    if (ModifierKeys.None == ctrl)
                    {
                        var keyEvent = new System.Windows.Forms.KeyPressEventArgs('*');
                        ControllerManager.ApplicationController.KeyboardEvents.SignalKeyPress(keyEvent);
                    }
                }
                else if (e.Key == Key.Return
                    || e.Key == Key.Return)
                {
                    var ctrl = Keyboard.Modifiers;
                    if (ModifierKeys.None == ctrl)
                    {
                        var keyEvent = new System.Windows.Forms.KeyPressEventArgs('\r');
                        ControllerManager.ApplicationController.KeyboardEvents.SignalKeyPress(keyEvent);
                    }
                }
            }
        }

        private void ApplicationWindowBase_KeyDown(object sender, KeyEventArgs e)
        {
            // This is needed to handle alt+ keyboard combinations when clicking e.g. Alt+C
            if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey != Key.F4)
            {
                var keyEvent = new System.Windows.Forms.KeyPressEventArgs('\0');
                ControllerManager.ApplicationController.KeyboardEvents.SignalKeyPress(keyEvent);
                e.Handled = true;
            }
            // This runs after the Alt step, so subscribers still get KeyDown even when that step
            // has already marked the event handled.
            var windowsFormsKeyEvent = FormWPFKeyboardHandling.ConvertKeys(e);
            ControllerManager.ApplicationController.KeyboardEvents.SignalKeyDown(windowsFormsKeyEvent);
            if (windowsFormsKeyEvent.Handled)
            {
                e.Handled = true;
            }

            // This needed to handle alt+space key press
            if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.Space)
            {
                // This runs last and overrides both earlier Handled settings, so Alt+Space keeps
                // its default Windows handling, the window's system menu.
                e.Handled = false;
            }
        }

        private void ApplicationWindowBase_StateChanged(object sender, EventArgs e)
        {
            // The call is queued rather than run inline, so UpdateWindowState runs after this
            // handler returns, at the highest dispatcher priority, and then reports the state to
            // the window manager.
            Dispatcher.BeginInvoke(UpdateWindowState, System.Windows.Threading.DispatcherPriority.Send);
        }

        public void Initialize([NotNull] IRegularWindowManager windowManager)
        {
            windowManager.NullCheck(nameof(windowManager));

            _regularWindowManager = windowManager;
            ControllerManager = windowManager.ControllerManager;

            // From now on, window state changes made through the manager are pushed into this
            // window by ApplyApplicationWindowState.
            _regularWindowManager.WindowStateChangedEvent += ApplicationController_WindowStateChangedEvent;
        }

        public Window ApplicationWindow => this;

        public Thickness ContentMargin
        {
            // Returns a zero thickness when the content is not a FrameworkElement; in that case
            // the setter ignores the value.
            get => (Content as FrameworkElement)?.Margin ?? new Thickness(0);
            set
            {
                if (Content is FrameworkElement content)
                    content.Margin = value;
            }
        }

        /// <summary>
        /// Gets the restore bounds of this window.
        /// </summary>
        /// <returns></returns>
        public Rect GetRestoreBounds()
        {
            return GetProperRestoreBounds();
        }

        private void ApplicationWindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            // ApplyApplicationWindowState does nothing before load, so the manager's current state
            // is applied here once the window exists.
            ApplyApplicationWindowState();
        }

        private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
        {
            ControllerManager.ApplicationController.ShowHelp();
        }

        private void ApplicationController_WindowStateChangedEvent(object sender, EventArgs e)
        {
            ApplyApplicationWindowState();
        }

        private void ApplyApplicationWindowState()
        {
            // Requests that arrive before load are dropped here; Loaded replays whatever state the
            // manager holds at that point.
            if (IsLoaded)
            {
                switch (_regularWindowManager.WindowState)
                {
                    case WindowStates.Normal:
                        WindowState = WindowState.Normal;
                        break;
                    case WindowStates.Minimized:
                        WindowState = WindowState.Minimized;
                        break;
                    case WindowStates.Maximized:
                        // Maximized does not set WindowState directly. It picks a MaximizeMode
                        // instead: the ApplicationMaximization option set to FullScreen gives
                        // TotalVirtualScreen, and any other value gives WorkAreaNoTaskBar.
                        bool applicationMaximization = false;
                        EnumOption option = (EnumOption)ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.ApplicationMaximization);
                        if ((OptionApplicationMaximization)option.Value == OptionApplicationMaximization.FullScreen)
                        {
                            applicationMaximization = true;
                        }
                        // Here we take the WindowSize limitation into account, if the user has turned on that setting.
                        MaximizeMode = applicationMaximization ? MaximizeModes.TotalVirtualScreen : MaximizeModes.WorkAreaNoTaskBar;

                        break;
                    case WindowStates.FullScreen:
                        // UpdateWindowState maps a Maximized window in this mode back to
                        // EnterFullScreen, so the round trip stays FullScreen.
                        MaximizeMode = MaximizeModes.FullScreen;
                        break;
                    default:
                        // Any WindowStates value not listed above throws.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private void UpdateWindowState()
        {
            // This "special-case" handling is needed when the application is activated on another monitor where it first was maximized on a non-primary monitor,
            // and then put on the "primary" monitor with some taskbar visible. It then looks perfect, but the WPF / Xaml data can actually be inconsistense,
            // s.t. WindowState is Maximixed and MaximizeMode is not stated. So we need to adapt this Windows' state while loaded and running.
            if (WindowState == WindowState.Maximized && MaximizeMode == MaximizeModes.NoMaximize)
            {
                // Uses the same option-to-mode choice as ApplyApplicationWindowState, but only
                // when the window is Maximized with no MaximizeMode set.
                bool applicationMaximization = false;
                EnumOption option = (EnumOption)ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.ApplicationMaximization);
                if ((OptionApplicationMaximization)option.Value == OptionApplicationMaximization.FullScreen)
                {
                    applicationMaximization = true;
                }
                // Here we take the WindowSize limitation into account, if the user has turned on that setting.
                MaximizeMode = applicationMaximization ? MaximizeModes.TotalVirtualScreen : MaximizeModes.WorkAreaNoTaskBar;
            }
            // Reports the WPF state to the manager: Normal calls Restore and Minimized calls
            // Minimize. Maximized calls EnterFullScreen only when MaximizeMode is FullScreen,
            // otherwise Maximize. For example, with the option set to FullScreen the mode becomes
            // TotalVirtualScreen, so Maximize is called.
            switch (WindowState)
            {
                case WindowState.Normal:
                    _regularWindowManager.Restore();
                    break;
                case WindowState.Minimized:
                    _regularWindowManager.Minimize();
                    break;
                case WindowState.Maximized:
                    if (MaximizeMode == MaximizeModes.FullScreen)
                    {
                        _regularWindowManager.EnterFullScreen();
                    }
                    else
                    {
                        _regularWindowManager.Maximize();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
