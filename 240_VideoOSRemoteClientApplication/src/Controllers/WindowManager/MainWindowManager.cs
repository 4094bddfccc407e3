/*
 * The manager for the application's main window. It has the fixed window id Guid.Empty and window
 * number 1, and is its own root window. Like detached windows, it refuses maximize, full screen
 * and minimize while the matching launcher lock option is Available. It reads that option value on
 * every call.
 */
using System;
using System.Diagnostics;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
    /// <summary> The main window manager.</summary>
    [DebuggerDisplay("WindowManager: IsMain, WindowNumber: {WindowNumber}")]
    public class MainWindowManager : RegularWindowManager, IMainWindowManager
    {
        /// <summary> Initializes a new instance of the <see cref="MainWindowManager"/> class.</summary>
        /// <param name="parent">         The parent.</param>
        public MainWindowManager([NotNull] IControllerManager parent, ViewSelectionSetterBase viewSelectionSetter) :
            base(parent, Guid.Empty, viewSelectionSetter)
        {
        }

        /// <summary> Gets the window number.</summary>
        /// <value> The window number.</value>
        public override int WindowNumber => 1;

        /// <summary>
        /// The main window is the root of the window tree.
        /// </summary>
        public override IWindowManager GetRootWindowManager => this;
        public override bool Maximize()
        {
            // Full screen is checked against the maximize lock too, so one option blocks both.
            if (GetAppOption(OptionId.LauncherLockMaximizeWindow) == OptionAvailable.Available)
                return false;

            return base.Maximize();
        }

        public override bool EnterFullScreen()
        {
            if (GetAppOption(OptionId.LauncherLockMaximizeWindow) == OptionAvailable.Available)
                return false;

            return base.EnterFullScreen();
        }

        public override bool Minimize()
        {
            if (GetAppOption(OptionId.LauncherLockMinimizeWindow) == OptionAvailable.Available)
                return false;

            return base.Minimize();
        }

        private OptionAvailable GetAppOption(OptionId optId)
        {
            // Read on every call, so a change to the option takes effect at the next request. The
            // cast throws if the option is not an EnumOption.
            var spe = (EnumOption)ControllerManager.ApplicationController.OptionManager.GetOption(optId);
            return (OptionAvailable)spe.Value;
        }
    }
}
