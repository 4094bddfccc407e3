/*
 * Shows one selected search result in a scrollable panel: a title with icons for its matching
 * search definitions, then a list of result properties. A new result, new search definitions or a
 * change in the result's own data all rebuild the list through one async update. That update first
 * cancels any earlier load still pending, adds the base properties at once, and appends the
 * generic ones only if its own load was not superseded. Resizing across the tile width re-adds the
 * same items so their template is applied again, and scrolling shows or hides the top and bottom
 * faders.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.Platform.Search.Results;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls
{
	/// <summary>
	///     Interaction logic for SearchResultDetailsControl.xaml
	/// </summary>
	public partial class SearchResultDetailsControl : UserControl, System.ComponentModel.INotifyPropertyChanged
	{
		private const double _xamlGapBetweenColumns = 30d;
		private const double _xamlColumnWidth = 130d;

		/// <summary>
		/// Changing the result moves the DataChanged subscription to the new wrapper and reloads
		/// the details.
		/// </summary>
		public static readonly DependencyProperty SearchResultProperty = DependencyProperty.Register(
			"SearchResult", typeof(ISearchResultDataWrapper), typeof(SearchResultDetailsControl),
			new PropertyMetadata((o, args) => { ((SearchResultDetailsControl)o).OnSearchResultChanged(args); }));

		internal static readonly DependencyProperty SearchDefinitionsProperty = DependencyProperty.Register(
			"SearchDefinitions", typeof(ObservableCollection<ISearchDefinitionViewModel>),
			typeof(SearchResultDetailsControl),
			new PropertyMetadata((o, args) => { ((SearchResultDetailsControl)o).OnSearchDefinitionsChanged(args); }));

		/// <summary>
		/// Defaults to true; the callback only runs when the value changes, so the title grid's
		/// starting visibility comes from the XAML, not from this callback.
		/// </summary>
		public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register(
			"ShowTitle", typeof(bool), typeof(SearchResultDetailsControl),
			new PropertyMetadata(true, (o, args) => { ((SearchResultDetailsControl)o).OnShowTitleChanged(args); }));

		/// <summary>
		/// The one collection bound to the items control; base properties land first, then generic
		/// ones.
		/// </summary>
		[NotNull] private readonly ObservableCollection<ResultProperty> _properties = new ObservableCollection<ResultProperty>();
		private static readonly double _scrollbarWidth = SystemParameters.VerticalScrollBarWidth;
		/// <summary>
		/// Width threshold for the template switch: 160 plus the system scrollbar width, e.g. 177
		/// with a 17-pixel scrollbar.
		/// </summary>
		internal static double _tileWidth = 160 + _scrollbarWidth;
		/// <summary>
		/// Source for the latest generic-property load; it is cancelled by the next update or when
		/// the control unloads.
		/// </summary>
		private CancellationTokenSource _resultPropertiesCancellationTokenSource;
		/// <summary>
		/// Width at the last template refresh; starts at 0.
		/// </summary>
		private double _widthOfLastTemplateSwitch;

		[NotNull] private readonly ITimeZoneManager _timeZoneManager;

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

		public bool ShowTitle
		{
			get => (bool)GetValue(ShowTitleProperty);
			set => SetValue(ShowTitleProperty, value);
		}


		public SearchResultDetailsControl()
		{
			InitializeComponent();

			// Lets the bound collection be changed from a non-UI thread; the lock object is held
			// only by the binding system.
			BindingOperations.EnableCollectionSynchronization(_properties, new object());

			// Stops a pending generic load from adding results once the control has left the tree.
			Unloaded += (sender, args) => { _resultPropertiesCancellationTokenSource?.Cancel(); };

			_propertiesItemsControl.ItemsSource = _properties;

			_timeZoneManager = ResolveTimeZoneManager();
		}

		private async void OnSearchResultChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is ISearchResultDataWrapper oldWrapper)
			{
				// Without this, the old result's data changes would keep rebuilding details for a
				// result no longer shown.
				oldWrapper.DataChanged -= SearchResultData_DataChanged;
			}

			if (e.NewValue is ISearchResultDataWrapper newWrapper)
			{
				newWrapper.DataChanged += SearchResultData_DataChanged;
			}

			// A new result is shown from its first property.
			_scroller.ScrollToTop();

			await UpdateDetailsAsync();
		}

		private async void OnSearchDefinitionsChanged(DependencyPropertyChangedEventArgs e)
		{
			await UpdateDetailsAsync();
		}

		private void OnShowTitleChanged(DependencyPropertyChangedEventArgs e)
		{
			_titleGrid.Visibility = ShowTitle ? Visibility.Visible : Visibility.Collapsed;
		}

		private async void SearchResultData_DataChanged(object sender, EventArgs e)
		{
			await UpdateDetailsAsync();
		}


		private async Task UpdateDetailsAsync()
		{
			// Cancel before clearing, so a load still awaiting for the previous result sees a
			// cancelled token and adds nothing to the new list.
			_resultPropertiesCancellationTokenSource?.Cancel();
			_properties.Clear();
			if (SearchResult != null)
			{
				List<ISearchDefinitionWrapper> searchDefinitions = SearchDefinitions?.Select(x => x.SearchDefinitionWrapper).ToList();

				// Falls back to the item name when the result has no title.
				_titleTextBlock.Text = SearchResult.Title ?? SearchResult.Item.Name;
				_titleIcons.ItemsSource = SearchResult.ResolveSearchDefinitions(searchDefinitions);

				// Base properties are added before any await, so they appear at once.
				List<ResultProperty> resolveBaseResultProperties = SearchResult.ResolveBaseResultProperties(_timeZoneManager);
				foreach (ResultProperty property in resolveBaseResultProperties)
				{
					_properties.Add(property);
				}

				// The token is kept in a local, so the later check tests this update's token and
				// not a newer one.
				_resultPropertiesCancellationTokenSource = new CancellationTokenSource();
				CancellationToken token = _resultPropertiesCancellationTokenSource.Token;

				try
				{
					// A cancellation thrown during the await is swallowed, because a superseded
					// load is not an error.
					List<ResultProperty> genericResultProperties = await SearchResult.ResolveGenericResultProperties(searchDefinitions, token);
					AddResultProperties(token, genericResultProperties);
				}
				catch (OperationCanceledException)
				{
				}
			}
			else
			{
				_titleTextBlock.Text = string.Empty;

				_titleIcons.ItemsSource = null;
			}
		}

		private void AddResultProperties(CancellationToken token, List<ResultProperty> genericResultProperties)
		{
			// The resolver may return normally after cancellation; this drops its list then, e.g.
			// when result B is selected while result A's load is still pending.
			if (token.IsCancellationRequested)
			{
				return;
			}

			foreach (ResultProperty genericResultProperty in genericResultProperties)
			{
				_properties.Add(genericResultProperty);
			}
		}

		private void SearchResultDetailsControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// With a threshold of 177, growing from 0 to 300 refreshes and stores 300. Shrinking
			// to 250 does not refresh. Shrinking to 150 refreshes because 150 is at most 177 and
			// at most 300. Widening above the threshold and narrowing at or below it both refresh.
			if (e.NewSize.Width > _tileWidth && _widthOfLastTemplateSwitch < e.NewSize.Width ||
				e.NewSize.Width <= _tileWidth && _widthOfLastTemplateSwitch >= e.NewSize.Width)
			{
				_widthOfLastTemplateSwitch = e.NewSize.Width;

				ForceUpdateItemTemplate();
			}
		}

		private void _scroller_OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// The offset is truncated to int, so any offset under one pixel counts as the top.
			_topTextFader.Visibility = Math.Abs((int)_scroller.ContentVerticalOffset) == 0 ? Visibility.Hidden : Visibility.Visible;
			// Hidden at the bottom: offset 99.6 plus viewport 200 minus extent 300 gives -0.4,
			// which truncates to 0.
			_bottomTextFader.Visibility =
				(int)(_scroller.ContentVerticalOffset + _scroller.ViewportHeight - _scroller.ExtentHeight) >= 0
					? Visibility.Hidden
					: Visibility.Visible;
		}


		/// <summary>
		///     Force binding update by replacing collection with ToList()
		/// </summary>
		private void ForceUpdateItemTemplate()
		{
			// Copy first, since Clear empties the source.
			List<ResultProperty> genericResultProperties = new List<ResultProperty>(_properties); //Store results

			_properties.Clear(); //Delete results
			// Re-adding the items makes the items control generate their containers again, so the
			// template is applied to each item anew.
			genericResultProperties.ForEach(_properties.Add); //Add old results again
		}

		private ITimeZoneManager ResolveTimeZoneManager()
		{
			// Resolved once in the constructor and kept for every later update.
			return NotRecommendedIoCUtils.ResolveDependency<ITimeZoneManager>(true);
		}

		#region INotifyPropertyChanged


		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName fills in the calling member's name when none is given.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{ PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); }

		#endregion
	}
}
