/*
 * Holds the bindable values of one toolbar button and raises change notifications through
 * ViewModelBase.SetProperty. ToolbarItemBase forwards its public properties to this model and sets
 * Enabled and Visible from its State, so a view bound here follows every change made through the
 * item.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.Data.ToolbarItem;

public class ToolbarItemBindingModel : ViewModelBase
{
    private bool _enabled;
    private bool _visible;
    private string _title;
    private string _tooltip;
    private bool _showDisabledTooltip;
    private VideoOSIconSourceBase _iconSource;
    private IList<MenuItem> _subItems;
    private bool _isChecked;
    private bool _isHeld;

    /// <summary>
    /// Stored placement value. OverflowMode is computed from it rather than stored, and it starts
    /// as AsNeeded because the default value is 0.
    /// </summary>
    private int _overflowNumericalValue;
    private bool _overflowStaysOpenOnClick;

    public bool Enabled 
    { 
        get => _enabled; 
        set => SetProperty(ref _enabled, value); 
    }

    public bool Visible
    { 
        get => _visible; 
        set => SetProperty(ref _visible, value); 
    }

    public string Title 
    { 
        get => _title; 
        set => SetProperty(ref _title, value); 
    }

    public string Tooltip 
    { 
        get => _tooltip; 
        set => SetProperty(ref _tooltip, value); 
    }

    public bool ShowDisabledTooltip 
    { 
        get => _showDisabledTooltip; 
        set => SetProperty(ref _showDisabledTooltip, value); 
    }

    public VideoOSIconSourceBase IconSource 
    { 
        get => _iconSource; 
        set => SetProperty(ref _iconSource, value); 
    }

    public IList<MenuItem> Subitems
    { 
        get => _subItems; 
        set => SetProperty(ref _subItems, value); 
    }

    public bool IsChecked 
    { 
        get => _isChecked; 
        set => SetProperty(ref _isChecked, value); 
    }

    public bool IsHeld 
    { 
        get => _isHeld; 
        set => SetProperty(ref _isHeld, value); 
    }

    public int OverflowNumericalValue
    {
        get => _overflowNumericalValue;
        set
        {
            // OverflowMode has no field or setter of its own, so its change is announced here
            // whenever SetProperty reports that this value changed; without this, bindings on
            // OverflowMode would keep the old mode.
            if (SetProperty(ref _overflowNumericalValue, value))
                OnPropertyChanged(nameof(OverflowMode));
        }
    }

    public OverflowModeType OverflowMode
    {
        get
        {
            // The two int extremes are reserved: int.MinValue gives AlwaysInOverflow, int.MaxValue
            // gives NeverInOverflow, and any other number, such as 0 or 5, gives AsNeeded.
            if (OverflowNumericalValue == int.MinValue)
                return OverflowModeType.AlwaysInOverflow;
            else if (OverflowNumericalValue == int.MaxValue)
                return OverflowModeType.NeverInOverflow;
            else
                return OverflowModeType.AsNeeded;
        }
    }

    public bool OverflowStaysOpenOnClick
    {
        get => _overflowStaysOpenOnClick;
        set => SetProperty(ref _overflowStaysOpenOnClick, value);
    }
}
