/*
 * Base dialog for adding or editing one license plate entry. On OK it stops if registration
 * numbers are empty. Otherwise it sends the single entry to the list manager and closes with
 * success only if the reported count matches the number sent.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform.UI;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    internal abstract class PutLicensePlatesWindow : ChangeLicensePlateListContentsWindow
    {
        protected PutLicensePlatesWindow(string windowTitle, string validateButtonText, Guid listId,
            IList<LicensePlatePropertyDefinition> customFieldDefinitions,
            ILicensePlateListManager licensePlateListManager, MatchListItemViewModel matchListItemToEdit,
            ILicensePlateStyleAliasProvider licensePlateStyleAliasProvider) : base(windowTitle, validateButtonText,
            listId, customFieldDefinitions, licensePlateListManager, matchListItemToEdit,
            licensePlateStyleAliasProvider)
        {
        }

        protected override async void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (CheckForEmptyRegistrationNumbers(e))
                return;

            // CancelClosing stays set while the buttons are disabled and the add is awaited. It is
            // cleared only before DialogResult is assigned, which in WPF closes the dialog.
            CancelClosing = true;

            OkButton.IsEnabled = false;
            CancelButton.IsEnabled = false;

            using (new WaitCursor())
            {
                var licensePlateInfo = CreateLicensePlateInfo();
                var licensePlateInfos = new[] {licensePlateInfo};
                // One entry is sent, so a returned count of 1 gives true and 0 gives false.
                var successful = await LicensePlateListManager.AddLicensePlatesAsync(ListId, licensePlateInfos, true) ==
                                 licensePlateInfos.Length;
                CancelClosing = false;
                DialogResult = successful;
            }
        }
    }
}
