/*
 * Two search-filter editors, each mirroring a filter value in its own UI. The multiple-selection
 * editor keeps a list of `ItemEntry` rows whose `IsSelected` flags track a
 * `SelectionFilterValue`'s `SelectedIds` in both directions. A user toggle rebuilds the ID set,
 * while a change to the filter value rewrites the flags under a guard flag so it is not echoed
 * back. A `CollectionViewSource` from the markup narrows the visible rows by `FilterText`. The
 * range editor keeps a 0–100 `RangeSelector` and a `DoubleRangeFilterValue`'s `Low`/`High` in
 * step. In both editors `Init` hooks the filter value's `Changed` event and `Close` unhooks it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria {
	/// <summary>
	/// A selectable row. `PropertyChanged` fires only when `IsSelected` really changes, so setting
	/// the same value again writes nothing back to the filter value.
	/// </summary>
	public class ItemEntry : INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;

		private bool _isSelected;

		public Guid Id { get; set; }
		public string DisplayValue { get; set; }

		public bool IsSelected {
			get => _isSelected;
			set {
				if (value != _isSelected) {
					_isSelected = value;
					OnPropertyChanged("IsSelected");
				}
			}
		}

		private void OnPropertyChanged(string propertyName) {
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	internal partial class MultipleSelectionAttributeEditControl {
		/// <summary>
		/// Each change of `FilterText` refreshes the filtered view, so `FilteredItems_OnFilter`
		/// runs again for every item.
		/// </summary>
		public static readonly DependencyProperty FilterTextProperty = DependencyProperty.Register(
			nameof(FilterText), typeof(string), typeof(MultipleSelectionAttributeEditControl), new PropertyMetadata(default(string), (o, args) => {
				var multipleSelectionAttributeValueSelectControl = (MultipleSelectionAttributeEditControl)o;
				multipleSelectionAttributeValueSelectControl._filteredItems.View?.Refresh();
			}));

		public static readonly DependencyProperty SearchBoxWatermarkProperty = DependencyProperty.Register(
			nameof(SearchBoxWatermark), typeof(string), typeof(MultipleSelectionAttributeEditControl), new PropertyMetadata(default(string)));

		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.Register(
			nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(MultipleSelectionAttributeEditControl), new PropertyMetadata(ScrollBarVisibility.Auto));

		private readonly CollectionViewSource _filteredItems;
		public string FilterText {
			get => (string)GetValue(FilterTextProperty);
			set => SetValue(FilterTextProperty, value);
		}

		public string SearchBoxWatermark {
			get => (string)GetValue(SearchBoxWatermarkProperty);
			set => SetValue(SearchBoxWatermarkProperty, value);
		}

		public ScrollBarVisibility VerticalScrollBarVisibility {
			get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
			set => SetValue(VerticalScrollBarVisibilityProperty, value);
		}

		public ObservableCollection<ItemEntry> Items { get; } = new ObservableCollection<ItemEntry>();
		public ICommand ClearFilterCommand { get; }

		/// <summary>
		/// Stays false until `Init` has copied the filter's selection into the entries, so
		/// selection changes made while the list is being filled are not written back to the filter
		/// value.
		/// </summary>
		private bool _initialized;
		/// <summary>
		/// Set only while `FilterValue_Changed` runs, so the `IsSelected` changes it makes are not
		/// pushed back into the filter value.
		/// </summary>
		private bool _uiUpdatedFromCode;

		public MultipleSelectionAttributeEditControl() {
			ClearFilterCommand = new DelegateCommand(o => {
				FilterText = string.Empty;
			});
			InitializeComponent();
			// The root is named here: the markup compiler takes no Name on a root of the abstract SearchFilterEditControl.
			RegisterName("Root", this);
			// This is the view source declared in the markup; its filter event is handled by
			// `FilteredItems_OnFilter`.
			_filteredItems = (CollectionViewSource)FindResource("FilteredItems");
			Items.CollectionChanged += Items_CollectionChanged;
		}

		/// <summary>
		/// With empty filter text, `Accepted` is left at its default of true, so every item shows.
		/// Otherwise the match is a case-insensitive substring after trimming; for example " car "
		/// becomes "CAR" and accepts "Red Car".
		/// </summary>
		private void FilteredItems_OnFilter(object sender, FilterEventArgs e) {
			if (string.IsNullOrEmpty(FilterText)) {
				return;
			}

			var entry = (ItemEntry)e.Item;

			e.Accepted = entry.DisplayValue.ToUpper(System.Globalization.CultureInfo.CurrentCulture).Contains(FilterText.Trim().ToUpper(System.Globalization.CultureInfo.CurrentCulture));
		}

		/// <summary>
		/// `Changed` is hooked before the initial sync, and only entries already in `Items` are
		/// synced here. `_initialized` is set last, so the sync's own changes don't rewrite the
		/// filter value.
		/// </summary>
		public override void Init() {
			FilterValue.Changed += FilterValue_Changed;
			var multipleSelectionAttributeValue = (SelectionFilterValue)FilterValue;
			Items.ToList().ForEach(x => {
				x.IsSelected = multipleSelectionAttributeValue.SelectedIds.Contains(x.Id);
			});
			_initialized = true;
		}

		public override void Close() {
			FilterValue.Changed -= FilterValue_Changed;
			Items.CollectionChanged -= Items_CollectionChanged;
		}

		private void FilterValue_Changed(object sender, EventArgs e) {
			_uiUpdatedFromCode = true;
			var multipleSelectionAttributeValue = (SelectionFilterValue)FilterValue;
			foreach (var item in Items) {
				item.IsSelected = multipleSelectionAttributeValue.SelectedIds.Contains(item.Id);
			}
			_uiUpdatedFromCode = false;
		}

		/// <summary>
		/// Keeps the per-row `PropertyChanged` subscription in step with the collection, so a
		/// toggle on any added row reaches `UpdateSelectedIds`. It then makes the multi-binding on
		/// the search box's `Visibility` re-read its sources after each collection change.
		/// </summary>
		private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace) {
				foreach (ItemEntry item in e.OldItems) {
					item.PropertyChanged -= ItemEntry_PropertyChanged;
				}
			}

			if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace) {
				foreach (ItemEntry item in e.NewItems) {
					item.PropertyChanged += ItemEntry_PropertyChanged;
				}
			}

			BindingOperations.GetMultiBindingExpression(_searchTextBox, VisibilityProperty)?.UpdateTarget();
		}

		/// <summary>
		/// Rebuilds the whole ID set from every selected row, not just the row that changed.
		/// </summary>
		private void UpdateSelectedIds() {
			var filterValue = (SelectionFilterValue)FilterValue;
			var selectedItems = Items.Where(x => x.IsSelected).ToList();
			filterValue.SetSelectedIds(selectedItems.Select(x => x.Id));
		}

		private void ItemEntry_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (!_initialized || _uiUpdatedFromCode) {
				return;
			}
			UpdateSelectedIds();
		}

		/// <summary>
		/// Acts only when vertical scrolling is disabled. It marks the wheel event handled and
		/// raises a copy as `MouseWheel` on the list box's parent, so an enclosing scroll area can
		/// still scroll.
		/// </summary>
		private void ListBox_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e) {
			if (e.Handled || VerticalScrollBarVisibility != ScrollBarVisibility.Disabled) {
				return;
			}

			e.Handled = true;

			var wheelArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) {
				RoutedEvent = MouseWheelEvent,
				Source = sender
			};
			UIElement parent = ((Control)sender).Parent as UIElement;
			parent?.RaiseEvent(wheelArgs);
		}

		/// <summary>
		/// Toggles the row under the pointer. `ContainerFromElement` walks up from the clicked
		/// element to its `ListBoxItem`, and a click outside any row yields null and changes
		/// nothing.
		/// </summary>
		private void ListBox_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			var lbi = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
			if (lbi?.Content is ItemEntry entry) {
				entry.IsSelected = !entry.IsSelected;
			}
		}
	}

	/// <summary>
	/// Hosts a `RangeSelector` limited to 0–100 as its `Content` and keeps it in step with a
	/// `DoubleRangeFilterValue`.
	/// </summary>
	internal class RangeSelectorAttributeEditControl : SearchFilterEditControl {
		public RangeSelectorAttributeEditControl() {
			Content = new VideoOS.Platform.Search.Controls.Criteria.RangeSelector {
				MinValue = 0,
				MaxValue = 100,
			};
			// The wrapper is not a tab stop, so keyboard focus goes to the selector inside it.
			KeyboardNavigation.SetIsTabStop(this, false);
		}

		public VideoOS.Platform.Search.Controls.Criteria.RangeSelector RangeSelector => (VideoOS.Platform.Search.Controls.Criteria.RangeSelector)Content;

		/// <summary>
		/// Copies both ends of the selector's range into the filter value on every range change.
		/// </summary>
		private void RangeSelector_RangeChanged(object sender, VideoOS.Platform.Search.Controls.Criteria.RangeChangedEventArgs e) {
			DoubleRangeFilterValue doubleRangeFilterValue = (DoubleRangeFilterValue)FilterValue;
			doubleRangeFilterValue.Low = RangeSelector.RangeMin;
			doubleRangeFilterValue.High = RangeSelector.RangeMax;
		}

		public override void Init() {
			FilterValue.Changed += FilterValue_Changed;

			var doubleRangeFilterValue = (DoubleRangeFilterValue)FilterValue;
			// Only values differing by more than 0.0001 are assigned; for example a filter `High`
			// of 50.00003 against a selector max of 50 leaves the selector alone. `RangeChanged`
			// is hooked only after this, so these assignments are not written back.
			if (Math.Abs(RangeSelector.RangeMax - doubleRangeFilterValue.High) > 0.0001) {
				RangeSelector.RangeMax = doubleRangeFilterValue.High;
			}

			if (Math.Abs(RangeSelector.RangeMin - doubleRangeFilterValue.Low) > 0.0001) {
				RangeSelector.RangeMin = doubleRangeFilterValue.Low;
			}

			RangeSelector.RangeChanged += RangeSelector_RangeChanged;
		}

		public override void Close() {
			FilterValue.Changed -= FilterValue_Changed;
			if (RangeSelector != null) {
				RangeSelector.RangeChanged -= RangeSelector_RangeChanged;
			}
		}

		/// <summary>
		/// Pushes the filter value into the selector, min first and then max.
		/// </summary>
		private void FilterValue_Changed(object sender, EventArgs e) {
			RangeSelector.RangeMin = ((DoubleRangeFilterValue)FilterValue).Low;
			RangeSelector.RangeMax = ((DoubleRangeFilterValue)FilterValue).High;
		}
	}
}
