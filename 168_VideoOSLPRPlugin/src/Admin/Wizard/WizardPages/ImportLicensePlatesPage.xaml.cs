/*
 * Runs the import step of the license plate wizard. Once the page is shown, it empties the target
 * list unless Append is set, then streams plates from the CSV file to the list manager in batches
 * and moves the wizard forward on success. Navigation stays locked for the whole run.
 * ShowImportFailure is the one failure display: it turns the progress bar red and unlocks Back and
 * Cancel. ImportFile and Append are read when the run starts, so they must be set before the page
 * is shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Media;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.PlateList;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    internal partial class ImportLicensePlatesPage : WizardPage
    {
        /// <summary>
        /// Number of distinct registration numbers collected before each AddLicensePlatesAsync
        /// call; for example, 2,500 distinct plates go out as batches of 1000, 1000 and 500.
        /// </summary>
        private const int PageSize = 1000;

        private readonly Guid _listId;
        private readonly IList<LicensePlatePropertyDefinition> _customFieldDefinitions;
        private readonly ILicensePlateListManager _licensePlateListManager;

        public ImportLicensePlatesPage(Guid listId, IList<LicensePlatePropertyDefinition> customFieldDefinitions, ILicensePlateListManager licensePlateListManager)
        {
            if (customFieldDefinitions == null)
            {
                throw new ArgumentNullException("customFieldDefinitions");
            }
            if (licensePlateListManager == null)
            {
                throw new ArgumentNullException("licensePlateListManager");
            }

            _listId = listId;
            _customFieldDefinitions = customFieldDefinitions;
            _licensePlateListManager = licensePlateListManager;

            InitializeComponent();

            // Every navigation option stays off during the import. Only ShowImportFailure turns
            // Back and Cancel on again, and Forward is never enabled because a successful import
            // navigates forward by itself.
            EnableBackwardNavigation = false;
            EnableForwardNavigation = false;
            EnableWizardCancellation = false;
        }

        public FileInfo ImportFile{ get; set; }

        public bool Append { get; set; }

        public override bool ApproveNavigation(NavigationType navigationType)
        {
            return true;
        }

        public override void PageShown(NavigationType navigationType)
        {
            // Queued on the dispatcher so the import starts after PageShown returns, letting the
            // page render first; ImportLicensePlates catches its own exceptions because it is
            // async void.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(ImportLicensePlates));
        }

        public override void PageHided(NavigationType navigationType)
        {
            
        }

        private async void ImportLicensePlates()
        {
            EnableBackwardNavigation = false;
            EnableForwardNavigation = false;

            ProgressTextBlock.Text = string.Empty;
            ProgressBar.IsIndeterminate = true;
            // Removes the red brush that an earlier failed run may have set, restoring the default
            // bar colour.
            ProgressBar.ClearValue(ForegroundProperty);

            try
            {
                var startTime = DateTime.Now;

                // A failed clear has already shown its message, so the method just returns without
                // importing anything.
                if (!Append)
                {
                    //Clear list
                    var result = await ClearLicensePlateListContents();
                    if (!result)
                    {
                        return;
                    }
                }

                //Import
                var status = await ImportLicensePlatesFromFile();
                if (!status)
                {
                    return;
                }
                
                var endTime = DateTime.Now;
                // Keeps the page visible for at least two seconds; an import that takes 0.5 s
                // waits another 1.5 s before moving forward.
                if (endTime - startTime < TimeSpan.FromSeconds(2))
                {
                    await Task.Delay(TimeSpan.FromSeconds(2) - (endTime - startTime));
                }
                RequestNavigation(NavigationType.ForwardNavigation);
            }
            catch (Exception ex)
            {
                // Catches everything that was not turned into a false result, such as a null or
                // unreadable ImportFile or a server exception, and reports it as a file read
                // error.
                EnvironmentManager.Instance.Log(true, GetType().FullName, string.Format(CultureInfo.InvariantCulture, "Failed to import license plates from file. Exception: {0}", ex));
                ShowImportFailure(ClientStrings.ImportLicensePlatesWizard_ErrorReadingFromFile);
            }
        }

        /// <summary>
        /// Returns false as soon as one batch is not fully added, leaving the remaining plates
        /// unsent; returns true only when every batch was accepted.
        /// </summary>
        private async Task<bool> ImportLicensePlatesFromFile()
        {
            using (var reader = ImportFile.OpenText())
            {
                //Parse the document using the LicensePlateCsvParser
                var parser = new LicensePlateCsvParser(_customFieldDefinitions);

                //Read all license plates in from file, add to memory buffer
                //When memory buffer contains "pageSize" entries, add to server
                //When done, add remaining 
                var memoryBuffer = new Dictionary<string, LicensePlateInfo>(PageSize);
                foreach (var licensePlateInfo in parser.ReadAll(reader))
                {
                    // Keyed by registration number, so a repeated plate within one batch replaces
                    // the earlier entry and does not raise the count; repeats that land in
                    // different batches are each sent.
                    memoryBuffer[licensePlateInfo.LicensePlate.RegistrationNumber] = licensePlateInfo;

                    //Send to server once we have 'PageSize' license plates
                    if (memoryBuffer.Count == PageSize)
                    {
                        if (!await DoImportAndCheckForErrors(memoryBuffer.Values))
                        {
                            return false;
                        }
                        // Cleared only after the awaited call has finished, because Values is a
                        // view over this same dictionary.
                        memoryBuffer.Clear();
                    }
                }

                //If number of license plates isn't dividable by 'PageSize', there will be remaining entries, send them in as well
                if (memoryBuffer.Any())
                {
                    if (!await DoImportAndCheckForErrors(memoryBuffer.Values))
                    {
                        return false;
                    }
                }                
            }
            return true;
        }

        /// <summary>
        /// Shows a message and returns false when the server reports that clearing failed or throws
        /// ActionNotSupportedException; any other exception goes up to ImportLicensePlates.
        /// </summary>
        private async Task<bool> ClearLicensePlateListContents()
        {
            try
            {
                if (!await _licensePlateListManager.ClearListContentsAsync(_listId))
                {
                    ShowImportFailure(ClientStrings.ImportLicensePlatesPage_ProgressTextImportFailed);
                    return false;
                }
            }
            catch (ActionNotSupportedException)
            {
                ShowImportFailure(ClientStrings.ImportLicensePlatesPage_ProgressTextImportFailedReplaceNotSupported);
                return false;
            }
            return true;
        }

        private async Task<bool> DoImportAndCheckForErrors(ICollection<LicensePlateInfo> memoryBuffer)
        {
            var addedLpCount = await _licensePlateListManager.AddLicensePlatesAsync(_listId, memoryBuffer, false);
            // Any mismatch counts as failure; 1000 plates sent with 998 reported as added stops
            // the whole import.
            var failure = memoryBuffer.Count != addedLpCount;
            if (failure)
            {
                ShowImportFailure(ClientStrings.ImportLicensePlatesPage_ProgressTextImportFailed);
                return false;
            }
            return true;
        }

        private void ShowImportFailure(string errorMessage)
        {
            ProgressTextBlock.Text = errorMessage;
            ProgressBar.IsIndeterminate = false;
            // Fills the bar in red so the failure looks different from the running, indeterminate
            // state.
            ProgressBar.SetValue(ForegroundProperty, new SolidColorBrush(Colors.Red));
            ProgressBar.Value = ProgressBar.Maximum;
            EnableBackwardNavigation = true;
            EnableWizardCancellation = true;
        }
    }
}
