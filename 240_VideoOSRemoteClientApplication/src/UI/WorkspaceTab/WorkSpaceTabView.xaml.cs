/*
 * Shows the enabled workspaces of a WorkSpaceTabViewModel as tabs in a WPF user control, and keeps
 * the "more" and user menu items in step with the model's state. The constructor subscribes to the
 * model's WorkspaceEnabledChanged and PropertyChanged events, and Dispose removes both
 * subscriptions. Those events lead either to a single menu item update or to a rebuild of the tab
 * item list, which reuses existing tab items for workspaces that stay. The Loaded handler sets the
 * initial menu state and adjusts keyboard navigation on the enclosing adorner decorator.
 * SelectedItemConverter maps the model's selected workspace to its tab item and back, and clicks
 * and drags are passed to the model, a floating-window command or the privacy mask manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using VideoOS.Platform.UI;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using resources = VideoOS.RemoteClient.Application.UI.WorkspaceTab.resources;

namespace VideoOS.RemoteClient.Application.UI.WorkspaceTab
{
    /// <summary>
    /// Interaction logic for WorkSpaceTabView.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506")]
    public partial class WorkSpaceTabView : UserControl, IDisposable
    {
        /// <summary>
        /// Set on the first Dispose call so that the event handlers are removed only once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="model">The model for the view</param>
        public WorkSpaceTabView(WorkSpaceTabViewModel model)
        {
            Focusable = true;
            Model = model;
            // The handler is attached before InitializeComponent, but its work needs the visual
            // tree, which exists only once the control is loaded. Each Loaded event re-applies the
            // current model state to the menus.
            Loaded += WorkSpaceTabView_Loaded;

            InitializeComponent();
            // Must come after InitializeComponent, because the stack panel it themes is created
            // from the XAML.
            ThemeManager.Instance.ApplyThemeOnElement(_unsecureConnectionStackpanel);
            
            // These subscriptions tie this view to the model until Dispose is called.
            Model.WorkspaceEnabledChanged += Model_WorkSpaceEnabledChanged;

            Model.PropertyChanged += Model_PropertyChanged;

            // Fills the tab control from the model's current workspaces; the rebuild needs
            // _tabControl, which exists only after InitializeComponent.
            UpdateWorkSpaceTabItems();
            
            _tabControl.ItemMouseSelectionMode = VideoOSTabControlPrimaryHorizontalLarge.ItemMouseSelectionModes.NoDisabledOnDrag;
        }

        /// <summary>
        /// The model for the view
        /// </summary>
        public WorkSpaceTabViewModel Model { get; private set; }

        /// <summary>
        /// Dispose this view and any sub views. Used to release subscriptions and views when this view will no longer be used.
        /// </summary>
        public void Dispose()
        {
            // Follows the standard dispose pattern; all the cleanup happens in the virtual
            // overload.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose this view and any sub views. Used to release subscriptions and views when this view will no longer be used.
        /// </summary>
        /// <param name="disposing">Is dispose is being requested.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing once the flag is set.
            if (!_disposed)
            {
                _disposed = true;

                // Guards against a null Model, since the property is assigned straight from the
                // constructor argument.
                if (Model != null)
                {
                    Model.WorkspaceEnabledChanged -= Model_WorkSpaceEnabledChanged;
                    Model.PropertyChanged -= Model_PropertyChanged;
                }
            }
        }

        private void Model_WorkSpaceEnabledChanged(object sender, EventArgs e)
        {
            UpdateWorkSpaceTabItems();
        }

        private void WorkSpaceTabView_Loaded(object sender, RoutedEventArgs e)
        {
            SetupKeyboardHandlingOnAdornerDecorators();

            // Shows the unlift text while masks are lifted and the lift text otherwise. The same
            // mapping is repeated in Model_PropertyChanged, so change both together.
            MoreButtonToggleRemovablePrivacyMaskMenuItem.Text =
                Model.IsRemovableMasksLifted ? resources.Strings.UnliftRemovableMaskTooltip : resources.Strings.LiftRemovableMaskTooltip;
            MoreButtonToggleRemovablePrivacyMaskMenuItem.IsVisible = Model.PrivacyMaskToggleButtonVisibility == Visibility.Visible;
            MoreButtonToggleRemovablePrivacyMaskMenuItem.IsEnabled = Model.IsPrivacyMaskToggleButtonEnabled;
            
            MoreButtonToggleThemeMenuItem.IsVisible = Model.ThemeButtonVisibility == Visibility.Visible;
            MoreButtonServerJobsMenuItem.IsVisible = Model.ServerJobsButtonVisibility == Visibility.Visible;
            MoreButtonSettingsMenuItem.IsVisible = Model.SettingsButtonVisibility == Visibility.Visible;
            MoreButtonHelpMenuItem.IsVisible = Model.HelpVisibility == Visibility.Visible;
            MoreButtonTutorialMenuItem.IsVisible = Model.VideoTutorialsVisibility == Visibility.Visible;

            // Status1c marks a lost connection and Status1a a live one. The same choice is made
            // again when the ConnectionLost property changes.
            UserMenuButtonIcon.Icon = Model.ConnectionLost
                                          ? VideoOSIconBuiltInSource.Icons.Status1c
                                          : VideoOSIconBuiltInSource.Icons.Status1a;
            // Only the appearance differs: Critical when the connection is lost, Normal otherwise.
            // A new icon source is created on each update.
            UserMenuLoginInformationMenuItem.IconSource = Model.ConnectionLost
                ? new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.ThemeSwitcher, Appearance = VideoOSIconBuiltInSource.Appearances.Critical }
                : new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.ThemeSwitcher, Appearance = VideoOSIconBuiltInSource.Appearances.Normal };

            UserMenuLoginInformationMenuItem.Text = Model.ServerInformation;
            UserMenuLogoutMenuItem.IsVisible = Model.LogoutButtonVisibility == Visibility.Visible;
        }

        /// <summary>
        /// Case labels are string literals and must match the property names the model raises.
        /// Names with no case are ignored, and "WorkSpaces" triggers a full rebuild of the tab
        /// items.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsRemovableMasksLifted":
                    MoreButtonToggleRemovablePrivacyMaskMenuItem.Text =
                        Model.IsRemovableMasksLifted ? resources.Strings.UnliftRemovableMaskTooltip : resources.Strings.LiftRemovableMaskTooltip;
                    break;
                case "IsPrivacyMaskToggleButtonEnabled":
                    MoreButtonToggleRemovablePrivacyMaskMenuItem.IsEnabled = Model.IsPrivacyMaskToggleButtonEnabled;
                    break;
                case "PrivacyMaskToggleButtonVisibility":
                    MoreButtonToggleRemovablePrivacyMaskMenuItem.IsVisible = Model.PrivacyMaskToggleButtonVisibility == Visibility.Visible;
                    break;
                case "ThemeButtonVisibility":
                    MoreButtonToggleThemeMenuItem.IsVisible = Model.ThemeButtonVisibility == Visibility.Visible;
                    break;
                case "ServerJobsButtonVisibility":
                    MoreButtonServerJobsMenuItem.IsVisible = Model.ServerJobsButtonVisibility == Visibility.Visible;
                    break;
                case "SettingsButtonVisibility":
                    MoreButtonSettingsMenuItem.IsVisible = Model.SettingsButtonVisibility == Visibility.Visible;
                    break;
                case "ConnectionLost":
                    UserMenuButtonIcon.Icon = Model.ConnectionLost
                        ? VideoOSIconBuiltInSource.Icons.Status1c
                        : VideoOSIconBuiltInSource.Icons.Status1a;
                    UserMenuLoginInformationMenuItem.IconSource = Model.ConnectionLost
                        ? new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.ThemeSwitcher, Appearance = VideoOSIconBuiltInSource.Appearances.Critical }
                        : new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.ThemeSwitcher, Appearance = VideoOSIconBuiltInSource.Appearances.Normal };

                    break;
                case "ServerInformation":
                    UserMenuLoginInformationMenuItem.Text = Model.ServerInformation;
                    break;
                case "LogoutButtonVisibility":
                    UserMenuLogoutMenuItem.IsVisible = Model.LogoutButtonVisibility == Visibility.Visible;
                    break;
                case "HelpVisibility":
                    MoreButtonHelpMenuItem.IsVisible = Model.HelpVisibility == Visibility.Visible;
                    break;
                case "VideoTutorialsVisibility":
                    MoreButtonTutorialMenuItem.IsVisible = Model.VideoTutorialsVisibility == Visibility.Visible;
                    break;
                case "WorkSpaces":
                    UpdateWorkSpaceTabItems();
                    break;
            }
        }

        /// <summary>
        /// Works out which tab items to keep, close or create. Example: the current tabs are A, B
        /// and C and the enabled workspaces are B and D. A and C are closed and unsubscribed, B is
        /// reused, D is created, and the new source is B, D in the model's order.
        /// </summary>
        private void UpdateWorkSpaceTabItems()
        {
            // A null WorkSpaces collection is treated as empty, which closes every tab. Disabled
            // workspaces are filtered out here, so they never get a tab.
            var workSpaces = Model.WorkSpaces?.Where(x => x.Enabled).ToList() ?? new List<IWorkSpaceItem>();
            // Before the first rebuild, or when ItemsSource holds anything other than this list
            // type, there are no current items to reuse.
            var current = _tabControl.ItemsSource as List<WorkSpaceTabControlItem> ?? new List<WorkSpaceTabControlItem>();
            List<WorkSpaceTabControlItem> toRemove = new List<WorkSpaceTabControlItem>();
            foreach (var workSpaceTabControlItem in current)
            {
                // Contains compares by the workspace item's Equals, so a tab is kept only while
                // its workspace is still enabled.
                if (!workSpaces.Contains(workSpaceTabControlItem.WorkSpaceItem))
                {
                    toRemove.Add(workSpaceTabControlItem);
                }
            }

            foreach (var workSpaceTabControlItem in toRemove)
            {
                // Unsubscribing before Close means a close request from a removed item no longer
                // reaches the model.
                workSpaceTabControlItem.CloseRequested -= WorkSpaceTabControlItem_CloseRequested;
                workSpaceTabControlItem.Close();
                current.Remove(workSpaceTabControlItem);
            }

            List<WorkSpaceTabControlItem> newItemSource = new List<WorkSpaceTabControlItem>();
            foreach (var workSpaceItem in workSpaces)
            {
                // Matches by reference, so only the very same workspace object reuses its tab item
                // and its subscription.
                var existing = current.FirstOrDefault(x => x.WorkSpaceItem == workSpaceItem);
                if (existing == null)
                {
                    existing = new WorkSpaceTabControlItem(workSpaceItem, Dispatcher);
                    existing.CloseRequested += WorkSpaceTabControlItem_CloseRequested;
                }

                newItemSource.Add(existing);
            }

            // A fresh list is assigned each time. SelectedItemConverter relies on the source being
            // a List<WorkSpaceTabControlItem>.
            _tabControl.ItemsSource = newItemSource;
        }

        /// <summary>
        /// Converter for XAML that reserves space on the right for the add button. Example: an add
        /// button 40 wide gives a right margin of 100.
        /// </summary>
        public static IMultiValueConverter TabControlMarginConverter { get; } = new LambdaConverter1<double>(
            addButtonWidth => new Thickness(0, 0, addButtonWidth + 60, 0), "TabControlMarginConverter");

        /// <summary>
        /// Places the add button 24 units to the right of the tab control's width. Example: a width
        /// of 500 gives a left of 524.
        /// </summary>
        public static IMultiValueConverter AddButtonCanvasLeftConverter { get; } = new LambdaConverter1<double>(tabControlWidth => (tabControlWidth + 24), "AddButtonCanvasLeftConverter");

        /// <summary>
        /// Centres the add button vertically against the tab control. Example: a tab control 48
        /// high and a button 32 high give a top of 8.
        /// </summary>
        public static IMultiValueConverter AddButtonCanvasTopConverter { get; } = new LambdaConverter2<double, double>((tabControlHeight, addButtonHeight) => ((tabControlHeight - addButtonHeight) / 2), "AddButtonCanvasTopConverter");

        /// <summary>
        /// Shared icon instances used by ToggleRemovablePrivacyMask_Click to show the current mask
        /// state.
        /// </summary>
        private static readonly VideoOSIconBuiltInSource _privacyMaskHideIcon = new VideoOSIconBuiltInSource {Icon = VideoOSIconBuiltInSource.Icons.ToggleHide};
        private static readonly VideoOSIconBuiltInSource _privacyMaskShowIcon = new VideoOSIconBuiltInSource {Icon = VideoOSIconBuiltInSource.Icons.ToggleShow};

        private void _tabControl_OnItemDragInitiated(object sender, RoutedEventArgs e)
        {
            // Both casts assume the tab control raises ItemDragInitiatedEventArgs carrying a
            // WorkSpaceTabControlItem; anything else throws InvalidCastException.
            var args = (VideoOSTabControlBase.ItemDragInitiatedEventArgs) e;
            WorkSpaceTabControlItem draggedItem = (WorkSpaceTabControlItem) args.Item;
            
            var tabDragManager = new TabDragManager();
            tabDragManager.DragDropTab(draggedItem.WorkSpaceItem, args.FrameworkElement);

            // A floating window is opened only when the drag did not end with the Copy effect and
            // the drag manager produced a non-empty rectangle.
            if (tabDragManager.TabDragDropEffects != DragDropEffects.Copy)
            {
                var floatingWindowRect = tabDragManager.NewFloatingWindowRect;
                if (floatingWindowRect != Rect.Empty)
                {
                    var command = draggedItem.WorkSpaceItem.OpenInFloatingWindow;
                    // A null command, or one whose CanExecute is false for this rectangle, leaves
                    // the workspace where it is.
                    if (command?.CanExecute(floatingWindowRect) ?? false)
                    {
                        command.Execute(floatingWindowRect);
                    }
                }
            }
        }

        /// <summary>
        /// This and the following click handlers pass the action straight to the model.
        /// </summary>
        private void ServerJobs_Click(object sender, EventArgs e)
        {
            Model.ShowServerJobsDialog();
        }

        private void EvidenceLock_Click(object sender, RoutedEventArgs e)
        {
            Model.ShowEvidenceLockDialog();
        }

        private void Settings_Click(object sender, EventArgs e)
        {
            Model.ShowSettingsDialog();
        }

        /// <summary>
        /// Reads and changes state on the application-wide privacy mask manager rather than through
        /// Model. The icon is set here, while the menu text follows the model's
        /// IsRemovableMasksLifted change.
        /// </summary>
        private void ToggleRemovablePrivacyMask_Click(object sender, EventArgs e)
        {
            if (Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted)
            {
                Application.ControllerManager.ApplicationController.PrivacyMaskManager.UnliftRemovableMasks();
                MoreButtonToggleRemovablePrivacyMaskMenuItem.IconSource = _privacyMaskHideIcon;
            }
            else
            {
                Application.ControllerManager.ApplicationController.PrivacyMaskManager.RequestLiftRemovableMasks();
                MoreButtonToggleRemovablePrivacyMaskMenuItem.IconSource = _privacyMaskShowIcon;
            }
        }

        private void Logout_Click(object sender, EventArgs e)
        {
            Model.Logout();
        }

        private void About_Click(object sender, EventArgs e)
        {
            Model.About();
        }

        private void Help_Click(object sender, EventArgs e)
        {
            Model.Help();
        }

        private void Theme_Click(object sender, EventArgs e)
        {
            Model.ToggleTheme();
        }

        private void LoginInformation_Click(object sender, EventArgs e)
        {
            Model.ShowLoginInformation();
        }

        private void Click_Tutorial(object sender, EventArgs e)
        {
            Model.ShowVideoTutorials();
        }

        private void _addTabButton_Click(object sender, RoutedEventArgs e)
        {
            // Creates the workspace through the model; the new tab appears once the model reports
            // its workspaces changed.
            Model.CreateWorkSpace();
        }

        /// <summary>
        /// The sender is always a tab item, because this handler is attached only to items created
        /// in UpdateWorkSpaceTabItems.
        /// </summary>
        private void WorkSpaceTabControlItem_CloseRequested(object sender, EventArgs e)
        {
            Model.CloseWorkSpace(((WorkSpaceTabControlItem) sender).WorkSpaceItem);
        }

        private void SetupKeyboardHandlingOnAdornerDecorators()
        {
            // Workaround for WPF bug which causes arrow keys to not be handled by our shortcut manager if focus is on a tab.
            // This is done by ensuring arrow key handling is not done by the adorner decorators, but further down the visual
            // tree where our shortcut manager handles it.
            var adornerDecorator = this.FindAncestor<AdornerDecorator>();
            if (adornerDecorator != null)
            {
                // The adorner decorator found above this view is made no tab stop, given no
                // focus visual and has directional navigation turned off. It is left alone when
                // there is none, as when the view is not yet in a visual tree.
                KeyboardNavigation.SetIsTabStop(adornerDecorator, false);
                adornerDecorator.FocusVisualStyle = null;
                KeyboardNavigation.SetDirectionalNavigation(adornerDecorator, KeyboardNavigationMode.None);
            }
        }
    }

    /// <summary>
    /// Converter which converts the workspace bound to the corresponding tabcontrolitem in the item source. Used to bind the SelectedItem in the tabcontrol to the selected workspace view model.
    /// </summary>
    public class SelectedItemConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Returning itself lets XAML create the converter inline as a markup extension.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        /// Expects the selected workspace first and the tab items list second. Any other count or
        /// type yields null. Example: workspace B with the list [A-tab, B-tab] returns B-tab.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 2)
            {
                if (values[0] is IWorkSpaceItem workSpaceItem)
                {
                    if (values[1] is List<WorkSpaceTabControlItem> items)
                    {
                        // Gives null when no tab item wraps the workspace, for example a disabled
                        // one.
                        return items.FirstOrDefault(x => x.WorkSpaceItem == workSpaceItem);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Writes the workspace back to the first binding, while Binding.DoNothing leaves the item
        /// list source alone. Any value other than a tab item sends null to the first binding.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (value is WorkSpaceTabControlItem tabControlItem)
            {
                return new object[] { tabControlItem.WorkSpaceItem, Binding.DoNothing };
            }

            return new object[] { null, Binding.DoNothing };
        }
    }
}
