/*
 * Pairs a detached view window with the manager that owns it, and rejects a null for either at
 * construction. The window's identity (id and number) is not stored here but forwarded from the
 * manager.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.MultiWindowController
{
    /// <summary>
    /// Info class for detached window
    /// </summary>
    internal class DetachedWindowInfo : IDetachedWindowInfo
    {
        public DetachedWindowInfo([NotNull] DetachedViewWindow detachedViewWindow, [NotNull] IDetachedWindowManager windowManager)
        {
            detachedViewWindow.NullCheck();
            windowManager.NullCheck();

            DetachedViewWindow = detachedViewWindow;
            WindowManager = windowManager;
        }

        [NotNull]
        public DetachedViewWindow DetachedViewWindow { get; }

        [NotNull]
        public IDetachedWindowManager WindowManager { get; }

        /// <summary>
        /// These are read from the manager on every access, so they always reflect its current
        /// values.
        /// </summary>
        public Guid WindowId => WindowManager.WindowId;

        public int WindowNumber => WindowManager.WindowNumber;
    }
}
