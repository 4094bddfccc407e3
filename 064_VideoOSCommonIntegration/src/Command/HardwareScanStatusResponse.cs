using System;
using System.Net;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Hardware scanner status response
    /// </summary>
    [Serializable]
    public class HardwareScanStatusResponse : ResponseBase
    {
        private int progressmax;
        private int progresscurrent;
        private string currentAction;
        /// <summary>
        /// This may be null while no address is being probed; it holds the address for the current
        /// step only.
        /// </summary>
        private IPAddress currentIPAddress;
        private string currentInfo;
        private bool deviceLocatedAtIPAddress;

        #region Public properties

        /// <summary>
        /// Hardware scanner status max
        /// </summary>
        public int ProgressMax
        {
            // Nothing forces ProgressCurrent to stay within 0..ProgressMax; a consumer working out
            // a fraction must guard against ProgressMax being 0.
            get
            {
                return progressmax;
            }
            set
            {
                progressmax = value;
            }
        }

        /// <summary>
        /// Hardware scanner status current
        /// </summary>
        public int ProgressCurrent
        {
            get
            {
                return progresscurrent;
            }
            set
            {
                progresscurrent = value;
            }
        }

        /// <summary>
        /// Hardware scanner status action
        /// </summary>
        public string CurrentAction
        {
            get
            {
                return currentAction;
            }
            set
            {
                currentAction = value;
            }
        }

        /// <summary>
        /// Hardware scanner status address
        /// </summary>
        public IPAddress CurrentIPAddress
        {
            get
            {
                return currentIPAddress;
            }
            set
            {
                currentIPAddress = value;
            }
        }

        /// <summary>
        /// Hardware scanner status info
        /// </summary>
        public string CurrentInfo
        {
            get
            {
                return currentInfo;
            }
            set
            {
                currentInfo = value;
            }
        }

        /// <summary>
        /// Hardware scanner status device detected at IP
        /// </summary>
        public bool DeviceLocatedAtIPAddress
        {
            get
            {
                return deviceLocatedAtIPAddress;
            }
            set
            {
                deviceLocatedAtIPAddress = value;
            }
        }

        #endregion

        /// <summary>
        /// Constructor for response
        /// </summary>
        /// <param name="progressmax"></param>
        /// <param name="progresscurrent"></param>
        /// <param name="currentAction"></param>
        /// <param name="currentIPAddress"></param>
        /// <param name="currentInfo"></param>
        /// <param name="deviceLocatedAtIPAddress"></param>
        public HardwareScanStatusResponse(int progressmax, int progresscurrent, string currentAction, IPAddress currentIPAddress, string currentInfo, bool deviceLocatedAtIPAddress)
        {
            this.progressmax = progressmax;
            this.progresscurrent = progresscurrent;
            this.currentAction = currentAction;
            this.currentIPAddress = currentIPAddress;
            this.currentInfo = currentInfo;
            this.deviceLocatedAtIPAddress = deviceLocatedAtIPAddress;
        }

        /// <summary>Overridden ToString for diagnostics</summary>
        public override string ToString()
        {
            // Only the type name is returned, so progress values and addresses never appear in
            // diagnostic logs.
            string ret = GetType().Name;
            return ret;
        }
    }
}
