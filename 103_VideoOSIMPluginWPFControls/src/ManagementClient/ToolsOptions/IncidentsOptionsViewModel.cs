/*
 * Holds editable copies of the incident retention days and custom text logo, taken from a
 * ManagerOptions object, and compares them with that object to tell what the user changed. The
 * constructor copies the starting values. The view binds to the two properties, and the setters
 * raise PropertyChanged only on a real change. A caller reads HasChanges and
 * ShouldIncidentGDPRWarningBeVisible first and then calls SaveChanges. SaveChanges writes the
 * changed values into the same ManagerOptions object and passes it to ADtoDAL.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.Common;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.Utilities.Validation;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.ToolsOptions
{
    /// <summary>
    /// ViewModel class used in the IncidentsOptionsView control.
    /// It wraps the <see cref="ManagerOptions"/>Singleton class
    /// </summary>
    public sealed class IncidentsOptionsViewModel
    {
        [NotNull]
        private ADtoDAL _dtoDAL;
        [NotNull]
        private ManagerOptions _originalManagerOptions;
        #region Public Methods & Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dtoDAL"></param>
        /// <param name="originalManagerOptions"></param>
        public IncidentsOptionsViewModel(ADtoDAL dtoDAL, ManagerOptions originalManagerOptions)
        {
            // Both arguments are checked before any field is set. IncidentExtendedPropsConfig must
            // also be non-null, because InitCurrentSettings and every change check dereference it.
            originalManagerOptions.NullCheck(nameof(originalManagerOptions));
            dtoDAL.NullCheck(nameof(dtoDAL));

            _dtoDAL = dtoDAL;
            _originalManagerOptions = originalManagerOptions;

            // The values go through the property setters. The PropertyChanged events raised here
            // reach no one, since nothing can subscribe before the constructor returns.
            InitCurrentSettings();
        }
        #endregion Public Methods & Constructors - End
        
        #region Public Fields & Properties - Start
        private int? _daysToKeepIncidents;
        public int? DaysToKeepIncidents
        {
            get => _daysToKeepIncidents;
            set
            {
                // Nullable comparison: null to null is equal and raises nothing, while 30 to null
                // is a change and notifies.
                if (_daysToKeepIncidents != value)
                {
                    _daysToKeepIncidents = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _customTextLogo;
        public string CustomTextLogo
        {
            get => _customTextLogo;
            set
            {
                if (_customTextLogo != value)
                {
                    _customTextLogo = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion Public Fields & Properties - End

        #region Private Fields & Properties - Start

        //Init the current values when the IncidentsOptionsTab is show on the Tools/Options Page.
        private void InitCurrentSettings()
        {
            CustomTextLogo = _originalManagerOptions.IncidentExtendedPropsConfig.CustomTextLogo;
            DaysToKeepIncidents = _originalManagerOptions.IncidentExtendedPropsConfig.DaysToKeepIncidents;
        }

        /// <summary>
        /// The warning needs an edited, non-null value above the default. An unchanged high value,
        /// or one cleared to null, gives false.
        /// </summary>
        public bool ShouldIncidentGDPRWarningBeVisible =>
            HasDaysToKeepIncidentsChanged && DaysToKeepIncidents.HasValue &&
            DaysToKeepIncidents.Value > Constants.DaysToKeepIncidentsDefault;

        public bool HasChanges => HasDaysToKeepIncidentsChanged || HasCustomTextLogoChanged;

        /// <summary>
        /// This compares against the live options object. After a successful SaveChanges that
        /// object holds the new value, so this and HasChanges turn false.
        /// </summary>
        public bool HasDaysToKeepIncidentsChanged => _daysToKeepIncidents != _originalManagerOptions.IncidentExtendedPropsConfig.DaysToKeepIncidents;

        /// <summary>
        /// String != compares by value, so null against an empty string counts as a change.
        /// </summary>
        private bool HasCustomTextLogoChanged => (_customTextLogo != _originalManagerOptions.IncidentExtendedPropsConfig.CustomTextLogo);

        /// <summary>
        /// Save changes to Global settings on Management Server  
        /// </summary>
        /// <returns>true if saved successful, otherwise false <see cref="SaveChangedGlobalSettingsToDb"/></returns>
        public bool SaveChanges()
        {
            // The edited values are copied into the shared options object before the database
            // call. They are put back when that call returns false, so HasChanges still reports
            // the unsaved edits.
            var hasOptionsChanged = false;
            var previousCustomTextLogo = _originalManagerOptions.IncidentExtendedPropsConfig.CustomTextLogo;
            var previousDaysToKeepIncidents = _originalManagerOptions.IncidentExtendedPropsConfig.DaysToKeepIncidents;
            // Only changed fields are copied into the options object. An unchanged field keeps
            // whatever the object already holds.
            if (HasCustomTextLogoChanged)
            {
                _originalManagerOptions.IncidentExtendedPropsConfig.CustomTextLogo = this.CustomTextLogo;
                hasOptionsChanged = true;
            }

            if (HasDaysToKeepIncidentsChanged)
            {
                _originalManagerOptions.IncidentExtendedPropsConfig.DaysToKeepIncidents = this._daysToKeepIncidents;
                hasOptionsChanged = true;
            }

            // When nothing changed, the database is not called and the method returns true.
            if (hasOptionsChanged && !_dtoDAL.SaveChangedGlobalSettingsToDb(_originalManagerOptions))
            {
                _originalManagerOptions.IncidentExtendedPropsConfig.CustomTextLogo = previousCustomTextLogo;
                _originalManagerOptions.IncidentExtendedPropsConfig.DaysToKeepIncidents = previousDaysToKeepIncidents;
                return false;
            }

            return true;
        }

        #endregion Private Fields & Properties - End

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, for example "CustomTextLogo", so
        /// setters call this without arguments.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
