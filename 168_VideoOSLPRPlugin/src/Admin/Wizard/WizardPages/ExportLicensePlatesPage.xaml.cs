/*
 * Writes every plate of one list to a CSV file while the page reports progress. When the page is
 * shown, the export is queued on the dispatcher. It then reads the plate count to scale the
 * progress bar and fetches plates in pages of PageSize. Each plate becomes one record: the
 * registration number, then the custom field values in display order. ExportFile and
 * RecordDelimiter are read only when the export runs, so they need to be set before the page is
 * shown. On success the page requests forward navigation; on failure it turns the bar red and
 * enables Back and Cancel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using CsvHelper;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.PlateList;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    /// <summary>
    /// Interaction logic for ExportLicensePlatesPage.xaml
    /// </summary>
    internal partial class ExportLicensePlatesPage
    {
        #region Member Variables

        /// <summary>
        /// Page length for the fetch loop; a page shorter than this ends it. For example, 2500
        /// plates are read as pages of 1000, 1000 and 500, while exactly 2000 needs a third request
        /// that must come back shorter.
        /// </summary>
        private const int PageSize = 1000;

        private readonly Guid _listId;
        private readonly ILicensePlateListManager _licensePlateListManager;
        /// <summary>
        /// Column indexes of the custom fields, sorted by DisplayOrder; they set the order of the
        /// CSV columns after the registration number.
        /// </summary>
        private readonly List<int> _columnIndexInDisplayOrder;

        #endregion

        public ExportLicensePlatesPage(Guid listId, IEnumerable<LicensePlatePropertyDefinition> customFieldDefinitions, ILicensePlateListManager licensePlateListManager)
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
            _licensePlateListManager = licensePlateListManager;
            // OrderBy is a stable sort, so definitions with equal DisplayOrder keep the order in
            // which they were passed in.
            _columnIndexInDisplayOrder = customFieldDefinitions
                .OrderBy(cfd => cfd.DisplayOrder)
                .Select(cfd => cfd.ColumnIndex)
                .ToList();

            InitializeComponent();

            // navigation - disable default navigation buttons
            EnableBackwardNavigation = false;
            EnableForwardNavigation = false;
            EnableWizardCancellation = false;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the file the license plates are exported to.
        /// </summary>
        public FileInfo ExportFile { get; set; }

        /// <summary>
        /// Gets or sets the delimiter used between the fields of a record.
        /// </summary>
        public string RecordDelimiter { get; set; }

        #endregion

        #region Wizard Page Overrides

        /// <summary>
        /// Gets a value indicating whether this wizard page is valid and ready to be navigated away from or the wizard finished.
        /// </summary>
        /// <param name="navigationType">Type of the navigation that is from this page to the next page.</param>
        /// <returns>True if this wizard page is valid and ready to be navigated away from, otherwise false.</returns>
        public override bool ApproveNavigation(NavigationType navigationType)
        {
            return true;
        }

        /// <summary>
        /// Called when this wizard page is shown.
        /// </summary>
        public override void PageShown(NavigationType navigationType)
        {
            // BeginInvoke only queues the export, so PageShown returns first. The export then runs
            // on the UI thread and yields at each await.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(ImportLicensePlates));
        }

        /// <summary>
        /// Called when this wizard page is hided.
        /// </summary>
        public override void PageHided(NavigationType navigationType)
        {
            // nothing to do
        }

        #endregion

        #region Export

        /// <summary>
        /// Despite its name, this method runs the export. It is async void, so nothing awaits it;
        /// PerformExport catches its own exceptions and returns false instead.
        /// </summary>
        private async void ImportLicensePlates()
        {
            EnableBackwardNavigation = false;
            EnableForwardNavigation = false;

            ProgressTextBlock.Text = string.Empty;
            ProgressBar.Value = 0d;
            ProgressBar.IsIndeterminate = false;
            // Removes the red brush that ShowExportFailiure may have left from an earlier failed
            // run.
            ProgressBar.ClearValue(Control.ForegroundProperty);

            DateTime startTime = DateTime.Now;
            bool success = await PerformExport();
            DateTime endTime = DateTime.Now;

            // keep the page visible for a minimum amount of time
            if (endTime - startTime < TimeSpan.FromSeconds(2d))
            {
                // Pads the wait up to two seconds; for example, an export taking 0.5 s waits
                // another 1.5 s.
                await Task.Delay(TimeSpan.FromSeconds(2d) - (endTime - startTime));
            }

            // On failure the page stays open, and ShowExportFailiure has already enabled Back and
            // Cancel.
            if (success)
            {
                RequestNavigation(NavigationType.ForwardNavigation);
            }
        }

        private async Task<bool> PerformExport()
        {
            try
            {
                // The count only scales the progress bar; the loop below stops on a short page,
                // not on this total.
                int plateCount = await _licensePlateListManager.GetLicensePlateCountAsync(_listId, string.Empty);
                ProgressBar.Maximum = plateCount;

                // CreateText overwrites any existing file. Disposing the writers flushes whatever
                // was written, including on early return.
                using (StreamWriter streamWriter = ExportFile.CreateText())
                using (CsvWriter csvWriter = new CsvWriter(streamWriter, System.Globalization.CultureInfo.CurrentCulture))
                {
                    // Set before any field is written, so every record uses the same separator.
                    csvWriter.Configuration.Delimiter = RecordDelimiter;

                    int offset = 0;
                    int exportCount = 0;
                    bool morePlates = true;

                    while (morePlates)
                    {
                        LicensePlateInfo[] plates = await _licensePlateListManager.GetLicensePlatesAsync(_listId, offset, PageSize, string.Empty, false);
                        // A null page stops the export; records already written stay in the file.
                        if (plates == null)
                        {
                            ShowExportFailiure(ClientStrings.ExportLicensePlatesPage_NoLicensePlatesReturned);
                            return false;
                        }

                        foreach (LicensePlateInfo plate in plates)
                        {
                            WritePlateCsvRecord(plate, csvWriter);
                        }

                        exportCount += plates.Length;
                        // Advances by the number actually returned, so the next request starts
                        // right after the last plate written.
                        offset += plates.Length;
                        UpdateExportCount(exportCount);

                        if (plates.Length < PageSize)
                        {
                            morePlates = false;
                        }
                    }

                    ProgressBar.Value = ProgressBar.Maximum;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends up here, including one from a null ExportFile or a failed
                // fetch.
                EnvironmentManager.Instance.Log(true, GetType().FullName, string.Format(CultureInfo.InvariantCulture, "Failed to export License plate list to file. Exception: {0}", ex), null);
                ShowExportFailiure(ClientStrings.ExportLicensePlatesPage_ProgressTextExportFailed);
                return false;
            }
        }

        /// <summary>
        /// Writes one field per entry in _columnIndexInDisplayOrder, so every record has the same
        /// column count.
        /// </summary>
        private void WritePlateCsvRecord(LicensePlateInfo plate, CsvWriter writer)
        {
            writer.WriteField(plate.LicensePlate.RegistrationNumber);

            foreach (int columnIndex in _columnIndexInDisplayOrder)
            {
                LicensePlateProperty property = plate.Properties.FirstOrDefault(p => p.ColumnIndex == columnIndex);
                // A plate lacking a property still gets an empty field, which keeps later columns
                // aligned.
                string value = property != null ? property.Value : string.Empty;
                writer.WriteField(value);
            }

            writer.NextRecord();
        }

        private void ShowExportFailiure(string error)
        {
            ProgressTextBlock.Text = error;
            ProgressBar.IsIndeterminate = false;
            ProgressBar.SetValue(Control.ForegroundProperty, new SolidColorBrush(Colors.Red));
            // A full red bar marks failure; the next run clears the color.
            ProgressBar.Value = ProgressBar.Maximum;

            EnableBackwardNavigation = true;
            EnableWizardCancellation = true;
        }

        private void UpdateExportCount(int exportCount)
        {
            // Clamps to the maximum when more plates arrive than were counted; for example, with a
            // maximum of 950 and 1000 exported, the bar shows 950.
            ProgressBar.Value = ProgressBar.Maximum >= exportCount ? exportCount : ProgressBar.Maximum;
        }

        #endregion
    }
}
