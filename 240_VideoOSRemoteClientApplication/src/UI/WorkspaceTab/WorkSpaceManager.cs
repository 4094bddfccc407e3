using System;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;

namespace VideoOS.RemoteClient.Application.UI.WorkspaceTab
{
    /// <summary>
    /// Since there is only one of these, this is the best way for others to access the current instance
    /// </summary>
    public class WorkSpaceManager : IDisposable
    {
        /// <summary>
        /// Interface for other plugins to access this important info
        /// </summary>
        public WorkSpaceTabViewModel Model => _workSpaceTabView.Model;

        /// <summary>
        /// Only used in this component
        /// </summary>
        internal WorkSpaceTabView WpfControl => _workSpaceTabView;

        /// <summary>
        /// Creates the view and its model together; this manager owns both and disposes them.
        /// </summary>
        public WorkSpaceManager(IRegularWindowManager windowManager)
        {
            _workSpaceTabView = new WorkSpaceTabView(new WorkSpaceTabViewModel(windowManager));
        }
        
        #region IDisposable

        private bool _disposed;
        private readonly WorkSpaceTabView _workSpaceTabView;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls do nothing.
            if (!_disposed)
            {
                _disposed = true;
                if (_workSpaceTabView != null)
                {
                    if (_workSpaceTabView.Model != null)
                    {
                        // The model is disposed before the view that shows it.
                        _workSpaceTabView.Model.Dispose();
                    }
                    _workSpaceTabView.Dispose();
                }
            }
        }

        #endregion
    }
}
