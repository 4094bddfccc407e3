/*
 * Event data announcing that a main window manager was destroyed; NullCheck in the constructor
 * ensures handlers always receive a non-null MainWindowManager.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.MultiWindowController
{
    public class MainUIWindowManagerDestroyedEventArgs : EventArgs
    {
        public MainUIWindowManagerDestroyedEventArgs([NotNull] IMainWindowManager mainWindowManager)
        {
            mainWindowManager.NullCheck();

            MainWindowManager = mainWindowManager;
        }

        [NotNull]
        public IMainWindowManager MainWindowManager { get; }
    }
}
