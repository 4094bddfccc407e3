/*
 * Shapes tabbed system-monitor threshold views: each tab pairs a header with a multiple-threshold
 * view model, and one tab is selected.
 */
using System.Collections.Generic;

namespace VideoOS.Administration.WpfControls;

public interface ITabViewModelItem
{
    string Header { get; set; }
    IMultipleThresholdViewModel TabContent { get; set; }
}

public interface ISystemMonitorEventThresholdsViewModel
{
    IEnumerable<TabViewModelItem> Tabs { get; set; }
    ITabViewModelItem SelectedItem { get; set; }
}
