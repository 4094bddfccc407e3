/*
 * Holds a search result and a list of search definitions as dependency properties with no change
 * callbacks. Anything shown for them is therefore bound in the control's XAML, and the code-behind
 * only loads that XAML.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls
{
	/// <summary>
	///     Interaction logic for SubResultsInfoControl.xaml
	/// </summary>
	public partial class SubResultsInfoControl : UserControl
	{
		/// <summary>
		/// Default metadata gives a null default and no callback, so changing the result triggers
		/// no code here.
		/// </summary>
		public static readonly DependencyProperty SearchResultProperty =
			DependencyProperty.Register("SearchResult", typeof(ISearchResultDataWrapper), typeof(SubResultsInfoControl));

		internal static readonly DependencyProperty SearchDefinitionsProperty = DependencyProperty.Register(
			"SearchDefinitions", typeof(ObservableCollection<ISearchDefinitionViewModel>),
			typeof(SubResultsInfoControl));

		public ISearchResultDataWrapper SearchResult
		{
			get => (ISearchResultDataWrapper)GetValue(SearchResultProperty);
			set => SetValue(SearchResultProperty, value);
		}

		internal ObservableCollection<ISearchDefinitionViewModel> SearchDefinitions
		{
			get => (ObservableCollection<ISearchDefinitionViewModel>)GetValue(SearchDefinitionsProperty);
			set => SetValue(SearchDefinitionsProperty, value);
		}

		public SubResultsInfoControl()
		{
			InitializeComponent();
		}
	}
}
