/*
 * Code-behind for the search template header. It reads the search view model from DataContext and
 * acts on it from button, menu and resize events. The hamburger menu dispatches on the clicked
 * item's text to open the manage dialog, to save over the active template, or to open the save-as
 * dialog. Closing the active search resets the duration, cameras and criteria through the view
 * model's commands, then unloads the active template through the manager.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Autofac;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.SearchTemplates
{
	/// <summary>
	/// Interaction logic for SearchTemplateView.xaml
	/// </summary>
	public partial class SearchTemplateView
	{
		public SearchTemplateView()
		{
			InitializeComponent();
			DataContextChanged += SearchTemplateView_DataContextChanged;
		}
		
		/// <summary>
		/// This is null whenever DataContext is not an ISearchViewModel. Every handler below
		/// dereferences it.
		/// </summary>
		private ISearchViewModel _searchViewModel;

		private void SearchTemplateView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			_searchViewModel = DataContext as ISearchViewModel;
		}

		private void CloseActiveSearchButton_OnClick(object sender, RoutedEventArgs e)
		{
			_searchViewModel.SelectedDuration = ScopeDuration.DefaultScopeDuration;
			_searchViewModel.ClearSelectedCamerasCommand.Execute(null);
			// Each pass removes the current first definition through the command so that its side
			// effects run. The loop re-checks the collection because it shrinks as items are
			// removed.
			while (_searchViewModel.SearchDefinitions.Any())
			{
				_searchViewModel.RemoveCriteriaCommand.Execute(_searchViewModel.SearchDefinitions.First());
			}
			_searchViewModel.SearchTemplateManager.LoadSearchTemplate(null, false);
		}

		private void SearchTemplatesHamburgerMenu_OnClick(object sender, RoutedEventArgs e)
		{
			// The enabled state is recomputed on every menu open, because the active template and
			// the permissions can change in between.
			_saveMenuItem.IsEnabled = IsSaveMenuItemEnabled();
			SearchTemplatesHamburgerMenuPopup.IsOpen = !SearchTemplatesHamburgerMenuPopup.IsOpen;
		}

		private bool IsSaveMenuItemEnabled()
		{
			if (_searchViewModel.SearchTemplateManager.ActiveSearchTemplate is null ||
				!_searchViewModel.ActiveSearchTemplateModified)
			{
				return false;
			}

			// A modified template can be saved in place if it is private, or if it is public and
			// the user may edit public templates.
			return _searchViewModel.SearchTemplateManager.ActiveSearchTemplate.IsPrivate
				   || _searchViewModel.SearchTemplateManager.UserHasEditPublicSearchPermission;
		}

		private void SearchTemplateView_OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Assign space for TemplateModifiedIndicator
			double modifyIndicatorWidth = TemplateModifiedIndicator.ActualWidth > 0
					? TemplateModifiedIndicator.ActualWidth + TemplateModifiedIndicator.Margin.Left : 0;
			// Reserves a fixed 85 units plus the indicator. For example, a width of 300 and an
			// indicator 20 wide with left margin 4 gives 300 − 85 − 24 = 191. Max keeps the result
			// from going below zero.
			TemplateNameDecorator.MaxWidth = System.Math.Max(0, ActualWidth - 85 - modifyIndicatorWidth);
		}

		private void HamburgerMenu_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Clearing SelectedItem below raises this event again with no added items, and this
			// return ignores that second call.
			if (e.AddedItems.Count == 0)
			{
				return;
			}

			// Relies on each menu entry being a ListViewItem whose content is a TextBlock. The
			// item is then identified by comparing its localized text.
			string menuItemText = ((TextBlock)((ListViewItem)e.AddedItems[0]).Content).Text;

			SearchTemplatesHamburgerMenuPopup.IsOpen = false;
			((System.Windows.Controls.ListView)sender).SelectedItem = null;

			if (Equals(menuItemText, Strings.SearchTemplateHamburgerMenu_OpenAndManage))
			{
				var dialog = new OpenAndManageSearchTemplatesDialog(_searchViewModel.ControllerManager, _searchViewModel.SearchTemplateManager, _searchViewModel.SearchSerializer, _searchViewModel.MaxCameraCount, null)
				{ Owner = Window.GetWindow(this) };
				dialog.ShowDialog();
			}
			else if (Equals(menuItemText, Strings.SearchTemplateHamburgerMenu_Save))
			{
				var progressBarDialog = new ProgressBarDialog
				{
					Title = Strings.SaveSearchTemplateDialog_SaveTitle,
					ProgressBarStatusText = Strings.SaveSearchTemplateDialog_SaveInProgress,
					SucceededStatusText = Strings.SaveSearchTemplateDialog_SaveSuccess,
					Owner = Window.GetWindow(this),
					WindowStartupLocation = WindowStartupLocation.CenterOwner
				};

				// Saves over the active template using the view model's current combine type. The
				// progress dialog's result is not used here.
				progressBarDialog.ShowDialog(SaveSearchInManagerAsync(_searchViewModel.SearchResultCombineType, progressBarDialog), false);
			}
			else if (Equals(menuItemText, Strings.SearchTemplateHamburgerMenu_SaveAs))
			{
				var includedCameraCount = _searchViewModel.SelectedCameras.Count;
				// The Select stays lazy, so the dialog sees the definitions as they are when it
				// enumerates them.
				var getSearchDefinitionsCategories = _searchViewModel.SearchDefinitions.Select(d => d.SearchDefinitionWrapper.SearchAttributeCategory);
				SaveSearchTemplateDialog dialog = new SaveSearchTemplateDialog(_searchViewModel.ControllerManager, _searchViewModel.SearchTemplateManager,
					_searchViewModel.SelectedTimeScope, _searchViewModel.SelectedDuration, _searchViewModel.SearchResultCombineType, includedCameraCount, getSearchDefinitionsCategories)
				{ Owner = Window.GetWindow(this) };
				dialog.ShowDialog();
			}
		}

		private async Task<bool> SaveSearchInManagerAsync(Models.Combiners.SearchResultCombineType combineType,
			ProgressBarDialog progressBarDialog)
		{
			// Unlike the save-as dialog, this overwrites the active template and takes only the
			// combine type.
			var result = await _searchViewModel.SearchTemplateManager.SaveSearchTemplateAsync(combineType);

			if (!result.Success)
			{
				progressBarDialog.FailedStatusText = result.ErrorMessage;
			}
			return result.Success;
		}
	}
}
