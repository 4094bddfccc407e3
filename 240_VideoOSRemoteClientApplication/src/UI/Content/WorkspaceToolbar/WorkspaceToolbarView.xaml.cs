/*
 * Code-behind for the workspace toolbar. It mirrors the view model's ToolbarItemsActionList as a
 * tree of actions for the main action list. It runs a toolbar item when one of those actions fires
 * or when a templated button is clicked. The tree is rebuilt at construction and whenever the
 * model reports that the list changed, and each rebuild first unsubscribes from the previous
 * actions' binding models. Between rebuilds, changes on an item's binding model are copied onto
 * the matching action, which is found by searching the tree.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.Converters;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.UI.Util;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar
{
    /// <summary>
    /// Interaction logic for WorkspaceToolbarView.xaml
    /// </summary>
    public partial class WorkspaceToolbarView : UserControl
    {
        public static readonly double MinimumHeight = 48;
        
        public WorkspaceToolbarViewModel Model { get; }
        /// <summary>
        /// The collection instance is never replaced. A rebuild clears and refills it, so bindings
        /// to it keep seeing the current actions.
        /// </summary>
        public ObservableCollection<VideoOSActionBase> ActionListActions { get; } = new ObservableCollection<VideoOSActionBase>();
        /// <summary>
        /// The tree from the latest build. It is null until the first rebuild and is used both to
        /// unsubscribe and to find actions for binding-model changes.
        /// </summary>
        private List<VideoOSActionBase> _actionListActions;

        public WorkspaceToolbarView([VideoOS.UI.Common.WPF.Annotations.NotNull]WorkspaceToolbarViewModel model)
        {
            model.NullCheck(nameof(model));
            Model = model;
            // The handler is attached and the actions are built before InitializeComponent, so
            // ActionListActions is already filled when the XAML bindings first read it.
            Model.PropertyChanged += Model_PropertyChanged;
            RebuildActions();
            this.InitializeComponent();
        }

        public void Close()
        {
            // Detaching first stops a late list change from rebuilding actions for a model that is
            // being closed.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.Close();
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a replaced action list causes a rebuild. Changes on single items are handled
            // through their binding models instead.
            if (e.PropertyName == nameof(Model.ToolbarItemsActionList))
            {
                RebuildActions();
            }
        }

        private void RebuildActions()
        {
            // This is skipped on the first call, when no earlier tree exists.
            if (_actionListActions != null)
            {
                UnsubscribePropertyChanged(_actionListActions);
            }
            _actionListActions = BuildActionsForMenuItems(Model.ToolbarItemsActionList);
            ActionListActions.Clear();
            foreach (VideoOSActionBase action in _actionListActions)
                ActionListActions.Add(action);
        }

        /// <summary>
        /// One action for each toolbar item of the action list: a group for a grouped item (its items inside, placed at
        /// the group), a selectable action for a toggle item, else an activating one. Each action follows its item's
        /// binding model, and activating it runs the item.
        /// </summary>
        private List<VideoOSActionBase> BuildActionsForMenuItems(IEnumerable<WorkspaceToolbarItem> toolbarItems, VideoOSActionBase placementTarget = null)
        {
            var actions = new List<VideoOSActionBase>();
            // A null list produces an empty tree, so the view shows no actions instead of failing.
            if (toolbarItems == null)
                return actions;

            foreach (WorkspaceToolbarItem toolbarItem in toolbarItems)
            {
                VideoOSActionBase action;
                if (toolbarItem is IGroupedWorkspaceToolBarItem groupedItem)
                {
                    var group = new VideoOSActionGroup();
                    // Nested items are anchored to the outermost group. For a group A holding
                    // group B holding item C, both B and C get A as their placement target,
                    // because placementTarget is already set when B's children are built.
                    foreach (VideoOSActionBase subAction in BuildActionsForMenuItems(groupedItem.SubWorkspaceToolbarItems, placementTarget ?? group))
                        group.Actions.Add(subAction);
                    action = group;
                }
                else if (toolbarItem is IToggleToolbarItem)
                {
                    // IsSelected is set before the handler below is attached, so this first value
                    // does not run the item.
                    var select = new VideoOSActionSelect { IsSelected = toolbarItem.IsChecked };
                    select.PropertyChanged += (sender, e) =>
                    {
                        // A change made by the user runs the item; one that follows the item's own state does not.
                        if (e.PropertyName == nameof(VideoOSActionSelect.IsSelected) && select.IsSelected != toolbarItem.IsChecked)
                            Action_Activated(select, System.EventArgs.Empty);
                    };
                    action = select;
                }
                else
                {
                    var activate = new VideoOSActionActivate();
                    activate.Activated += Action_Activated;
                    action = activate;
                }

                action.Text = toolbarItem.Title;
                action.ToolTip = toolbarItem.Tooltip;
                action.IconSource = toolbarItem.IconSource;
                // These are the starting values only. Later changes reach the action through
                // ToolbarItemBindingModel_PropertyChanged.
                action.IsEnabled = toolbarItem.BindingModel.Enabled;
                action.IsVisible = toolbarItem.BindingModel.Visible;
                action.OverflowOrder = toolbarItem.OverflowNumericalValue;
                // The tag links the action back to its item and to the action its popover anchors
                // to. A top-level action anchors to itself.
                action.Tag = new ActionInfo { ToolbarItem = toolbarItem, PlacementTarget = placementTarget ?? action };
                // This subscription lasts until the next rebuild, when UnsubscribePropertyChanged
                // removes it.
                toolbarItem.BindingModel.PropertyChanged += ToolbarItemBindingModel_PropertyChanged;
                actions.Add(action);
            }

            return actions;
        }

        private void ToolbarItemBindingModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast assumes that only binding models are subscribed to this handler, which
            // BuildActionsForMenuItems ensures.
            ToolbarItemBindingModel model = (ToolbarItemBindingModel)sender;
            switch (e.PropertyName)
            {
                case nameof(ToolbarItemBindingModel.Visible):
                    {
                        // Only the latest tree is searched. A model whose action is not found
                        // there changes nothing.
                        VideoOSActionBase action = FindActionForBindingModel(_actionListActions, model);
                        if (action != null)
                        {
                            action.IsVisible = model.Visible;
                        }

                        break;
                    }
                case nameof(ToolbarItemBindingModel.Enabled):
                    {
                        VideoOSActionBase action = FindActionForBindingModel(_actionListActions, model);
                        if (action != null)
                        {
                            action.IsEnabled = model.Enabled;
                        }

                        break;
                    }
                case nameof(ToolbarItemBindingModel.Tooltip):
                    {
                        VideoOSActionBase action = FindActionForBindingModel(_actionListActions, model);
                        if (action != null)
                        {
                            action.ToolTip = model.Tooltip;
                        }

                        break;
                    }
                case nameof(ToolbarItemBindingModel.Title):
                    {
                        VideoOSActionBase action = FindActionForBindingModel(_actionListActions, model);
                        if (action != null)
                        {
                            action.Text = model.Title;
                        }

                        break;
                    }
                case nameof(ToolbarItemBindingModel.IconSource):
                    {
                        VideoOSActionBase action = FindActionForBindingModel(_actionListActions, model);
                        if (action != null)
                        {
                            action.IconSource = model.IconSource;
                        }

                        break;
                    }
                case nameof(ToolbarItemBindingModel.IsChecked):
                    {
                        // Only select actions carry a checked state. Setting IsSelected to the
                        // model's value makes the two equal, so the select's own handler does not
                        // run the item again.
                        if (FindActionForBindingModel(_actionListActions, model) is VideoOSActionSelect action)
                        {
                            action.IsSelected = model.IsChecked;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Searches depth-first and returns the first match. A group's own tag is checked before
        /// its children, and null comes back when nothing matches.
        /// </summary>
        private static VideoOSActionBase FindActionForBindingModel(IEnumerable<VideoOSActionBase> actions, ToolbarItemBindingModel bindingModel)
        {
            foreach (VideoOSActionBase action in actions)
            {
                if (action.Tag is ActionInfo actionInfo && actionInfo.ToolbarItem.BindingModel == bindingModel)
                {
                    return action;
                }

                if (action is VideoOSActionGroup group)
                {
                    if(FindActionForBindingModel(group.Actions, bindingModel) is { } subAction)
                        return subAction;
                }
            }

            return null;
        }

        private class ActionInfo
        {
            public ToolbarItemBase ToolbarItem { get; set; }
            public VideoOSActionBase PlacementTarget { get; set; }
        }
        
        /// <summary>
        /// Recurses into groups, so that sub-actions subscribed during the build are detached as
        /// well.
        /// </summary>
        private void UnsubscribePropertyChanged(IEnumerable<VideoOSActionBase> actions)
        {
            foreach (VideoOSActionBase action in actions)
            {
                if (action.Tag is ActionInfo actionInfo)
                {
                    actionInfo.ToolbarItem.BindingModel.PropertyChanged -= ToolbarItemBindingModel_PropertyChanged;
                }

                if (action is VideoOSActionGroup group)
                {
                    UnsubscribePropertyChanged(group.Actions);
                }
            }
        }

        private void Action_Activated(object sender, System.EventArgs e)
        {
            // Senders without an ActionInfo tag are ignored.
            if (sender is VideoOSActionBase action && action.Tag is ActionInfo actInfo)
            {
                // The popover is anchored to the element the list shows for the placement target.
                // When the list returns null for it, the whole list is used as the anchor.
                var element = _mainActionList.GetFrameworkElementForAction(actInfo.PlacementTarget) ?? _mainActionList;
                InvokeToolbarItemAction(actInfo.ToolbarItem, element);
            }
        }

        private void ToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is the item, and the element itself becomes the
            // popover anchor.
            if (sender is FrameworkElement button && button.DataContext is ToolbarItemBase toolbarItem)
            {
                InvokeToolbarItemAction(toolbarItem, button);
            }
        }

        private void InvokeToolbarItemAction(ToolbarItemBase toolbarItem, FrameworkElement placementTarget)
        {
            // The item's Action runs first. A popover, if the item has one, opens afterwards, and
            // an item may have both, either one or neither.
            toolbarItem.Action?.Invoke();
            if (toolbarItem.PopoverUserControl is not null)
            {
                // A new popover is created on each invocation, holding the item's control.
                var popover = new VideoOSPopover {
                    Child = toolbarItem.PopoverUserControl,
                    PlacementTarget = placementTarget,
                };

                // Plugin controls are initialised every time the popover opens and closed every
                // time it closes.
                if (popover.Child is ToolbarPluginWpfUserControl toolbarPluginWpfUserControl)
                {
                    popover.Opened += (o, args) =>
                    {
                        toolbarPluginWpfUserControl.Init();
                    };

                    popover.Closed += (o, args) =>
                    {
                        toolbarPluginWpfUserControl.Close();
                    };
                }

                popover.IsOpen = true;
            }
        }

        internal static class WorkspaceToolbarViewInternals
        {
            /// <summary>
            /// Maps the pinned flag to an icon: true gives the filled pin, and false gives the
            /// plain pin.
            /// </summary>
            public static IMultiValueConverter IsPinnedBoolToIconSourceConverter { get; } = new LambdaConverter1<bool>(
                isPinned =>
                {
                    if (isPinned)
                        return new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.Pin_Fill };
                    return new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.Pin };
                });
        }

        private void _sidePanelOpenToggle_OnClick(object sender, RoutedEventArgs e)
        {
            // This only shows the side pane. Hiding it is not handled here.
            Model.IsSidePaneVisible = true;
        }
    }
}
