using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    ///   ViewModel implementation for tabs
    /// </summary>
    public class SystemMonitorEventThresholdsViewModel : ViewModelBase, ISystemMonitorEventThresholdsViewModel, IVmoUpdatable
    {
        private IEnumerable<TabViewModelItem> _thresholdTabs;

        private ITabViewModelItem _seletedItem;
        private readonly IDialogActions _dialogActions;

        /// <summary>
        ///   Constructor
        /// </summary>
        /// <param name="thresholdTabs">IEnumerable tabs of IMultipleThresholdViewModel</param>
        /// <param name="dialogActions">IDialogActions wrapper.</param>
        public SystemMonitorEventThresholdsViewModel(IEnumerable<IMultipleThresholdViewModel> thresholdTabs, IDialogActions dialogActions)
        {
            if (thresholdTabs == null)
            {
                throw new ArgumentNullException("thresholdTabs");
            }
            var tabViewModelItems = new List<TabViewModelItem>();
            foreach (var item in thresholdTabs)
            {
                // Each tab's header is its content's ThresholdCategory, one tab per view model, in
                // input order.
                tabViewModelItems.Add(new TabViewModelItem() { Header = item.ThresholdCategory, TabContent = item });
            }
            _dialogActions = dialogActions;
            _thresholdTabs = tabViewModelItems;
            // First() throws when thresholdTabs is empty, so at least one tab is required.
            _seletedItem = _thresholdTabs.First();
        }

        /// <summary>
        ///   Property exposed for the XAML.
        /// </summary>
        public IEnumerable<TabViewModelItem> Tabs
        {
            get { return _thresholdTabs; }
            set
            {
                _thresholdTabs = value;
            }
        }

        /// <summary>
        ///   Checks if a value in the tab has changed.  If so, asks the user if they want to save the changes.
        ///   If the user selects cancel, the new tab isn't selected.
        /// </summary>
        public ITabViewModelItem SelectedItem
        {
            get { return _seletedItem; }
            set
            {
                // Selecting the current tab again does nothing, so no save prompt appears.
                if (!ReferenceEquals(_seletedItem, value))
                {
                    // If true, we've gotten save rights AND done validation, so change the tab
                    if (ValidatAndSaveTab(_seletedItem))
                    {
                        _seletedItem = value;
                        // The event is raised with the name "SeletedItem", which differs from the
                        // property name SelectedItem.
                        OnPropertyChanged("SeletedItem");
                    }
                }
            }
        }

        /// <summary>
        /// A clean tab passes without a prompt; a dirty one gives whatever the save dialog returns,
        /// and false keeps the current tab selected.
        /// </summary>
        private bool ValidatAndSaveTab(ITabViewModelItem selectedItem)
        {
            // Prompt if things are dirty
            if (selectedItem.TabContent.IsDirty())
            {
                return _dialogActions.ShowSaveDialogAction();
            }
            return true;
        }

        /// <summary>
        ///   Indicates if this item has unsaved changes.
        /// </summary>
        /// <returns><code>True</code>if threshold was changed.</returns>
        public bool IsDirty()
        {
            foreach (TabViewModelItem tabViewModelItem in _thresholdTabs)
            {
                if (tabViewModelItem.IsDirty())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///   Saves the items changes.
        /// </summary>
        public void Save()
        {
            foreach (TabViewModelItem tabViewModelItem in _thresholdTabs)
            {
                // Clean tabs are skipped, so only changed tabs are written.
                if (tabViewModelItem.TabContent.IsDirty())
                {
                    tabViewModelItem.Save();
                }
            }
        }

        /// <summary>
        ///   Undo the items changes.
        /// </summary>
        public void Undo()
        {
            foreach (TabViewModelItem tabViewModelItem in _thresholdTabs)
            {
                // Only dirty tabs are undone; clean tabs are left untouched.
                if (tabViewModelItem.TabContent.IsDirty())
                {
                    tabViewModelItem.Undo();
                }
            }
        }

    }

    /// <summary>
    ///   Base class for a tab header and content.  Builds off the TabItemControl.
    /// </summary>
    public class TabViewModelItem : ITabViewModelItem, IVmoUpdatable
    {
        /// <summary>
        ///   The name of the tabs header
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        ///   The content of the tab.
        /// </summary>
        public IMultipleThresholdViewModel TabContent { get; set; }

        /// <summary>
        ///   Checks if the tab content needs saving.
        /// </summary>
        public bool IsDirty()
        {
            return TabContent.IsDirty();
        }


        public void Save()
        {
            TabContent.Save();
        }

        public void Undo()
        {
            TabContent.Undo();
        }
    }
}
