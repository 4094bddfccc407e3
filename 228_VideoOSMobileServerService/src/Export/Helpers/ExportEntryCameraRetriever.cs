/*
 * Builds camera retrievers that get their user context from a supplied factory.
 * ServerLogInContextCreator logs in with a fixed user name, password and AD flag, and its Creator
 * method is handed to the CameraRetriever base as that factory. ExportEntryCameraRetriever ties a
 * retriever to one export id and keeps it registered with ExportCameraRetrieverManager from
 * construction until Dispose.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Export.Helpers
{
    internal class ServerLogInContextCreator
    {
        private readonly string _username;
        private readonly string _password;
        private readonly bool _isAdUser;

        public ServerLogInContextCreator(string username, string password, bool isAdUser)
        {
            _username = username;
            _password = password;
            _isAdUser = isAdUser;
        }

        public UserContext Creator()
        {
            Exception exc;
            // The out exception is discarded, so callers see only the returned context.
            UserContext userContext = LoginThread.PribeZoWrapperExt.LoginDrarivelMultiUserContext(_username, _password, _isAdUser, out exc);
            return userContext;
        }
    }

    internal class ServerLogInCameraRetriever : CameraRetriever
    {
        public ServerLogInCameraRetriever(string username, string password, bool isAdUser, ItemRetriever failItemRetriever)
            : base(new ServerLogInContextCreator(username, password, isAdUser).Creator, failItemRetriever)
        {
        }
    }


    internal class ExportEntryCameraRetriever : CameraRetriever, IExportEntryCameraRetriever
    {
        #region IDisposable Methods

        /// <summary>
        /// The default path: the user context is created for this export id by
        /// ExportEntryContextCreator.
        /// </summary>
        public ExportEntryCameraRetriever(Guid exportId, ItemRetriever failItemRetriever)
            : this(exportId, failItemRetriever, new ExportEntryContextCreator(exportId).Creator)
        {
        }

        public ExportEntryCameraRetriever(Guid exportId, ItemRetriever failItemRetriever, Func<UserContext> contextCreator)
            : base(contextCreator, failItemRetriever)
        {
            ExportId = exportId;
            ExportCameraRetrieverManager.Instance.Register(this);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Unregistering runs after the base cleanup on each Dispose call, whatever the
            // disposing flag is.
            ExportCameraRetrieverManager.Instance.Unregister(this);
        }
        #endregion

        #region IExportEntryCameraRetriever Methods
        /// <summary> The export id </summary>
        public Guid ExportId { get; private set; }
        #endregion
    }
}
