/*
 * Wizard page where the user chooses the file a named list is exported to and the delimiter
 * between records. The path text box drives the page: the save dialog only fills in its text, and
 * the forward button is enabled only while that text is not blank. When the user moves forward,
 * the text is turned into a FileInfo through ExportFile. If that fails, the error is shown and the
 * page stays put. ExportFile is therefore only current after a forward navigation has been
 * approved.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.UI.Wizard;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
	/// <summary>
	/// Interaction logic for ChooseExportDestinationPage.xaml
	/// </summary>
	internal partial class ChooseExportDestinationPage
	{
		#region Private

		private readonly string _listName;

	    private FileInfo _exportFile;

		#endregion

		#region Public

        public ChooseExportDestinationPage(string listName)
		{
			_listName = listName;
			// The list name is required because it becomes the default file name offered in the
			// save dialog.
			if (listName == null)
			{
				throw new ArgumentNullException("listName");
			}

			InitializeComponent();
		}

        public FileInfo ExportFile
        {
			get { return _exportFile; }
            set
            {
                _exportFile = value;
                // Assigning null clears the text box, and any other value shows its full path.
                FileLocationTextBox.Text = value != null ? value.FullName : string.Empty;
            }
        }

		public string RecordDelimiter
		{
            // Any state other than an explicitly checked comma button, including unchecked or
            // indeterminate, yields ";".
            get { return (CommaRadioButton.IsChecked == true) ? ("," ):( ";"); }
            // Any value other than ",", including null, sets the comma button to unchecked.
            set { CommaRadioButton.IsChecked = value == ","; }
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
			Justification = "We need to handle a large amount of different exception types.")]
		public override bool ApproveNavigation(NavigationType navigationType)
		{
			// Only forward moves check the path, so the user can always go back.
			if (navigationType == NavigationType.ForwardNavigation)
			{
				try
				{
					// A path that FileInfo rejects, such as one with invalid characters, throws
					// here.
					UpdateExportFile();
				}
				catch (Exception ex)
				{
					var message = String.Format(CultureInfo.CurrentUICulture,
                        ClientStrings.ChooseExportDestinationPage_ExportFileCreationFailedMessage, ex.Message);
					MessageBox.Show(message, ClientStrings.ChooseExportDestinationPage_ExportFileCreationFailedMessageboxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    // Returning false keeps the wizard on this page so the path can be corrected.
                    return false;
				}
			}

		    return true;
		}

		public override void PageShown(NavigationType navigationType)
		{
			UpdateWizardNavigationButtons();
		}

		public override void PageHided(NavigationType navigationType)
		{
		}

		#endregion

		#region Private methods

		private void FileLocationTextBox_OnGotFocus(object sender, RoutedEventArgs e)
		{
		    // The dialog opens on focus only while nothing has been chosen and the box is blank,
		    // so later focus lets the text be edited.
		    if (ExportFile == null && string.IsNullOrWhiteSpace(FileLocationTextBox.Text))
		    {
		        // The click handler ignores its arguments, so nulls are passed.
		        SelectFile_OnClick(null, null);
		    }
		}

		private void SelectFile_OnClick(object sender, RoutedEventArgs e)
		{
			var dialog = new SaveFileDialog
			{
                FileName = _listName + ".csv",
                AddExtension = true,
				DefaultExt = "csv",
                Filter = String.Format(CultureInfo.InvariantCulture, "{0}|*.csv|{1}|*.txt|{2}|*.*", ClientStrings.CvsFileDialog_CsvFiles, ClientStrings.CvsFileDialog_TextFiles, ClientStrings.CvsFileDialog_AllFiles),
				InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
			};

			var showDialog = dialog.ShowDialog();
			// ShowDialog returns a nullable bool, and only an explicit true, meaning the user
			// confirmed, copies the name; cancelling leaves the text unchanged.
			if (showDialog.HasValue && showDialog.Value)
			{
				// Only the text is updated here; ExportFile is created from it during forward
				// navigation.
				FileLocationTextBox.Text = dialog.FileName;
			}

			UpdateWizardNavigationButtons();
		}

		private void UpdateExportFile()
		{
			// Blank text leaves any earlier ExportFile in place.
			if (!string.IsNullOrWhiteSpace(FileLocationTextBox.Text))
            {
                ExportFile = new FileInfo(FileLocationTextBox.Text);
			}
		}

		private void UpdateWizardNavigationButtons()
		{
            EnableForwardNavigation = !string.IsNullOrWhiteSpace(FileLocationTextBox.Text);
		}

		#endregion
	}
}
