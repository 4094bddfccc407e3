using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers.PtzSessionController;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    /// <summary>
    /// The PTZ session state shown above the PTZ presets menu: who holds the camera's PTZ session when it is not this user
    /// (<see cref="ControlledBy"/>, as the content holder names that user), or that this user has reserved it.
    /// </summary>
    public class PtzPresetsMenuViewModel : ViewModelBase
    {
        private string _controlledBy;
        private string _sessionStatus;
        private string _sessionDetails;

        /// <summary>
        /// The holder of the session when patrolling or another user holds it, else null.
        /// </summary>
        public string ControlledBy
        {
            get { return _controlledBy; }
            private set { SetProperty(ref _controlledBy, value); }
        }

        public string SessionStatus
        {
            get { return _sessionStatus; }
            private set { SetProperty(ref _sessionStatus, value); }
        }

        public string SessionDetails
        {
            get { return _sessionDetails; }
            private set { SetProperty(ref _sessionDetails, value); }
        }

        public void SetInfo(PtzSessionControllerInfo info)
        {
            ControlledBy = null;
            SessionStatus = null;
            SessionDetails = null;
            if (info == null)
            {
                return;
            }

            if (info.SessionUserType == PtzSessionUserType.Patrolling)
            {
                ControlledBy = Strings.CameraPtzSessionStatusPatrolling;
            }
            else if (info.SessionUserType == PtzSessionUserType.OtherUser)
            {
                ControlledBy = info.IsAnonymous ? Strings.CameraPtzSessionStatusAnonymousUser : info.UserName;
            }

            if (ControlledBy != null)
            {
                SessionStatus = Strings.CameraPtzSessionStatusItemTextItem;
                SessionDetails = string.Format(CultureInfo.CurrentCulture, Strings.CameraPtzSessionControlledByErrorMessage, ControlledBy);
            }
            else if (info.SessionUserType == PtzSessionUserType.CurrentUser && info.PtzSessionReservedState)
            {
                SessionStatus = Strings.CameraPtzSessionReservedStatusItemTextItem;
            }
        }
    }
}
