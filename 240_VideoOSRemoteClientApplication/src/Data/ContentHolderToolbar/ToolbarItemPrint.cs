/*
 * Offers a toolbar item that prints the content holder's image. The item switches between Enabled
 * and Hidden according to PrintSelectedViewItemAction.IsPrintEnable. That check runs at
 * construction and again whenever the workspace item or state changes, or the hardware
 * acceleration or show-area option changes. Clicking it calls the content holder's Print. The
 * theme sets the icon. Four event subscriptions made in the constructor are all removed in
 * Dispose, which is needed for the workroom and controllers to stop holding the item.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    using VideoOS.Platform.UI.Controls;
    using VideoOS.RemoteClient.Application.Actions;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.Application.Controllers.Theme;
    using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
    using VideoOS.RemoteClient.Application.Data.Options;
    using VideoOS.RemoteClient.Application.Data.ToolbarItem;
    using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
    using VideoOS.Common.SharedComponent.Options;

    /// <summary>
    /// Toolbar item for printing an image.
    /// </summary>
    public class ToolbarItemPrint : ContentHolderToolbarItemBase
    {
        /// <summary>
        /// Static icons are loaded once and shared by every print item.
        /// </summary>
        private static readonly VideoOSIconSourceBase _darkIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_printimage_default.png")
            };

        private static readonly VideoOSIconSourceBase _lightIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_printimage_default.png")
            };

        private bool _disposed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appState">Context for the toolbar item</param>
        public ToolbarItemPrint(IToolbarAppState appState)
            : base(appState)
        {
            // Each of these four subscriptions has a matching removal in Dispose; adding one here
            // without removing it there would leave the item referenced and reacting after
            // disposal.
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            // Option changes re-run the visibility check, filtered below to the two options that
            // affect printing.
            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;

            Title = resources.Strings.ToolbarItemPrintTitle;
            Tooltip = resources.Strings.ToolbarItemPrintTooltip;

            // Printing is delegated entirely to the content holder that owns this toolbar.
            Action =
                () =>
                    {
                        ToolbarAppState.ContentHolder.Print();
                    };

            // Visibility is resolved before the provider sees the item, so the provider receives
            // it already Enabled or Hidden.
            UpdateState();
            UpdateIcon();

            // Content holders without the print provider interface simply get no reference to the
            // item.
            var provider = appState.ContentHolder as IToolBarItemPrintProvider;
            provider?.PrintSetToolBarItem(this);
        }

        /// <summary>
        /// Called from Dispose
        /// </summary>
        /// <param name="disposing">True if disposing, false if in finalizer</param>
        protected override void Dispose(bool disposing)
        {
            // The guard ensures the four unsubscriptions run once and only on explicit disposal;
            // base.Dispose runs on every call.
            if (!_disposed & disposing)
            {
                _disposed = true;
                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            }

            base.Dispose(disposing);
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // Other option changes are ignored; only hardware acceleration and show-area trigger a
            // new visibility check.
            if (e.HasOptionChanged(OptionId.HardwareAcceleration) || e.HasOptionChanged(OptionId.ShowArea))
            {
                UpdateState();
            }
        }

        /// <summary>
        /// WorkSpaceController_WorkSpaceItemChangedEvent
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            // A different workspace item can change whether printing applies, so visibility is
            // recomputed.
            UpdateState();
        }

        /// <summary>
        /// WorkSpaceController_WorkSpaceStateChangedEvent
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // A workspace state change re-runs the same print check.
            UpdateState();
        }

        /// <summary>
        /// themeController_ThemeChangedEvent
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        /// <summary>
        /// Update the state of the toolbar item.
        /// </summary>
        public void UpdateState()
        {
            // There is no Disabled state here: when printing is not possible the item is hidden
            // rather than greyed out.
            if (PrintSelectedViewItemAction.IsPrintEnable(Workroom, ToolbarAppState.ContentHolder))
            {
                State = State.Enabled;
            }
            else
            {
                State = State.Hidden;
            }
        }

        /// <summary>
        /// Updates the icon
        /// </summary>
        private void UpdateIcon()
        {
            // Light theme gives the light icon; any other theme gives the dark one.
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }
    }
}
