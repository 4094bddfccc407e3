using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// This class incorporates all the operations that are exposed by the recording server.
    /// </summary>
    internal abstract class ServerCommObjectBase : MarshalByRefObject
    {
        #region ctor

        /// <summary>
        /// Initializes a new instance of the ServerCommObjectBase class.
        /// </summary>
        /// <param name="commManager"></param>
        /// <param name="serviceId"></param>
        public ServerCommObjectBase(IServerComm commManager, Guid serviceId)
        {
            // Both values are set once and never changed, so an instance stays bound to one
            // manager and one service.
            _commManager = commManager;
            ServiceId = serviceId;
        }

        #endregion ctor

        #region Props

        /// <summary>
        /// Gets the communication manager that received calls are passed on to.
        /// </summary>
        protected IServerComm RecorderCommManager
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _commManager; }
        }

        /// <summary>
        /// Gets the id of the recorder service.
        /// </summary>
        protected Guid ServiceId { get; private set; }

        #endregion Props

        #region Lifetime management

        /// <summary>
        /// ServerOnly: Returns null to allow the object to live forever.
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService()
        {
            // Returning null gives the remoting object an unlimited lease, so it is not collected
            // between recorder calls. It lives until it is disconnected.
            return null;
        }

        #endregion Lifetime management

        #region Command Send Helper
        /// <summary>
        /// Converts to the older recorder statuses
        /// </summary>
        /// <param name="recorderStatus"></param>
        /// <returns></returns>
        protected static RecorderStatuses ConvertRecorderStatus(RecorderStatus recorderStatus)
        {
            // Maps the newer status to the older enum; any value not listed becomes Online, so new
            // states are never reported as Recording or Overloaded.
            switch (recorderStatus)
            {
                case RecorderStatus.Onilne:
                    return RecorderStatuses.Online;
                case RecorderStatus.Recording:
                    return RecorderStatuses.Recording;
                case RecorderStatus.Overloaded:
                    return RecorderStatuses.Overloaded;
                default:
                    return RecorderStatuses.Online;
            }
        }

        #endregion Command Send Helper

        #region Member variables

        private IServerComm _commManager;

        #endregion Member variables
    }
}
