/*
 * Owns the panel control for one workroom and disposes it with itself. The constructor passes the
 * workroom through NullCheck and then builds the control, which callers reach through WpfControl.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Panels
{
    public class PanelManager : IDisposable
    {
        private PanelManagerControl _panelManagerControl;
        private bool _disposed;
        internal PanelManagerControl WpfControl
        {
            get
            {
                return _panelManagerControl;
            }
        }

        public PanelManager([NotNull] ITabWorkroom workroom)
        {
            workroom.NullCheck();
            _panelManagerControl = new PanelManagerControl(workroom);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first Dispose(true) reaches the control, so later calls do nothing; a call
            // with disposing false also changes nothing.
            if (!_disposed & disposing)
            {
                _disposed = true;
                _panelManagerControl.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
