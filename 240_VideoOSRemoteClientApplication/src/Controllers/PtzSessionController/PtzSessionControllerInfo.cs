/*
 * Builds a snapshot of a camera's PTZ session, either from raw values or from a server session
 * record plus the current login, and classifies who holds the session. The record-based
 * constructor converts second counts to TimeSpans and splits the holder's display name into domain
 * and user. It then picks SessionUserType by a fixed order of checks. The static UserChanged,
 * TimeChanged and ReservedChanged helpers compare two snapshots so callers can tell which aspect
 * changed, and each of them counts a different camera as a change.
 */
namespace VideoOS.RemoteClient.Application.Controllers.PtzSessionController
{
    using System;

    using VideoOS.RemoteClient.Application.Common;
    using VideoOS.Common.Login;
    using VideoOS.Shared.ServerAPI.Interface;
    using AuthenticationType = VideoOS.RemoteClient.Common.Login.AuthenticationType;

    public class PtzSessionControllerInfo
    {
        /// <summary>
        /// Stores each argument as given, without checks; the Anonymous parameter sets IsAnonymous.
        /// </summary>
        public PtzSessionControllerInfo(Guid cameraId, Guid patrollingProfileId, Guid manualPatrollingProfileId, string domain, string userName,
            PtzSessionUserType userType, bool Anonymous, bool reserved, bool paused, TimeSpan timeout, TimeSpan timeLeft, bool isLicensed)
        {
            this.CameraId = cameraId;
            this.PatrollingProfileId = patrollingProfileId;
            this.ManualPatrollingProfileId = manualPatrollingProfileId;
            this.Domain = domain;
            this.UserName = userName;
            this.SessionUserType = userType;
            this.IsAnonymous = Anonymous;
            this.PtzSessionReservedState = reserved;
            this.IsPaused = paused;
            this.Timeout = timeout;
            this.TimeLeft = timeLeft;
            this.IsLicensed = isLicensed;
        }

        public PtzSessionControllerInfo(IPtzSessionInfo ptzSessionInfo, ILoginSettings loginSettings)
        {
            this.CameraId = ptzSessionInfo.DeviceId;
            this.PatrollingProfileId = ptzSessionInfo.PatrollingProfileId;
            this.ManualPatrollingProfileId = ptzSessionInfo.ManualPatrollingProfileId;
            this.IsAnonymous = ptzSessionInfo.IsAnonymous;
            this.PtzSessionReservedState = ptzSessionInfo.Reserved;
            this.IsPaused = ptzSessionInfo.IsPaused;
            this.IsLicensed = ptzSessionInfo.IsLicensed;
            // Whole-second counts from the record become TimeSpans; for example, TimeoutSec 30
            // gives a Timeout of 00:00:30.
            this.Timeout = TimeSpan.FromSeconds(ptzSessionInfo.TimeoutSec);
            this.TimeLeft = TimeSpan.FromSeconds(ptzSessionInfo.TimeoutLeftSec);

            if (ptzSessionInfo.User is not null)
            {
                // The display name is split on backslashes: "a\b" gives Domain "a" and UserName
                // "b", and any further segments are ignored.
                var split = ptzSessionInfo.User.DisplayName.Split('\\');
                this.Domain = split[0];
                this.UserName = split[1];
            }
            else
            {
                this.Domain = null;
                this.UserName = null;
            }

            // Order matters here: a patrolling session is classed as Patrolling even when a user
            // is attached, and only after that check does a missing user mean Idle.
            if (ptzSessionInfo.IsPatrolling)
            {
                this.SessionUserType = PtzSessionUserType.Patrolling;
                return;
            }

            if (ptzSessionInfo.User is null)
            {
                this.SessionUserType = PtzSessionUserType.Idle;
                return;
            }

            // Compares the full display name with the login name, ignoring case.
            if (string.Equals(ptzSessionInfo.User.DisplayName, loginSettings.UserName, StringComparison.OrdinalIgnoreCase))
            {
                this.SessionUserType = PtzSessionUserType.CurrentUser; //standard username/password and Basic authentication
                return;
            }

            // Domain is non-null at this point because the user was present. A holder whose domain
            // part is "[basic]" counts as the current user when the login is Basic and the part
            // after the backslash matches the login name, ignoring case.
            if (loginSettings.AuthenticationType == AuthenticationType.Basic && this.Domain.Equals("[basic]", StringComparison.OrdinalIgnoreCase)
                && this.UserName.Equals(loginSettings.UserName, StringComparison.OrdinalIgnoreCase))
            {
                this.SessionUserType = PtzSessionUserType.CurrentUser; // Basic authentication
                return;
            }

            // The last CurrentUser check uses the application-wide controller manager and is
            // skipped while that is unset. It compares the display name with the server command
            // controller's VMODomainAndUser string.
            if (Application.ControllerManager is not null)
                if (string.Equals(ptzSessionInfo.User.DisplayName, Application.ControllerManager.ServerCommandController.VMODomainAndUser, StringComparison.OrdinalIgnoreCase))
                {
                    this.SessionUserType = PtzSessionUserType.CurrentUser; //Basic authentication with possibility of Optional Token Authentication
                    return;
                }

            // A holder that matched none of the checks above is treated as another user.
            this.SessionUserType = PtzSessionUserType.OtherUser;
        }

        /// <summary>
        /// Returns true when the camera, the holder's domain or user name (case-insensitive, with
        /// two nulls counting as equal) or the session user type differs. Both arguments must be
        /// non-null.
        /// </summary>
        public static bool UserChanged(PtzSessionControllerInfo oldInfo, PtzSessionControllerInfo newInfo)
        {
            if (oldInfo is null)
                throw new ArgumentNullException(nameof(oldInfo));

            if (newInfo is null)
                throw new ArgumentNullException(nameof(newInfo));

            return oldInfo.CameraId != newInfo.CameraId ||
                !string.Equals(oldInfo.Domain, newInfo.Domain, StringComparison.OrdinalIgnoreCase) ||
                !string.Equals(oldInfo.UserName, newInfo.UserName, StringComparison.OrdinalIgnoreCase) ||
                oldInfo.SessionUserType != newInfo.SessionUserType;
        }

        /// <summary>
        /// Returns true when the camera differs or when TimeLeft or Timeout differ. TotalSeconds
        /// values are compared exactly, so even a single-tick difference counts.
        /// </summary>
        public static bool TimeChanged(PtzSessionControllerInfo oldInfo, PtzSessionControllerInfo newInfo)
        {
            if (oldInfo is null)
                throw new ArgumentNullException(nameof(oldInfo));

            if (newInfo is null)
                throw new ArgumentNullException(nameof(newInfo));

            return oldInfo.CameraId != newInfo.CameraId ||
                oldInfo.TimeLeft.TotalSeconds != newInfo.TimeLeft.TotalSeconds ||
                oldInfo.Timeout.TotalSeconds != newInfo.Timeout.TotalSeconds;
        }

        /// <summary>
        /// Returns true when the camera or the reserved flag differs.
        /// </summary>
        public static bool ReservedChanged(PtzSessionControllerInfo oldInfo, PtzSessionControllerInfo newInfo)
        {
            if (oldInfo is null)
                throw new ArgumentNullException(nameof(oldInfo));

            if (newInfo is null)
                throw new ArgumentNullException(nameof(newInfo));

            return oldInfo.CameraId != newInfo.CameraId ||
                oldInfo.PtzSessionReservedState != newInfo.PtzSessionReservedState;
        }

        public Guid CameraId { get; private set; }

        public Guid PatrollingProfileId { get; private set; }

        public Guid ManualPatrollingProfileId { get; private set; }

        public string Domain { get; private set; }

        public string UserName { get; private set; }

        public PtzSessionUserType SessionUserType { get; private set; }

        public bool IsAnonymous { get; private set; }

        public bool PtzSessionReservedState { get; private set; }

        public bool IsPaused { get; private set; }

        public TimeSpan Timeout { get; private set; }

        public TimeSpan TimeLeft { get; private set; }

        public bool IsLicensed { get; private set; }
    }
}
