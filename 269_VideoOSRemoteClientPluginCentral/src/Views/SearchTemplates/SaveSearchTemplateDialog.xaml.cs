/*
 * Collects a name, description and private flag from the user and saves the current search as a
 * new template through the search template manager. The constructor only stores the caller's
 * current search settings, and Window_Loaded uses them to set the defaults and to show the
 * combine-type label. On Save, SaveButton_Click starts SaveSearchInManagerAsync and hands the
 * running task to a modal progress dialog. The window closes only when that dialog reports
 * success. On failure it stays open so the user can change the input and try again.
 */
#nullable enable

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.SearchTemplates
{
	/// <summary>
	/// Interaction logic for SaveSearchTemplateDialog.xaml
	/// </summary>
	internal partial class SaveSearchTemplateDialog : Window, INotifyPropertyChanged
	{
		private readonly IControllerManager _controllerManager;
		private readonly ISearchTemplateManager _searchTemplateManager;
		private bool _privateSearchChecked;

		public ITimeScope TimeScope { get; }

		public ScopeDuration ScopeDuration { get; }

		public SearchResultCombineType CombineType { get; }
		
		public int IncludedCameraCount { get; }

		public IEnumerable<SearchFilterCategory> SearchFilterCategories { get; }

		public event PropertyChangedEventHandler? PropertyChanged;

		/// <summary>
		/// Uses the create-public permission, not a separate private-search permission, so it is
		/// true exactly when the user is allowed to make a template public.
		/// </summary>
		public bool PrivateSearchEnabled => _searchTemplateManager.UserHasCreatePublicSearchPermission;

		public bool PrivateSearchChecked
		{
			get => _privateSearchChecked;

			set
			{
				_privateSearchChecked = value;
				OnPropertyChanged(nameof(PrivateSearchChecked));
			}
		} 

		internal SaveSearchTemplateDialog([NotNull] IControllerManager controllerManager, [NotNull] ISearchTemplateManager searchTemplateManager, ITimeScope timeScope, ScopeDuration scopeDuration, SearchResultCombineType combineType, int includedCameraCount, IEnumerable<SearchFilterCategory> searchFilterCategories)
		{
			controllerManager.NullCheck();
			searchTemplateManager.NullCheck();
			_controllerManager = controllerManager;
			_searchTemplateManager = searchTemplateManager;
			TimeScope              = timeScope;
			ScopeDuration          = scopeDuration;
			CombineType            = combineType;
			IncludedCameraCount = includedCameraCount;
			SearchFilterCategories = searchFilterCategories;
			InitializeComponent();			
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			Icon = OemResourceController.Instance.ApplicationIcon;
			// A user who may not create public templates starts with private checked. For example,
			// without the permission the template is private by default.
			PrivateSearchChecked = !_searchTemplateManager.UserHasCreatePublicSearchPermission;
			// Count() enumerates the passed sequence at load time. When the caller passes a lazy
			// query, this reflects the criteria as they are when the window opens. The AND/OR
			// label is shown only for two or more criteria that support combining.
			if (SearchFilterCategories.Count() > 1 &&
				OpenAndManageSearchTemplatesDialog.IsMultiSearchAvailable(_controllerManager, SearchFilterCategories))
			{
				_labelCombineType.Text = CombineType == SearchResultCombineType.And
						? Strings.CriteriaView_AndRadioButtonText
						: Strings.CriteriaView_OrRadioButtonText;

				_labelCombineType.Visibility = Visibility.Visible;
			}
			_textBoxName.Focus();
		}

		private void SaveButton_Click(object sender, RoutedEventArgs e)
		{
			var progressBarDialog = new ProgressBarDialog
			{
				Title = Strings.SaveSearchTemplateDialog_SaveTitle,
				ProgressBarStatusText = Strings.SaveSearchTemplateDialog_SaveInProgress,
				SucceededStatusText = Strings.SaveSearchTemplateDialog_SaveSuccess,
				Owner = this,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};

			// The save task is already running when it is passed in. The dialog's boolean result
			// decides whether this window closes.
			if (progressBarDialog.ShowDialog(SaveSearchInManagerAsync(progressBarDialog), false))
			{
				Close();
			}
		}

		private async Task<bool> SaveSearchInManagerAsync(ProgressBarDialog progressBarDialog)
		{
			// The combine type is the one captured at construction, while name, description and
			// privacy are read from the controls at click time.
			var result = await _searchTemplateManager.SaveAsNewSearchTemplateAsync(CombineType, _textBoxName.Text, _textBoxDescription.Text, PrivateSearchChecked);

			if (!result.Success)
			{
				// The failure text is set before the task completes, so it is in place when the
				// progress dialog learns the result.
				progressBarDialog.FailedStatusText = result.ErrorMessage;
			}

			return result.Success;
		}

		/// <summary>
		/// With [CallerMemberName], a call from a property setter fills in that property's name
		/// automatically.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
