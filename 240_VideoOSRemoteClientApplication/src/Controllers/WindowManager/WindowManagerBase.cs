using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
    public abstract class WindowManagerBase : IWindowManager
    {
        /// <summary>
        /// Together with the private setter of WindowState, this field holds the one current state.
        /// WindowStateChangedEvent fires only when the state actually changes.
        /// </summary>
        protected WindowStates _windowState;
        private bool _wasMaximizedBeforeFullscreen;
        protected PersistWindowState _persistWindowState;

        /// <summary> Gets the window number. Negative number until Window Number is determined by WindowManager. Greater than 0 for other windows</summary>
        /// <value> The window number.</value>
        public abstract int WindowNumber { get; }
        public abstract IWindowManager GetRootWindowManager { get; }

        protected LifetimeStateHelper LifetimeStateHelper { get; }

        protected WindowManagerBase([NotNull] IControllerManager controllerManager, Guid windowId)
        {
            controllerManager.NullCheck(nameof(controllerManager));

            ControllerManager = controllerManager;
            LifetimeStateHelper = new LifetimeStateHelper(this);

            WindowId = windowId;
        }

        #region Lifetime control

        /// <summary> Gets the state of the lifetime.</summary>
        /// <value> The state of the lifetime.</value>
        public LifetimeState LifetimeState => LifetimeStateHelper.LifetimeState;

        /// <summary> Initializes this object.</summary>
        public virtual bool Initialize()
        {
            // Goto refuses transitions that are not allowed, for example initializing twice. In
            // that case the workroom controller is not touched.
            if (!LifetimeStateHelper.Goto(LifetimeState.Initialized))
                return false;

            WorkroomController.Initialize();

            return true;
        }

        /// <summary> Terminates this object.</summary>
        public virtual void Close()
        {
            if (!LifetimeStateHelper.Goto(LifetimeState.Closed))
                return;

            WorkroomController.Close();
        }

        #endregion Lifetime control

        [NotNull]
        public IWorkroomController WorkroomController { get; protected set; }

        [NotNull]
        public IWindowViewSelection WindowViewSelection { get; protected set; }

        [NotNull]
        public IControllerManager ControllerManager { get; }

        public Guid WindowId { get; }

        #region Window state

        /// <summary> Gets the state of the window.</summary>
        /// <value> The state of the window.</value>
        public WindowStates WindowState
        {
            get => _windowState;
            private set
            {
                if (value != _windowState)
                {
                    _windowState = value;
                    WindowStateChangedEvent?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary> Event queue for all listeners interested in WindowStateChanged events.</summary>
        public event EventHandler WindowStateChangedEvent;

        /// <summary> Maximizes this object.</summary>
        /// <returns> The result of the operation. True for success, false for failure.</returns>
        public virtual bool Maximize()
        {
            // If in full screen mode then we can't maximize
            if (WindowState == WindowStates.FullScreen)
                return false;

            WindowState = WindowStates.Maximized;

            return true;
        }

        /// <summary> Enters the full screen mode.</summary>
        /// <returns> True if it succeeds, false if it fails.</returns>
        public virtual bool EnterFullScreen()
        {
            // Full screen is refused while the selected workspace is in Setup.
            if (WorkroomController.SelectedWorkroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                return false;

            // If the window is minimized, the previous maximize flag is kept, so leaving full
            // screen restores the state from before the window was minimized.
            if (WindowState != WindowStates.Minimized)
                _wasMaximizedBeforeFullscreen = WindowState == WindowStates.Maximized;

            WindowState = WindowStates.FullScreen;

            return true;
        }

        /// <summary> Exists the full screen mode.</summary>
        /// <returns> True if it succeeds, false if it fails.</returns>
        public virtual bool ExitFullScreen()
        {
            if (WindowState == WindowStates.FullScreen)
            {
                // Leaving full screen restores Maximized or Normal and resets the flag. When not
                // in full screen, this does nothing and still returns true.
                WindowState = _wasMaximizedBeforeFullscreen ? WindowStates.Maximized : WindowStates.Normal;
                _wasMaximizedBeforeFullscreen = false;
            }

            return true;
        }
        public event EventHandler BringToFrontEvent;
        protected virtual void FireBringToFrontEvent()
        {
            BringToFrontEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary> Minimizes this object.</summary>
        /// <returns> The result of the operation. True for success, false for failure.</returns>
        public virtual bool Minimize()
        {
            // If already minimized then this is an open call
            if (WindowState == WindowStates.Minimized)
                return false;

            WindowState = WindowStates.Minimized;

            return true;
        }

        /// <summary> Restores this object.</summary>
        /// <returns> The result of the operation. True for success, false for failure.</returns>
        public virtual bool Restore()
        {
            // If in full screen mode then we don't restore
            if (WindowState == WindowStates.FullScreen)
                return false;

            WindowState = WindowStates.Normal;

            return true;
        }

        /// <summary> Bring to front.</summary>
        public virtual void BringToFront()
        {
            FireBringToFrontEvent();
        }

        /// <summary> Information describing the persist window state.</summary>
        [CanBeNull]
        public PersistWindowState PersistWindowState
        {
            get => _persistWindowState;
            set => _persistWindowState = value;
        }

        #endregion Window state

        public class MaximizeEventArgs : EventArgs
        {
            /// <summary> Gets a value indicating whether the override option settings.</summary>
            /// <value> True if override option settings, false if not.</value>
            public bool OverrideOptionSettings { get; internal set; }

            /// <summary> Gets a value indicating whether the fullscreen.</summary>
            /// <value> True if fullscreen, false if not.</value>
            public bool Fullscreen { get; internal set; }
        }

        /// <summary>
        /// This property is never set in the code shown. The real state is in the private
        /// _wasMaximizedBeforeFullscreen field.
        /// </summary>
        public bool WasMaximizedBeforeFullscreen { get; private set; }
        public bool IsDisposed => LifetimeStateHelper.LifetimeState == LifetimeState.Disposed;

        #region Disposable

        protected virtual void Dispose(bool disposing)
        {
            // Have to end in closed-state before we can dispose.
            if (disposing && LifetimeStateHelper.Goto(LifetimeState.Disposed))
            {
                WorkroomController.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Disposable
    }
}
