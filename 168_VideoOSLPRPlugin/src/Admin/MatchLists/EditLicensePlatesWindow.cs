/*
 * Specializes PutLicensePlatesWindow for editing one existing match list item. The constructor
 * supplies the edit title and button text, then binds country modules to plate aliases. EndInit
 * locks the value, alias and type fields once the base has built the controls. OK records a
 * telemetry event before the base save runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.LicensePlateStyles.Aliases;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    /// <summary>
    /// Window for editing a license plate in a match list
    /// </summary>
    internal sealed class EditLicensePlatesWindow : PutLicensePlatesWindow
    {
        #region Instance management

        internal EditLicensePlatesWindow(
            Guid listId,
            System.Collections.Generic.IList<LicensePlatePropertyDefinition> customFieldDefinitions,
            ILicensePlateListManager licensePlateListManager,
            MatchListItemViewModel matchListItemToEdit,
            ILicensePlateStyleAliasProvider licensePlateStyleAliasProvider)
            : base(ClientStrings.EditLicenePlatesWindow_Title, ClientStrings.ChangeLicensePlateListContentsWindow_EditButton, listId, customFieldDefinitions, licensePlateListManager, matchListItemToEdit, licensePlateStyleAliasProvider)
        {
            BindCountryModulesWithLicensePlateAliases();
        }

        #endregion //Instance management

        #region Public methods

        /// <summary>
        /// Must call base.EndInit first, because the controls disabled below exist only after the
        /// base initialization.
        /// </summary>
        public override void EndInit()
        {
            // Call base class end init method to affect call to initialize component before modifying it.
            base.EndInit();

            // Disable the fields that identify the match list item
            MatchListItemValueTextBox.IsEnabled = false;
            MatchListAliasComboBox.IsEnabled = false;
            MatchListItemTypeComboBox.IsEnabled = false;
        }

        #endregion //Public methods

        #region Button event handlers

        protected override void OkButton_Click(object sender, RoutedEventArgs e)
        {
            LicensePlateListManager.GetMatchListTelemetryClient().TrackLPRTabMatchListItemEdited(MatchListItem.MatchListItemType);
            // Telemetry is tracked before delegating, so it is recorded on every OK click
            // regardless of what the base handler then does.
            base.OkButton_Click(sender, e);
        }

        #endregion
    }
}
