/*
 * Caches four localized status and version strings in static fields, each read once from the
 * project resources. Initiliaze loads all four at once, while each property getter loads its own
 * string on first use if the field is still null. Because the cached value is kept, a later change
 * of UI culture is not picked up until the matching Initialize method runs again.
 */
namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    internal class ConnectorMessages
    {
        private static string _notConnected;
        private static string _unreachable;
        private static string _unableToShowStatus;
        private static string _version;

        /// <summary>
        /// Calling this up front fixes every string to the resource culture in effect at that
        /// moment.
        /// </summary>
        public static void Initiliaze()
        {
            InitializeNotConnected();
            InitializeUnreachable();
            InitializeUnableToShowStatus();
            InitializeVersion();
        }

        public static string NotConnected
        {
            get
            {
                // A null field means the string was never loaded, so the first read triggers the
                // resource lookup and later reads return the cached value.
                if (_notConnected == null)
                    InitializeNotConnected();
                return _notConnected;
            }
        }
        public static string Unreachable
        {
            get
            {
                if (_unreachable == null)
                    InitializeUnreachable();
                return _unreachable;
            }
        }
        public static void InitializeUnreachable()
        {
            _unreachable = Properties.Resources.BaseUserControl_Status_Unreachable;
        }

        public static void InitializeNotConnected()
        {
            _notConnected = Properties.Resources.StatusUserControl_ClearStatusContent_Not_Connected;
        }
        public static string UnableToShowStatus
        {
            get
            {
                if (_unableToShowStatus == null)
                    InitializeUnableToShowStatus();
                return _unableToShowStatus;
            }
        }
        public static void InitializeUnableToShowStatus()
        {
            _unableToShowStatus = Properties.Resources.StatusUserControl_UpdateFunc_UnableToShowServerStatus;
        }
        public static string Version
        {
            get
            {
                if (_version == null)
                    InitializeVersion();
                return _version;
            }
        }
        public static void InitializeVersion()
        {
            _version = Properties.Resources.StatusUserControl_UpdateServerStatusUI_Version__;
        }
    }
}
