/*
 * Lists the numeric codes that ServerRequest.request and ServerRequest/ServerResponse.response
 * carry as plain ints. Request codes name what a client asks of the server, and Response codes
 * label what comes back.
 */
namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Both enums are cast to and from int when placed in requests and responses, so changing any
    /// existing number breaks peers built against the old numbers.
    /// </summary>
    public class ids
    {
        /// <summary>
        /// Request type
        /// </summary>
        public enum Request
        {
            GetMap = 1,
            GetAlarmList = 2,
            GetStatusContent = 3,
            GetMapDraw = 4,
            GetActiveBaseItem = 5,
            GetActiveServerInfo = 6,
            GetHostCameraTree = 7,
            detectSlaves = 20,
            setAlarmStates = 30,
            setCameraStatus = 31,
            plugInCommand = 32,
            getAlarmManagementInfo = 33,
            GetServerSessionInfos = 34,
            GetServerTree = 35,
            GetSecurityDataset = 36,
            GetRoleList = 37,
            activateCamera = 40,
            getImage = 50,
            getImageViaIP = 51,
            getBookmarkImage = 52,
            TagImage = 53,
            GetAlarmAndDetails = 54,
            GetActiveRoles = 60,
            getLiveVideoInfo = 100,
            SetLoadFilter = 101,
            SaveObject = 102,
            CancelAlarmLoad = 103,
            GetAlarmStatistic = 104,
            AlarmCleanupRequest = 105,
            ActivateOutputRequest = 106,
            GetMapTree = 107,
            AlarmUnlock = 108,
            Other = 999
        }

        /// <summary>
        /// Response type
        /// </summary>
        public enum Response
        {
            /// <summary>
            /// Most responses reuse the number of their request, such as GetAlarmAndDetails 54 and
            /// AlarmAndDetails 54, but MapTree is 105 while GetMapTree is 107, so match pairs by
            /// name rather than by number.
            /// </summary>
            Map = 1,
            AlarmList = 2,
            StatusContent = 3,
            MapDraw = 4,
            ActiveBaseItem = 5,
            ActiveServerInfo = 6,
            HostCameraTree = 7,
            AlarmManagementInfo = 33,
            ServerSessionInfos = 34,
            ServerTree = 35,
            SecurityDataset = 36,
            RoleList = 37,
            Image = 50,
            ImageViaIP = 51,
            BookmarkImage = 52,
            AlarmAndDetails = 54,
            ActiveRoles = 60,
            LiveVideoInfo = 100,
            AlarmStatistic = 104,
            MapTree = 105,
            /// <summary>
            /// UserNotLoggedIn has no matching request code, so it can come back in answer to any
            /// request.
            /// </summary>
            UserNotLoggedIn = 888,
            Other = 999
        }
    }
}
