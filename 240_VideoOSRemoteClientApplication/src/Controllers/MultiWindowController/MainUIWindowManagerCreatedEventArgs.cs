/*
 * Event data announcing that a main window manager was created; the constructor checks the manager
 * with NullCheck, so handlers can rely on MainWindowManager being set.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.MultiWindowController
{
    public class MainUIWindowManagerCreatedEventArgs : EventArgs
    {
        public MainUIWindowManagerCreatedEventArgs([NotNull] IMainWindowManager mainWindowManager)
        {
            mainWindowManager.NullCheck();

            MainWindowManager = mainWindowManager;
        }

        [NotNull]
        public IMainWindowManager MainWindowManager { get; }
    }
}
