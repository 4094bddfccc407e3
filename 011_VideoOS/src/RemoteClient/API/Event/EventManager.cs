using System;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.API.Event
{
    /// <summary>
    /// This class provides a mechanism to hook into various change events in the client plug-in
    /// These events are handled in the GUI thread. A hook-in will need to delegate execution of long-duration operations.
    /// </summary>
    public class EventManager
    {
        /// <summary>
        /// Not locked; creation and use are expected on the GUI thread, as the class summary
        /// states.
        /// </summary>
        private static EventManager _instance;
        private IControllerManager _controllerManager;

        private EventManager()
        {
        }

        #region Singleton implementation
        /// <summary>
        /// Get a singleton instance of this class
        /// </summary>
        public static EventManager Instance
        {
            get
            {
                // Lazy creation without synchronisation, so two threads calling at once could each
                // build an instance.
                if (_instance == null)
                {
                    _instance = new EventManager();
                }
                return _instance;
            }
        }
        #endregion

        #region KeyDown event
        /// <summary>
        /// This event is fired when a key down event occurs in the client
        /// </summary>
        public event KeyEventHandler KeyDownEvent;
        /// <summary>
        /// Every On method checks for subscribers first because raising an event with no handlers
        /// would throw a NullReferenceException.
        /// </summary>
        private void OnKeyDown(KeyEventArgs e)
        {
            if (KeyDownEvent != null)
            {
                KeyDownEvent(this, e);
            }
        }
        #endregion
        #region KeyUp event
        /// <summary>
        /// This event is fired when a key up event occurs in the client
        /// </summary>
        public event KeyEventHandler KeyUpEvent;
        private void OnKeyUp(KeyEventArgs e)
        {
            if (KeyUpEvent != null)
            {
                KeyUpEvent(this, e);
            }
        }
        #endregion
        #region KeyPress event
        /// <summary>
        /// This event is fired when a key press event occurs in the client
        /// </summary>
        public event KeyPressEventHandler KeyPressEvent;
        private void OnKeyPress(KeyPressEventArgs e)
        {
            if (KeyPressEvent != null)
            {
                KeyPressEvent(this, e);
            }
        }
        #endregion
        #region UserLoggedOn event
        /// <summary>
        /// This event is fired when a user connects to a Management Server
        /// </summary>
        public event EventHandler UserLoggedOnEvent;
        private void OnUserLoggedOn()
        {
            if (UserLoggedOnEvent != null)
            {
                UserLoggedOnEvent(this, new EventArgs());
            }
        }
        #endregion
        #region UserLoggedOff event
        /// <summary>
        /// This event is fired when a user disconnects from a Management Server
        /// </summary>
        public event EventHandler UserLoggedOffEvent;
        private void OnUserLoggedOff()
        {
            if (UserLoggedOffEvent != null)
            {
                UserLoggedOffEvent(this, new EventArgs());
            }
        }
        #endregion
        #region ApplicationModeChanged event
        /// <summary>
        /// This event is fired when the Application Mode is changed (Browse - Live modes)
        /// </summary>
        public event EventHandler<ApplicationModeEventArgs> ApplicationModeChangedEvent;
        private void OnApplicationModeChanged(ApplicationModeEventArgs applicationModeEventArgs)
        {
            if (ApplicationModeChangedEvent != null)
            {
                ApplicationModeChangedEvent(this, applicationModeEventArgs);
            }
        }
        #endregion

        #region BrowseTimeChanged event
        /// <summary>
        /// This event is fired when the Browse time has been changed
        /// </summary>
        public event EventHandler<BrowseTimeChangedEventArgs> BrowseTimeChangedEvent;
        private void OnBrowseTimeChanged(BrowseTimeChangedEventArgs browseTimeChangedEventArgs)
        {
            if (BrowseTimeChangedEvent != null)
            {
                BrowseTimeChangedEvent(this, browseTimeChangedEventArgs);
            }
        }
        #endregion
        #region Closed Event
        /// <summary>
        /// Subscribe to this event to be informed when the Client is about to close down
        /// </summary>
        public event EventHandler ClosedEvent;
        private void OnClosedEvent()
        {
            if (ClosedEvent != null)
            {
                ClosedEvent(this, new EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// Does nothing on a second call, so client handlers are attached only once and each event
        /// is raised once per client event.
        /// </summary>
        internal void Init(IControllerManager controllerManager)
        {
            if (_controllerManager == null)
            {
                _controllerManager = controllerManager;
                // The client has no separate log-on or log-off events; both are derived from this
                // one change of system information.
                _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
                ((IKeyboardEvents)_controllerManager.ApplicationController).KeyDownEvent += new KeyEventHandler(ApplicationController_KeyDownEvent);
                ((IKeyboardEvents)_controllerManager.ApplicationController).KeyUpEvent += new KeyEventHandler(ApplicationController_KeyUpEvent);
                ((IKeyboardEvents)_controllerManager.ApplicationController).KeyPressEvent += new KeyPressEventHandler(ApplicationController_KeyPressEvent);
                _controllerManager.ApplicationController.ApplicationModeChangedEvent += new ApplicationController.ApplicationModeChangedEventHandler(ApplicationController_ApplicationModeChangedEvent);
                ((ApplicationController)_controllerManager.ApplicationController).ClosedEvent += new EventHandler(ApplicationController_ClosedEvent);
                // Browse time changes come from the browse controller, not from the application
                // controller like the others.
                _controllerManager.BrowseController.BrowseTimeChangedEvent += BrowseController_browseTimeChangedEvent;

            }
        }

        /// <summary>
        /// The client's time argument is copied into the API's own argument type so callers do not
        /// depend on client controller types.
        /// </summary>
        void BrowseController_browseTimeChangedEvent(object sender, TimeEventArgs e)
        {
            OnBrowseTimeChanged(new BrowseTimeChangedEventArgs(e.Time));
        }

        void ApplicationController_ClosedEvent(object sender, EventArgs e)
        {
            OnClosedEvent();
        }

        /// <summary>
        /// Turns the client's mode into the API mode enum. Any mode other than Live, Browse or
        /// Setup returns early, so subscribers never receive a null argument.
        /// </summary>
        void ApplicationController_ApplicationModeChangedEvent(object sender, ApplicationController.ApplicationModeChangedEventArgs e)
        {
            ApplicationModeEventArgs applicationModeEventArgs=null;

            switch (e.ApplicationMode)
            {
                case ApplicationController.ApplicationModeType.LiveMode:
                    applicationModeEventArgs = new ApplicationModeEventArgs(Common.ApplicationModeType.LiveMode);
                    break;
                case ApplicationController.ApplicationModeType.BrowseMode:
                    applicationModeEventArgs = new ApplicationModeEventArgs(Common.ApplicationModeType.BrowseMode);
                    break;
                case ApplicationController.ApplicationModeType.SetupMode:
                    applicationModeEventArgs = new ApplicationModeEventArgs(Common.ApplicationModeType.SetupMode);
                    break;
                default:
                    return;
            }
            OnApplicationModeChanged(applicationModeEventArgs);
        }

        /// <summary>
        /// The key handlers pass on the client's own argument object, so a subscriber that sets
        /// Handled on it changes that shared object.
        /// </summary>
        void ApplicationController_KeyPressEvent(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        void ApplicationController_KeyUpEvent(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        void ApplicationController_KeyDownEvent(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }


        /// <summary>
        /// Null system information is read as logged off, anything else as logged on. A change
        /// between two non-null values therefore raises another log-on event.
        /// </summary>
        void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            if (_controllerManager.ApplicationController.SystemInformation == null)
            {
                OnUserLoggedOff();
            }
            else
            {
                OnUserLoggedOn();
            }
        }
    }
}
