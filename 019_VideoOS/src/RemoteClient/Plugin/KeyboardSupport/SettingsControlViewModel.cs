using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.RemoteClient.Plugin.KeyboardSupport.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.Universal.Utilities.Comparison;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
	/// <summary>
	/// View model for the keyboard shortcut settings panel. It works on its own copy of the
	/// plugin's assignment table, so edits stay local to this instance until something copies them
	/// back.
	/// </summary>
	public class SettingsControlViewModel : ViewModelBase
	{
		private readonly KeyboardPlugin _keyboardPlugin;

		public SettingsControlViewModel(KeyboardPlugin plugin)
		{
			_keyboardPlugin = plugin;

			// Groups must be filled before assignments are read, because Assign looks up each
			// key's group name in UseInGroups and skips keys whose group is missing.
			FillGroups();	// Fetches available command groups
			ReadActions();	// Fetches available commands
			ReadAssignments();	// Fetches all existing assignments

			// Delete assignment
			DeleteCommand = new DelegateCommand(
				(_ => { DeleteAssignedKey(SelectedAssignedKey); }),
				CanExecuteDeleteCommand
				);

			// Assign key to command
			AssignCommand = new DelegateCommand(( _ => AssignKey()));

			// Listen for changes to the list of assigned keys.
			AssignedKeys.CollectionChanged += (sender, args) =>
			{
				// Only removals are handled here. Replacing a key in Assign also removes an item,
				// so this handler drops the old GroupKey from Assigments before the new entry is
				// written.
				if (args.Action == NotifyCollectionChangedAction.Remove)
				{
					var oldAssignedKeys = args.OldItems.OfType<AssignedKeyData>();	// Handle each of the removed items
					foreach (var oldAssignedKey in oldAssignedKeys)
					{
						// DeleteAssignedKey removes the item from AssignedKeys again while this
						// handler is running. The item is already gone at that point, so the
						// second Remove finds nothing.
						DeleteAssignedKey(oldAssignedKey);
					}
				}
			};
		}

		#region Properties

		/// <summary>
		/// Holds all assigned keys. Key was defined as type <see cref="GroupKey"/>
		/// </summary>
		public Hashtable Assigments { get; private set; } = new Hashtable();

		/// <summary>
		/// Holds all <see cref="UseInGroupData"/>, the available command groups.
		/// </summary>
		public List<UseInGroupData> UseInGroups { get; } = new List<UseInGroupData>();

		/// <summary>
		/// Holds all <see cref="ActionCategorieData"/>, the available actions.
		/// </summary>
		public List<ActionCategorieData> Actions { get; } = new List<ActionCategorieData>();

		/// <summary>
		/// The list shown in the grid. Each item carries its GroupKey, which is what links it back
		/// to an entry in Assigments.
		/// </summary>
		public ObservableCollection<AssignedKeyData> AssignedKeys { get; } = new ObservableCollection<AssignedKeyData>();

		/// <summary>
		/// Currently selected <see cref="UseInGroupData">use in group</see> by the user.
		/// </summary>
		public UseInGroupData SelectedUseInGroup
		{
			get { return _selectedUseInGroup; }
			set { SetProperty(ref _selectedUseInGroup, value, "SelectedUseInGroup"); }
		}

		/// <summary>
		/// Currently selected <see cref="ActionCategorieData">category</see> by the user.
		/// </summary>
		public ActionCategorieData SelectedCategory
		{
			get { return _selectedCategory; }
			set { SetProperty(ref _selectedCategory, value, "SelectedCategory"); }
		}

		/// <summary>
		/// Currently selected <see cref="IAction">command</see> by the user.
		/// </summary>
		public IAction SelectedCommand
		{
			get { return _selectedCommand; }
			set
			{
				// Parameters belong to a specific command, so a new command selection starts with
				// an empty parameter.
				SelectedParameter = "";

				SetProperty(ref _selectedCommand, value, "SelectedCommand");
			}
		}

		/// <summary>
		/// Currently selected action parameter.
		/// </summary>
		public string SelectedParameter
		{
			get { return _selectedParameter; }
			set { SetProperty(ref _selectedParameter, value, "SelectedParameter"); }
		}

		/// <summary>
		/// Currently selected <see cref="Keys">key</see> by the user.
		/// </summary>
		public Keys SelectedKey
		{
			get { return _selectedKey; }
			set { SetProperty(ref _selectedKey, value, "SelectedKey"); }
		}

		/// <summary>
		/// Currently selected <see cref="AssignedKeyData">assigned key</see>.
		/// </summary>
		public AssignedKeyData SelectedAssignedKey
		{
			get { return _selectedAssignedKey; }
			set { SetProperty(ref _selectedAssignedKey, value, "SelectedAssignedKey"); }
		}

		public bool IsInputFocused
		{
			get { return _isInputFocused; }
			set { SetProperty(ref _isInputFocused, value, "IsInputFocused"); }
		}

		/// <summary>
		/// Delete a <see cref="DelegateCommand">assigned key</see>.
		/// </summary>
		public DelegateCommand DeleteCommand
		{
			get { return _deleteCommand; }
			set { SetProperty(ref _deleteCommand, value, "DeleteCommand"); }
		}

		/// <summary>
		/// Assign a <see cref="DelegateCommand">hot key</see> to a command.
		/// </summary>
		public DelegateCommand AssignCommand
		{
			get { return _assignCommand; }
			set { SetProperty(ref _assignCommand, value, "AssignCommand"); }
		}

		private UseInGroupData _selectedUseInGroup;
		private ActionCategorieData _selectedCategory;
		private IAction _selectedCommand;
		private string _selectedParameter;
		private Keys _selectedKey;
		private AssignedKeyData _selectedAssignedKey;
		private bool _isInputFocused = true;
		private DelegateCommand _deleteCommand;
		private DelegateCommand _assignCommand;
		#endregion

		/// <summary>
		/// Fetch available <see cref="UseInGroupData">command groups</see>.
		/// </summary>
		private void FillGroups()
		{
			UseInGroups.Add(new UseInGroupData(Strings.Keyboard_ModeGlobal, KeyboardShortcutGroup.Global));

			// The Live group is left out when the client is offline. Live shortcuts read back from
			// the plugin would then have no matching group, and Assign does not list them.
			if (!_keyboardPlugin.ControllerManager.ApplicationController.IsOffline)
			{
				UseInGroups.Add(new UseInGroupData(Strings.Keyboard_ModeLive, KeyboardShortcutGroup.Live));
			}

			UseInGroups.Add(new UseInGroupData(Strings.Keyboard_ModePlayback, KeyboardShortcutGroup.Playback));
			UseInGroups.Add(new UseInGroupData(Strings.Keyboard_ModeSetup, KeyboardShortcutGroup.Setup));

			// Global is always added first, so index 0 exists and is the default group.
			SelectedUseInGroup = UseInGroups[0];
		}

		/// <summary>
		/// Fetch all available <see cref="IAction">commands</see>.
		/// </summary>
		public void ReadActions()
		{
			// Select all available actions that give access to the following actions
			var sortedActions = new Dictionary<IActionGroup, List<IAction>>();
			// Actions the user has no right to run, such as outputs that cannot be activated or
			// presets without PTZ preset control, are never offered for binding.
			foreach (IAction action in ActionsManager.GetActions(typeof(IButtonAction), true))
			{
				// Check if output is supported.
				if ((action is OutputAction) && (!((OutputAction)action).Output.OutputAccess.Activate))
				{
					continue;
				}

				// Check if preset is supported.
				if ((action is PresetAction) && (!((PresetAction)action).Camera.CameraAccess.PtzSecurity.PresetControl))
				{
					continue;
				}

				// Drarivel plugin macro actions are moved up to DRARIVEL Plugins in the action group.
				IActionGroup group = (action is DRARIVELClientAction) ? action.Group.RootGroup : action.Group;

				if (!sortedActions.ContainsKey(group))
				{
					sortedActions[group] = new List<IAction>();
				}

				sortedActions[group].Add(action);
			}

			// Remove all items from the dictionary that do not have elements in their action-list.
			IActionGroup[] keys = new IActionGroup[sortedActions.Keys.Count];
			// The keys are copied to an array first because removing from a Dictionary while
			// enumerating its Keys throws.
			sortedActions.Keys.CopyTo(keys, 0);
			foreach (var key in keys)
			{
				if (sortedActions[key].Count == 0)
				{
					sortedActions.Remove(key);
				}
			}

			// Convert dictionary to ActionCategorie and store in Actions list.
			foreach (var action in sortedActions)
			{
				Actions.Add(new ActionCategorieData(action.Key, action.Value));
			}

			// Sort items
			if (Actions.Count > 0)
			{
				Actions.Sort(new ActionCategoryComparer());

				SelectedCategory = Actions[0];
			}
		}

		/// <summary>
		/// Fetch and display all existing keyboard assignments.
		/// </summary>
		private void ReadAssignments()
		{
			// This is a shallow copy of the plugin's table. The panel can add and remove entries
			// without touching the plugin's table, but the ParamAction values themselves are
			// shared.
			Assigments = new Hashtable(_keyboardPlugin.Assigments);

			// Add all plugin assigned hot-keys.
			foreach (DictionaryEntry entry in Assigments)
			{
				var actionData = (ParamAction)entry.Value;
				// Stored entries skip parameter validation and are not sorted one by one; the list
				// is sorted once after the loop.
				Assign((GroupKey)entry.Key, actionData.ActionFullName, actionData.ActionParameter, false, false);
			}

			// Sort items when done
			SortAssignedKeys();
		}

		/// <summary>
		/// Assign pressed hot-key to selected <see cref="IAction">action</see>.
		/// </summary>
		/// <param name="key">Pressed <see cref="Keys">key</see>.</param>
		/// <param name="actionFullName">Selected <see cref="IAction">action</see>.</param>
		/// <param name="actionParameter">User added parameters.</param>
		/// <param name="displayErrorMessage">Whether to display a error message or not.</param>
		/// <param name="sort">If the view should sort items.</param>
		/// <returns>True if assign was successful, otherwise false.</returns>
		private bool Assign(GroupKey key, string actionFullName, string actionParameter, bool displayErrorMessage, bool sort = true)
		{
			var item = ActionsManager.GetAction(actionFullName);
			// A key whose group is not available in this panel is not listed.
			var groupName = UseInGroups.FirstOrDefault(x => x.Group == key.Group)?.Name;

			// Action or group not found
			if (item == null || groupName == null)
			{
				return false;
			}

			// Check if parameter values match
			if ((item as IParameterAction) != null && displayErrorMessage)
			{
				// A null result means the parameter text does not fit the action. Only interactive
				// assigns report this and refuse the binding.
				List<object> parameter = KeyboardPlugin.ExtractParameters(((IParameterAction)item).FullName, actionParameter);
				if (parameter == null)
				{
					string messageBoxText = Strings.Keyboard_ActionParameterErrorMessageBoxText + Environment.NewLine + Environment.NewLine + ((ActionBase)item).Documentation;
					WpfMessageBox.Show((Window)null, messageBoxText, Strings.Keyboard_ActionParameterErrorMessageBoxTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
					return false;
				}
			}

			// Get name of action
			string actionName = null;
			try
			{
				actionName = string.Empty;
				if (item is DRARIVELClientAction)
				{
					// Plugin actions are prefixed with their group's display name, for example
					// "Group.Action", so actions with the same name in different plugins can be
					// told apart.
					actionName += item.Group.FullDisplayName + ".";
				}

				ActionBase actionLocalized = item as ActionBase;
				if (actionLocalized != null)
					actionName += actionLocalized.LocalizedDisplayName;
			}
			catch (Exception)
			{
				return false;
			}

			// Init new AssignedKeyData.
			var assignKey = new AssignedKeyData(key.Key.ToString(), groupName, actionName, actionParameter, key);

			// Because key s are converted strings (Keys.Left = "Left") we have to iterate over each observerableCollection.
			AssignedKeyData match = null;
			foreach (var assigned in AssignedKeys)
			{
				// The match uses GroupKey equality, meaning key plus group, so the same key may be
				// bound once in each group.
				if (key.Equals(assigned.AssignedKey))
				{
					match = assigned;
					break;
				}
			}

			if (match != null)
			{
				// Answering anything other than Yes leaves the existing binding untouched and
				// reports failure, so AssignKey does not write to Assigments.
				WpfMessageBoxResult res = WpfMessageBox.Show(_keyboardPlugin.GetOptionsUserControl(), Strings.Keyboard_KeyConflictErrorMessageBoxText, Strings.Keyboard_KeyConflictErrorMessageBoxTitle, WpfMessageBoxButton.YesNo);
				if (res != WpfMessageBoxResult.Yes)
					return false;			

				int index = AssignedKeys.IndexOf(match);
				// Removing the item raises CollectionChanged, which also deletes the old GroupKey
				// from Assigments. AssignKey then writes the new value under that same key.
				AssignedKeys.Remove(match);	// Do not sort list before, add item at same location as removed item after
				AssignedKeys.Insert(index, assignKey);
			}
			else
			{
				AssignedKeys.Add(assignKey);
			}

			// Sort if we want to
			if (sort)
			{
				SortAssignedKeys();
			}
			return true;
		}

		/// <summary>
		/// Natural sorting.
		/// </summary>
		private void SortAssignedKeys()
		{
			// The items are reordered in place with Move rather than replacing the collection, so
			// bindings and the current selection stay attached to the same instances.
			var newSort = AssignedKeys.OrderBy(x => x, new AssignedKeyComparer<AssignedKeyData>()).ToList();
			for (int i = 0; i < newSort.Count; i++)
			{
				// After i steps, positions 0 through i-1 already hold their final items, so
				// IndexOf always finds newSort[i] at position i or later.
				AssignedKeys.Move(AssignedKeys.IndexOf(newSort[i]), i);
			}
		}

		/// <summary>
		/// Delete button should be enabled.
		/// </summary>
		private bool CanExecuteDeleteCommand(object o)
		{
			return SelectedAssignedKey != null;
		}

		/// <summary>
		/// Unassign a <see cref="AssignedKeyData">hot-key</see>.
		/// </summary>
		/// <param name="key">Assigned key to remove.</param>
		private void DeleteAssignedKey(AssignedKeyData key)
		{
			Assigments.Remove(key.AssignedKey);	// Remove key assignment.
			AssignedKeys.Remove(key);		// Remove from observable collection.
		}

		/// <summary>
		/// Assign a <see cref="Keys">key</see> to selected <see cref="IAction">command</see>.
		/// </summary>
		public void AssignKey()
		{
			if (SelectedCommand is IButtonAction item)
			{
				// Assigments is only updated after Assign succeeds, so a rejected parameter or a
				// declined override leaves the table unchanged.
				if (Assign(new GroupKey(SelectedKey, SelectedUseInGroup.Group), item.FullName, SelectedParameter, true))
				{
					Assigments[new GroupKey(SelectedKey, SelectedUseInGroup.Group)] = new ParamAction(item.FullName, SelectedParameter);
					ClearSelection();
				}
			}
		}

		/// <summary>
		/// Check whether assign button should be disabled or enabled.
		/// </summary>
		/// <returns>True if a key and a command are selected.</returns>
		public bool UnassignedKey()
		{
			return SelectedKey != Keys.None && SelectedCommand != null;
		}

		// Explicit call from view
		public void ClearKey()
		{
			ClearSelection();
		}

		private void ClearSelection()
		{
			SelectedCommand = null;
			SelectedParameter = "";
			SelectedKey = Keys.None;
			IsInputFocused = true;
		}

		private sealed class ActionCategoryComparer : IComparer<ActionCategorieData>
		{
			public int Compare(ActionCategorieData x, ActionCategorieData y)
			{
				// The comparer rejects null entries outright instead of sorting them to one end.
				if (x == null)
					throw new ArgumentException();
				if (y == null)
					throw new ArgumentException();

				// Sort the items by their CategoryName property values using natural ordering (e.g. "Camera 1" before "Camera 10").
				return StringLogicalComparer.Compare(x.CategoryName, y.CategoryName);
			}
		}

        private sealed class AssignedKeyComparer<T> : IComparer<T>
            where T : AssignedKeyData
		{
			public int Compare(T obj1, T obj2)
			{
				// Items are ordered by the key's display text only, so equal keys in different
				// groups keep no defined relative order.
				return StringLogicalComparer.Compare(obj1.Key, obj2.Key);
			}
		}
	}
}
