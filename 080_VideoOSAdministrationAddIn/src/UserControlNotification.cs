/*
 * Hosts the notification profile page: a tree of profiles and an info panel showing the selected
 * profile, each docked inside this control, with an Action menu of toolbar tools. Init stores the
 * configuration manager and hands it to the info panel; Activate then gives the tree its images
 * and reloads or reselects through RefreshPlugin, so Init has to run first because only Init sets
 * _configurationManager. Selecting a node pushes its profile into the info panel, and panel edits
 * update the node and mark the page dirty. Toolbar clicks pass a write-permission check before
 * dispatch, and UpdateActionMenu sets tool state from tree focus and selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;

using VideoOS.Administration;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Vms.Utilities;

namespace VideoOS.Administration.AddIn
{
	public partial class UserControlNotification : FrameworkUserControl
	{
		public UserControlNotification()
		{
			// required for Designer
			InitializeComponent();

			// The tools exist only after InitializeComponent, so captions can be replaced only
			// here; the keys must match the MenuItem constants, including the "Colapse" spelling.
			ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Caption = AddInResources.ExpandNode.ToString();
			ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Caption = AddInResources.CollapseNode.ToString();
		}

		public override void Init(App app, Form form, ImageList imageList)
		{
			base.Init (app, form, imageList);

			_configurationManager = App.ServerManager.OfflineConfigurationManager;
			// The info panel gets the same manager instance that the tree and the add and delete
			// handlers use.
			userControlNotificationInfo1.Init(_configurationManager, App);
		}

		public override void Deinitialize()
		{
			base.Deinitialize ();

			// Only the two toolbar handlers are unhooked; the tree and info panel handlers hooked
			// in InitializeComponent stay attached.
			ToolbarsManager.BeforeShortcutKeyProcessed-=new BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
			ToolbarsManager.ToolClick-=new ToolClickEventHandler(ToolbarsManager_ToolClick);
		}

		/// <summary>
		/// Decide what you want to listen to in the way of changes to configuration database
		/// </summary>
		public override Type[] GetTablesOfInterest()
		{
			return new Type[]{ConfigurationManager.NotificationProfilesDataTable};
		}
		
		/// <summary>
		/// Called when the user selects the top node from the navigator
		/// Also called when user one step at a time navigates (by pressing Tab-key or arrow keys) into the plugin main item
		/// </summary>
		public override void Activate(NavigationItem item)
		{
			base.Activate (item);

			// Set on every activation, before RefreshPlugin loads or reselects nodes.
			notificationTree.ImageList = ImageList;
			
			// update tree to include current data from configuration
			RefreshPlugin(false);
		}

		public override void Deactivate()
		{
			base.Deactivate ();
		}

		/// <summary>
		/// Called when the user is changing between one navigator element to another.
		/// Or if the application is closed.
		/// </summary>
		/// <returns>false if user cancels!!</returns>
		public override bool ValidateAndSave()
		{
			return userControlNotificationInfo1.ValidateAndSave();
		}

		public override void RefreshData()
		{
			// Does nothing when nothing is selected or when the first selected node's Tag is not a
			// NotificationProfile.
			if (notificationTree.SelectedNodes.Count > 0)
			{
				if (notificationTree.SelectedNodes[0].Tag is NotificationProfile)
				{
					NotificationProfile wg = notificationTree.SelectedNodes[0].Tag as NotificationProfile;

					userControlNotificationInfo1.SetNotificationProfile(wg);
					notificationTree.UpdateNotificationNode((NotificationProfile)notificationTree.SelectedNodes[0].Tag);
				}
			}
		}

		private void RefreshPlugin(bool forceUpdate)
		{
			// Reading the state also clears it, so a Full flag causes one full reload; forceUpdate
			// reloads regardless, which the add and delete handlers use after saving.
			RefreshStates refreshState = RefreshStateGetAndReset();
			if (refreshState.HasFlag(RefreshStates.Full) || forceUpdate)
			{
				notificationTree.Load(_configurationManager, true);
			}
			else
			{
				// Handle data change
				notificationTree.ReselectCurrentSelection();
			}
		}


		#region Overridables (for support of Sufing Administrator presentation)

		/// <summary>
		/// Provides access to ToolbarManager (typed as object)
		/// </summary>
		public override object ToolbarManager
		{
			get {return ToolbarsManager;}
		}

		/// <summary>
		/// Provides access to UltraDockManager (typed as object)
		/// </summary>
		public override object DockMan
		{
			get {return dockManager;}
		}

		#endregion

		#region Command and Menu Item handling

		/// <summary>
		/// Defines key text used for referencing toolbar invoked menu item in ToolbarsManager control.
		/// </summary>
		private static class MenuItem
		{
			/// <summary>
			/// Add a notification profile.
			/// </summary>
			internal const string Add = "ActionNotificationProfileAdd";
			/// <summary>
			/// Delete a notification profile.
			/// </summary>
			internal const string Delete = "ActionNotificationProfileDelete";
			/// <summary>
			/// Rename a notification profile.
			/// </summary>
			internal const string Rename = "ActionNotificationProfileRename";
			/// <summary>
			/// Expand the selected tree node.
			/// </summary>
			internal const string ExpandTree = "ActionExpandTree";
			/// <summary>
			/// Collapse the selected tree node.
			/// </summary>
			internal const string CollapseTree = "ActionColapseTree";
		}

		/// <summary>
		/// Event handler for toolbar menu items click.
		/// </summary>
		private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			// Every tool, including expand and collapse, needs GENERIC_WRITE on the management
			// server root; without it the message is shown, logged, and no action runs.
			if (!StaticApp.App.HasPermission(VideoOS.Management.Common.SecurityNamespaceIdentifier.ManagementServer.ToString(),"GENERIC_WRITE",@"/"))
			{
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
				App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
				return;
			}
			// Keys with no matching case, such as the "Action" popup, are ignored.
			switch (e.Tool.Key)
			{
				case MenuItem.Add:
					HandleAdd ();
					break;
				case MenuItem.Delete:
					HandleDelete ();
					break;
				case MenuItem.Rename:
					HandleRename ();
					break;
				case MenuItem.ExpandTree:
					HandleExpandTree ();
					break;
				case MenuItem.CollapseTree:
					HandleCollapseTree ();
					break;
			}
		}

		private void HandleAdd ()
		{
			StaticApp.App.CheckServerGenericReadPermission(this);
			// Adding stops if SaveChangesOk returns false.
			if (!SaveChangesOk())
			{
				return;
			}
			// A null or empty SMTP server setting blocks adding with a warning before any dialog
			// opens.
			string mailAddress = _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmtpServer].Value;
			if (mailAddress == null || mailAddress.Length == 0)
			{
				Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName,NotificationProfileResources.MsgBoxMailServerNotConfigured,this);
				return;
			}
			
			using (DialogNotificationProfile dialog =new DialogNotificationProfile(App,_configurationManager,_configurationManager.NotificationProfiles,_configurationManager.NotificationTypes,_configurationManager.NotificationSettings))
			{
				// True when the AVICodec setting holds any non-empty value.
				dialog.CodecSelected = !String.IsNullOrEmpty( _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.AVICodec].Value );
				// SaveChanges runs only after OK; the tree is reloaded before selecting the new
				// profile so that its node exists.
				if (dialog.ShowDialog() == DialogResult.OK && base.SaveChanges(false))
				{
					RefreshPlugin(true);
					notificationTree.SelectNotificationNode(dialog.Profile);
				}
			}
			
		}

		private void HandleDelete ()
		{

			StaticApp.App.CheckServerGenericReadPermission(this);
			// Relies on at least one selected node; a non-profile Tag returns without asking.
			NotificationProfile sg = notificationTree.SelectedNodes[0].Tag as NotificationProfile;
            if (sg == null) return;
           
			string strMsg = string.Format(System.Globalization.CultureInfo.CurrentCulture, NotificationProfileResources.MsgBoxDeleteNotificationProfile, sg.Name);
           
			// Button2 makes No the default; the profile is removed by ID first and the tree is
			// reloaded only if the save reports success.
			if (DialogResult.Yes == Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, strMsg, MessageBoxDefaultButton.Button2, this))
			{
				_configurationManager.NotificationProfiles.Remove(sg.ID);
				if (base.SaveChanges(true))
				{
					RefreshPlugin(true);
				}
			}
		}

		private void HandleRename ()
		{
			StaticApp.App.CheckServerGenericReadPermission(this);
			// Starts in-place editing; the new name arrives through notificationTree_NameChanged,
			// which saves it.
			notificationTree.SelectedNodes[0].BeginEdit();
		}

		private void HandleExpandTree ()
		{
			// Expand and collapse act on the first selected node only, as UpdateActionMenu assumes
			// when it decides their visibility.
			notificationTree.SelectedNodes[0].Expanded = true;
		}

		private void HandleCollapseTree()
		{
			notificationTree.SelectedNodes[0].Expanded = false;
		}
        
		private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, BeforeShortcutKeyProcessedEventArgs e)
		{
			// Workaround to avoid executing toolbar shortcut key commands if plugin is not visible.
			if (!Visible)
			{
				// The toolbar manager can see shortcuts while this page is hidden, so all of them
				// are cancelled then.
				e.Cancel = true;
				return;
			}
			// Cancelling shortcut keys Delete, F2 if notification tree is not in focus.
			// This prevents shortcut keys triggering delete/rename when in textbox in info panel.
			if (!notificationTree.Focused)
			{
				if (e.Tool.SharedProps.Shortcut == Shortcut.Del || e.Tool.SharedProps.Shortcut == Shortcut.F2)
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Enable/Disable actions on menu items and toolbar icons.
		/// </summary>
		public override void UpdateActionMenu()
		{
			// Stays false unless the focused tree's first selected node is a profile, so Delete
			// and Rename are disabled whenever the tree lacks focus.
			bool enabled = false;

			UltraTreeNode selectedNode = null;
			if (notificationTree.Focused)
			{
				if (notificationTree.SelectedNodes.Count > 0)
				{
					selectedNode = notificationTree.SelectedNodes[0];
				}
			}
			else if(notificationTree.Nodes.Count>0)
			{
				// With the tree unfocused the first root node is used, but both visibility checks
				// below also require focus, so expand and collapse end up hidden anyway.
				selectedNode = notificationTree.Nodes[0];
			
			}

			if (notificationTree.Focused && notificationTree.SelectedNodes.Count > 0)
			{
				enabled = (notificationTree.SelectedNodes[0].Tag is NotificationProfile);
			}

			ToolbarsManager.Tools["ActionNotificationProfileDelete"].SharedProps.Enabled = enabled;
			ToolbarsManager.Tools["ActionNotificationProfileRename"].SharedProps.Enabled = enabled;

			// Expand shows only for a collapsed node with children, collapse only for an expanded
			// one, so at most one of them is visible.
			ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Visible =	selectedNode != null && !selectedNode.Expanded && selectedNode.HasNodes && notificationTree.Focused;
			ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Visible = selectedNode != null && selectedNode.Expanded && selectedNode.HasNodes && notificationTree.Focused;
		}

		#endregion

        private void userControlNotificationInfo1_DataChangedEvent(object sender, EventArgs e)
        {
            // Assumes a selected node whose Tag is a NotificationProfile; SetDirty makes the next
            // BeforeSelect ask to save.
            notificationTree.UpdateNotificationNode((NotificationProfile)notificationTree.SelectedNodes[0].Tag);
            SetDirty();
        }

        #region Events
        private void notificationTree_AfterSelect(object sender, SelectEventArgs e)
        {
            if (notificationTree.SelectedNodes.Count > 0)
            {
                // Runs before the panel update so tool states follow the new selection.
                UpdateActionMenu();

                if (notificationTree.SelectedNodes[0].Tag is NotificationProfile)
                {
                    NotificationProfile wg = notificationTree.SelectedNodes[0].Tag as NotificationProfile;

                    userControlNotificationInfo1.SetNotificationProfile(wg);
                    notificationTree.UpdateNotificationNode((NotificationProfile)notificationTree.SelectedNodes[0].Tag);
                }
                else
                {
                    // A selected node without a profile clears the info panel.
                    userControlNotificationInfo1.SetNotificationProfile(null);
                }
            }
        }

        private void notificationTree_ShowPopup(object Sender, VideoOS.Administration.Controls.TreeShowPopupEventArgs e)
        {
            UpdateActionMenu();
            // "Action" is the popup tool registered in the toolbar manager; tool states are
            // refreshed first so the menu shows current enabled and visible flags.
            ToolbarsManager.ShowPopup("Action", e.Point);
        }


        private void notificationTree_BeforeSelect(object sender, BeforeSelectEventArgs e)
        {
            // When the page is dirty, the save prompt runs before the selection moves; choosing
            // Cancel keeps the current node selected and the unsaved edits in place.
            if (IsDirty)
            {
                SaveChangesEventArgs saveChangesEventArgs = new SaveChangesEventArgs(true, true);
                SaveChanges(this, saveChangesEventArgs);
                if (saveChangesEventArgs.ButtonPressed == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        private void notificationTree_NameChanged(object Sender, VideoOS.Administration.Controls.NameChangedEventArgs e)
        {
            // The info panel, the profile object and the store are updated in that order for a
            // profile rename; other objects are ignored.
            if (e.Obj is NotificationProfile)
            {
                NotificationProfile wg = (NotificationProfile)e.Obj;
                userControlNotificationInfo1.SetName(e.Name);
                wg.Name = e.Name;
                SaveChanges(false);
            }
        }

        private void notificationTree_Enter(object sender, EventArgs e)
        {
            // Tool state depends on tree focus, so it is recomputed when focus enters and leaves.
            UpdateActionMenu();
        }

        private void notificationTree_Leave(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }
        #endregion


        #region Help support

        public override string HelpTopic
        {
            get { return "Notification_General"; }
        }

        #endregion

		#region Component Designer generated code
	
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				// components owns the dock manager and toolbars manager created with it in
				// InitializeComponent, so both are disposed here.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
	}
}
