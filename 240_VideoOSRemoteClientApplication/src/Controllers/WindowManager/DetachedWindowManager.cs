/*
 * Manages a window detached from the main window, giving it a window number from a pool shared by
 * all instances and letting its workrooms be linked to the main window's. The base class builds
 * the tab workroom controller before this constructor runs, and the LinkedWindowHelper created
 * here depends on it. Setting IsLinkedWindow records a telemetry event, links or unlinks through
 * that helper, and raises IsLinkedWindowChangedEvent. Maximize, full screen and minimize are
 * refused while the matching launcher lock option is Available. Disposal releases the helper and
 * puts the window number back in the pool for a later window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
    [DebuggerDisplay("WindowManager: IsDetached, WindowNumber: {WindowNumber}")]
    public class DetachedWindowManager : RegularWindowManager, IChildWindowManager, IDetachedWindowManager
    {
        /// <summary>
        /// Pool of free numbers 2 to 100, since Range(2, 99) yields 99 values from 2. It is static,
        /// so every detached window draws from it, and each access is locked. Number 1 is the main
        /// window's.
        /// </summary>
        private static readonly SortedSet<int> _windowNumbers = new SortedSet<int>(Enumerable.Range(2, 99));
        
        [NotNull]
        private LinkedWindowHelper LinkedWindowHelper { get; }

        public DetachedWindowManager([NotNull] IWindowManager parent, ViewSelectionSetterBase viewSelectionSetter): base(parent?.ControllerManager, Guid.NewGuid(), viewSelectionSetter)
        {
            parent.NullCheck(nameof(parent));

            Parent = parent;
            // Created after the base constructor, because the helper subscribes to
            // WorkroomController events at once and the base constructor is what sets
            // WorkroomController.
            LinkedWindowHelper = new LinkedWindowHelper(this);
            // Takes the lowest free number: with 2 and 3 in use and 4 free, this window gets 4.
            WindowNumber = AssignWindowNumber();
        }

        public override bool Maximize()
        {
            // A Available lock option refuses the request and returns false, as a failed maximize
            // does.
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

        public event EventHandler IsLinkedWindowChangedEvent;

        public bool IsTabNavigationDisabled { get; set; }
        public bool IsLivePlaybackNavigationDisabled { get; set; }

        public bool IsLinkedWindow
        {
            // Linked state comes from the selected workroom's parent link, not from whether the
            // helper holds a linked window.
            get => WorkroomController.SelectedWorkroom.LinkedWorkroomParent is not null;
            set
            {
                // Setting the current value does nothing, so no telemetry event is sent and no
                // change event is raised.
                if (IsLinkedWindow == value)
                    return;

                ControllerManager.ApplicationController.TelemetryManager.TrackEvent(
                    value ? "Workroom is linked" : "Workroom is unlinked",
                    new Dictionary<string, string> { { "Window number", WindowNumber.ToString(CultureInfo.InvariantCulture) } }
                );

                if (value)
                {
                    // Linking always targets the main UI window manager. SetLinkedWindow throws if
                    // a linked window is already set.
                    LinkedWindowHelper.SetLinkedWindow(ControllerManager.MultiWindowController.MainUIWindowManager);
                }
                else
                {
                    LinkedWindowHelper.ClearLinkedWindow();
                }

                FireIsLinkedWindowChangedEvent();
            }
        }

        public IWindowManager Parent { get; }

        public override int WindowNumber { get; }
        /// <summary>
        /// A detached window is its own root even though it has a Parent.
        /// </summary>
        public override IWindowManager GetRootWindowManager => this;

        private void FireIsLinkedWindowChangedEvent()
        {
            IsLinkedWindowChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        private int AssignWindowNumber()
        {
            int ret = -1;
            lock (_windowNumbers)
            {
                // An empty pool, with all 99 numbers taken, leaves ret at -1.
                if (_windowNumbers.Any())
                {
                    ret = _windowNumbers.ElementAt(0);
                    _windowNumbers.Remove(ret);
                }
            }

            return ret;
        }

        private void DisposeWindowNumber(int number)
        {
            lock (_windowNumbers)
            {
                // Returns a number to the pool. Because the set is sorted, the next
                // AssignWindowNumber reuses the lowest free number first.
                _windowNumbers.Add(number);
            }
        }

        private OptionAvailable GetAppOption(OptionId optId)
        {
            // The cast throws InvalidCastException if the option is not an EnumOption.
            var spe = (EnumOption)ControllerManager.ApplicationController.OptionManager.GetOption(optId);
            return (OptionAvailable)spe.Value;
        }

        #region Disposable

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                LinkedWindowHelper.Dispose();
                // Done before base.Dispose, and only when not yet disposed, so a number goes back
                // to the pool once per window.
                DisposeWindowNumber(WindowNumber);
            }

            base.Dispose(disposing);
        }

        #endregion Disposable
    }
}
