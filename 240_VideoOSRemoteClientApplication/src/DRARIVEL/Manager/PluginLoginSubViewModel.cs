/*
 * Adapts a plugin-supplied LoginUserControl to the login flow's ISubViewModel contract. The
 * constructor subscribes to the control's events. Completion is passed on as Completed, while
 * progress, progress message and error message changes all lead to SignalStatusChanged, which
 * builds one LoginStatusEventArgs from the control's current values. Connect starts the control
 * through Init, and View exposes the control itself.
 */
using System;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.Frontpage.Common;
using VideoOS.UI.Common.WPF.Frontpage;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    /// <summary>
    /// This class can be used to bring a plugin login user control into the login flow.
    /// </summary>
    internal class PluginLoginSubViewModel : ISubViewModel
    {
        private readonly LoginUserControl _loginUserControl;
        
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nothing is subscribed.
        /// </summary>
        public event EventHandler CloseRequested = (_, __) => { };
        public event EventHandler<StatusEventArgs> StatusChanged = (_, __) => { };
        public event EventHandler Completed = (_, __) => { };

        public event EventHandler CancelRequested = (_, __) => { };

        public PluginLoginSubViewModel(LoginUserControl loginUserControl)
        {
            _loginUserControl = loginUserControl;
            _loginUserControl.Completed += _loginUserControl_Completed;
            _loginUserControl.ProgressChanged += _loginUserControl_ProgressChanged;
            _loginUserControl.ErrorMessageChanged += _loginUserControl_ErrorMessageChanged;
            _loginUserControl.ProgressMessageChanged += _loginUserControl_ProgressMessageChanged;
            
        }

        public void Connect()
        {
            _loginUserControl.Init();
        }

        /// <summary>
        /// Nothing is cleared here; the call has no effect.
        /// </summary>
        public void ClearPassword()
        {
        }

        public int HelpTagId
        {
            get
            {
                return -1;
            }
        }

        public bool IsCanceling { get { return false; } }

        public bool AutoLogin
        {
            get
            {
                return true;
            }
        }

        public bool ProgressbarVisible => true;

        public bool PoweredByCalbeviaVisible => false;
        
        public System.Windows.Controls.UserControl View
        {
            get
            {
                return _loginUserControl;
            }
        }

        private void _loginUserControl_Completed(object sender, System.EventArgs e)
        {
            // The sender is this view model, not the control, and a new empty EventArgs replaces
            // the control's.
            Completed(this, new System.EventArgs());
        }

        private void _loginUserControl_ProgressChanged(object sender, System.EventArgs e)
        {
            SignalStatusChanged();
        }

        private void _loginUserControl_ProgressMessageChanged(object sender, System.EventArgs e)
        {
            SignalStatusChanged();
        }

        private void _loginUserControl_ErrorMessageChanged(object sender, System.EventArgs e)
        {
            SignalStatusChanged();
        }

        /// <summary>
        /// Reads the control's state at the moment of the call, so the result is the same whichever
        /// of the three events triggered it.
        /// </summary>
        private void SignalStatusChanged()
        {
            // An error message takes precedence. With ErrorMessage "Timeout" and ProgressMessage
            // "Connecting", the status carries "Timeout" as an Error. Once ErrorMessage is empty
            // or whitespace, "Connecting" is sent with type None.
            if (!string.IsNullOrWhiteSpace(_loginUserControl.ErrorMessage))
            {
                StatusChanged(this, new LoginStatusEventArgs
                {
                    Progress = _loginUserControl.Progress,
                    Message = _loginUserControl.ErrorMessage,
                    StatusMessageType = StatusMessageType.Error
                });
            }
            else
            {
                StatusChanged(this, new LoginStatusEventArgs
                {
                    Progress = _loginUserControl.Progress,
                    Message = _loginUserControl.ProgressMessage,
                    StatusMessageType = StatusMessageType.None
                });
            }
        }
    }
}
