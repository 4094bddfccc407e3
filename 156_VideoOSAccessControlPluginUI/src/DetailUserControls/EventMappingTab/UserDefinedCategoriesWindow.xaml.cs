/*
 * Modal dialog for editing the user-defined category list as editable rows. Each row wraps an
 * existing category, or starts empty for a new one. Removing or blanking a category that some
 * event type uses asks for confirmation and sets UsedCategoryRemoved. OK rejects names that clash
 * with built-in categories, plugin categories or another row. It then sends the resulting list to
 * the event server, and only on a non-null reply stores it in CategoryHandler and sets
 * UserDefinedCategoriesUpdated. AccessControlSystemManager must be set before OK or a use check,
 * since both read it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.AccessControl.Plugin.UI.ModalDialog;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.EventMappingTab
{
	/// <summary>
	/// Interaction logic for UserDefinedCategoriesWindow.xaml
	/// </summary>
	public partial class UserDefinedCategoriesWindow
	{
		private readonly VideoOS.EventServer.Communication.AccessControl.AccessControlClient _accessControlClient;
		/// <summary>
		/// Rows shown in the grid; a row with a null UserDefinedCategory is a new category not yet
		/// saved.
		/// </summary>
		private readonly ObservableCollection<UserDefinedCategoryInfo> _userDefinedCategoryInfos = new ObservableCollection<UserDefinedCategoryInfo>();

		public AccessControlSystemManager AccessControlSystemManager { get; set; }

		/// <summary>
		/// Set only after the server accepts a changed list, so Cancel or a failed save leaves it
		/// false.
		/// </summary>
		public bool UserDefinedCategoriesUpdated { get; private set; }
		/// <summary>
		/// Set by a confirmed removal or blanking of a category in use; the caller reads it only
		/// when UserDefinedCategoriesUpdated is true.
		/// </summary>
		public bool UsedCategoryRemoved { get; private set; }

		public UserDefinedCategoriesWindow(VideoOS.EventServer.Communication.AccessControl.AccessControlClient accessControlClient)
		{
			InitializeComponent();
			_accessControlClient = accessControlClient;

			UserDefinedCategoriesUpdated = false;
			UsedCategoryRemoved = false;
		}

		private void UserDefinedCategoriesWindow_OnLoaded(object sender, RoutedEventArgs e)
		{
			foreach (UserDefinedCategory userDefinedCategory in CategoryHandler.GetUserDefinedCategories())
			{
				_userDefinedCategoryInfos.Add(new UserDefinedCategoryInfo(userDefinedCategory));
			}
			_categoriesDataGrid.ItemsSource = _userDefinedCategoryInfos;
		}

		/// <summary>
		/// Returns true at the first event type whose Categories contain the category. A null
		/// category, which is a new row, is never in use. The current manager may be searched twice
		/// if it is also among the configured systems.
		/// </summary>
		private bool UserCategoryInUse(UserDefinedCategory category)
		{
			if (category != null)
			{
				// what user cannot see or check (other systems) + what the config is (this) -> use both
				List<AccessControlSystemManager> accessControlSystemConfigurationManagers = new List<AccessControlSystemManager>();
				accessControlSystemConfigurationManagers.AddRange(AccessControlSystemConfigurationManager.Instance.AccessControlSystems);
				accessControlSystemConfigurationManagers.Add(AccessControlSystemManager);

				foreach (AccessControlSystemManager acsmGA in accessControlSystemConfigurationManagers)
				{
					foreach (AccessControlElement element in acsmGA.GetAccessControlElements(typeof(AccessControlEventType)))
					{
						if ((element as AccessControlEventType).Categories.Contains(category))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		private void _removeButton_Click(object sender, RoutedEventArgs e)
		{
			UserDefinedCategoryInfo userDefinedCategoryInfo = _categoriesDataGrid.SelectedItem as UserDefinedCategoryInfo;
			if (userDefinedCategoryInfo != null)
			{
				// Unused categories are removed without asking, while declining the prompt keeps
				// the row.
				if (UserCategoryInUse(userDefinedCategoryInfo.UserDefinedCategory))
				{
					if (Utils.ShowMessageYesNoButtons(StringResources.Message_UserDefinedCategoryDeleteIt_Header // header
						, StringResources.Message_UserDefinedCategoryDeleteIt // message
						) != System.Windows.Forms.DialogResult.Yes)
					{
						return;
					}

					UsedCategoryRemoved = true;
				}
				_userDefinedCategoryInfos.Remove(userDefinedCategoryInfo);
			}
		}

		private void _addButton_OnClick(object sender, RoutedEventArgs e)
		{
			// The new row has no backing category and a null name until the user types one.
			_userDefinedCategoryInfos.Add(new UserDefinedCategoryInfo());
		}

		private class UserDefinedCategoryInfo
		{
			public UserDefinedCategoryInfo()
			{
			}

			public UserDefinedCategoryInfo(UserDefinedCategory userDefinedCategory)
			{
				UserDefinedCategory = userDefinedCategory;
				Name = userDefinedCategory.Name;
			}

			public UserDefinedCategory UserDefinedCategory { get; private set; }

			public string Name { get; set; }
		}

		private void _okButton_OnClick(object sender, RoutedEventArgs e)
		{
			bool categoriesChanged = false;
			// A different row count means a row was added or removed.
			if (_userDefinedCategoryInfos.Count != CategoryHandler.GetUserDefinedCategories().Count())
			{
				categoriesChanged = true;
			}
			foreach (UserDefinedCategoryInfo ci in _userDefinedCategoryInfos)
			{
				// Blanking the name of an existing category in use counts as deleting it. After
				// one confirmation the loop stops, so other blanked categories in use are not
				// asked about.
				if (string.IsNullOrEmpty(ci.Name) && UserCategoryInUse(ci.UserDefinedCategory))
				{
					if (Utils.ShowMessageYesNoButtons(StringResources.Message_UserDefinedCategoryDeleteIt_Header // header
						, StringResources.Message_UserDefinedCategoryDeleteIt // message
						) != System.Windows.Forms.DialogResult.Yes)
					{
						// empty - again in the list.
						foreach (UserDefinedCategoryInfo c in _userDefinedCategoryInfos)
						{
							// On decline, every blanked existing row gets its stored name back;
							// new rows stay blank.
							if (string.IsNullOrEmpty(c.Name) && c.UserDefinedCategory != null)
							{
								c.Name = c.UserDefinedCategory.Name;
							}
						}
						_categoriesDataGrid.Items.Refresh();
						return;
					}

					UsedCategoryRemoved = true;
					break;
				}
			}
			// Check if same as builtin - not allowed
			foreach (Category builtIn in CategoryHandler.GetBuiltInCategories())
			{
				foreach (UserDefinedCategoryInfo ci in _userDefinedCategoryInfos)
				{
					// Names compare with ordinal, case-sensitive ==, so "Door" and "door" do not
					// clash.
					if (builtIn.Name == ci.Name)
					{
						Utils.ShowMessageAsError(StringResources.EditUserDefinedCategories_CategoryErrorHeader // header
						, StringResources.EditUserDefinedCategories_IdenticalCategory // message
							);
						return;
					}
				}
			}
			
			// Check if same as plugin suppled - not allowed
			foreach (Category pluginCategory in CategoryHandler.GetAccessControlPluginCategories(AccessControlSystemManager.PluginId))
			{
				foreach (UserDefinedCategoryInfo ci in _userDefinedCategoryInfos)
				{
					if (pluginCategory.Name == ci.Name)
					{
						Utils.ShowMessageAsError(StringResources.EditUserDefinedCategories_CategoryErrorHeader // header
						, StringResources.EditUserDefinedCategories_IdenticalCategory // message
							);
						return;
					}
				}
			}

			// Check if new name there already - not allowed
			for(int i = 0; i < _userDefinedCategoryInfos.Count; i++)
			{
				for (int j = i + 1; j < _userDefinedCategoryInfos.Count; j++)
				{
					// Each pair is checked once with i < j. Blank names are skipped, so several
					// blank rows are allowed. For example, rows "A", "", "A" fail at i=0, j=2.
					if (!string.IsNullOrEmpty(_userDefinedCategoryInfos[i].Name) &&
						_userDefinedCategoryInfos[i].Name == _userDefinedCategoryInfos[j].Name)
					{
						Utils.ShowMessageAsError(StringResources.EditUserDefinedCategories_CategoryErrorHeader // header
						, StringResources.EditUserDefinedCategories_IdenticalCategory // message
							);
						return;
					}
				}
			}

			List<UserDefinedCategory> res = new List<UserDefinedCategory>();
			foreach (UserDefinedCategoryInfo ci in _userDefinedCategoryInfos)
			{
				UserDefinedCategory apply = ci.UserDefinedCategory;
				if (apply == null)
				{
					// A new row gets a fresh Guid and an empty name, then is renamed just below;
					// adding a row always counts as a change.
					apply = new UserDefinedCategory(Guid.NewGuid(), string.Empty, typeof(AccessControlEventType));
					categoriesChanged = true;
				}
				if (apply.Name != ci.Name)
				{
					apply.UpdateName(ci.Name);
					categoriesChanged = true;
				}
				// Rows still blank are left out, so blanking a row deletes its category.
				if (!string.IsNullOrEmpty(apply.Name))
				{
					res.Add(apply);
				}
			}

			if (categoriesChanged)
			{
				List<AccessControlUserDefinedCategory> toForward = new List<AccessControlUserDefinedCategory>();
				foreach (UserDefinedCategory ci in res)
				{
					toForward.Add(new AccessControlUserDefinedCategory(ci));
				}
				try
				{
					// Waits synchronously for the server reply; a failure arrives as an exception
					// from Result and goes to the catch below.
					var result = _accessControlClient.SetUserDefinedCategoriesAsync(new SetUserDefinedCategoriesParams { AccessControlUserDefinedCategories = toForward.ToArray() }).Result;
					if (result != null)
					{
						// Push into CategoryHandler
						CategoryHandler.SetUserDefinedCategories(res);
						UserDefinedCategoriesUpdated = true;
					}
				}
				catch (Exception ex)
				{
					// Exceptions the handler recognises show an error and keep the window open;
					// any other exception is rethrown.
					if (AccessControlClientExceptionHandler.HandleException(ex, "UserDefinedCategoriesWindow", "AccessControlClient.SetUserDefinedCategories() exception."))
					{
						Utils.ShowMessageAsError(StringResources.EditUserDefinedCategories_CategoryErrorHeader // header
							, StringResources.EventServerCommunicationError // message
							);
						return;
					}
					throw;
				}
			}
			// Reached when nothing changed or after the send; no DialogResult is set, so callers
			// read the flags instead.
			Close();
		}

		private void _cancelButton_OnClick(object sender, RoutedEventArgs e)
		{
			// Nothing is sent or stored, so UserDefinedCategoriesUpdated stays false and the
			// caller does not rebuild its rows.
			Close();
		}
	}
}
