using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Data;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    /// <summary>
    /// What an access request notification shows: the request's event, the states of the units
    /// concerned, the cameras, the commands that answer it, the cardholder once fetched, and the
    /// error of the last command that failed.
    /// </summary>
    public class AccessRequestContentViewModel : ViewModelBase
    {
        private AccessControlCredentialHolder _credentialHolder;
        private string _errorMessage = string.Empty;

        public AccessRequestContentViewModel(AccessRequestNotificationViewModel notification, AccessControlEvent accessControlEvent,
            List<OperationableStateViewModel> stateViewModels, List<CameraViewModel> cameras, List<ILabeledCommand> commands)
        {
            Notification = notification;
            AccessControlEvent = accessControlEvent;
            States = stateViewModels;
            Cameras = cameras;
            Commands = commands;
        }

        public AccessRequestNotificationViewModel Notification { get; }

        public AccessControlEvent AccessControlEvent { get; }

        public List<OperationableStateViewModel> States { get; }

        public List<CameraViewModel> Cameras { get; }

        public List<ILabeledCommand> Commands { get; }

        public string TitleAutomationId { get; set; }

        public AccessControlCredentialHolder CredentialHolder
        {
            get => _credentialHolder;
            set => SetProperty(ref _credentialHolder, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        public void Close()
        {
            States.ForEach(state => state.Close());
        }
    }
}
