/*
 * A keyboard-shortcut editor control that maps a key combination plus a mode group to an action
 * name and an optional parameter string. Init must run first: it fills the mode combo box, loads
 * the action picker, copies the plugin's assignment table and replays every entry into the list
 * view. The user then presses a key in the text box, where KeyDown filters it and stores it in
 * CurrentKey, and picks an action. Assign() validates the choice, updates the list view and writes
 * the working table. Delete removes a row from both the list view and the table, and Assigments
 * exposes the edited table.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.UI.Common.Forms;
using VideoOS.RemoteClient.Application.UI.Common;
using System.Resources;
using System.Reflection;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
	/// <summary>
	/// Setup user control.
	/// </summary>
	public class SetupForm : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Lower-case group prefixes that Assign looks for, followed by a dot, inside action
		/// display names so it can swap in localized group names.
		/// </summary>
		internal static readonly string _serverViewGroupPrivateName = "private";
        internal static readonly string _serverViewGroupSharedName = "shared";
        internal static readonly string _videoWallGroupName = "smart walls";

		/// <summary>
		/// Hashtable key made of a key combination and a mode group value, so the same keys can
		/// carry a different action in each mode. Equality needs both parts to match; the summed
		/// hash can collide, but Equals settles it.
		/// </summary>
		internal struct GroupKey
		{
			private Keys _key;
			private int _group;

			public GroupKey(Keys key, int group)
			{
				_key = key;
				_group = group;
			}
			
			public Keys Key
			{
				get
				{
					return _key;
				}
			}

			public int Group
			{
				get
				{
					return _group;
				}
			}

			override public bool Equals(Object obj)
			{
				if (obj is GroupKey)
				{
					GroupKey other = (GroupKey)obj;
					return _group == other._group && _key == other._key;
				}
				return false;
			}

			override public int GetHashCode()
			{
				return _key.GetHashCode() + _group.GetHashCode();
			}
		}

		/// <summary>
		/// Hashtable value holding an action's full name and its raw, unparsed parameter string.
		/// </summary>
		internal struct ParamAction
		{
			private string _actionFullName;
			private string _actionParameter;
			public ParamAction(string actionFullName, string actionParameter)
			{
				_actionFullName = actionFullName;
				_actionParameter = actionParameter;
			}

			public string ActionFullName
			{
				get
				{
					return _actionFullName;
				}
			}

			public string ActionParameter
			{
				get
				{
					return _actionParameter;
				}
			}
		}

		private KeyboardPlugin _plugin;

		/// <summary>
		/// Working table of GroupKey to ParamAction. Init replaces it with a new Hashtable built
		/// from the plugin's entries, so edits here stay apart from the plugin's table.
		/// </summary>
		private Hashtable _assigments = new Hashtable();
		/// <summary>
		/// Last combination accepted by KeyDown. Keys.None means nothing valid has been captured,
		/// and TextChanged then keeps the text box empty.
		/// </summary>
		private System.Windows.Forms.Keys _currentKey = Keys.None;
		private Button _assignButton;
		private TextBox _keyTextBox;
		private Label _keyLabel;
		private Button _deleteButton;
		private ListView _assignedKeysListView;
		private Label _assignedKeysLabel;
		private ColumnHeader _keyColumnHeader;
		private ColumnHeader _actionColumnHeader;
		private GroupBox _assignmentGroupBox;
		private Label label1;
		private ComboBox _useShortcutInComboBox;
		private Label _useShortcutInLabel;
		private ColumnHeader _useInColumnHeader;
		private VideoOS.RemoteClient.Application.UI.Common.ActionPicker.ActionPicker _actionPicker;
		private TableLayoutPanel tableLayoutPanel1;
		private ResourceManager _stringResourceManager; 
		private ColumnHeader _actionParamColumnHeader;
		private Container components = null;

		/// <summary>
		/// Setup user control constructor.
		/// </summary>
		public SetupForm(KeyboardPlugin plugin)
		{
			_plugin = plugin;
			Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			string myAssemblyName = myAssembly.GetName().Name; 
			// Looks up localized mode names and message texts under "<assembly
			// name>.resources.Strings" in the executing assembly.
			_stringResourceManager = new ResourceManager(myAssemblyName + ".resources.Strings", myAssembly);

			// Intialiieren Component Elements.
			InitializeComponent();
		}

		private Keys CurrentKey
		{
			set
			{
				_currentKey = value;
			}
			get
			{
				return _currentKey;
			}
		}

		/// <summary>
		/// Key/ action assigments.
		/// </summary>
		public Hashtable Assigments
		{
			// Returns the current table instance. Init replaces that instance, so a reference
			// taken before Init does not see later edits.
			get
			{
				return _assigments;
			}
		}

		/// <summary>
		/// Clean up.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupForm));
			this._keyLabel = new System.Windows.Forms.Label();
			this._keyTextBox = new System.Windows.Forms.TextBox();
			this._assignButton = new System.Windows.Forms.Button();
			this._deleteButton = new System.Windows.Forms.Button();
			this._assignedKeysListView = new System.Windows.Forms.ListView();
			this._keyColumnHeader = new System.Windows.Forms.ColumnHeader();
			this._useInColumnHeader = new System.Windows.Forms.ColumnHeader();
			this._actionColumnHeader = new System.Windows.Forms.ColumnHeader();
			this._assignedKeysLabel = new System.Windows.Forms.Label();
			this._assignmentGroupBox = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this._useShortcutInComboBox = new System.Windows.Forms.ComboBox();
			this._useShortcutInLabel = new System.Windows.Forms.Label();
			this._actionPicker = new VideoOS.RemoteClient.Application.UI.Common.ActionPicker.ActionPicker();
			this.label1 = new System.Windows.Forms.Label();
			this._actionParamColumnHeader = new System.Windows.Forms.ColumnHeader();
			this._assignmentGroupBox.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _keyLabel
			// 
			resources.ApplyResources(this._keyLabel, "_keyLabel");
			this._keyLabel.Name = "_keyLabel";
			// 
			// _keyTextBox
			// 
			this._keyTextBox.AcceptsReturn = true;
			resources.ApplyResources(this._keyTextBox, "_keyTextBox");
			this._keyTextBox.Name = "_keyTextBox";
			this._keyTextBox.TextChanged += new System.EventHandler(this._keyTextBox_TextChanged);
			this._keyTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this._keyTextBox_KeyDown);
			this._keyTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._keyTextBox_KeyPress);
			this._keyTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this._keyTextBox_KeyUp);
			// 
			// _assignButton
			// 
			resources.ApplyResources(this._assignButton, "_assignButton");
			this._assignButton.Name = "_assignButton";
			this._assignButton.Click += new System.EventHandler(this._assignButton_Click);
			// 
			// _deleteButton
			// 
			resources.ApplyResources(this._deleteButton, "_deleteButton");
			this._deleteButton.Name = "_deleteButton";
			this._deleteButton.Click += new System.EventHandler(this._deleteButton_Click);
			// 
			// _assignedKeysListView
			// 
			resources.ApplyResources(this._assignedKeysListView, "_assignedKeysListView");
			this._assignedKeysListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._keyColumnHeader,
            this._useInColumnHeader,
            this._actionColumnHeader,
            this._actionParamColumnHeader});
			this._assignedKeysListView.FullRowSelect = true;
			this._assignedKeysListView.GridLines = true;
			this._assignedKeysListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this._assignedKeysListView.HideSelection = false;
			this._assignedKeysListView.MultiSelect = false;
			this._assignedKeysListView.Name = "_assignedKeysListView";
			this._assignedKeysListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this._assignedKeysListView.UseCompatibleStateImageBehavior = false;
			this._assignedKeysListView.View = System.Windows.Forms.View.Details;
			this._assignedKeysListView.SelectedIndexChanged += new System.EventHandler(this._assignedKeysListView_SelectedIndexChanged);
			this._assignedKeysListView.Enter += new System.EventHandler(this._assignedKeysListView_Enter);
			// 
			// _keyColumnHeader
			// 
			resources.ApplyResources(this._keyColumnHeader, "_keyColumnHeader");
			// 
			// _useInColumnHeader
			// 
			resources.ApplyResources(this._useInColumnHeader, "_useInColumnHeader");
			// 
			// _actionColumnHeader
			// 
			resources.ApplyResources(this._actionColumnHeader, "_actionColumnHeader");
			// 
			// _assignedKeysLabel
			// 
			resources.ApplyResources(this._assignedKeysLabel, "_assignedKeysLabel");
			this._assignedKeysLabel.Name = "_assignedKeysLabel";
			this._assignedKeysLabel.Click += new System.EventHandler(this._assignedKeysLabel_Click);
			// 
			// _assignmentGroupBox
			// 
			resources.ApplyResources(this._assignmentGroupBox, "_assignmentGroupBox");
			this._assignmentGroupBox.Controls.Add(this.tableLayoutPanel1);
			this._assignmentGroupBox.Controls.Add(this._actionPicker);
			this._assignmentGroupBox.Controls.Add(this._assignButton);
			this._assignmentGroupBox.Name = "_assignmentGroupBox";
			this._assignmentGroupBox.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this._keyTextBox, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this._keyLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this._useShortcutInComboBox, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this._useShortcutInLabel, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// _useShortcutInComboBox
			// 
			resources.ApplyResources(this._useShortcutInComboBox, "_useShortcutInComboBox");
			this._useShortcutInComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._useShortcutInComboBox.Name = "_useShortcutInComboBox";
			// 
			// _useShortcutInLabel
			// 
			resources.ApplyResources(this._useShortcutInLabel, "_useShortcutInLabel");
			this._useShortcutInLabel.Name = "_useShortcutInLabel";
			this._useShortcutInLabel.Click += new System.EventHandler(this._useShortcutInLabel_Click);
			// 
			// _actionPicker
			// 
			this._actionPicker.ActionType = typeof(VideoOS.RemoteClient.Application.Actions.IButtonAction);
			resources.ApplyResources(this._actionPicker, "_actionPicker");
			this._actionPicker.Name = "_actionPicker";
			this._actionPicker.SelectedAction = null;
			this._actionPicker.SelectedActionChanged += new System.EventHandler(this.actionPicker1_SelectedActionChanged);
			this._actionPicker.EnterPressed += new System.EventHandler(this._actionPicker_EnterPressed);
			this._actionPicker.Load += new System.EventHandler(this._actionPicker_Load);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// _actionParamColumnHeader
			// 
			resources.ApplyResources(this._actionParamColumnHeader, "_actionParamColumnHeader");
			// 
			// SetupForm
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this._assignmentGroupBox);
			this.Controls.Add(this._assignedKeysListView);
			this.Controls.Add(this._assignedKeysLabel);
			this.Controls.Add(this._deleteButton);
			resources.ApplyResources(this, "$this");
			this.MinimumSize = new System.Drawing.Size(300, 400);
			this.Name = "SetupForm";
			this._assignmentGroupBox.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Combo box entry pairing a display name with a mode value. ToString supplies both the
		/// visible text and the "use in" column text in Assign.
		/// </summary>
		private class ComboBoxItem
		{
			private string _name;
			private int _index;
			public string Name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}
			public int Index
			{
				get
				{
					return _index;
				}
				set
				{
					_index = value;
				} 
			}

			public ComboBoxItem(string name, int index)
			{
				_name = name;
				_index = index;
			}
		
			public override string ToString()
			{
				return _name;
			}
		}


		/// <summary>
		/// Inti assignment tables, combo boxes.
		/// </summary>
		public void Init()
		{
			// Live is only offered when the application is online, so combo positions do not
			// always match mode values; each item therefore carries its mode value in Index.
			_useShortcutInComboBox.Items.Add(new ComboBoxItem(_stringResourceManager.GetString("Keyboard.ModeGlobal"), (Int32) KeyboardPlugin.Mode.Global));
            if (!_plugin.ControllerManager.ApplicationController.IsOffline)
            {
                _useShortcutInComboBox.Items.Add(new ComboBoxItem(_stringResourceManager.GetString("Keyboard.ModeLive"), (Int32)KeyboardPlugin.Mode.Live));
            }
			_useShortcutInComboBox.Items.Add(new ComboBoxItem(_stringResourceManager.GetString("Keyboard.ModePlayback"), (Int32) KeyboardPlugin.Mode.Playback));
			_useShortcutInComboBox.Items.Add(new ComboBoxItem(_stringResourceManager.GetString("Keyboard.ModeSetup"), (Int32) KeyboardPlugin.Mode.Setup));

			_actionPicker.ReadActions();

			// Replays the copied entries with error messages off, which skips the parameter check.
			// The table's keys are unique, so the conflict prompt cannot appear here. An entry
			// whose action is not found or whose name handling throws gets no row but stays in the
			// table.
			_assigments = new Hashtable(_plugin.Assigments);
			foreach (DictionaryEntry de in _assigments)
			{
				ParamAction paramAction = (ParamAction)de.Value;
				Assign((GroupKey) de.Key, paramAction.ActionFullName, paramAction.ActionParameter, false);
			}

			// Selects the first mode (Global), since Assign() indexes Items with SelectedIndex and
			// would fail on -1.
			_useShortcutInComboBox.SelectedIndex = 0;

			_keyTextBox.Focus();
		}

		/// <summary>
		/// Only reports whether a key and an action are both present, by delegating to Assignable;
		/// it does not check the table for an existing use of the key.
		/// </summary>
		internal bool UnassignedKey()
		{
			return Assignable();
		}

		/// <summary>
		/// With assign set and input complete it assigns; otherwise it clears both inputs. A failed
		/// or declined Assign() leaves the inputs as they were.
		/// </summary>
		internal void AssignKey(bool assign)
		{
			if (assign && UnassignedKey())
			{
				Assign();
				return;
			}
			_keyTextBox.Text = "";
			_actionPicker.SelectedAction = null;
		}

		private void _assignButton_Click(object sender, System.EventArgs e)
		{
			Assign();
		}

		/// <summary>
		/// Adds or replaces the list-view row for key and returns true on success; it never touches
		/// _assigments, which the caller updates. The "use in" text is the name of the combo item
		/// whose Index equals the group, or null if that mode is not offered. Parameters are
		/// validated with ExtractParameters only when displayErrorMessage is set, and a null result
		/// shows the action's documentation and fails.
		/// </summary>
		private bool Assign(GroupKey key, string actionFullName, string actionParameter, bool displayErrorMessage)
		{
			IAction action = ActionsManager.GetAction(actionFullName);
            string useShourtcutIn = null;
            foreach (ComboBoxItem item in _useShortcutInComboBox.Items)
            {
                if (item.Index == key.Group)
                {
                    useShourtcutIn = item.ToString();
                    break;
                }
            }
            
            if (action == null)
				return false;
			if (action is IParameterAction)
			{ 
                if (displayErrorMessage)
                {
                    List<object> param = KeyboardPlugin.ExtractParameters(((IParameterAction)action).FullName, actionParameter);

				    if (param == null)
				    {
					    Utils.ShowMessageAsError(_stringResourceManager.GetString("Keyboard.ActionParameterErrorMessageBoxTitle"), _stringResourceManager.GetString("Keyboard.ActionParameterErrorMessageBoxText") + System.Environment.NewLine + System.Environment.NewLine + action.Documentation.ToString(), this);
					    return false;
                    }
                }
			}

            string localizedActionName = null;
            try
            {
                localizedActionName = action.DisplayName;
                
                // Example: for display name "Views.private.Camera 1", "private." is found at 6, so
                // part1 is "Views.", part2 (from 6+8=14) is "Camera 1", and the result is "Views."
                // + the localized private name + "." + "Camera 1". A match at position 0 is left
                // alone. Only the first match is replaced, and the shared and smart-wall prefixes
                // are tried only when this one does not apply.
                string privateViewGroupUniqueName = _serverViewGroupPrivateName + ".";
                int privateViewGroupUniqueNameLength = privateViewGroupUniqueName.Length;
                int privateViewGroupNameFoundLocation = localizedActionName.ToLower(System.Globalization.CultureInfo.InvariantCulture).IndexOf(privateViewGroupUniqueName, StringComparison.OrdinalIgnoreCase);
                if ((privateViewGroupNameFoundLocation > 0) && (!(localizedActionName.Substring(privateViewGroupNameFoundLocation - 1) == ".")))
                {
                    String part1 = localizedActionName.Substring(0, privateViewGroupNameFoundLocation);
                    String part2 = localizedActionName.Substring(privateViewGroupNameFoundLocation + privateViewGroupUniqueNameLength);
                    localizedActionName = part1 + VideoOS.RemoteClient.Application.UI.Common.InternalResources.PrivateViewGroupLocalizedName + String.Format(".") + part2;
                }
                else
                {
                    string sharedViewGroupUniqueName = _serverViewGroupSharedName + ".";
                    int sharedViewGroupNameFoundLocation = localizedActionName.ToLower(System.Globalization.CultureInfo.InvariantCulture).IndexOf(sharedViewGroupUniqueName, StringComparison.OrdinalIgnoreCase);
                    int sharedViewGroupUniqueNameLength = sharedViewGroupUniqueName.Length;
                    if ((sharedViewGroupNameFoundLocation > 0) && (!(localizedActionName.Substring(sharedViewGroupNameFoundLocation - 1) == ".")))
                    {
                        string part1 = localizedActionName.Substring(0, sharedViewGroupNameFoundLocation);
                        string part2 = localizedActionName.Substring(sharedViewGroupNameFoundLocation + sharedViewGroupUniqueNameLength);
                        localizedActionName = part1 + VideoOS.RemoteClient.Application.UI.Common.InternalResources.SharedViewGroupLocalizedName + String.Format(".") + part2;
                    }
                    else
                    {
                        string videoWallGroupUniqueName = _videoWallGroupName + ".";
                        int videoWallGroupNameFoundLocation = localizedActionName.ToLower(System.Globalization.CultureInfo.InvariantCulture).IndexOf(videoWallGroupUniqueName, StringComparison.OrdinalIgnoreCase);
                        int videoWallGroupUniqueNameLength = videoWallGroupUniqueName.Length;
                        if ((videoWallGroupNameFoundLocation > 0) && (!(localizedActionName.Substring(videoWallGroupNameFoundLocation - 1) == ".")))
                        {
                            string part1 = localizedActionName.Substring(0, videoWallGroupNameFoundLocation);
                            string part2 = localizedActionName.Substring(videoWallGroupNameFoundLocation + videoWallGroupUniqueNameLength);
                            localizedActionName = part1 + VideoOS.RemoteClient.Application.UI.Common.InternalResources.VideoWallGroupLocalizedName + String.Format(".") + part2;
                        }
                    }
                }
            }
            catch
            {
                // Any exception while building the display name makes the assignment fail, so no
                // row is added.
                return false;
            }

            
			// Column order matches the four headers: key, use in, action, parameter. The Tag keeps
			// the GroupKey for conflict lookup and deletion.
			string[] lvItems = new string[] { key.Key.ToString() , useShourtcutIn, localizedActionName, actionParameter };

			ListViewItem lvi = new ListViewItem(lvItems);
			lvi.Tag = key;

            ListViewItem assignedShortcut = null;
            foreach (ListViewItem listViewItem in _assignedKeysListView.Items)
            {
                if (key.Equals((GroupKey)listViewItem.Tag))
                {
                   assignedShortcut = listViewItem;
                   break; 
                }
            }

            // An existing row with an equal GroupKey is a conflict. On Yes the new row goes to the
            // old row's index; otherwise nothing changes and false is returned.
            if (assignedShortcut!=null) 
            {
                DialogResult dr = Utils.ShowMessageYesNoButtons(_stringResourceManager.GetString("Keyboard.KeyConflictErrorMessageBoxTitle"), _stringResourceManager.GetString("Keyboard.KeyConflictErrorMessageBoxText"), this);
				if (dr != DialogResult.Yes)
				    return false;
                
                int assignedIndex = _assignedKeysListView.Items.IndexOf(assignedShortcut);

                
                _assignedKeysListView.Items.Remove(assignedShortcut);
                _assignedKeysListView.Items.Insert(assignedIndex, lvi);
            }
            else
            {
                _assignedKeysListView.Items.Add(lvi);
            }

			return true;
		}
		
		/// <summary>
		/// Acts only when the picked action is an IButtonAction, using the selected mode's value as
		/// the group. On success the table entry is overwritten under the same GroupKey, which
		/// matches the replaced row, and the inputs are cleared for the next shortcut.
		/// </summary>
		private void Assign()
		{
			IAction action = _actionPicker.SelectedAction;
			if (action is IButtonAction)
			{
				ComboBoxItem cbi = (ComboBoxItem)_useShortcutInComboBox.Items[_useShortcutInComboBox.SelectedIndex];
				
				if (Assign(new GroupKey(CurrentKey, cbi.Index), action.FullName, _actionPicker.SelectedParameter, true))
				{
					// Update to the Key/Action collections
					_assigments[new GroupKey(CurrentKey, cbi.Index)] = new ParamAction(action.FullName, _actionPicker.SelectedParameter);

					_actionPicker.SelectedAction = null;
					_keyTextBox.Text = "";
					this._keyTextBox.Focus();
				}
			}
		}

		/// <summary>
		/// Combinations in StaticAssignedKeys are left unhandled and are not captured. The low byte
		/// of KeyData is the key code, so 16, 17 and 18 (Shift, Control, Menu) alone leave nothing
		/// captured. Examples: F5 alone is accepted; A alone (65, below F2) is rejected; Shift+5
		/// and Shift+A are rejected; Ctrl+5 is accepted.
		/// </summary>
		private void _keyTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (KeyboardPlugin.StaticAssignedKeys.Contains(e.KeyCode | e.Modifiers))
			{
				e.Handled = false;
				return;
			}

			
			int iSegment1Length = ((int)e.KeyData) & 0xFF;
			char c = (char) (((int)e.KeyData) & 0xFF);
			// Resetting before the checks means a rejected key clears any earlier capture;
			// clearing the text fires TextChanged, which disables the assign button.
			CurrentKey = Keys.None;
			_keyTextBox.Text = "";
			e.Handled = true;

			switch (iSegment1Length)
			{
				case 0://None
					break;
				case 16://ShiftKey
					break;
				case 17://ControlKey
					break;
				case 18://Menu (Alt)
					break;
				default:
					if (e.Modifiers==0) //No modifiers
					{
						if (e.KeyCode<Keys.F2 || e.KeyCode>Keys.F24)
						{
							break; //Only F2 - F24 are allowed without modifiers
						}
					}
					
					if ((e.Modifiers==Keys.Shift && Char.IsDigit(c))	||
						(e.Modifiers==Keys.Shift && (c>='A' && c<='Z')))
						break;
					
					// CurrentKey is set before Text so that the TextChanged this fires sees a
					// captured key and does not wipe the text.
					CurrentKey = e.KeyData;
					_keyTextBox.Text = e.KeyData.ToString();
					_actionPicker.Focus();
					break;
			}
		}

		
		/// <summary>
		/// KeyUp and KeyPress are swallowed so typed characters never show up; the text box shows
		/// only what KeyDown writes.
		/// </summary>
		private void _keyTextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			e.Handled = true;
		}

		private void _keyTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Delete is enabled only while a row is selected; MultiSelect is off, so there is at most
		/// one.
		/// </summary>
		private void _assignedKeysListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_deleteButton.Enabled	= _assignedKeysListView.SelectedItems.Count > 0;
		}

		private void _assignedKeysListView_Enter(object sender, System.EventArgs e)
		{
			_deleteButton.Enabled	= _assignedKeysListView.SelectedItems.Count > 0;
		}

		/// <summary>
		/// Removes the selected row's GroupKey from the table and then the row itself.
		/// </summary>
		private void _deleteButton_Click(object sender, System.EventArgs e)
		{
			if (_assignedKeysListView.SelectedIndices.Count == 0)
				return;
			int index = _assignedKeysListView.SelectedIndices[0];
			ListViewItem lvi = _assignedKeysListView.Items[index];
			_assigments.Remove(lvi.Tag);
			_assignedKeysListView.Items.Remove(lvi);
		}

		/// <summary>
		/// Return moves focus to the assign button instead of reaching the combo box.
		/// </summary>
		private void _actionsComboBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData==Keys.Return)
			{
				e.Handled=true;
				_assignButton.Focus();
			}
		}

		private void _actionsComboBox_EnterPressed(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Text that appears without a captured key is erased, and assign availability is rechecked
		/// after every text change.
		/// </summary>
		private void _keyTextBox_TextChanged(object sender, System.EventArgs e)
		{
			if (_currentKey== Keys.None)
				_keyTextBox.Text = "";

			_assignButton.Enabled = Assignable();
		}

		private void _useShortcutInLabel_Click(object sender, System.EventArgs e)
		{
		
		}

		private void _assignedKeysLabel_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Picking or clearing an action rechecks whether assigning is possible.
		/// </summary>
		private void actionPicker1_SelectedActionChanged(object sender, System.EventArgs e)
		{
			_assignButton.Enabled = Assignable();
		}

		/// <summary>
		/// Enter in the picker assigns directly, the same as clicking the assign button.
		/// </summary>
		private void _actionPicker_EnterPressed(object sender, System.EventArgs e)
		{
			Assign();
		}

		/// <summary>
		/// True when a key has been captured (shown as non-empty text) and an action is picked; the
		/// parameter is not checked here.
		/// </summary>
		private bool Assignable()
		{
			return (_keyTextBox.Text.Length>0) && (_actionPicker.SelectedAction!=null);
		}

		private void _actionPicker_Load(object sender, System.EventArgs e)
		{

		}
	}
}
