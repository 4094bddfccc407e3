/*
 * Shows a preview of the import file before the import step. When the page is shown, it parses the
 * CSV with the configured custom fields and fills the grid with up to PreviewSize distinct plates.
 * If the file opens and parses that far, both navigation directions are enabled. Any exception is
 * logged, an error text is shown, the grid is hidden and only Back stays available.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.PlateList;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    internal partial class PreviewImportDataPage : WizardPage
    {
        /// <summary>
        /// Caps the preview: reading stops once 40 distinct registration numbers are collected, so
        /// the rest of the file is not parsed on this page.
        /// </summary>
        private const int PreviewSize = 40;

        private readonly IList<LicensePlatePropertyDefinition> _customFieldDefinitions;

        public PreviewImportDataPage(IList<LicensePlatePropertyDefinition> customFieldDefinitions)
        {
            if (customFieldDefinitions == null)
            {
                throw new ArgumentNullException("customFieldDefinitions");
            }
            _customFieldDefinitions = customFieldDefinitions;

            InitializeComponent();

            // Columns are built once from the same definitions handed to the parser, before any
            // rows are bound.
            LicensePlateGrid.CustomFieldDefinitions = _customFieldDefinitions;
            LicensePlateGrid.CreateColumnsInGrid();
        }

        public FileInfo ImportFile { get; set; }

        public override bool ApproveNavigation(NavigationType navigationType)
        {
            return true;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Yes, because we want to handle all exceptions")]
        public override void PageShown(NavigationType navigationType)
        {
            try
            {
                HelpText.Text = ClientStrings.PreviewImportDataPage_HelpText;

                using (var fileStream = ImportFile.OpenRead())
                {
                    using (var reader = new StreamReader(fileStream))
                    {
                        //Parse the document using the LicensePlateCsvParser
                        var parser = new LicensePlateCsvParser(_customFieldDefinitions);

                        //Read license plates in from file and add to LicensePlateGrid until we have read 'PreviewSize' license plates or there are no files left
                        var licensePlates = new Dictionary<string, LicensePlateInfo>(PreviewSize);
                        foreach (var licensePlateInfo in parser.ReadAll(reader))
                        {
                            // A repeated registration number overwrites its earlier row without
                            // raising the count, so the preview holds 40 different plates when the
                            // file contains that many.
                            licensePlates[licensePlateInfo.LicensePlate.RegistrationNumber] = licensePlateInfo;

                            if (licensePlates.Count == PreviewSize)
                            {
                                break;
                            }

                        }
                        LicensePlateGrid.ItemsSource = licensePlates.Values;
                        LicensePlateGrid.Visibility = Visibility.Visible;
                    }
                }
                // Forward is turned on only after a successful read, so the wizard can move on
                // from this page only when the preview worked.
                EnableForwardNavigation = true;
                EnableBackwardNavigation = true;
            }
            catch (Exception ex)
            {
                // Catches every failure, including a null ImportFile or a parse error within the
                // first rows, and leaves Forward off and Back on.
                EnvironmentManager.Instance.Log(true, GetType().FullName, string.Format(CultureInfo.InvariantCulture, "Failed to read from license plates import file. Exception: {0}", ex));
                HelpText.Text = ClientStrings.ImportLicensePlatesWizard_ErrorReadingFromFile;
                LicensePlateGrid.Visibility = Visibility.Hidden;
                EnableForwardNavigation = false;
                EnableBackwardNavigation = true;
            }
        }

        public override void PageHided(NavigationType navigationType)
        {
            
        }
    }
}
