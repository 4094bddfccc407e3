using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.LicensePlateStyles.Aliases;
using VideoOS.Platform.UI;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    /// <summary>
    /// Interaction logic for Delete mathc list items
    /// </summary>
    internal sealed class DeleteLicensePlatesWindow : ChangeLicensePlateListContentsWindow
    {
        #region Instance management

        internal DeleteLicensePlatesWindow(
            Guid listId,
            System.Collections.Generic.IList<LicensePlatePropertyDefinition> customFieldDefinitions,
            ILicensePlateListManager licensePlateListManager,
            MatchListItemViewModel matchListItemsToDelete,
            ILicensePlateStyleAliasProvider licensePlateStyleAliasProvider)
            : base(ClientStrings.DeleteLicensePlatesWindow_Title, ClientStrings.ChangeLicensePlateListContentsWindow_DeleteButton, listId, customFieldDefinitions, licensePlateListManager, matchListItemsToDelete, licensePlateStyleAliasProvider)
        {
            BindCountryModulesWithLicensePlateAliases();
        }

        #endregion //Instance management

        #region Public methods

        /// <summary>
        /// The item is shown read-only here, so every field that identifies the entry is locked
        /// after the base class has built the controls.
        /// </summary>
        public override void EndInit()
        {
            // Call base class end init method to affect call to initialize component before modifying it.
            base.EndInit();

            // Disable elements
            MatchListItemValueTextBox.IsEnabled = false;
            MatchListAliasComboBox.IsEnabled = false;
            MatchListItemTypeComboBox.IsEnabled = false;
        }

        #endregion //Public methods

        #region Button event handlers

        /// <summary>
        /// Telemetry is recorded before the delete runs, so it is counted even when the server
        /// deletes nothing or the call fails.
        /// </summary>
        protected override async void OkButton_Click(object sender, RoutedEventArgs e)
        {
            LicensePlateListManager.GetMatchListTelemetryClient().TrackLPRTabMatchListItemDeleted(MatchListItem.MatchListItemType);

            // Important: this call must be made by the button that closes the window
            CancelClosing = true;

            // Disable buttons. Window will close when we are done.
            OkButton.IsEnabled = false;
            CancelButton.IsEnabled = false;
            using (new WaitCursor())
            {
                // The entry is matched on its value and item type only; custom field values are
                // not sent.
                var deletedMatchListItemsCount = await LicensePlateListManager.DeleteLicensePlatesAsync(ListId, new[] { new LicensePlate { RegistrationNumber = MatchListItem.Value, MatchListItemType = MatchListItem.MatchListItemType } }, true);

                // Reset flag such that window can close
                CancelClosing = false;

                // A count of zero means nothing was deleted, so the dialog reports false and the
                // caller can treat the list as unchanged.
                DialogResult = deletedMatchListItemsCount != 0;
            }
        }

        #endregion //Button event handlers
    }
}
