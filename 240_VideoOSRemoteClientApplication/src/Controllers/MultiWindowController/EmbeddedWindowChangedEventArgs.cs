/*
 * Event data for an embedded window change: it holds the window manager involved, which NullCheck
 * rejects when null, and a flag telling handlers whether the window is closing.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.MultiWindowController
{
    public class EmbeddedWindowChangedEventArgs : EventArgs
    {
        public EmbeddedWindowChangedEventArgs([NotNull] IEmbeddedWindowManager windowManager, bool closing)
        {
            windowManager.NullCheck();

            WindowManager = windowManager;
            Closing = closing;
        }

        public IEmbeddedWindowManager WindowManager { get; }

        public bool Closing { get; private set; }
    }
}
