/*
 * Edits the list of commands an access request action runs, shown as a grid where each row wraps
 * one command in a CommandModel. The Commands setter rebuilds the rows from the given commands,
 * and the getter collects them back, leaving out rows where no command has been chosen yet.
 * Clicking a row's command cell opens a context menu built by that row's model. Picking an entry,
 * sometimes after an item picker dialog, replaces the row's command and raises a change
 * notification for its Text. AccessControlSystemManager must be set before Commands is assigned or
 * a row is added, because each row captures it when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using static VideoOS.Platform.AccessControl.Internal.Data.Rule.AccessRequestRuleAction;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.UI;
using Category = VideoOS.Platform.Admin.Category;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.ActionConfiguration
{
    using Configuration = VideoOS.Platform.Configuration;

    public partial class AccessRequestActionCommandsUserControl
    {
        /// <summary>
        /// The grid uses this collection as its ItemsSource, so adding or removing a model here
        /// adds or removes a visible row.
        /// </summary>
        private ObservableCollection<CommandModel> _commandModels { get; set; }

        public AccessRequestActionCommandsUserControl()
        {
            InitializeComponent();
            _commandModels = new ObservableCollection<CommandModel>();
            // Binding has to come after InitializeComponent, because the grid field is only
            // created there.
            _actionsDataGrid.ItemsSource = _commandModels;
        }

        public AccessControlSystemManager AccessControlSystemManager { get; set; }

        public IEnumerable<CommandBase> Commands
        {
            get
            {
                // Builds a new list on each read. A row added with the add button but never set
                // still has a null Command, so it is left out.
                var commands = new List<CommandBase>();
                foreach (var commandModel in _commandModels)
                {
                    if (commandModel.Command != null)
                        commands.Add(commandModel.Command);
                }
                return commands;
            }
            set
            {
                // Clearing first makes assignment replace the rows rather than append to them.
                // Assigning null leaves the grid empty.
                _commandModels.Clear();
                if (value != null)
                {
                    foreach (var command in value)
                    {
                        // Each row keeps the manager that is current at this moment, so setting
                        // AccessControlSystemManager later does not reach existing rows.
                        _commandModels.Add(new CommandModel(AccessControlSystemManager) { Command = command });
                    }
                }
            }
        }

        /// <summary>
        /// The clicked cell's DataContext is its row's CommandModel. Senders that are not framework
        /// elements, or that have another DataContext, are ignored.
        /// </summary>
        private void CommandColumn_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var frameworkElement = sender as FrameworkElement;
            if (frameworkElement != null)
            {
                var commandModel = frameworkElement.DataContext as CommandModel;
                if (commandModel != null)
                    commandModel.ShowSelectCommandContextMenu(frameworkElement);
            }
        }

        private void AddCommandButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The new row starts with no command, so its Text shows the select-command prompt
            // until an entry is picked.
            _commandModels.Add(new CommandModel(AccessControlSystemManager) { Command = null });
        }

        private void DeleteCommandButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The delete button sits inside a row, so its DataContext identifies which model to
            // remove.
            var frameworkElement = sender as FrameworkElement;
            if (frameworkElement != null)
            {
                var commandModel = frameworkElement.DataContext as CommandModel;
                if (commandModel != null)
                    _commandModels.Remove(commandModel);
            }
        }

        /// <summary>
        /// One grid row. Only a menu click raises PropertyChanged, for Text; setting Command
        /// directly does not notify the grid.
        /// </summary>
        public class CommandModel : INotifyPropertyChanged
        {
            /// <summary>
            /// Starting with an empty handler lets the raise in the click handler run without a
            /// null check.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged = (_, b) => { };

            private AccessControlSystemManager _accessControlSystemManager { get; set; }

            public CommandModel(AccessControlSystemManager accessControlSystemManager)
            {
                _accessControlSystemManager = accessControlSystemManager;
            }

            public CommandBase Command { get; set; }

            /// <summary>
            /// Picks the label by testing the command's runtime type in this order. For example, an
            /// AccessControlCommand whose type resolves to "Unlock" shows "Unlock" plus the
            /// target-source text when it has an empty instance id, and "Unlock Door 1" when its
            /// instance id resolves to "Door 1". Any id that resolves to nothing gives the unknown
            /// text for that part.
            /// </summary>
            public string Text
            {
                get
                {
                    if (Command == null)
                        return StringResources.Commands_SelectCommand;

                    if (Command is AccessControlAllCommands)
                        return StringResources.Commands_AllRelatedCommands;

                    if (Command is AccessControlCommand)
                    {
                        var commandTypeText = _accessControlSystemManager.GetAccessControlElement(((AccessControlCommand)Command).CommandTypeId) as AccessControlCommandType;
                        var commandType = commandTypeText != null ? commandTypeText.Name : StringResources.Commands_Unknown;

                        var targetNameText = StringResources.AccessControlAction_TargetNameSource;
                        // An empty instance id keeps the target-source label. Any other id is
                        // looked up, and its name is shown.
                        if (((AccessControlCommand)Command).OperationableInstanceId != Guid.Empty)
                        {
                            var targetName = _accessControlSystemManager.GetAccessControlElement(((AccessControlCommand)Command).OperationableInstanceId) as AccessControlOperationableInstance;
                            targetNameText = targetName != null ? targetName.Name : StringResources.Commands_Unknown;
                        }

                        return commandType + " " + targetNameText;
                    }

                    if (Command is AccessControlCommandCategory)
                    {
                        // The access-request category is checked first and gets its own label
                        // instead of going through the generic category lookup.
                        if (((AccessControlCommandCategory)Command).CategoryId == CategoryHandler.CategoryCommandTypeAccessRequest.Id)
                            return StringResources.Commands_RelatedAccessRequest;

                        var category = CategoryHandler.GetCategory(((AccessControlCommandCategory)Command).CategoryId);
                        return category == null ? StringResources.Commands_Unknown : category.Name;
                    }

                    if (Command is SystemCommand)
                    {
                        var item = Configuration.Instance.GetItem(((SystemCommand)Command).ItemId);
                        return item == null ? StringResources.Commands_Unknown : item.Name;
                    }

                    return StringResources.Commands_Unknown;
                }
            }

            /// <summary>
            /// Builds a fresh menu on each call. Each entry's Tag carries what picking it yields: a
            /// ready command, a command type that means "ask for a target", or null for system
            /// commands.
            /// </summary>
            public void ShowSelectCommandContextMenu(FrameworkElement frameworkElement)
            {
                var cm = new ContextMenu();

                cm.Items.Add(new MenuItem
                {
                    Header = StringResources.Commands_RelatedAccessRequest,
                    Tag = new AccessControlCommandCategory
                    {
                        CategoryId = CategoryHandler.CategoryCommandTypeAccessRequest.Id
                    }
                });

                cm.Items.Add(new MenuItem
                {
                    Header = StringResources.Commands_AllRelatedCommands,
                    Tag = new AccessControlAllCommands()
                });

                var ac = new MenuItem
                {
                    Header = StringResources.Commands_AccessControl
                };

                // Adds one submenu per command type the manager knows. Each has a same-source
                // child and a pick-another-target child, both wired to the click handler directly.
                foreach (AccessControlCommandType commandType in _accessControlSystemManager.GetAccessControlElements(typeof(AccessControlCommandType)))
                {
                    // The Tag leaves the instance id at its default, which Text shows as the
                    // target-source label.
                    var sameSourceTiemMenuItem = new MenuItem
                    {
                        Header = StringResources.AccessControlAction_TargetNameSource,
                        Tag = new AccessControlCommand
                        {
                            CommandTypeId = commandType.Id
                        }
                    };
                    sameSourceTiemMenuItem.Click += commandDropDownMenuItem_Click;

                    // Tagging with the command type itself, rather than a command, is what makes
                    // the click handler open the access control item picker.
                    var itemslectorMenuItem = new MenuItem
                    {
                        Header = StringResources.AccessControlAction_TargetNameOther,
                        Tag = commandType
                    };
                    itemslectorMenuItem.Click += commandDropDownMenuItem_Click;

                    var item = new MenuItem
                    {
                        Header = commandType.Name,
                        Tag = new AccessControlCommand
                        {
                            CommandTypeId = commandType.Id
                        }
                    };
                    item.Items.Add(sameSourceTiemMenuItem);
                    item.Items.Add(itemslectorMenuItem);

                    ac.Items.Add(item);
                }

                cm.Items.Add(ac);

                // A null Tag sends the click to the system command branch of the handler.
                cm.Items.Add(new MenuItem
                {
                    Header = StringResources.Commands_SystemCommands,
                    Tag = null
                });

                if (cm.Items.Count > 0)
                {
                    // Only top-level entries without children get a click handler here. The nested
                    // children were wired when they were created.
                    foreach (MenuItem item in cm.Items)
                    {
                        if (item.Items.Count == 0)
                            item.Click += commandDropDownMenuItem_Click;
                    }

                    // Opens the menu directly below the clicked cell.
                    cm.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                    cm.PlacementTarget = frameworkElement;
                    cm.IsOpen = true;
                }
            }

            /// <summary>
            /// Dispatches on the Tag's type. A CommandBase Tag becomes the row's command as it is.
            /// A command type opens the access control picker. Anything else opens the system
            /// command picker. If the user cancels a picker, Command is left unchanged.
            /// </summary>
            private void commandDropDownMenuItem_Click(object sender, RoutedEventArgs e)
            {
                var mi = sender as MenuItem;

                if (mi != null)
                {
                    if (mi.Tag is CommandBase)
                        Command = (CommandBase)mi.Tag;
                    else if (mi.Tag is AccessControlCommandType)
                    {
                        var sourceName = ShowAccessControlItemPicker();

                        if (sourceName != null)
                        {
                            // Combines the chosen command type with the picked item's object id as
                            // the fixed target instance.
                            Command = new AccessControlCommand
                            {
                                CommandTypeId = ((AccessControlCommandType)mi.Tag).Id,
                                OperationableInstanceId = sourceName.FQID.ObjectId
                            };
                        }
                    }
                    else
                    {
                        // System command
                        var item = AccessRequestActionUserControl.ShowItemPicker(Category.TriggerIn, StringResources.AccessRequestActionSystemCommandPicker_Title);

                        if (item != null)
                        {
                            Command = new SystemCommand
                            {
                                ItemId = item.FQID
                            };
                        }
                    }

                    // This is raised on every branch, including a cancelled picker, so the grid
                    // always re-reads Text.
                    PropertyChanged(this, new PropertyChangedEventArgs("Text"));
                }
            }

            /// <summary>
            /// Shows a modal WinForms picker over every configuration item, filtered by the two
            /// handlers below. It returns the selection only when the dialog ends with OK and a
            /// non-folder item is selected; otherwise it returns null.
            /// </summary>
            private Item ShowAccessControlItemPicker()
            {
                var itemPickerForm = new ItemPickerForm();
                itemPickerForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                itemPickerForm.IsItemVisibleEvent += itemPickerForm_IsItemVisibleEvent;
                itemPickerForm.ValidateSelectionEvent += itemPickerForm_ValidateSelectionEvent;
                itemPickerForm.Init(Configuration.Instance.GetItems(), ItemHierarchy.SystemDefined);
                itemPickerForm.ShowInTaskbar = false;

                if (itemPickerForm.ShowDialog() == System.Windows.Forms.DialogResult.OK && itemPickerForm.SelectedItem != null
                    && itemPickerForm.SelectedItem.FQID.FolderType == FolderType.No)
                    return itemPickerForm.SelectedItem;

                return null;
            }

            private void itemPickerForm_ValidateSelectionEvent(ItemPickerForm.ValidateEventArgs e)
            {
                // Accepts only access control servers or units that are actual items, not folders.
                e.AcceptSelection = (e.Item.FQID.Kind == AccessControlKind.AccessControlServerKind ||
                                     e.Item.FQID.Kind == AccessControlKind.AccessControlUnitKind)
                                    && e.Item.FQID.FolderType == FolderType.No;
            }

            private void itemPickerForm_IsItemVisibleEvent(ItemPickerForm.IsItemVisibleEventArgs e)
            {
                // Items are hidden by default, and only access control server and unit kinds can
                // become visible.
                e.Visible = false;
                if (e.Item.FQID.Kind == AccessControlKind.AccessControlServerKind || e.Item.FQID.Kind == AccessControlKind.AccessControlUnitKind)
                {
                    // Folders of those kinds stay visible whatever server they belong to.
                    // Non-folder items are shown only when their server id equals this manager's
                    // Id, which limits selection to this system's elements.
                    if (e.Item.FQID.FolderType != FolderType.No || e.Item.FQID.ServerId.Id == _accessControlSystemManager.Id)
                        e.Visible = true;
                }
            }
        }
    }
}
