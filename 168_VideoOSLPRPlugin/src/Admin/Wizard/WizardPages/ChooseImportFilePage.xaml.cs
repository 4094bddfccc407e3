/*
 * Wizard page where the user picks an existing file to import and chooses whether to append.
 * Unlike the export page, ImportFile is the source of truth. It is set only from the open dialog
 * or by a caller, and the text box just mirrors it. Forward navigation is enabled only once
 * ImportFile is non-null, and ApproveNavigation adds no further check.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.UI.Wizard;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
	/// <summary>
	/// Interaction logic for ChooseImportFilePage.xaml
	/// </summary>
	internal partial class ChooseImportFilePage
    {
        private FileInfo _importFile;
        
        public ChooseImportFilePage()
        {
            InitializeComponent();
        }

        public FileInfo ImportFile
        {
            get { return _importFile; }
            set
            {
                _importFile = value;
                // A null value clears the displayed path.
                FileLocationTextBox.Text = value != null ? value.FullName : string.Empty;
            }
        }

        public bool Append
        {
            // An unchecked or indeterminate append button both read as false.
            get { return AppendRadioButton.IsChecked == true; }
            set { AppendRadioButton.IsChecked = value; }
        }

        public override bool ApproveNavigation(NavigationType navigationType)
        {
            return true;
        }

        public override void PageShown(NavigationType navigationType)
        {
            UpdateWizardNavigationButtons();
        }

        public override void PageHided(NavigationType navigationType)
        {
        }

        private void FileLocationTextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Focus reopens the dialog every time no file has been chosen, whatever text the box
            // holds.
            if (ImportFile == null)
            {
                SelectFile_OnClick(null, null);
            }
        }

        private void SelectFile_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
                         {
                             DefaultExt = ".csv",
                             Filter = String.Format(CultureInfo.InvariantCulture, "{0}|*.csv|{1}|*.txt|{2}|*.*", ClientStrings.CvsFileDialog_CsvFiles, ClientStrings.CvsFileDialog_TextFiles, ClientStrings.CvsFileDialog_AllFiles),
                             Multiselect = false,
                             InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                         };

            var showDialog = dialog.ShowDialog();
            if (showDialog.HasValue && showDialog.Value)
            {
                // The file is only recorded here, and ImportFile is left unchanged if the dialog
                // is cancelled.
                ImportFile = new FileInfo(dialog.FileName);
            }

            UpdateWizardNavigationButtons();
        }

        private void UpdateWizardNavigationButtons()
        {
            // The page's state depends on the chosen FileInfo, not on the text box.
            EnableForwardNavigation = ImportFile != null;
        }
    }
}
