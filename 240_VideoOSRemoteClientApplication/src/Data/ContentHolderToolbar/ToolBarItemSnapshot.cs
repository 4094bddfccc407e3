/*
 * Drives the snapshot toolbar item. Clicking it asks the content holder to start snapshot
 * creation, and the item is visible only while the snapshot action reports snapshots as enabled
 * for the current workroom and holder. Visibility is recomputed whenever the workspace item
 * changes, the workspace state changes or the snapshot option changes, while the icon follows the
 * theme. GlowIcon swaps in a highlighted icon and arms a one-shot 500 ms timer, whose Elapsed
 * handler restores the normal icon. Dispose removes all four subscriptions and disposes the timer.
 */
using System;
using System.Timers;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using resources = VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    public class ToolBarItemSnapshot : ContentHolderToolbarItemBase
    {
        private static readonly VideoOSIconSourceBase _darkIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_snapshotimage_default.png") };
        private static readonly VideoOSIconSourceBase _lightIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_snapshotimage_default.png") };
        private static readonly VideoOSIconSourceBase _darkIconGlow = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_snapshotimage_glow.png") };
        private static readonly VideoOSIconSourceBase _lightIconGlow = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_snapshotimage_glow.png") };

        /// <summary>
        /// This is a one-shot timer (AutoReset is false) that ends the glow. System.Timers.Timer
        /// raises Elapsed on a thread-pool thread, not on the UI thread.
        /// </summary>
        private System.Timers.Timer _timer;
        private bool _disposed;

        public ToolBarItemSnapshot(IToolbarAppState appState)
            : base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            
            Title = resources.Strings.ToolbarItemSnapshotTitle;
            Tooltip = resources.Strings.ToolbarItemSnapshotTooltip;

            Action = () =>
            {
                ToolbarAppState.ContentHolder.ActivateSnapshotCreation();
            };

            // State and icon are computed before the provider sees the item, so it is registered
            // already showing the correct visibility.
            UpdateState();
            UpdateIcon();

            IToolBarItemSnapshotProvider selectedContentItem = appState.ContentHolder as IToolBarItemSnapshotProvider;
            selectedContentItem?.SnapshotSetToolBarItem(this);

            // 500 ms is how long the glow lasts after the most recent GlowIcon call.
            _timer = new System.Timers.Timer(500);
            _timer.AutoReset = false;
            _timer.Elapsed += _timer_Elapsed;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;
                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
                _timer.Elapsed -= _timer_Elapsed;
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // Only a change to the snapshot option triggers a recompute; other options leave
            // visibility untouched.
            if (e.HasOptionChanged(OptionId.Snapshot))
            {
                UpdateState();
            }
        }

        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateState();
        }

        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        public void UpdateState()
        {
            // The item is never Disabled here: it is either Enabled or Hidden.
            if (SnapshotSelectedViewItemAction.IsSnapshotEnable(Workroom, ToolbarAppState.ContentHolder))
            {
                State = State.Enabled;
            }
            else
            {
                State = State.Hidden;
            }
        }

        public void GlowIcon()
        {
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIconGlow : _darkIconGlow;
            // Stop followed by Start restarts the countdown, so repeated calls extend the glow.
            // For example, calls at 0 ms and 200 ms revert the icon at 700 ms.
            _timer.Stop();
            _timer.Start();
        }

        private void UpdateIcon()
        {
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }

        /// <summary>
        /// Restores the theme's normal icon. A theme change during a glow also ends it early,
        /// because that handler calls UpdateIcon too.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            UpdateIcon();
        }
    }
}
