/*
 * Creates the export panel view around a new ExportPanelViewModel and ExportDialogHelper built
 * from the given controller manager, and exposes that view as WpfControl. Disposing reaches the
 * view model through the view's DataContext and disposes it once.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Export.UI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Export {
    internal class ExportPanelManager : IDisposable {
        private bool _disposed;
        private ExportPanelView _exportPanelView;

        internal ExportPanelView WpfControl {
            get { return _exportPanelView; }
        }

        public ExportPanelManager(IControllerManager controllerManager) {
            _exportPanelView = new ExportPanelView(new ExportPanelViewModel(controllerManager, new ExportDialogHelper(controllerManager.ApplicationController)));
        }

        protected virtual void Dispose(bool disposing) {
            if (_disposed)
                return;

            if (disposing) {
                _disposed = true;

                // If the view or its DataContext is missing, or the DataContext is not an
                // ExportPanelViewModel, nothing is disposed, but the manager is still marked
                // disposed.
                var viewModel = _exportPanelView?.DataContext as ExportPanelViewModel;
                viewModel?.Dispose();
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
