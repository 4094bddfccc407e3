/*
 * Abstract base for the add, edit and delete plate dialogs. The constructor checks its arguments,
 * copies the initial plates into an observable collection bound to the grid, and builds grid
 * columns from the custom field definitions. Subclasses set the grid's editing rights and
 * implement OK. Their OK handlers usually validate with CheckForEmptyRegistrationNumbers, then
 * pass ListId and Plates to the list manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    /// <summary>
    /// Interaction logic for ChangeLicensePlateListContentsWindow.xaml.
    /// </summary>
    abstract partial class ChangeLicensePlateListContentsWindow
    {
        protected readonly Guid ListId;
        protected readonly ILicensePlateListManager LicensePlateListManager;
        /// <summary>
        /// Grid ItemsSource: rows the user adds, removes or edits in the grid are reflected here,
        /// and this is what subclasses submit.
        /// </summary>
        protected readonly ObservableCollection<LicensePlateInfo> Plates = new ObservableCollection<LicensePlateInfo>();

        protected ChangeLicensePlateListContentsWindow(string windowTitle, Guid listId, IList<LicensePlatePropertyDefinition> customFieldDefinitions, ILicensePlateListManager licensePlateListManager, IEnumerable<LicensePlateInfo> initialPlates)
        {
            // listId is a Guid value type, so it has no null check.
            if (windowTitle == null) throw new ArgumentNullException("windowTitle");
            if (customFieldDefinitions == null) throw new ArgumentNullException("customFieldDefinitions");
            if (licensePlateListManager == null) throw new ArgumentNullException("licensePlateListManager");
            if (initialPlates == null) throw new ArgumentNullException("initialPlates");
            
            ClientControl.Instance.RegisterUIControlForAutoTheming(this);

            ListId = listId;
            LicensePlateListManager = licensePlateListManager;
            // The caller's sequence is enumerated once; later grid changes alter this collection,
            // not the caller's sequence.
            foreach (LicensePlateInfo plate in initialPlates)
            {
                Plates.Add(plate);
            }

            // Creates the XAML controls, including LicensePlateGrid, which the lines below need.
            InitializeComponent();

            Title = windowTitle;
            LicensePlateGrid.ItemsSource = Plates;
            LicensePlateGrid.CustomFieldDefinitions = customFieldDefinitions;
            LicensePlateGrid.CreateColumnsInGrid();
        }

        /// <summary>
        /// Returns true, after showing an error and marking the event handled, if any plate has a
        /// null or empty registration number. Whitespace-only numbers pass.
        /// </summary>
        protected bool CheckForEmptyRegistrationNumbers(RoutedEventArgs e)
        {
            if (Plates.Any(p => String.IsNullOrEmpty(p.LicensePlate.RegistrationNumber)))
            {
                MessageBox.Show(this, ClientStrings.ChangeLicensePlateListContentsWindow_ErrorPopupMessage,
                                ClientStrings.ChangeLicensePlateListContentsWindow_ErrorPopupTitle, MessageBoxButton.OK,
                                MessageBoxImage.Error);
                e.Handled = true;
                return true;
            }
            return false;
        }
        protected abstract void OkButton_Click(object sender, RoutedEventArgs e);
    }
}
