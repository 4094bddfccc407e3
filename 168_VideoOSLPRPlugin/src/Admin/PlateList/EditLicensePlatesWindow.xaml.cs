/*
 * Dialog for changing existing plates. Cells are editable except those in the first grid column,
 * and rows cannot be added or removed. On OK, it sends every row through AddLicensePlatesAsync,
 * the same call the add dialog uses, and reports success only if the returned count equals the row
 * count.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    class EditLicensePlatesWindow : ChangeLicensePlateListContentsWindow
    {
        public EditLicensePlatesWindow(Guid listId, IList<LicensePlatePropertyDefinition> customFieldDefinitions, ILicensePlateListManager licensePlateListManager, IEnumerable<LicensePlateInfo> platesToEdit)
            : base(ClientStrings.EditLicenePlatesWindow_Title, listId, customFieldDefinitions, licensePlateListManager, platesToEdit)
        {
            LicensePlateGrid.CanUserAddRows = false;
            LicensePlateGrid.CanUserDeleteRows = false;
            LicensePlateGrid.IsReadOnly = false;
            // The handler is attached after the base constructor has built the grid's columns, so
            // Columns[0] exists when edits begin.
            LicensePlateGrid.BeginningEdit += LicensePlateGrid_BeginningEdit;
        }

        /// <summary>
        /// Cancels any edit that starts in the first column, so those cells keep the values they
        /// were loaded with.
        /// </summary>
        void LicensePlateGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            if(e.Column.Equals(LicensePlateGrid.Columns[0]))
            {
                e.Cancel = true;
            }
        }

        protected override async void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the empty-number check runs here; no duplicate check is made before submitting.
            if (CheckForEmptyRegistrationNumbers(e)) return;

            int updatedCount = await LicensePlateListManager.AddLicensePlatesAsync(ListId, Plates, true);
            // For example, 4 rows with 4 updated gives true; 4 rows with 3 updated closes the
            // dialog with false.
            bool successful = (Plates.Count == updatedCount);
            DialogResult = successful; // This sets the result of the Window to true if all items were updated
        }
    }
}
