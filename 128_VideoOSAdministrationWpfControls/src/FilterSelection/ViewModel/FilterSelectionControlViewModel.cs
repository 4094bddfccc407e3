using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using VideoOS.Administration.WpfControls.FilterSelection.Model;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Administration.WpfControls.FilterSelection.ViewModel;

/// <summary>
/// A drop-down of filter values under its title: ticking or unticking a value puts the ticked
/// values in the shared Filters collection and runs the apply command. Every value ticked is the
/// same as none (no filtering): Filters is then empty.
/// </summary>
public class FilterSelectionControlViewModel : VideoOS.UI.Common.WPF.Utils.MvvmHelpers.ViewModelBase, ITooltipBehavior
{
    private IReadOnlyList<FilterItem> _filterItems;
    private bool _isTooltipEnabled;

    public FilterSelectionControlViewModel(string title, IAsyncCommand applyFiltersCommand, ObservableCollection<Filter> filters)
    {
        Title = title;
        ApplyFiltersCommand = applyFiltersCommand ?? throw new ArgumentNullException(nameof(applyFiltersCommand));
        Filters = filters ?? throw new ArgumentNullException(nameof(filters));
    }

    public string Title { get; }

    public IAsyncCommand ApplyFiltersCommand { get; }

    public ObservableCollection<Filter> Filters { get; }

    public bool IsTooltipEnabled
    {
        get => _isTooltipEnabled;
        set => SetProperty(ref _isTooltipEnabled, value);
    }

    /// <summary>The values offered; a new list (or none) drops the filters of the old one.</summary>
    public IReadOnlyList<FilterItem> FilterItems
    {
        get => _filterItems;
        set
        {
            if (_filterItems != null)
                foreach (var item in _filterItems)
                    item.PropertyChanged -= FilterItem_PropertyChanged;
            if (SetProperty(ref _filterItems, value))
            {
                Filters.Clear();
                if (_filterItems != null)
                    foreach (var item in _filterItems)
                        item.PropertyChanged += FilterItem_PropertyChanged;
            }
        }
    }

    private async void FilterItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(FilterItem.IsSelected))
            return;
        Filters.Clear();
        if (!_filterItems.All(item => item.IsSelected))
            foreach (var item in _filterItems.Where(item => item.IsSelected))
                Filters.Add(new Filter { Value = item.Value });
        await ApplyFiltersCommand.ExecuteAsync(null);
    }
}
