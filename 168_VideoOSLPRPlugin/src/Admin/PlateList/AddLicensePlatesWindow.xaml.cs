/*
 * Add dialog that opens with an empty, fully editable grid where the user types new plates. On OK,
 * it rejects empty and duplicate registration numbers, then sends every row to the list manager.
 * It reports success only when the manager's count matches the row count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    class AddLicensePlatesWindow : ChangeLicensePlateListContentsWindow
    {
        /// <summary>
        /// The base receives an empty initial set, so every row in Plates comes from the user.
        /// </summary>
        public AddLicensePlatesWindow(Guid listId, IList<LicensePlatePropertyDefinition> customFieldDefinitions, ILicensePlateListManager licensePlateListManager)
            : base(ClientStrings.AddLicensePlateItemsWindow_WindowTitle, listId, customFieldDefinitions, licensePlateListManager, Enumerable.Empty<LicensePlateInfo>())
        {
            LicensePlateGrid.CanUserAddRows = true;
            LicensePlateGrid.CanUserDeleteRows = true;
            LicensePlateGrid.IsReadOnly = false;
        }

        protected override async void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Each check shows its own error and marks the click handled. Returning early leaves
            // the dialog open so the user can correct the rows.
            if (CheckForEmptyRegistrationNumbers(e)) return;
            if (CheckForDuplicateRegistrationNumbers(e)) return;

            // Setting DialogResult closes a modal window. With 3 rows and 2 added, it closes with
            // false.
            int addedCount = await LicensePlateListManager.AddLicensePlatesAsync(ListId, Plates, true);
            bool successful = (Plates.Count == addedCount);
            DialogResult =  successful; // This sets the result of the Window to true if all items were added
        }

        private bool CheckForDuplicateRegistrationNumbers(RoutedEventArgs e)
        {
            // Grouping uses default string equality, which is case-sensitive, so "AB1" and "ab1"
            // are not duplicates. Each repeated number appears once: rows A, B, A, A yield just
            // "A".
            List<string> duplicateValues = Plates
                .GroupBy(i => i.LicensePlate.RegistrationNumber)
                .Where(g => g.Count() > 1)
                .Select(g => g.Key)
                .ToList();

            if (duplicateValues.Count == 0) return false;

            // The list is non-empty here, so Aggregate has a first element to start from.
            string duplicateList = duplicateValues.Aggregate((a, b) => a + ", " + b);
            MessageBox.Show(this, String.Format(CultureInfo.CurrentCulture, ClientStrings.EditLicensePlatesWindow_DuplicateRegistrationNumbersDetected, duplicateList), ClientStrings.ChangeLicensePlateListContentsWindow_ErrorPopupTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            e.Handled = true;
            return true;
        }
    }
}
