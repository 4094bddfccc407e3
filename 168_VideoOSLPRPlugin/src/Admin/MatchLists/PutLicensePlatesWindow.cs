/*
 * Base for dialogs that store one license plate entry in a list. Its OK handler validates the
 * input, builds a single LicensePlateInfo, and sends it with AddLicensePlatesAsync while the
 * buttons are disabled.
 */
using System;
using System.Collections.Generic;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Background;
using VideoOS.LPR.Plugin.LicensePlateStyles.Aliases;
using VideoOS.Platform.UI;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    internal abstract class PutLicensePlatesWindow : ChangeLicensePlateListContentsWindow
    {
        protected PutLicensePlatesWindow(string windowTitle, string validateButtonText, Guid listId, IList<LicensePlatePropertyDefinition> customFieldDefinitions, ILicensePlateListManager licensePlateListManager, MatchListItemViewModel matchListItemToEdit, ILicensePlateStyleAliasProvider licensePlateStyleAliasProvider)
            : base(windowTitle, validateButtonText, listId, customFieldDefinitions, licensePlateListManager, matchListItemToEdit, licensePlateStyleAliasProvider)
        {
        }

        protected override async void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // When this check returns true the click ends here, with the window open and the
            // buttons unchanged.
            if (CheckForEmptyRegistrationNumbers(e))
            {
                return;
            }

            // CancelClosing stays true while the add is pending and is reset just before
            // DialogResult is set; both buttons are disabled so a second click cannot start
            // another add.
            CancelClosing = true;
            OkButton.IsEnabled = false;
            CancelButton.IsEnabled = false;

            using (new WaitCursor())
            {
                LicensePlateInfo newItem = CreateLicensePlateInfo();

                LicensePlateInfo[] newItems = { newItem };

                // Success means the manager reports exactly one added entry, the length of
                // newItems; any other count sets DialogResult to false.
                bool result = (await LicensePlateListManager.AddLicensePlatesAsync(ListId, newItems, true) == newItems.Length);

                CancelClosing = false;
                DialogResult = result;
            }
        }
    }
}
