using System;
using System.Security.Cryptography.X509Certificates;

using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Enable usage of decorator instances for server service.
    /// </summary>
    public partial class ServerApiSvcDecorator : IServerService, IDisposable
    {
        /// <summary>
        /// Occurs when [login completed].
        /// </summary>
        public event LoginCompletedEventHandler LoginCompleted;
        /// <summary>
        /// Occurs when [logout completed].
        /// </summary>
        public event LogoutCompletedEventHandler LogoutCompleted;
        /// <summary>
        /// Occurs when [matrix monitor activate camera completed].
        /// </summary>
        public event MatrixMonitorActivateCameraCompletedEventHandler MatrixMonitorActivateCameraCompleted;
        /// <summary>
        /// Occurs when [query changes completed].
        /// </summary>
        public event QueryChangesCompletedEventHandler QueryChangesCompleted;
        /// <summary>
        /// Occurs when [query recorder info completed].
        /// </summary>
        public event QueryRecorderInfoCompletedEventHandler QueryRecorderInfoCompleted;
        /// <summary>
        /// Occurs when [set custom setting data global completed].
        /// </summary>
        public event SetCustomSettingDataGlobalCompletedEventHandler SetCustomSettingDataGlobalCompleted;
        /// <summary>
        /// Occurs when [set custom setting data user completed].
        /// </summary>
        public event SetCustomSettingDataUserCompletedEventHandler SetCustomSettingDataUserCompleted;


        /// <summary>
        /// Occurs when [bookmark create completed].
        /// </summary>
        public event BookmarkCreateCompletedEventHandler BookmarkCreateCompleted;
        /// <summary>
        /// Occurs when [bookmark update completed].
        /// </summary>
        public event BookmarkUpdateCompletedEventHandler BookmarkUpdateCompleted;
        /// <summary>
        /// Occurs when [bookmark search time completed].
        /// </summary>
        public event BookmarkSearchTimeCompletedEventHandler BookmarkSearchTimeCompleted;
        /// <summary>
        /// Occurs when [bookmark search from bookmark completed].
        /// </summary>
        public event BookmarkSearchFromBookmarkCompletedEventHandler BookmarkSearchFromBookmarkCompleted;
        /// <summary>
        /// Occurs when [bookmark get new reference completed].
        /// </summary>
        public event BookmarkGetNewReferenceCompletedEventHandler BookmarkGetNewReferenceCompleted;
        /// <summary>
        /// Occurs when [bookmark delete completed].
        /// </summary>
        public event BookmarkDeleteCompletedEventHandler BookmarkDeleteCompleted;
        /// <summary>
        /// Occurs when [bookmark get completed].
        /// </summary>
        public event BookmarkGetCompletedEventHandler BookmarkGetCompleted;
        /// <summary>
        /// Occurs when [marked data get new reference completed].
        /// </summary>
        public event MarkedDataGetNewReferenceCompletedEventHandler MarkedDataGetNewReferenceCompleted;
        /// <summary>
        /// Occurs when [marked data create completed].
        /// </summary>
        public event MarkedDataCreateCompletedEventHandler MarkedDataCreateCompleted;
        /// <summary>
        /// Occurs when [marked data update completed].
        /// </summary>
        public event MarkedDataUpdateCompletedEventHandler MarkedDataUpdateCompleted;
        /// <summary>
        /// Occurs when [marked data delete completed].
        /// </summary>
        public event MarkedDataDeleteCompletedEventHandler MarkedDataDeleteCompleted;
        /// <summary>
        /// Occurs when [marked data get completed].
        /// </summary>
        public event MarkedDataGetCompletedEventHandler MarkedDataGetCompleted;
    }
}
