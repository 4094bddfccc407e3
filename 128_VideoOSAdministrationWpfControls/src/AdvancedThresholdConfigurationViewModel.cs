/*
 * Backs a dialog for setting per-source threshold overrides on one performance state rule
 * configuration. The constructor gets the unit and source type from the configuration helper and
 * builds a threshold tree. The tree's selection reporter calls back into this class, which builds
 * a slider view model for the selected configurable item. OK creates, then updates, then deletes
 * rule sources through HandledVmoAccess, stopping at the first failure, and then closes and
 * refreshes only if something was created. The reset commands restore defaults on the current
 * slider or on every source in the tree.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using VideoOS.Administration.WpfControls.SystemMonitorEventThresholds;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.TreeViewTemplates;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.Utilities.Validation;

namespace VideoOS.Administration.WpfControls
{
    public class AdvancedThresholdConfigurationViewModel : ViewModelBase
    {
        private string _info;
        private string _noSelection;
        private ThresholdTreeViewModel _selectionTree;
        private IScaleThresholdSliderViewModel _thresholdData;

        private bool _isConfigurable;

        /// <summary>
        /// Held for the life of the view model; its callback is the only place ThresholdData is set
        /// from a tree selection.
        /// </summary>
        private TreeItemSelectionReporter _selectionReporter;

        private PerformanceStateRuleConfiguration _vmoRuleConfiguration;
        /// <summary>
        /// Set from the constructor argument and later reassigned in OkAndClose to the data of
        /// configurable tree entries not marked for deletion.
        /// </summary>
        private RuleSource[] _ruleSources;
        private UnitType _unitType;
        private IPerformanceStateRuleConfigurationHelper _configurationHelper;

        public ICommand OkCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }
        public ICommand ResetSelectedCommand { get; private set; }
        public ICommand ResetAllCommand { get; private set; }

        public AdvancedThresholdConfigurationViewModel(PerformanceStateRuleConfiguration vmoRuleConfiguration,
            ManagementServer managementServer,
            RuleSource[] ruleSources,
            ImageList imageList,
            IScaleThresholdSliderViewModelFactory sliderViewModelFactory,
            IDialogActions dialogActions,
            IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            // Checked first, because the helper is used below to look up the unit and source type
            // before anything else is built.
            if (configurationHelper == null)
            {
                throw new ArgumentNullException(nameof(configurationHelper));
            }

            _configurationHelper = configurationHelper;

            managementServer.NullCheck();

            OkCommand = new DelegateCommand(o => OkAndClose());
            CloseCommand = new DelegateCommand(o => Close());
            ResetSelectedCommand = new DelegateCommand(o => ResetSelected());
            ResetAllCommand = new DelegateCommand(o => ResetAll());

            // Assigned before the tree is created, because the selection callback reads _unitType
            // and _vmoRuleConfiguration when it builds a threshold wrapper.
            _unitType = configurationHelper.LookupUnitType(vmoRuleConfiguration);

            _vmoRuleConfiguration = vmoRuleConfiguration;
            _ruleSources = ruleSources;

            _selectionReporter = new TreeItemSelectionReporter("Selection Reporter",
                (BaseTreeItemViewModel selected) => { SetSelectedItem(selected as ThresholdTreeItemViewModel, sliderViewModelFactory, dialogActions); });

            _selectionTree = new ThresholdTreeViewModel(vmoRuleConfiguration, managementServer, _ruleSources, imageList, _selectionReporter, configurationHelper);

            // The same source type chooses both the info text and the no-selection text, so the
            // two always describe the same kind of source.
            SourceType type = configurationHelper.LookupSourceType(vmoRuleConfiguration);

            SetInfo(type);
            SetNoSelection(type);
        }

        public ThresholdTreeViewModel SelectionTree
        {
            get { return _selectionTree; }
            set
            {
                _selectionTree = value;
            }
        }

        public string Info
        {
            get { return _info; }
            set
            {
                _info = value;
            }
        }

        public string NoSelectionInfo
        {
            get { return _noSelection; }
            set
            {
                _noSelection = value;
            }
        }

        public IScaleThresholdSliderViewModel ThresholdData
        {
            get { return _thresholdData; }
            set
            {
                _thresholdData = value;
                OnPropertyChanged(nameof(ThresholdData));
            }
        }

        public bool IsConfigurable
        {
            get { return _isConfigurable; }
            set
            {
                _isConfigurable = value;
                OnPropertyChanged(nameof(IsConfigurable));
            }
        }

        public Action CloseAction { get; set; }

        public Action RefreshAction { get; set; }

        /// <summary>
        /// Ignores items that are not threshold items and items reporting IsSelected false.
        /// IsConfigurable is updated for every selected item, but ThresholdData is replaced only
        /// for configurable ones, so a non-configurable selection leaves the previous slider in
        /// place.
        /// </summary>
        private void SetSelectedItem(ThresholdTreeItemViewModel selectedItem, IScaleThresholdSliderViewModelFactory sliderViewModelFactory, IDialogActions dialogActions)
        {
            if (selectedItem != null && selectedItem.IsSelected)
            {
                IThresholdDataWrapper wrapper = null;
                IsConfigurable = selectedItem.IsConfigurable;
                if (selectedItem.IsConfigurable)
                {
                    wrapper = new ThresholdOverrideDataWrapper(selectedItem.RuleSource, _vmoRuleConfiguration.RuleType, _unitType, 0, _vmoRuleConfiguration.Unit, _vmoRuleConfiguration.Direction);
                }

                if (wrapper != null)
                {
                    // An ArgumentException from the factory is shown in an error dialog and
                    // ThresholdData keeps its old value.
                    try
                    {
                        ThresholdData = sliderViewModelFactory.CreateViewModel(wrapper, _configurationHelper);
                    }
                    catch (ArgumentException e)
                    {
                        dialogActions.ShowErrorDialog(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// For a source type other than Camera, Server or Disk, _info stays unset and keeps its
        /// previous value, null after construction.
        /// </summary>
        private void SetInfo(SourceType type)
        {
            switch (type)
            {
                case SourceType.Camera:
                    _info = SystemMonitorEventThresholdsResources.AdvancedSpecifyThresholdCameras;
                    break;
                case SourceType.Server:
                    _info = SystemMonitorEventThresholdsResources.AdvancedSpecifyThresholdServers;
                    break;
                case SourceType.Disk:
                    _info = SystemMonitorEventThresholdsResources.AdvancedSpecifyThresholdDisks;
                    break;
            }
        }

        /// <summary>
        /// Follows the same rule as SetInfo: any other source type leaves _noSelection unset.
        /// </summary>
        private void SetNoSelection(SourceType type)
        {
            switch (type)
            {
                case SourceType.Camera:
                    _noSelection = SystemMonitorEventThresholdsResources.AdvancedNoCameraSelected;
                    break;
                case SourceType.Server:
                    _noSelection = SystemMonitorEventThresholdsResources.AdvancedNoServerSelected;
                    break;
                case SourceType.Disk:
                    _noSelection = SystemMonitorEventThresholdsResources.AdvancedNoDiskSelected;
                    break;
            }
        }

        /// <summary>
        /// Does nothing at all when CloseAction is null, so the host has to set it before OK can
        /// save anything.
        /// </summary>
        private void OkAndClose()
        {
            if (CloseAction != null)
            {
                _ruleSources = _selectionTree.RuleSources.Where(d => d.Data.Configurable && !d.ToDelete).Select(s => s.Data).ToArray();
                // Creates run before updates and deletes. If any step fails, the method returns
                // and the dialog stays open. Changes already applied by earlier steps are not
                // undone here.
                if (!CreateRuleSoures(out bool toRefresh))
                {
                    return;
                }

                if (!UpdateRuleSources())
                {
                    return;
                }

                if (!DeleteRuleSources())
                {
                    return;
                }

                CloseAction();
                // Refresh runs only after closing and only when at least one source was created.
                if (toRefresh)
                {
                    RefreshAction();
                }
            }
        }

        /// <summary>
        /// Distinct with RuleSourceComparer makes each source that the comparer treats as equal get
        /// one Delete call. For example, two tree entries marked for deletion that share one source
        /// produce a single call.
        /// </summary>
        private bool DeleteRuleSources()
        {
            RuleSource[] ruleSourcesToBeDeleted =
                   _selectionTree.RuleSources.Where(d => d.ToDelete).Select(s => s.Data)
                       .Distinct(new RuleSourceComparer())
                       .ToArray();
            foreach (RuleSource source in ruleSourcesToBeDeleted)
            {
                // Stops at the first failed delete, so later sources in the array are not
                // attempted.
                if (!HandledVmoAccess.Instance.VmoAccess(source.Delete).Success)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each source marked ToUpdate gets one Update call, with no de-duplication, and the loop
        /// stops at the first failure.
        /// </summary>
        private bool UpdateRuleSources()
        {
            RuleSource[] ruleSourcesToBeUpdated =
                    _selectionTree.RuleSources.Where(d => d.ToUpdate).Select(s => s.Data).ToArray();
            foreach (RuleSource source in ruleSourcesToBeUpdated)
            {
                if (!HandledVmoAccess.Instance.VmoAccess(source.Update).Success)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// toRefresh stays false on failure and becomes true only if every creation succeeded and
        /// there was at least one. For example, two pending creates that both succeed give true,
        /// and zero pending creates give false.
        /// </summary>
        private bool CreateRuleSoures(out bool toRefresh)
        {
            toRefresh = false;
            RuleSource[] ruleSourcesToBeCreated =
                                   _selectionTree.RuleSources.Where(d => d.ToCreate).Select(s => s.Data).ToArray();
            foreach (RuleSource source in ruleSourcesToBeCreated)
            {
                if (!HandledVmoAccess.Instance.VmoAccess(source.Create).Success)
                {
                    return false;
                }
            }

            toRefresh = ruleSourcesToBeCreated.Any();
            return true;
        }

        private void Close()
        {
            CloseAction?.Invoke();
        }

        /// <summary>
        /// Has no effect until a configurable item has produced ThresholdData.
        /// </summary>
        private void ResetSelected()
        {
            if (ThresholdData != null)
            {
                ThresholdData.ResetToDefault();
            }
        }

        /// <summary>
        /// Fetches all devices on the tree first, then resets the current slider, then resets each
        /// rule source the tree exposes.
        /// </summary>
        private void ResetAll()
        {
            _selectionTree.FetchAllDevices();
            ResetSelected();
            foreach (var source in _selectionTree.RuleSources)
                source.ResetToDefault();
        }
    }
}
