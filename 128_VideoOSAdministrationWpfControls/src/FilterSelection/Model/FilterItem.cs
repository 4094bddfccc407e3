using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Administration.WpfControls.FilterSelection.Model;

/// <summary>
/// One value that a filter selection control offers: the value matched, the text shown and whether
/// it is ticked.
/// </summary>
public class FilterItem : VideoOS.UI.Common.WPF.Utils.MvvmHelpers.ViewModelBase
{
    private bool _isSelected;

    public string Value { get; set; }

    public string DisplayValue { get; set; }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }
}
