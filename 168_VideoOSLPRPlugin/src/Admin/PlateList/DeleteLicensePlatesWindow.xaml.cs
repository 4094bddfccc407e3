/*
 * Read-only dialog listing the plates chosen for deletion. On OK, it sends only their registration
 * numbers to the list manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    class DeleteLicensePlatesWindow : ChangeLicensePlateListContentsWindow
    {
        public DeleteLicensePlatesWindow(Guid listId, IList<LicensePlatePropertyDefinition> customFieldDefinitions, ILicensePlateListManager licensePlateListManager, IEnumerable<LicensePlateInfo> platesToDelete)
            : base(ClientStrings.DeleteLicensePlatesWindow_Title, listId, customFieldDefinitions, licensePlateListManager, platesToDelete)
        {
            LicensePlateGrid.CanUserAddRows = false;
            LicensePlateGrid.CanUserDeleteRows = false;
            LicensePlateGrid.IsReadOnly = true;
        }

        protected override async void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Any nonzero count closes the dialog with true. For example, 1 deleted out of 3
            // requested still counts as success, unlike the full-count check in the add and edit
            // dialogs.
            int deletedCount = await LicensePlateListManager.DeleteLicensePlatesAsync(ListId, Plates.Select(p => p.LicensePlate.RegistrationNumber).ToArray(), true);
            DialogResult = (deletedCount != 0);
        }
    }
}
