/*
 * Backs a global settings view: it loads the shared manager options through the data access layer,
 * exposes them as a bindable property and writes them back on demand. The constructor gets the DAL
 * from the selector and reads the options from the static global settings manager. It falls back
 * to new objects, so bindings never meet null options or null incident properties. SaveChanges
 * saves through a newly fetched DAL and then reads the options back from the global manager. A
 * separate helper copies the custom text logo onto another options object.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using VideoOS.IM.Common.GlobalDefinitions.Configuration;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.Common;
using VideoOS.IM.Plugin.WPFControls.CommonCode;


namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.GlobalSettings
{
    /// <summary>
    /// Interaction logic for GlobalSettings_UserControl.xaml
    /// </summary>
    public partial class GlobalSettings_UserControl : UserControl, INotifyPropertyChanged
    {
        #region Class members

        public event PropertyChangedEventHandler PropertyChanged;

        public ADtoDAL dtoDAL { get; set; }
        private ManagerOptions _managerOptions;

        #endregion Class members

        #region Properties
        public ManagerOptions ManagerOptions
        {
            get => _managerOptions;
            // Raises PropertyChanged only when a different value is assigned, so assigning the
            // current options again causes no rebinding.
            set { if (_managerOptions != value) { _managerOptions = value; NotifyPropertyChanged(); } }
        }
        #endregion

        #region Init.

        /// <summary>
        /// Reads shared options when a DAL is available, then replaces a null options object or
        /// null incident properties with new instances.
        /// </summary>
        public GlobalSettings_UserControl()
        {
            InitializeComponent();

            dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();

            if (dtoDAL != null)
            {
                ManagerOptions = ADtoDAL.GlobalSettingsManager?.ManagerOptionInstance;
            }

            if (ManagerOptions == null)
            {
                ManagerOptions = new ManagerOptions();
            }

            if (ManagerOptions.IncidentExtendedPropsConfig == null)
            {
                ManagerOptions.IncidentExtendedPropsConfig = new IncidentProperties();
            }

            // Set last, so the first binding pass already sees the loaded or defaulted options.
            DataContext = this;
        }

        /// <summary>
        /// Does nothing when no DAL is available, the global manager is missing or the options are
        /// null. A failed save throws instead of returning a flag.
        /// </summary>
        public void SaveChanges()
        {
            var dal = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();
            if (dal != null &&
                ADtoDAL.GlobalSettingsManager != null &&
                ManagerOptions != null)
            {
                if (!dal.SaveChangedGlobalSettingsToDb(ManagerOptions))
                {
                    throw new Exception("Saving extended incident configuration failed.");
                }

                if (dtoDAL != null)
                {
                    // Replaces the edited options with the manager's current instance and raises
                    // PropertyChanged when the reference differs.
                    ManagerOptions = ADtoDAL.GlobalSettingsManager?.ManagerOptionInstance;
                }

                if (ManagerOptions == null)
                {
                    // A null read-back after a successful save is treated as an error, so callers
                    // never continue with no options bound.
                    throw new Exception("After successful save configuration is not accessible.");
                }
            }
        }

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Copies only CustomTextLogo from this control's incident properties into the given
        /// options. If either options object or either incident-properties object is null, nothing
        /// changes.
        /// </summary>
        public void UpdatePropsOnMyFormOnExistingMapConfigObject(ManagerOptions managerOptions)
        {
            if (managerOptions != null &&
                ManagerOptions != null)
            {
                if (managerOptions.IncidentExtendedPropsConfig != null &&
                    ManagerOptions.IncidentExtendedPropsConfig != null)
                {
                    managerOptions.IncidentExtendedPropsConfig.CustomTextLogo = ManagerOptions.IncidentExtendedPropsConfig.CustomTextLogo;
                }
            }
        }

        #endregion
    }
}
