using System;
using System.Globalization;
using System.Windows.Forms;

using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.GlobalDefinitions.Configuration;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.IM.Common.Service.Common;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.ManagementClient.ExceptionDialog;
using VideoOS.IM.Plugin.WPFControls.ManagementClient.OEM;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.CommonCode.OEM;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.ToolsOptions
{
    /// <summary>
    /// This class is used to Display the Panel for the incidents tools/options dialog
    /// </summary>
    public sealed class IncidentsOptionsDialogPlugin : ToolsOptionsDialogPlugin
    {
        private IncidentsOptionsViewModel _incidentsOptionsViewModel;

        private IncidentsOptionsDialogControl _incidentsOptionsDialogControl;

        #region Public Fields & Properties - Start
        #region Fields & Properties from implementing abstract class ToolsOptionsDialogPlugin - Start
        public override Guid Id => Constants.IncidentManagerPluginId;

        public override string Name => Strings.Incidents;

        #endregion Fields & Properties from implementing abstract class ToolsOptionsDialogPlugin - End
        #endregion Public Fields & Properties - End

        #region Private Methods - Start

        /// <summary>
        /// Gets a new instance of IncidentsOptionsDialogControl when the tools/options dialog needs to be generated.
        /// </summary>
        /// <returns>a new instance of a ToolsOptionsDialogUserControl</returns>
        public override ToolsOptionsDialogUserControl GenerateUserControl()
        {
            // The selector delegate may itself be null. In that case ?.Invoke leaves dtoDAL null
            // and the stored options are not read.
            var dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();

            // If Tools/Options/Incidents is opened on a newly installed Management Server with no GlobalSettingsManager, the ManagerOptionInstance is `null`.
            // The ManagerOptionInstance singleton will then be created and stored in the database with default values when saving.
            // This ensures that the Setting is globally stored on one central database shared amongst all distributed services.
            ManagerOptions managerOptions = null;
            if (dtoDAL != null)
            {
                // dtoDAL only decides whether this read happens. The options object comes from the
                // static ADtoDAL.GlobalSettingsManager.
                managerOptions = ADtoDAL.GlobalSettingsManager?.ManagerOptionInstance;
            }

            managerOptions = managerOptions ?? new ManagerOptions();

            // The view model reads IncidentExtendedPropsConfig members without null checks, so
            // this value must be non-null before construction.
            managerOptions.IncidentExtendedPropsConfig = managerOptions.IncidentExtendedPropsConfig ?? new IncidentProperties();

            // The view model rejects a null dtoDAL, so this line needs the selector to have
            // produced one.
            _incidentsOptionsViewModel = new IncidentsOptionsViewModel(dtoDAL, managerOptions);
            _incidentsOptionsDialogControl = new IncidentsOptionsDialogControl(_incidentsOptionsViewModel);
            return _incidentsOptionsDialogControl;
        }

        public override void Init() { }

        public override void Close()
        {
            // The control is null when the dialog closes before a page was generated.
            _incidentsOptionsDialogControl?.Close();
        }

        /// <summary>
        /// Saves changes to <see cref="IncidentsOptionsViewModel"/> to central global settings on Mgmt Server
        /// </summary>
        /// <returns>true if success. false will force client to stay and correct data</returns>
        public override bool SaveChanges()
        {
            // Returning true lets the dialog close. When there is nothing to save, no permission
            // check or warning is needed.
            if (_incidentsOptionsViewModel == null || !_incidentsOptionsViewModel.HasChanges)
            {
                return true; // changes saved if there are no changes
            }

            // Write rights are checked only once there is something to save. Returning false keeps
            // the dialog open.
            var hasGenericWritePrivilege = GlobalFunctionsWPFControls.CheckPermission("77FA1106-FA1D-4C52-A945-B6F87F89DEEC", "GENERIC_WRITE");

            if (!hasGenericWritePrivilege)
            {
                SecurityAccess.DifferentiatedAdministrationRights.ShowNotAllowedDialog();
                return false;
            }

            // Short-circuit evaluation shows the warning only when the retention days changed to
            // more than the default. Answering No cancels the save and keeps the dialog open.
            if (_incidentsOptionsViewModel.ShouldIncidentGDPRWarningBeVisible && 
                ShowIncidentGDPRWarningDialogBox() == DialogResult.No)
            {
                return false;
            }

            return _incidentsOptionsViewModel.SaveChanges();
        }

        private DialogResult ShowIncidentGDPRWarningDialogBox()
        {
            string message = string.Format(CultureInfo.CurrentCulture,
                Strings.GDPRIncidentProjectRetentionTimeWarning,
                OemResources.Instance.ProductNameWithoutCompany,
                OemResources.Instance.PrivacyGuideUrl);

            // The start index and length let the message box render the URL as a link. With no URL
            // both stay 0, and IndexOf gives -1 if the formatted message lacks the URL.
            int urlStartIndex = 0;
            int urlLength = 0;
            if (!string.IsNullOrEmpty(OemResources.Instance.PrivacyGuideUrl))
            {
                urlStartIndex = message.IndexOf(OemResources.Instance.PrivacyGuideUrl, StringComparison.Ordinal);
                urlLength = OemResources.Instance.PrivacyGuideUrl.Length;
            }

            return Utils.ShowMessageYesNoButtons(
                OemResources.Instance.ManagerApplicationName,
                message,
                OemResources.Instance.PrivacyGuideUrl,
                urlStartIndex,
                urlLength,
                MessageBoxIcon.Warning,
                null);
        }

        #endregion Private Methods - End
    }
}
