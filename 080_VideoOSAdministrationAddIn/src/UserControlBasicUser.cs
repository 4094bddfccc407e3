/*
 * Lists the basic users of the management server in a grid and shows the selected user's details
 * in an info panel on a single tab. Init builds the client-side user collection and hooks up the
 * info panel. Activate fills the grid's data source from that collection and selects a row. Each
 * selection change first goes through SaveChangesOk; NewBasicUserSelected then maps the row's ID
 * cell back to a user and loads the panel. The toolbar and popup actions create, edit, remove or
 * show roles, and most of them rebuild the grid afterwards. ValidateAndSave writes the panel's
 * values back to the selected user.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using Keys = System.Windows.Forms.Keys;
#endregion Using Directives

namespace VideoOS.Administration.AddIn
{
	public class UserControlBasicUser : FrameworkUserControl
	{
		/// <summary>
		/// Column keys shared by the data source, the grid layout and every row lookup. The ID
		/// column holds the user's Guid as an upper-case string and is hidden in the grid.
		/// </summary>
		private const string ColumnId = "XIDBasicUser";
		private const string ColumnName = "XName";

		/// <summary>
		/// Indexes into the ImageList passed to Init. InitializeRow uses the second one for
		/// external users and the first for all others.
		/// </summary>
		private const int IconIdBasicUser = 139;
		private const int IconIdBasicUserExternal = 168;

		/// <summary>
		/// These keys must match the ButtonTool keys created in InitializeComponent, because
		/// ToolClick and UpdateActionMenu find the tools by these strings.
		/// </summary>
		private static class MenuItem
		{
			internal const string BasicUserCreate = "ActionBasicUserCreate";
			internal const string BasicUserEdit = "ActionBasicUserEdit";
			internal const string BasicUserRemove = "ActionBasicUserRemove";
			internal const string BasicUserShowEffectiveRoles = "ActionBasicUserShowEffectiveRoles";
		}

		/// <summary>
		/// Set only by NewBasicUserSelected and cleared by RefreshData and by a failed panel load.
		/// It is null when no row is selected or the row's ID is not in the collection. A grid
		/// rebuild keeps it, so Activate can reselect the same user.
		/// </summary>
		private IBasicUser _selectedBasicUser;
		/// <summary>
		/// True only while RefreshBasicUserDataGrid clears and refills the rows. The selection
		/// handlers check it so that the events fired by those row changes do not prompt to save or
		/// reload the panel.
		/// </summary>
		private bool _disableSelectRow;
		/// <summary>
		/// Created in Init. It is the source for the grid rows, the row icons and every lookup from
		/// a grid ID back to a user.
		/// </summary>
		private ClientBasicUserCollection _clientBasicUsers;

		/// <summary>
		/// Initializes a new instance of the UserControlBasicUser class.
		/// </summary>
		public UserControlBasicUser()
		{
			InitializeComponent();

			// InitializeComponent adds a single tab, so this loop leaves only that tab visible and
			// active.
			for (int i = 0; i < TabControl.Tabs.Count; i++)
			{
				TabControl.Tabs[i].Visible = i == 0;
			}
			TabControl.Tabs[0].Active = true;
		}

		/// <summary>
		/// Called after all common user control properties have been set.
		/// Contains the user control initialization code.
		/// </summary>
		/// <seealso cref="VideoOS.Administration.Client.FrameworkUserControl.Init(VideoOS.Administration.Client.App,System.Windows.Forms.Form,System.Windows.Forms.ImageList)" />
		public override void Init(App app, Form form, ImageList imageList)
		{
			//base.Init initializes ImageList property that is required by the grid
			base.Init(app, form, imageList);

			_clientBasicUsers = new ClientBasicUserCollection(StaticApp.App.VmoClient.ManagementServer);

			// ImageList is assigned by base.Init, and InitializeRow reads icons from it. Rows can
			// therefore only be added after this point.
			GridBasicUser.ImageList = ImageList;

			// Edits in the info panel mark this control dirty. Deinitialize removes this
			// subscription.
			UCBasicUserInfo.DataChangedEvent += userControlUserInfo_DataChangedEvent;

			TabControl.Tabs[0].Visible = true; //Info Tab
			TabControl.SelectedTab = TabControl.Tabs[0];
		}

		/// <summary>
		/// Cleanup resources when deinitialized.
		/// </summary>
		public override void Deinitialize()
		{
			DataSourceGridBasicUser.Rows.Clear();

			UCBasicUserInfo.DataChangedEvent -= userControlUserInfo_DataChangedEvent;

			// Remeber that when you add new event handlers that you also remember to remove them in this deinitialize method.
			ToolbarsManager.BeforeShortcutKeyProcessed -= ToolbarsManager_BeforeShortcutKeyProcessed;
			// Both handlers were attached in InitializeComponent. Removing them stops the toolbar
			// manager from calling into a control that has been deinitialized.
			ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;
			base.Deinitialize();
		}

		/// <summary>
		/// Which tables do this user control uses and needs to be reloaded.
		/// </summary>
		/// <returns>Array of the types of the tables.</returns>
		public override Type[] GetTablesOfInterest()
		{
			// No table reload is routed to this control. RefreshData does its own change check by
			// comparing row counts.
			return new Type[0];
		}

		/// <summary>
		/// User control has been placed into client-plugin display area.
		/// </summary>
		public override void Activate(NavigationItem item)
		{
			base.Activate(item);
			// The rebuild keeps _selectedBasicUser, and SelectBasicUser then matches it by Id to
			// restore the previous row. With no previous user, the first row is selected.
			RefreshBasicUserDataGrid();
			SelectBasicUser(SelectedBasicUser);
		}

		/// <summary>
		/// Method will be called when other user control becomes visible.
		/// Chances are that this method will not be called since all client-plugin user-controls will stay visible after displaying.
		/// </summary>
		public override void Deactivate()
		{
			base.Deactivate();
		}

		/// <summary>
		/// Validate the data in the user-control and save changes
		/// This method is called upon save - after validation.
		/// You may use it to validate your data before changes are applied (where a cancel is possible).
		/// </summary>
		/// <returns>Return false to cancel save.</returns>
		public override bool ValidateAndSave()
		{
			// With nothing selected there is nothing to write, and the save goes ahead.
			if (SelectedBasicUser != null)
			{
				try
				{
					// Sends the description and the three lockout and password flags from the
					// panel. The name is not among the values passed.
					SelectedBasicUser.Update(UCBasicUserInfo.Description, UCBasicUserInfo.ForcePasswordChange, UCBasicUserInfo.LockedOutByAdmin, UCBasicUserInfo.RemoveSystemLockout);
					return true;
				}
				catch (BasicUserRenameException exception)
				{
					Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, BasicUserResources.MsgBoxUpdateErrorNameAlreadyExist, SelectedBasicUser.Name), exception, this);
					// A name conflict is the only failure that cancels the save.
					return false;
				}
				catch (BasicUserUpdateException exception)
				{
					// A missing user shows an error, but the save still continues. Control then
					// falls through to reload the panel.
					Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, BasicUserResources.MsgBoxUpdateErrorUserNotExist, SelectedBasicUser.Name), exception, this);
				}
				catch (VmoException exception)
				{
					// The app decides whether to rethrow. Otherwise control falls through, like
					// the case above.
					if (StaticApp.App.ShowExceptionCheck4Rethrow(exception)) throw;
				}
				// Reached only after a caught failure. It reloads the panel from
				// SelectedBasicUser, replacing the values that failed to save, and the method
				// still returns true.
				UCBasicUserInfo.Init(App, SelectedBasicUser);
			}
			return true;
		}

		/// <summary>
		/// Umm, yes, refresh the views current data.
		/// Could be called when server reloading occured.
		/// </summary>
		public override void RefreshData()
		{
			// A change in count means users were added or removed: the selection is dropped, the
			// grid is rebuilt and the first row is selected. For example, 5 rows against 6 users
			// forces a rebuild. With equal counts, only the panel is reloaded, so a rename does
			// not rebuild the grid.
			if (_clientBasicUsers.Count() != DataSourceGridBasicUser.Rows.Count)
			{
				_selectedBasicUser = null;
				RefreshBasicUserDataGrid();
				SelectBasicUser(null);
			}
			else if (SelectedBasicUser != null)
			{
				UCBasicUserInfo.Init(App, SelectedBasicUser);
			}
		}

		/// <summary>
		/// Gets a reference to the ToolbarManager if any.
		/// Client requires access to the ToolbarManager to manage menu/toolbar in display area.
		/// </summary>
		/// <returns>a reference to the ToolbarManager or null if none.</returns>
		/// <seealso cref="VideoOS.Administration.Client.FrameworkUserControl.ToolbarManager"/>
		public override object ToolbarManager => ToolbarsManager;

		/// <summary>
		/// Gets a reference to the DockManager if any.
		/// Client requires access to the DockManager to manage docking of tabs in display area.
		/// </summary>
		/// <returns>a reference to the DockManager or null if none.</returns>
		/// <seealso cref="VideoOS.Administration.Client.FrameworkUserControl.DockMan"/>
		public override object DockMan => DockManager;

		#region ToolStrip Action Event Handling

		// Get an event when any tool, including menu tools like ButtonTool are invoked 
		private void ToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			// Create, Edit and Remove run the server read-permission check first. Create also
			// stops when SaveChangesOk returns false. Show effective roles skips both checks.
			switch (e.Tool.Key)
			{
				case MenuItem.BasicUserCreate:
					StaticApp.App.CheckServerGenericReadPermission(this);
					if (!SaveChangesOk()) return;
					HandleBasicUserCreate();
					break;
				case MenuItem.BasicUserEdit:
					StaticApp.App.CheckServerGenericReadPermission(this);
					HandleBasicUserEdit();
					break;
				case MenuItem.BasicUserRemove:
					StaticApp.App.CheckServerGenericReadPermission(this);
					HandleBasicUserRemove();
					break;
				case MenuItem.BasicUserShowEffectiveRoles:
					HandleBasicUserShowEffectiveRoles();
					break;
			}
		}

		// disable the use of shortcut 'delete' while focus is on the grid-list (so that stuff wont get deleted unintentionally).
		private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventArgs e)
		{
			// While hidden, every shortcut is cancelled. While visible but the grid is not
			// focused, Del (Remove) and F2 are cancelled, and other shortcuts such as Ctrl+N still
			// run.
			if (!Visible)
			{
				e.Cancel = true;
			}
			else if (!GridBasicUser.Focused)
			{
				if (e.Tool.SharedProps.Shortcut == Shortcut.Del || e.Tool.SharedProps.Shortcut == Shortcut.F2)
					e.Cancel = true;
			}
		}

		#endregion ToolStrip Action Event Handling

		/// <summary>
		/// Check selections and availability to enable/disable action menu-items.
		/// </summary>
		public override void UpdateActionMenu()
		{
			bool selected = false;

			// Remove and Show effective roles need grid focus, a selected row and a resolved user.
			if (GridBasicUser.Focused && GridBasicUser.Selected.Rows.Count > 0)
			{
				selected = SelectedBasicUser != null;
			}
			ToolbarsManager.Tools[MenuItem.BasicUserShowEffectiveRoles].SharedProps.Enabled = selected;
			ToolbarsManager.Tools[MenuItem.BasicUserRemove].SharedProps.Enabled = selected;

			// The next statement overrides this value. Edit is enabled only when a user is
			// selected and it is not external, whatever the focus; the comparison with false
			// yields false when no user is selected.
			ToolbarsManager.Tools[MenuItem.BasicUserEdit].SharedProps.Enabled = selected;
			// Edit (Properties) should only be used on basic users, not external users.
			ToolbarsManager.Tools[MenuItem.BasicUserEdit].SharedProps.Enabled = SelectedBasicUser?.IsExternal == false;
		}

		private void ShowPopupBasicUser(Point point)
		{
			// Focusing the grid first lets its Enter handler refresh the menu's enabled states
			// before the popup opens.
			GridBasicUser.Focus();
			ToolbarsManager.ShowPopup("Action", point);
		}

		private void userControlUserInfo_DataChangedEvent(object sender, EventArgs e)
		{
			// A read-only control never becomes dirty, so it never prompts to save.
			if (State != FrameworkUserControl.ControlState.ReadOnly)
			{
				SetDirty();
			}
		}

		#region GridBasicUser Events

		private void GridBasicUser_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns[ColumnId].Header.Caption = BasicUserResources.BasicUserIDHeaderCaption;
			e.Layout.Bands[0].Columns[ColumnName].Header.Caption = BasicUserResources.BasicUserNameHeaderCaption;
		}

		private void GridBasicUser_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			// The cell holds the Guid string written by RefreshBasicUserDataGrid. A row whose ID
			// is not in the collection gets the regular icon.
			Guid id = new Guid((string)e.Row.Cells[ColumnId].Value);

			if (_clientBasicUsers.Contains(id) && _clientBasicUsers[id].IsExternal)
			{
				e.Row.Cells[ColumnName].Appearance.Image = ImageList.Images[IconIdBasicUserExternal];
			}
			else
			{
				e.Row.Cells[ColumnName].Appearance.Image = ImageList.Images[IconIdBasicUser];
			}
		}

		private void GridBasicUser_BeforeSelectChange(object sender, BeforeSelectChangeEventArgs e)
		{
			if (!_disableSelectRow)
			{
				// Keeps the current row when SaveChangesOk returns false.
				e.Cancel = !SaveChangesOk();
			}
		}

		private void GridBasicUser_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
		{
			if (!_disableSelectRow)
			{
				NewBasicUserSelected();
			}
		}

		private void GridBasicUser_AfterRowActivate(object sender, EventArgs e)
		{
			if (!_disableSelectRow)
			{
				//After RowActivate, make sure row is also selected. Cause user may have selected @#€# rows with ctrl key.
				//Avoid recursive call by checking Selected property.
				if (!GridBasicUser.Rows[GridBasicUser.ActiveRow.Index].Selected)
				{
					GridBasicUser.Rows[GridBasicUser.ActiveRow.Index].Selected = true;
				}
			}
		}

		private void GridBasicUser_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// The hit test works in grid coordinates. A right-click on a row selects and
				// activates that row first, so the menu acts on it. A click on empty space opens
				// the popup for the current selection.
				Point p = new Point(e.X, e.Y);
				Infragistics.Win.UIElement element = GridBasicUser.DisplayLayout.UIElement.ElementFromPoint(p);
				if (element != null)
				{
					var row = (UltraGridRow) element.GetContext(typeof (UltraGridRow));
					if (row != null)
					{
						row.Selected = true;
						GridBasicUser.ActiveRow = row;
					}
				}
				ShowPopupBasicUser(GridBasicUser.PointToScreen(p));
			}
		}

		private void GridBasicUser_KeyUp(object sender, KeyEventArgs e)
		{
			// The Apps (context-menu) key opens the popup at the bottom-left corner of the first
			// selected row.
			if (e.KeyCode == Keys.Apps && GridBasicUser.Selected.Rows.Count > 0)
			{
				var element = GridBasicUser.Selected.Rows[0].GetUIElement();
				ShowPopupBasicUser(GridBasicUser.PointToScreen(new Point(element.Rect.Left, element.Rect.Bottom)));
			}
		}

		private void GridBasicUser_Enter(object sender, EventArgs e)
		{
			UpdateActionMenu();
			// Focused, selected rows are drawn in the highlight colours; Leave switches them to
			// the inactive colours. This shows whether the menu and shortcuts target the grid.
			// BeginUpdate and EndUpdate batch the two changes, and Refresh redraws the grid.
			UltraGrid grid = sender as UltraGrid;

			//Avoid BeginUpdate/EndUpdate in other cases than Leave/Enter to update selection appearance
			grid.BeginUpdate();
			grid.DisplayLayout.Override.SelectedRowAppearance.BackColor = Color.FromKnownColor(KnownColor.Highlight);
			grid.DisplayLayout.Override.SelectedRowAppearance.ForeColor = Color.FromKnownColor(KnownColor.HighlightText);
			grid.EndUpdate();

			grid.Refresh();
		}

		private void GridBasicUser_Leave(object sender, EventArgs e)
		{
			UpdateActionMenu();
			UltraGrid grid = sender as UltraGrid;

			//Avoid BeginUpdate/EndUpdate in other cases than Leave/Enter to update selection appearance
			grid.BeginUpdate();
			grid.DisplayLayout.Override.SelectedRowAppearance.BackColor = Color.FromKnownColor(KnownColor.InactiveBorder);
			grid.DisplayLayout.Override.SelectedRowAppearance.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
			grid.EndUpdate();

			grid.Refresh();
		}

		#endregion GridBasicUser Events

		#region Private utility methods

		private UltraGridRow SelectedRow
		{
			get
			{
				// SelectTypeRow is Single, so there is at most one selected row. Without one, the
				// row of the active cell is used, and null is returned if there is neither.
				if (GridBasicUser.Selected.Rows.Count > 0)
				{
					return GridBasicUser.Selected.Rows[0];
				}
				else if (GridBasicUser.ActiveCell != null)
				{
					return GridBasicUser.ActiveCell.Row;
				}
				else
				{
					return null;
				}
			}
		}

		private IBasicUser SelectedBasicUser => _selectedBasicUser;

		private void NewBasicUserSelected()
		{
			IBasicUser basicUser = null;

			// A missing row or an unknown ID leaves basicUser null, and the panel is initialised
			// empty.
			UltraGridRow row = SelectedRow;
			if (row != null)
			{
				Guid id = new Guid((string) row.Cells[ColumnId].Value);
				if (_clientBasicUsers.Contains(id))
				{
					basicUser = _clientBasicUsers[id];
				}
			}
			_selectedBasicUser = basicUser;

			try
			{
				UCBasicUserInfo.Init(App, _selectedBasicUser);
			}
			catch (BasicUserNotExistException exception)
			{
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, BasicUserResources.MsgBoxBasicUserDoesNotExist, SelectedBasicUser.Name), exception, this);
				// A user that no longer exists is dropped from the selection after the error is
				// shown. The menu is updated in either case.
				_selectedBasicUser = null;
			}

			UpdateActionMenu();
		}

		private void SelectBasicUser(IBasicUser basicUser)
		{
			// An empty grid clears the panel. A null user selects the first row; otherwise the row
			// with a matching Id is selected. Selecting a row raises the selection events, which
			// load the panel through NewBasicUserSelected. If no row matches, the selection stays
			// as it was.
			if (GridBasicUser.Rows.Count == 0)
			{
				UCBasicUserInfo.Init(App, null);
			}
			else if (basicUser == null && GridBasicUser.Rows.Count > 0)
			{
				UltraGridRow row = GridBasicUser.Rows[0];
				row.Activate();
				row.Selected = true;
			}
			else
			{
				// Find the correct row
				foreach (UltraGridRow row in GridBasicUser.Rows)
				{
					if (new Guid((string)row.Cells[ColumnId].Value) == basicUser.Id)
					{
						row.Activate();
						row.Selected = true;
					}
				}
			}
		}

		private void RefreshBasicUserDataGrid()
		{
			// The flag is set before the rows are cleared and reset after they are refilled.
			// External users have their name shown through the ExternalSuffix format.
			_disableSelectRow = true;
			DataSourceGridBasicUser.Rows.Clear();

			_clientBasicUsers.ForEach(basicUser =>
			{
				if (basicUser.IsExternal)
				{
					DataSourceGridBasicUser.Rows.Add(new object[] { basicUser.Id.ToString().ToUpper(CultureInfo.CurrentCulture), string.Format(CultureInfo.CurrentCulture, AddInResources.ExternalSuffix, basicUser.Name) });
				}
				else
				{
					DataSourceGridBasicUser.Rows.Add(new object[] { basicUser.Id.ToString().ToUpper(CultureInfo.CurrentCulture), basicUser.Name });
				}
			});

			_disableSelectRow = false;
		}

		#region Menu handling

		private void HandleBasicUserShowEffectiveRoles()
		{
			if (SelectedBasicUser == null) return;
			// The roles dialog is given only the user's name.
			using (DialogRoleSecurity role = new DialogRoleSecurity())
				role.ShowForBasicUser(SelectedBasicUser.Name);
		}

		private void HandleBasicUserEdit()
		{
			if (SelectedBasicUser == null) return;

			// The result is ignored, so the edit dialog opens even if the save was declined or
			// failed.
			SaveChangesOk(); // Save any changes done to the current basic user before editing

			using (var dialog = new DialogNewBasicUser(App, SelectedBasicUser))
			{
				dialog.Initialize(); // Otherwise, Dispose wont be called when using the transform XID methods.
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					RefreshBasicUserDataGrid();     // update the user list with changes
					// Reselects the edited user by Id in the rebuilt grid.
					SelectBasicUser(dialog.BasicUser);
				}
			}
		}

		private void HandleBasicUserCreate()
		{
			using (var dialog = new DialogNewBasicUser())
			{
				dialog.Initialize(); // Otherwise, Dispose wont be called when using the transform XID methods.
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					RefreshBasicUserDataGrid();
					// Selects the new user by Id. If the dialog's BasicUser is null, the first row
					// is selected.
					SelectBasicUser(dialog.BasicUser);
				}
			}
		}

		private void HandleBasicUserRemove()
		{
			if (SelectedBasicUser == null) return;

			//If trying to delete the basic user that is using this session, show information message and return
			if (StaticApp.App.LogOnUserIdentity.Sid.Equals(SelectedBasicUser.Sid, StringComparison.OrdinalIgnoreCase))
			{
				string msg = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxRemoveSelfAdminUser, SelectedBasicUser.Name);
				Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, msg, this);
			}
			else
			{
				string msg = string.Format(CultureInfo.CurrentCulture, BasicUserResources.MsgBoxDeleteBasicUser, SelectedBasicUser.Name);
				if (DialogResult.Yes == Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, MessageBoxDefaultButton.Button2, this))
				{
					try
					{
						bool needsAdminReLogin = false;
						// A name without a backslash gets the "[BASIC]\" prefix before it is
						// compared, case-insensitively, with the connection user name. For
						// example, "operator" becomes "[BASIC]\operator". On a match, the
						// exception thrown after Delete is not caught here, so it reaches the
						// caller and the grid refresh is skipped.
						string name = SelectedBasicUser.Name; //we can not access the name after it is deleted.
						string fullname = SelectedBasicUser.Name;
						if (!fullname.Contains("\\"))
							fullname = string.Format(CultureInfo.InvariantCulture, "[BASIC]\\{0}", fullname);
						if (String.Equals(StaticApp.App.HomeSiteConnectionInfo.UserName, fullname, StringComparison.OrdinalIgnoreCase))
						{
							needsAdminReLogin = true;
						}
						SelectedBasicUser.Delete();
						if (needsAdminReLogin)  // we can not access the username after it is deleted.
							throw new UnauthorizedAccessException(string.Format(CultureInfo.CurrentCulture, "User {0} is no longer administrator", name));
						// After a delete that does not hit the match above, this commits through
						// the base SaveChanges, rebuilds the grid and reloads the panel from
						// whatever row is now selected.
						base.SaveChanges(true);
						RefreshBasicUserDataGrid();
						NewBasicUserSelected();
					}
					catch (BasicUserDeleteException exception)
					{
						// A failed delete shows an error naming the selected user and leaves the
						// grid unchanged.
						Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, BasicUserResources.MsgBoxDeleteErrorUserNotExist, SelectedBasicUser.Name), exception, this);
					}
					catch (VmoException exception)
					{
						if (StaticApp.App.ShowExceptionCheck4Rethrow(exception)) throw;
					}
				}
			}
		}

		#endregion Menu handling

		#endregion Private utility methods

		/// <summary>
		/// Provide the Help System with the context from the control (panel) that is currently visible and has the focus.
		/// </summary>
		public override string HelpTopic => "BasicUser_General";

		#region Windows Forms Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The data source, the dock manager and the toolbars manager are created with
			// components, so disposing it disposes them as well.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlBasicUser));
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnId);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnName, -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn dataColumnBasicUserId = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnId);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn dataColumnBasicUserName = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnName);
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("3fba6b29-deb9-402b-aa64-ca9c8244cf91"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0b8627c5-75a6-4180-815d-16a013749f55"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"), -1);
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main Menu");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.BasicUserCreate);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.BasicUserRemove);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.BasicUserEdit);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.BasicUserShowEffectiveRoles);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolSearchImage = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.BasicUserCreate);
			Infragistics.Win.Appearance appearanceSearchImage = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolRemoveImage = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.BasicUserRemove);
			Infragistics.Win.Appearance appearanceRemoveImage = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolEdit = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.BasicUserEdit);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolShowEffectiveRoles = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.BasicUserShowEffectiveRoles);
			TabPageControl = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			UCBasicUserInfo = new UserControlBasicUserInfo();
			GridBasicUser = new BasicGridList();
			DataSourceGridBasicUser = new Infragistics.Win.UltraWinDataSource.UltraDataSource(components);
			TabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			TabSharedControlsPage = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(components);
			_FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			_FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			_FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			_FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			_FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
			_FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(components);
			_FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			_FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			_FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
			dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
			windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			windowDockingArea4 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			TabPageControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)GridBasicUser).BeginInit();
			((System.ComponentModel.ISupportInitialize)DataSourceGridBasicUser).BeginInit();
			((System.ComponentModel.ISupportInitialize)TabControl).BeginInit();
			TabControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)DockManager).BeginInit();
			((System.ComponentModel.ISupportInitialize)ToolbarsManager).BeginInit();
			dockableWindow1.SuspendLayout();
			dockableWindow2.SuspendLayout();
			windowDockingArea2.SuspendLayout();
			windowDockingArea4.SuspendLayout();
			SuspendLayout();
			// 
			// TabPageControl
			// 
			TabPageControl.Controls.Add(UCBasicUserInfo);
			resources.ApplyResources(TabPageControl, "TabPageControl");
			TabPageControl.Name = "TabPageControl";
			// 
			// UCBasicUserInfo
			// 
			resources.ApplyResources(UCBasicUserInfo, "UCBasicUserInfo");
			UCBasicUserInfo.BackColor = System.Drawing.SystemColors.Control;
			UCBasicUserInfo.Name = "UCBasicUserInfo";
			// 
			// GridBasicUser
			// 
			GridBasicUser.DataMember = null;
			GridBasicUser.DataSource = DataSourceGridBasicUser;
			appearance21.BackColor = System.Drawing.SystemColors.Window;
			appearance21.BorderColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
			resources.ApplyResources(appearance21, "appearance21");
			appearance21.ForceApplyResources = "FontData|";
			GridBasicUser.DisplayLayout.Appearance = appearance21;
			GridBasicUser.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			resources.ApplyResources(ultraGridColumn1.Header, "ultraGridColumn1.Header");
			ultraGridColumn1.Header.VisiblePosition = 0;
			ultraGridColumn1.Hidden = true;
			ultraGridColumn1.ForceApplyResources = "Header";
			ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn2.Header, "ultraGridColumn2.Header");
			ultraGridColumn2.Header.VisiblePosition = 1;
			ultraGridColumn2.Width = 280;
			ultraGridColumn2.ForceApplyResources = "Header";
			ultraGridBand1.Columns.AddRange(new object[] { ultraGridColumn1, ultraGridColumn2 });
			GridBasicUser.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			GridBasicUser.DisplayLayout.MaxColScrollRegions = 1;
			GridBasicUser.DisplayLayout.MaxRowScrollRegions = 1;
			GridBasicUser.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			GridBasicUser.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			GridBasicUser.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			GridBasicUser.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			GridBasicUser.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			GridBasicUser.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			GridBasicUser.DisplayLayout.Override.CellPadding = 0;
			GridBasicUser.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			GridBasicUser.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			GridBasicUser.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
			GridBasicUser.DisplayLayout.Override.RowSizingArea = Infragistics.Win.UltraWinGrid.RowSizingArea.EntireRow;
			GridBasicUser.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
			GridBasicUser.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Single;
			GridBasicUser.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			GridBasicUser.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			GridBasicUser.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			GridBasicUser.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
			GridBasicUser.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			resources.ApplyResources(GridBasicUser, "GridBasicUser");
			GridBasicUser.Name = "GridBasicUser";
			GridBasicUser.InitializeLayout += GridBasicUser_InitializeLayout;
			GridBasicUser.InitializeRow += GridBasicUser_InitializeRow;
			GridBasicUser.AfterRowActivate += GridBasicUser_AfterRowActivate;
			GridBasicUser.AfterSelectChange += GridBasicUser_AfterSelectChange;
			GridBasicUser.BeforeSelectChange += GridBasicUser_BeforeSelectChange;
			GridBasicUser.Enter += GridBasicUser_Enter;
			GridBasicUser.KeyUp += GridBasicUser_KeyUp;
			GridBasicUser.Leave += GridBasicUser_Leave;
			GridBasicUser.MouseUp += GridBasicUser_MouseUp;
			// 
			// DataSourceGridBasicUser
			// 
			DataSourceGridBasicUser.Band.Columns.AddRange(new object[] { dataColumnBasicUserId, dataColumnBasicUserName });
			// 
			// TabControl
			// 
			TabControl.Controls.Add(TabSharedControlsPage);
			TabControl.Controls.Add(TabPageControl);
			resources.ApplyResources(TabControl, "TabControl");
			TabControl.Name = "TabControl";
			TabControl.SharedControlsPage = TabSharedControlsPage;
			TabControl.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;
			appearance2.Image = resources.GetObject("appearance2.Image");
			resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
			resources.ApplyResources(appearance2, "appearance2");
			appearance2.ForceApplyResources = "FontData|";
			ultraTab1.Appearance = appearance2;
			ultraTab1.TabPage = TabPageControl;
			resources.ApplyResources(ultraTab1, "ultraTab1");
			ultraTab1.ForceApplyResources = "";
			TabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] { ultraTab1 });
			// 
			// TabSharedControlsPage
			// 
			resources.ApplyResources(TabSharedControlsPage, "TabSharedControlsPage");
			TabSharedControlsPage.Name = "TabSharedControlsPage";
			// 
			// DockManager
			// 
			dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
			dockAreaPane1.DockedBefore = new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f");
			dockableControlPane1.Control = GridBasicUser;
			dockableControlPane1.Key = "BasicUsers";
			dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(104, 112, 121, 97);
			dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Size = new System.Drawing.Size(100, 100);
			resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
			dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] { dockableControlPane1 });
			dockAreaPane1.Size = new System.Drawing.Size(282, 376);
			dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
			dockableControlPane2.Control = TabControl;
			dockableControlPane2.Key = "TabControl";
			dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(88, 136, 200, 100);
			dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Size = new System.Drawing.Size(100, 100);
			resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
			dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] { dockableControlPane2 });
			dockAreaPane2.Size = new System.Drawing.Size(297, 376);
			dockAreaPane2.UnfilledSize = new System.Drawing.Size(100, 357);
			DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] { dockAreaPane1, dockAreaPane2 });
			DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.SolidWireframe;
			DockManager.HostControl = this;
			DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.SideBySide;
			DockManager.ShowDisabledButtons = false;
			appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
			appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
			resources.ApplyResources(appearance6, "appearance6");
			appearance6.ForceApplyResources = "FontData|";
			DockManager.SplitterBarAppearance = appearance6;
			DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VS2003;
			// 
			// _FrameworkUserControlUnpinnedTabAreaLeft
			// 
			resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
			_FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
			_FrameworkUserControlUnpinnedTabAreaLeft.Owner = DockManager;
			// 
			// _FrameworkUserControlUnpinnedTabAreaRight
			// 
			resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
			_FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
			_FrameworkUserControlUnpinnedTabAreaRight.Owner = DockManager;
			// 
			// _FrameworkUserControlUnpinnedTabAreaTop
			// 
			resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
			_FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
			_FrameworkUserControlUnpinnedTabAreaTop.Owner = DockManager;
			// 
			// _FrameworkUserControlUnpinnedTabAreaBottom
			// 
			resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
			_FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
			_FrameworkUserControlUnpinnedTabAreaBottom.Owner = DockManager;
			// 
			// _FrameworkUserControlAutoHideControl
			// 
			resources.ApplyResources(_FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
			_FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
			_FrameworkUserControlAutoHideControl.Owner = DockManager;
			// 
			// _FrameworkUserControl_Toolbars_Dock_Area_Left
			// 
			_FrameworkUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			_FrameworkUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			_FrameworkUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			_FrameworkUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Left, "_FrameworkUserControl_Toolbars_Dock_Area_Left");
			_FrameworkUserControl_Toolbars_Dock_Area_Left.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Left";
			_FrameworkUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = ToolbarsManager;
			// 
			// ToolbarsManager
			// 
			ToolbarsManager.AlwaysShowMenusExpanded = Infragistics.Win.DefaultableBoolean.True;
			ToolbarsManager.DesignerFlags = 0;
			ToolbarsManager.DockWithinContainer = this;
			ToolbarsManager.ShowFullMenusDelay = 0;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.IsMainMenuBar = true;
			resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
			ultraToolbar1.Visible = false;
			ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] { ultraToolbar1 });
			resources.ApplyResources(popupMenuTool3.SharedPropsInternal, "popupMenuTool3.SharedPropsInternal");
			popupMenuTool3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] { buttonTool8, buttonTool2, buttonTool9, buttonTool5 });
			popupMenuTool3.ForceApplyResources = "SharedPropsInternal";
			appearanceSearchImage.Image = Properties.Resources.Add_Basic_User;
			resources.ApplyResources(appearanceSearchImage.FontData, "appearance4.FontData");
			resources.ApplyResources(appearanceSearchImage, "appearance4");
			appearanceSearchImage.ForceApplyResources = "FontData|";
			buttonToolSearchImage.SharedPropsInternal.AppearancesSmall.Appearance = appearanceSearchImage;
			resources.ApplyResources(buttonToolSearchImage.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
			buttonToolSearchImage.SharedPropsInternal.MergeOrder = 10;
			buttonToolSearchImage.SharedPropsInternal.Shortcut = Shortcut.CtrlN;
			buttonToolSearchImage.ForceApplyResources = "SharedPropsInternal";
			appearanceRemoveImage.Image = Properties.Resources.Delete;
			resources.ApplyResources(appearanceRemoveImage.FontData, "appearance27.FontData");
			resources.ApplyResources(appearanceRemoveImage, "appearance27");
			appearanceRemoveImage.ForceApplyResources = "FontData|";
			buttonToolRemoveImage.SharedPropsInternal.AppearancesSmall.Appearance = appearanceRemoveImage;
			resources.ApplyResources(buttonToolRemoveImage.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
			buttonToolRemoveImage.SharedPropsInternal.MergeOrder = 30;
			buttonToolRemoveImage.SharedPropsInternal.Shortcut = Shortcut.Del;
			buttonToolRemoveImage.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(buttonToolEdit.SharedPropsInternal, "buttonTool2.SharedPropsInternal");
			buttonToolEdit.SharedPropsInternal.MergeOrder = 20;
			buttonToolEdit.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(buttonToolShowEffectiveRoles.SharedPropsInternal, "buttonTool5.SharedPropsInternal");
			buttonToolShowEffectiveRoles.SharedPropsInternal.MergeOrder = 40;
			buttonToolShowEffectiveRoles.ForceApplyResources = "SharedPropsInternal";
			ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] { popupMenuTool3, buttonToolSearchImage, buttonToolRemoveImage, buttonToolEdit, buttonToolShowEffectiveRoles });
			ToolbarsManager.BeforeShortcutKeyProcessed += ToolbarsManager_BeforeShortcutKeyProcessed;
			ToolbarsManager.ToolClick += ToolbarsManager_ToolClick;
			// 
			// _FrameworkUserControl_Toolbars_Dock_Area_Right
			// 
			_FrameworkUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			_FrameworkUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			_FrameworkUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			_FrameworkUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Right, "_FrameworkUserControl_Toolbars_Dock_Area_Right");
			_FrameworkUserControl_Toolbars_Dock_Area_Right.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Right";
			_FrameworkUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = ToolbarsManager;
			// 
			// _FrameworkUserControl_Toolbars_Dock_Area_Top
			// 
			_FrameworkUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			_FrameworkUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			_FrameworkUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			_FrameworkUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Top, "_FrameworkUserControl_Toolbars_Dock_Area_Top");
			_FrameworkUserControl_Toolbars_Dock_Area_Top.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Top";
			_FrameworkUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = ToolbarsManager;
			// 
			// _FrameworkUserControl_Toolbars_Dock_Area_Bottom
			// 
			_FrameworkUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			_FrameworkUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			_FrameworkUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			_FrameworkUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Bottom, "_FrameworkUserControl_Toolbars_Dock_Area_Bottom");
			_FrameworkUserControl_Toolbars_Dock_Area_Bottom.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Bottom";
			_FrameworkUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = ToolbarsManager;
			// 
			// dockableWindow1
			// 
			dockableWindow1.Controls.Add(GridBasicUser);
			resources.ApplyResources(dockableWindow1, "dockableWindow1");
			dockableWindow1.Name = "dockableWindow1";
			dockableWindow1.Owner = DockManager;
			// 
			// dockableWindow2
			// 
			dockableWindow2.Controls.Add(TabControl);
			resources.ApplyResources(dockableWindow2, "dockableWindow2");
			dockableWindow2.Name = "dockableWindow2";
			dockableWindow2.Owner = DockManager;
			// 
			// windowDockingArea2
			// 
			windowDockingArea2.Controls.Add(dockableWindow1);
			resources.ApplyResources(windowDockingArea2, "windowDockingArea2");
			windowDockingArea2.Name = "windowDockingArea2";
			windowDockingArea2.Owner = DockManager;
			// 
			// windowDockingArea4
			// 
			windowDockingArea4.Controls.Add(dockableWindow2);
			resources.ApplyResources(windowDockingArea4, "windowDockingArea4");
			windowDockingArea4.Name = "windowDockingArea4";
			windowDockingArea4.Owner = DockManager;
			// 
			// UserControlBasicUser
			// 
			Controls.Add(_FrameworkUserControlAutoHideControl);
			Controls.Add(windowDockingArea4);
			Controls.Add(windowDockingArea2);
			Controls.Add(_FrameworkUserControlUnpinnedTabAreaTop);
			Controls.Add(_FrameworkUserControlUnpinnedTabAreaBottom);
			Controls.Add(_FrameworkUserControlUnpinnedTabAreaLeft);
			Controls.Add(_FrameworkUserControlUnpinnedTabAreaRight);
			Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Left);
			Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Right);
			Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Top);
			Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Bottom);
			Name = "UserControlBasicUser";
			resources.ApplyResources(this, "$this");
			TabPageControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)GridBasicUser).EndInit();
			((System.ComponentModel.ISupportInitialize)DataSourceGridBasicUser).EndInit();
			((System.ComponentModel.ISupportInitialize)TabControl).EndInit();
			TabControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)DockManager).EndInit();
			((System.ComponentModel.ISupportInitialize)ToolbarsManager).EndInit();
			dockableWindow1.ResumeLayout(false);
			dockableWindow2.ResumeLayout(false);
			windowDockingArea2.ResumeLayout(false);
			windowDockingArea4.ResumeLayout(false);
			ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Declaring Infragistics WindowDockingArea componentns.
		/// </summary>
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
		private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;

		/// <summary>
		/// Declaring Infragistics UltraToolbarsArea components.
		/// </summary>
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;

		private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;

		/// <summary>
		/// Bound to DataSourceGridBasicUser and docked on the left. Its selection events drive the
		/// info panel.
		/// </summary>
		private BasicGridList GridBasicUser;
		private Infragistics.Win.UltraWinDataSource.UltraDataSource DataSourceGridBasicUser;

		private Infragistics.Win.UltraWinTabControl.UltraTabControl TabControl;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage TabSharedControlsPage;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControl;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea4;
		/// <summary>
		/// The detail panel on the only tab, docked on the right. Its DataChangedEvent marks this
		/// control dirty.
		/// </summary>
		private UserControlBasicUserInfo UCBasicUserInfo;

		#endregion Component Designer generated code

		#endregion Windows Forms Designer generated code
	}
}
