using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using VideoOS.Administration.WpfControls.View;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    ///   ViewModel for Scale based Rule.
    /// </summary>
    public class ScaleThresholdViewModel : ViewModelBase, IScaleThresholdViewModel, IVmoUpdatable
    {
        private string _thresholdName;
        private ScaleThresholdSliderViewModel _scaleThresholdSliderViewModel;
        private readonly ThresholdDataWrapper _thresholdData;
        private readonly PerformanceStateRuleConfiguration _vmoRuleConfiguration;
        private readonly ManagementServer _managementServer;
        private readonly ImageList _imageList;
        private readonly IDialogActions _dialogActions;

        private readonly ICommand _advancedRuleConfigurationCommand;
        private readonly ICommand _ruleCommand;
        private IPerformanceStateRuleConfigurationHelper _configurationHelper;
        private bool _enableAdvancedConfiguration;

        private RuleSource[] _ruleSources;

        /// <summary>
        ///   Rule Sources for the Instance
        /// </summary>
        internal RuleSource[] RuleSources
        {
            // Queried from the management server lazily, on first read only; RefreshRuleSources
            // clears the cache so the next read queries again.
            get { return _ruleSources ?? (_ruleSources = _managementServer.QueryAllRuleSources()); }
        }

        /// <summary>
        ///   Constructor for the Scale based ViewModel.
        /// </summary>
        public ScaleThresholdViewModel(PerformanceStateRuleConfiguration vmoRuleConfiguration,
            ManagementServer managementServer, ImageList imageList, IDialogActions dialogActions, IScaleThresholdSliderViewModelFactory scaleThresholdSliderViewModelFactory, IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            // dialogActions is checked first because its ConfigurationChanged callback is handed
            // to the data wrapper below.
            if (dialogActions == null)
            {
                throw new ArgumentNullException("dialogActions", "dialogActions must be filled");
            }
            if (scaleThresholdSliderViewModelFactory == null)
            {
                throw new ArgumentNullException("scaleThresholdSliderViewModelFactory");
            }
            
            if (configurationHelper == null)
            {
                throw new ArgumentNullException("configurationHelper");
            }
                // The wrapper owns the working copy of the rule; IsDirty, Save and Undo all go
                // through it.
                _thresholdData = new ThresholdDataWrapper(vmoRuleConfiguration, dialogActions.ConfigurationChanged, configurationHelper);
            _dialogActions = dialogActions;
            _advancedRuleConfigurationCommand = new DelegateCommand(o => LaunchAdvancedConfigurationDialog());
            _ruleCommand = new DelegateCommand(o => LaunchRuleDialog());

            _vmoRuleConfiguration = vmoRuleConfiguration;
            _managementServer = managementServer;
            _imageList = imageList;
            _configurationHelper = configurationHelper;

            // The Rule Name is the rule type in this case.

            _thresholdName = configurationHelper.LookupRuleTypeName(vmoRuleConfiguration);
                    // Read once at construction; the EnableAdvancedConfiguration setter can
                    // override it later.
                    _enableAdvancedConfiguration = configurationHelper.LookupAdvancedConfigurationEnabled(vmoRuleConfiguration.RuleType);
            
            // An ArgumentException from the factory is shown to the user rather than thrown, so
            // the view model still gets built with a null slider view model.
            try
            {
                _scaleThresholdSliderViewModel = scaleThresholdSliderViewModelFactory.CreateViewModel(_thresholdData, configurationHelper);
            }
            catch (ArgumentException x)
            {
                _dialogActions.ShowErrorDialog(x.Message);
                    
            }
            
        }

        /// <summary>
        ///   Command associated with the advanced rule configuration button
        /// </summary>
        public ICommand AdvancedRuleConfigurationCommand
        {
            get { return _advancedRuleConfigurationCommand; }
        }

        /// <summary>
        ///   Command associated with the rule button
        /// </summary>
        public ICommand RuleCommand
        {
            get { return _ruleCommand; }
        }

        /// <summary>
        ///   The name of the threshold.
        /// </summary>
        public string ThresholdName
        {
            get { return _thresholdName; }
            set
            {
                _thresholdName = value;
                OnPropertyChanged("ThresholdName");
            }
        }

        /// <summary>
        ///   Visibility property for the Overlay. Cannot be private or else the XAML Designer won't see the property.
        /// </summary>
        public bool OverlayVisible
        {
            // True whenever the rule is disabled, so the overlay covers the sliders exactly while
            // Enabled is false.
            get { return _thresholdData.Disabled; }
        }

        /// <summary>
        ///   The negate of the threshold data wrappers Disabled property.
        /// </summary>
        public bool Enabled
        {
            get { return !_thresholdData.Disabled; }
            set
            {
                // The new state is applied and announced before the default check below, so that
                // Save writes the enabled state.
                EnabledChanged(value);

                // Only switching on needs the default check; switching off stops after
                // EnabledChanged.
                if (!_thresholdData.Disabled)
                {
                    // value doesn't exist in the configuration
                    if (_thresholdData.CriticalThreshold.Equals(-1d)
                        && _thresholdData.WarningThreshold.Equals(-1d))
                    {
                        // Both thresholds at -1 means no values are stored yet; saving is expected
                        // to write defaults so the values can be read again.
                        _thresholdData.Save(); // Write out default configurations

                        if (_thresholdData.CriticalThreshold.Equals(-1d)
                            && _thresholdData.WarningThreshold.Equals(-1d))
                        {
                            // If both are still -1 after saving, no defaults could be written, so
                            // the user is warned and the rule is switched back off and saved
                            // disabled.
                            _dialogActions.ShowWarningDialogAction();
                            EnabledChanged(false);
                            _thresholdData.Save();
                        }

                        // this call updates the sliders.  It needs a reload if they are used for the first time.
                        if (_scaleThresholdSliderViewModel != null)
                        {
                            ScaleThresholdSliderViewModel.ThresholdSliderViewModel.ReloadConfiguration();
                        }

                    }
                }
            }
        }

        /// <summary>
        ///   Advanced Configuration is only enabled if both this configuration and the parent (Scale) configuration are enabled.
        /// </summary>
        public bool EnableAdvancedConfiguration
        {
            // Always false while the rule is disabled, whatever the stored flag holds.
            get { return _enableAdvancedConfiguration && Enabled; }
            set { _enableAdvancedConfiguration = value; }
        }

        /// <summary>
        /// The three notifications keep the checkbox, the overlay and the advanced button in step,
        /// since all of them derive from Disabled.
        /// </summary>
        private void EnabledChanged(bool value)
        {
            _thresholdData.Disabled = !value;
            OnPropertyChanged("Enabled");
            OnPropertyChanged("OverlayVisible");
            OnPropertyChanged("EnableAdvancedConfiguration");
            // Null when the factory threw in the constructor.
            if (_scaleThresholdSliderViewModel != null)
            {
                _scaleThresholdSliderViewModel.Enabled = value;
            }
        }

        /// <summary>
        ///   Scale threshold view model (sliders and textbox)
        /// </summary>
        public ScaleThresholdSliderViewModel ScaleThresholdSliderViewModel
        {
            get { return _scaleThresholdSliderViewModel; }
            set
            {
                _scaleThresholdSliderViewModel = value;
                OnPropertyChanged("ScaleThresholdSliderViewModel");
            }
        }


        /// <summary>
        ///   Creates the advanced configuration window for the Scale based threshold.
        /// </summary>
        /// <returns>The advanced configuration window for a rule.</returns>
        public AdvancedThresholdConfigurationUserControl CreateAdvancedThresholdWindow()
        {
            // Cleared first so the dialog gets sources fresh from the server, not a cached list.
            RefreshRuleSources();

            // Only sources of this rule's type are passed; e.g. 10 sources of which 3 match this
            // RuleType gives the dialog 3.
            var vm = new AdvancedThresholdConfigurationViewModel(_vmoRuleConfiguration, _managementServer,
                RuleSources.Where(i => i.RuleType == _vmoRuleConfiguration.RuleType).ToArray(), _imageList,
                new ScaleThresholdSliderViewModelFactory(), _dialogActions, _configurationHelper);
            var window = new AdvancedThresholdConfigurationUserControl();
            vm.CloseAction = window.Close;
            // Lets the dialog drop the cached sources after it changes them on the server.
            vm.RefreshAction = RefreshRuleSources;
            window.DataContext = vm;
            window.Center();

            return window;
        }

        // Refresh the RuleSources member so that the next time its referenced, its updated.
        private void RefreshRuleSources()
        {
            _ruleSources = null;
        }

        private void LaunchRuleDialog()
        {
            _dialogActions.ShowRuleDialog();
        }

        private void LaunchAdvancedConfigurationDialog()
        {
            _dialogActions.ShowCenteredDialogAction(CreateAdvancedThresholdWindow());
        }

        /// <summary>
        ///   Indicates if this item has unsaved changes.
        /// </summary>
        /// <returns><code>True</code>if threshold was changed.</returns>
        public bool IsDirty()
        {
            return _thresholdData.IsDirty();
        }

        /// <summary>
        ///   Saves the items changes.
        /// </summary>
        public void Save()
        {
            _thresholdData.Save();
        }

        /// <summary>
        ///   Undo the items changes.
        /// </summary>
        public void Undo()
        {
            _thresholdData.Undo();
        }
    }
}
