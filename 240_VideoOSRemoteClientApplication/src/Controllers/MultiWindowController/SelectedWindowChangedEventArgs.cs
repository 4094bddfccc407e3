using System;

using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.MultiWindowController
{
    /// <summary>
    /// Event args for event indicating that the current selected window has changed. 
    /// </summary>
    public class SelectedWindowChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the selected window manager.
        /// </summary>
        public IWindowManager SelectedWindowManager
        {
            get; 
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectedWindowChangedEventArgs([NotNull] IWindowManager windowManager)
        {
            // NullCheck runs before the assignment, so SelectedWindowManager is never null for any
            // handler of this event.
            windowManager.NullCheck();
            SelectedWindowManager = windowManager;
        }
    }
}
