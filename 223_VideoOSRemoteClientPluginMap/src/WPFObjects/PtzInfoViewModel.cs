using System;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers.PtzSessionController;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    /// <summary>
    /// The PTZ session row of the map's preset menu (<see cref="PtzInfoControl"/>): who holds the camera's PTZ
    /// session when it is patrolling or another user (named as the map's content holder names that user), and
    /// the time left of that session.
    /// </summary>
    internal class PtzInfoViewModel : ViewModelBase
    {
        private string _controlledBy;
        private string _controlledByMessage;
        private string _timeRemaining;

        /// <summary>
        /// The holder of the session when patrolling or another user holds it, else null.
        /// </summary>
        public string ControlledBy
        {
            get { return _controlledBy; }
            private set { SetProperty(ref _controlledBy, value); }
        }

        public string ControlledByMessage
        {
            get { return _controlledByMessage; }
            private set { SetProperty(ref _controlledByMessage, value); }
        }

        public string TimeRemaining
        {
            get { return _timeRemaining; }
            private set { SetProperty(ref _timeRemaining, value); }
        }

        public void SetInfo(PtzSessionControllerInfo info)
        {
            ControlledBy = null;
            if (info?.SessionUserType == PtzSessionUserType.Patrolling)
            {
                ControlledBy = MapResources.CameraPtzSessionStatusPatrolling;
            }
            else if (info?.SessionUserType == PtzSessionUserType.OtherUser)
            {
                ControlledBy = info.IsAnonymous ? MapResources.CameraPtzSessionStatusAnonymousUser : info.UserName;
            }

            ControlledByMessage = ControlledBy == null ? null
                : string.Format(CultureInfo.CurrentCulture, MapResources.CameraPtzSessionControlledByErrorMessage, ControlledBy);
            TimeRemaining = ControlledBy == null ? null
                : TimeSpan.FromSeconds(Math.Max(0, Math.Round(info.TimeLeft.TotalSeconds))).ToString("g", CultureInfo.CurrentCulture);
        }
    }
}
