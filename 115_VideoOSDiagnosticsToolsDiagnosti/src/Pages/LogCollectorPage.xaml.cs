/*
 * Gathers the user's choices of diagnostic data on this page, writes them into shared singleton
 * creators and managers, and runs the collection on a named background thread. CollectLogs drives
 * a run. It applies defaults when asked, then calls ValidateSelectedInformation, which runs the
 * Include* checks in order and stops at the first error. With no error it builds the zip name,
 * starts an InformationCollectorThreading and shows the outcome when that collector raises its
 * completion event. Page_Loaded fills the process list, the minidump options and the database
 * tables, and can start a default collection by itself. Cleanup resets the shared singletons after
 * each run and when the page unloads, so the next run starts fresh.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.Creators;
using VideoOS.Diagnostics.Tools.Core.Threading;
using System.Windows.Media;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core;
using VideoOS.Diagnostics.Tools.DiagnosticsTool.OEM;
using VideoOS.Diagnostics.Tools.DiagnosticsTool.Resources;
using VideoOS.Diagnostics.Tools.Core.MVVM;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.Database;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.MFASites;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool.Pages
{
    /// <summary>
    /// Interaction logic for LogCollectorPage.xaml
    /// </summary>
    public partial class LogCollectorPage : Page
    {
        #region Private Fields

        /// <summary>
        /// Thread that runs the collector's Run. It is kept so AbortBackgroundWorker and
        /// Page_Unloaded can stop an unfinished collection.
        /// </summary>
        private Thread _backgroundWorkerThread = null;
        /// <summary>
        /// Thread created by UploadToFtp. It is kept only so AbortFTPBackgroundWorker can stop it.
        /// </summary>
        private Thread _uploadBackgroundWorkerThread = null;
        /// <summary>
        /// Collector of the latest run, replaced by every CollectLogs call. The completion handler
        /// reads its Exception, and Page_Unloaded reads IsInformationGatheringCompleted.
        /// </summary>
        private InformationCollectorThreading _collector = null;
        private bool _completed = false;
        private bool _isAborted = false;
        private Exception _exception = null;
        /// <summary>
        /// Radio button that chk_Click last left checked, or null. It lets that handler uncheck the
        /// previous button when another one is clicked.
        /// </summary>
        private RadioButton lastChecked = null;
        /// <summary>
        /// True while custom date mode is on. customButton_Click uses it to decide whether a click
        /// turns the mode on or off.
        /// </summary>
        private bool previousStateChecked = false;

        /// <summary>
        /// These flags are written by ValidateSelectedInformation and read together by
        /// VerifyDataIsSelected to tell whether anything at all was chosen.
        /// </summary>
        private bool _includeLogs = false;
        private bool _includeDumps = false;
        private bool _includeEventLogs = false;
        private bool _includeDatabaseBackup = false;
        private bool _includeSystemAnalysis = false;
        private bool _includeAdditionalFiles = false;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// When true, Page_Loaded starts a collection with SetDefaultCollectionValues once the
        /// table load has finished. Cleanup sets it back to false, so it applies to a single run.
        /// </summary>
        public bool CollectDefaults { get; set; } = false;

        #endregion Public Properties

        #region Public Constructors

        public LogCollectorPage(bool collectDefaults = false)
        {
            InitializeComponent();

            CollectDefaults = collectDefaults;

            // The lists bind to shared singletons, so their contents outlive this page until
            // Cleanup resets the managers.
            lbProcesses.DataContext = ProcessesListViewModel.Instance;
            lbAdditionalFiles.DataContext = FileManager.Instance;
            tableExportGrid.DataContext = DatabaseManager.Instance;

            // The placeholder is real text. TextBox_TextChanged and searchBox_MouseDown compare
            // against this exact resource string.
            searchBox.Text = ResourceList.LPSearch;
            searchBoxMagnifier.Text = "🔍 ";

            // Only includeTableExport_Checked enables this button again.
            removeTables.IsEnabled = false;

            NotificationService.Instance.NewMessage(ResourceList.LPCollect, "", MessageType.WindowTitleChanged);
        }

        #endregion Public Constructors

        #region Logs Section

        /// <summary>
        /// Clicking the overlay that covers the custom settings only explains how to reach them
        /// while custom mode is off. It changes no state.
        /// </summary>
        private void customSettingsCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!customButton.IsChecked.Value)
            {
                NotificationService.Instance.NewMessage(ResourceList.Information, ResourceList.LPSelectCustom, MessageType.InformationMessage);
            }
        }

        /// <summary>
        /// With "all" checked, the four single boxes are greyed out but keep their checked state.
        /// IncludeEventViewerLogs still reads those states.
        /// </summary>
        private void chkBoxAllEventViewer_Checked(object sender, RoutedEventArgs e)
        {
            ToggleCheckBoxState(chkApplication, false);
            ToggleCheckBoxState(chkSecurity, false);
            ToggleCheckBoxState(chkSetup, false);
            ToggleCheckBoxState(chkSystem, false);
        }

        private void chkBoxAllEventViewer_Unchecked(object sender, RoutedEventArgs e)
        {
            ToggleCheckBoxState(chkApplication, true);
            ToggleCheckBoxState(chkSecurity, true);
            ToggleCheckBoxState(chkSetup, true);
            ToggleCheckBoxState(chkSystem, true);
        }

        /// <summary>
        /// A disabled box also turns grey, so the disabled look stays the same on every box handled
        /// here.
        /// </summary>
        private static void ToggleCheckBoxState(CheckBox chkBox, bool enable)
        {
            if (enable)
            {
                chkBox.IsEnabled = true;
                chkBox.Foreground = Brushes.Black;
            }
            else
            {
                chkBox.IsEnabled = false;
                chkBox.Foreground = Brushes.Gray;
            }
        }

        /// <summary>
        /// Clears the case-number placeholder on the first click. CreateZipFileName and
        /// ValidatePaths detect the placeholder with Contains, so it must be removed before the
        /// user types.
        /// </summary>
        private void mscAttribute_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (mscAttribute.Text.Contains(ResourceList.LPExampleMSC))
            {
                mscAttribute.Text = "";
                mscAttribute.Foreground = Brushes.Black;
                mscAttribute.FontStyle = FontStyles.Normal;
                mscAttribute.TextAlignment = TextAlignment.Left;
            }
        }

        private void mscAttribute_LostFocus(object sender, RoutedEventArgs e)
        {
            // IsNullOrWhiteSpace already covers null and empty. A blank or space-only entry is
            // swapped back to the placeholder, which the zip name logic treats as "no case
            // number".
            if (string.IsNullOrEmpty(mscAttribute.Text) || string.IsNullOrWhiteSpace(mscAttribute.Text))
            {
                mscAttribute.Text = ResourceList.LPExampleMSC;
                mscAttribute.Foreground = Brushes.Gray;
                mscAttribute.FontStyle = FontStyles.Italic;
                mscAttribute.TextAlignment = TextAlignment.Center;
            }
        }

        private async void collectButton_Click(object sender, RoutedEventArgs e)
        {
            // The call is not awaited, so the click returns at once while CollectLogs continues on
            // its own.
            CollectLogs();
        }

        /// <summary>
        /// Starts the upload of the archive found at ZipFileFolder combined with ZipFileName, then
        /// returns at once. Being a background thread, it does not keep the process alive on exit.
        /// </summary>
        public void UploadToFtp()
        {
            _uploadBackgroundWorkerThread = new Thread(() =>
           {
               FTPManager.Instance.UploadToFtp(Path.Combine(ZipArchiveCreator.Instance.ZipFileFolder, ZipArchiveCreator.Instance.ZipFileName));
           });
            _uploadBackgroundWorkerThread.IsBackground = true;
            _uploadBackgroundWorkerThread.Name = "Upload to FTP Task";
            _uploadBackgroundWorkerThread.Start();
        }

        /// <summary>
        /// Builds the archive name from the resource format strings. With the placeholder still
        /// shown, the name uses the machine name and current time. Otherwise it also stores the
        /// typed text as MSCNumber and puts it into the name. In CollectLogs, ValidatePaths has
        /// already rejected case-number text with invalid file name characters before this runs.
        /// </summary>
        private void CreateZipFileName()
        {
            if (mscAttribute.Text.Contains(ResourceList.LPExampleMSC))
            {
                ZipArchiveCreator.Instance.ZipFileName = string.Format(ResourceList.ZipFileName, Environment.MachineName, DateTime.Now);
            }
            else
            {
                ZipArchiveCreator.Instance.MSCNumber = mscAttribute.Text;
                ZipArchiveCreator.Instance.ZipFileName = string.Format(ResourceList.ZipFileNameExtended, Environment.MachineName, mscAttribute.Text, DateTime.Now);
            }
        }

        /// <summary>
        /// GetIsCancelled returns a nullable bool, so three cases apply. False closes the progress
        /// dialog, then shows success when the collector has no exception and failure when it has
        /// one. True shows the cancelled message, and also a failure message first if an exception
        /// exists. With no value, only an exception message can appear. Cleanup(false) then resets
        /// the shared state but keeps the loaded table list.
        /// </summary>
        private async void collector_OnInformationCollectionCompleted(object sender, EventArgs e)
        {
            if (UIConsoleManagerService.Instance.GetIsCancelled().HasValue && !UIConsoleManagerService.Instance.GetIsCancelled().Value)
            {
                await UIConsoleManagerService.Instance.GetProgressController()?.CloseAsync();
            }

            if ((UIConsoleManagerService.Instance.GetIsCancelled().HasValue && !UIConsoleManagerService.Instance.GetIsCancelled().Value) && _collector.Exception == null)
            {
                await NotificationService.Instance.NewMessage("Collection completed", string.Format("The collected information can be found in: \r\n{0}", ZipArchiveCreator.Instance.ZipSavePath), MessageType.CompretionSucceeded);
            }
            else if (_collector.Exception != null)
            {
                await NotificationService.Instance.NewMessage(ResourceList.LPCollectionFailed, $"{_collector.Exception?.Message}", MessageType.CompressionFailed);
            }

            if (UIConsoleManagerService.Instance.GetIsCancelled().HasValue && UIConsoleManagerService.Instance.GetIsCancelled().Value)
            {
                await NotificationService.Instance.NewMessage(ResourceList.LPCollectionCancelled, "", MessageType.CompressionFailed);
            }

            Cleanup(false);
        }

        /// <summary>
        /// Has an effect only after CollectLogs has created the worker thread. Before that the
        /// field is null and nothing happens.
        /// </summary>
        public void AbortBackgroundWorker()
        {
            if (_backgroundWorkerThread != null)
            {
                _backgroundWorkerThread.Abort();
            }
        }

        public void AbortFTPBackgroundWorker()
        {
            if (_uploadBackgroundWorkerThread != null)
            {
                _uploadBackgroundWorkerThread.Abort();
            }
        }
        /// <summary>
        /// Makes radio buttons behave as one group inside this handler. For example, click A and
        /// lastChecked becomes A. Click B next, and A is unchecked and lastChecked becomes B. The
        /// field is set to null whenever the clicked button ends up unchecked.
        /// </summary>
        private void chk_Click(object sender, RoutedEventArgs e)
        {
            RadioButton check = sender as RadioButton;
            if (check != lastChecked && lastChecked != null)
                lastChecked.IsChecked = false;
            lastChecked = check.IsChecked.Value ? check : null;
        }

        /// <summary>
        /// Only a confirmed, non-empty folder choice changes the export folder. Cancelling the
        /// dialog leaves the previous ZipFileFolder and text box value in place.
        /// </summary>
        private void browseButton_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.ShowNewFolderButton = true;
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    string folderName = dialog.SelectedPath;
                    if (!string.IsNullOrEmpty(folderName))
                    {
                        ZipArchiveCreator.Instance.ZipFileFolder = folderName;
                        txtBoxExportPath.Text = folderName;
                    }
                }
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbox = (TextBox)sender;
            // Skips the placeholder text so that showing "search" does not filter the process list
            // by that word.
            if (tbox != null && tbox.Text != ResourceList.LPSearch)
            {
                ProcessesListViewModel.Instance.FindProcesses(tbox.Text);
            }
        }

        /// <summary>
        /// Aborts only a collection that exists and has not finished. Any error is logged, and the
        /// finally block runs Cleanup(true) on every path.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_collector != null && _collector.IsInformationGatheringCompleted == false)
                {
                    AbortBackgroundWorker();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError($"Error cleaning files: {ex}");
            }
            finally
            {
                Cleanup(true);
            }
        }

        /// <summary>
        /// Empties the temp folder and resets every singleton the collection writes to, so
        /// selections such as the event logs appended in IncludeEventViewerLogs do not carry into
        /// the next run. The table information in DatabaseManager is cleared only when the page
        /// unloads. After a finished run it is kept, so another collection needs no reconnect.
        /// </summary>
        private void Cleanup(bool pageUnloaded)
        {
            IOManager.Instance.CleanTempFolder();
            EventViewerExporter.Instance.Reset();
            MinidumpCreator.Instance.Reset();
            DatabaseCreator.Instance.Reset();
            LogCollector.Instance.Reset();
            ZipArchiveCreator.Instance.Reset();
            IOManager.Instance.ResetExtensions();
            FileManager.Instance.Reset();
            TestManager.Instance.Reset();
            GlobalSystemData.Reset();
            if (pageUnloaded)
            {
                DatabaseManager.Instance.Clear();
            }

            if (this.CollectDefaults)
            {
                this.CollectDefaults = false;
            }
        }

        /// <summary>
        /// Fills the page in order: logo, export path from ZipSavePath, running processes and
        /// minidump types. Remove Files stays disabled until files are added. The table load is
        /// awaited before any automatic collection, so that collection starts only after the
        /// database attempt has succeeded or failed.
        /// </summary>
        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            OemManager.ApplyCompanyToolLogoSign(this.CompanyLogo);
            txtBoxExportPath.Text = ZipArchiveCreator.Instance.ZipSavePath;
            ProcessesListViewModel.Instance.GetAndDisplayCurrentProcesses();
            GetAndDisplayMiniDumpOptions();
            removeFiles.IsEnabled = false;

            await TryGetSQLTables();

            if(this.CollectDefaults)
            {
                this.CollectLogs();
            }
        }

        /// <summary>
        /// Loads the table information and toggles the connecting and failed canvases. Failures are
        /// caught here and logged, so awaiting callers never see an exception. The Retry button
        /// stays disabled until a 7-second countdown on a thread-pool thread finishes.
        /// </summary>
        private async Task TryGetSQLTables()
        {
            try
            {
                retryConnection.IsEnabled = false;
                this.connectingToDatabaseCanvas.Visibility = Visibility.Visible;
                this.connectionFailedCanvas.Visibility = Visibility.Collapsed;
                await DatabaseManager.Instance.GetDatabaseTableInformation();
                this.connectingToDatabaseCanvas.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                this.connectingToDatabaseCanvas.Visibility = Visibility.Collapsed;
                this.connectionFailedCanvas.Visibility = Visibility.Visible;
                Logger.LogError($"Unable to get database table information: Exception: {ex}");

                //Start retry button timer
                ThreadPool.QueueUserWorkItem(new WaitCallback(delegate
                {
                    // The countdown shows (7), (6) and so on down to (1), one second each, then
                    // the reconnect text. Dispatcher.Invoke is synchronous, so each label shows
                    // the value of i at that moment.
                    int i = 7;
                    while(i > 0)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            this.retryConnection.Content = $"({i})";
                        });
                        Thread.Sleep(1000);
                        i--;
                    }
                    this.Dispatcher.Invoke(() =>
                    {
                        this.retryConnection.Content = ResourceList.LPReconnect;
                        this.retryConnection.IsEnabled = true;
                    });

                }));
            }
        }

        /// <summary>
        /// Applies defaults if requested, then validates. On error it shows the message and starts
        /// nothing. Otherwise it names the zip, announces the start, and runs a new collector on a
        /// new background thread. The invalid character list returned by validation is not read
        /// here.
        /// </summary>
        public async void CollectLogs()
        {
            if (this.CollectDefaults)
            {
                this.SetDefaultCollectionValues();
            }

            ValidateSelectedInformation(out string error, out List<char> invalidChars);

            if (!string.IsNullOrEmpty(error))
            {
                NotificationService.Instance.NewMessage(ResourceList.Error, error, MessageType.InvalidDataSelected);
            }
            else
            {
                CreateZipFileName();
                await NotificationService.Instance.NewMessage("", "", MessageType.CompressionStarted);

                _collector = new InformationCollectorThreading();
                // The handler is attached before the thread starts, so a quick completion cannot
                // be missed.
                _collector.OnInformationCollectionCompleted += collector_OnInformationCollectionCompleted;

                _backgroundWorkerThread = new Thread(() =>
                {
                    _collector.Run();
                });
                _backgroundWorkerThread.IsBackground = true;
                _backgroundWorkerThread.Name = "InformationCollection Task";
                _backgroundWorkerThread.Start();
            }
        }

        /// <summary>
        /// Defaults are site analysis, one month of logs and all event viewer logs. These are
        /// exactly the boxes that the validation in CollectLogs reads next.
        /// </summary>
        private void SetDefaultCollectionValues()
        {
            this.chkBoxEnableSiteCollection.IsChecked = true;
            this.chkOneMonth.IsChecked = true;
            this.chkBoxAllEventViewer.IsChecked = true;
        }

        #endregion Logs Section

        /// <summary>
        /// previousStateChecked decides the branch. The first click turns custom mode on: it
        /// enables the custom grid, hides its overlay and disables the four preset periods. The
        /// next click reverses all of this and forces customButton unchecked. The preset boxes are
        /// only disabled, not cleared.
        /// </summary>
        private void customButton_Click(object sender, RoutedEventArgs e)
        {
            if (customButton.IsChecked.Value && previousStateChecked == false)
            {
                customSettingsGrid.IsEnabled = true;
                customSettingsCanvas.Visibility = Visibility.Collapsed;
                chkOneDay.IsEnabled = false;
                chkOneMonth.IsEnabled = false;
                chkOneWeek.IsEnabled = false;
                chkTwoWeeks.IsEnabled = false;
                previousStateChecked = true;
            }
            else
            {
                customSettingsGrid.IsEnabled = false;
                customSettingsCanvas.Visibility = Visibility.Visible;
                customButton.IsChecked = false;
                previousStateChecked = false;
                chkOneDay.IsEnabled = true;
                chkOneMonth.IsEnabled = true;
                chkOneWeek.IsEnabled = true;
                chkTwoWeeks.IsEnabled = true;
            }
        }

        private void addFiles_Click(object sender, RoutedEventArgs e)
        {
            // Any file type can be picked, and several at once.
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Filter = "All Files (*.*)|*.*";
            ofd.FilterIndex = 1;
            ofd.Multiselect = true;

            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (var file in ofd.FileNames)
                {
                    // Each picked file goes to the shared FileManager. Its non-empty list makes
                    // IncludeAdditionalFiles return true.
                    FileManager.Instance.AddFile(new FileInfo(file));
                    removeFiles.IsEnabled = true;
                }
            }
        }

        private void removeFiles_Click(object sender, RoutedEventArgs e)
        {
            // ToList never returns null, so only the count check matters.
            var selectedFiles = lbAdditionalFiles.SelectedItems.Cast<FileInfo>().ToList();

            if (selectedFiles != null && selectedFiles.Count > 0)
            {
                FileManager.Instance.RemoveFiles(selectedFiles);
                // The button is disabled again only once the shared list is empty.
                if (FileManager.Instance.Files.Count == 0)
                {
                    removeFiles.IsEnabled = false;
                }
            }
        }

        private void searchBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same placeholder handling as for the case number, here for the process search box.
            if (searchBox.Text.Contains(ResourceList.LPSearch))
            {
                searchBox.Text = "";
                searchBox.Foreground = Brushes.Black;
                searchBox.FontStyle = FontStyles.Normal;
            }
        }

        private void searchBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // A blank search reverts to the placeholder, which TextBox_TextChanged then ignores
            // for filtering.
            if (string.IsNullOrEmpty(searchBox.Text) || string.IsNullOrWhiteSpace(searchBox.Text))
            {
                searchBox.Text = ResourceList.LPSearch;
                searchBox.Foreground = Brushes.Gray;
            }
        }

        /// <summary>
        /// A full database export makes table picking irrelevant. The grid and Remove Tables are
        /// disabled, and an overlay explains why on click.
        /// </summary>
        private void includeDatabaseExport_Checked(object sender, RoutedEventArgs e)
        {
            tableExportGrid.IsEnabled = false;
            removeTables.IsEnabled = false;
            databaseTableCanvas.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Table export reverses the full-export state: it enables table picking and hides the
        /// overlay.
        /// </summary>
        private void includeTableExport_Checked(object sender, RoutedEventArgs e)
        {
            tableExportGrid.IsEnabled = true;
            removeTables.IsEnabled = true;
            databaseTableCanvas.Visibility = Visibility.Collapsed;
        }

        private void databaseSchemaList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null or empty selection, such as a cleared list, is ignored.
            string schemaName = (string)databaseSchemaList.SelectedItem;
            if (!string.IsNullOrEmpty(schemaName))
            {
                DatabaseManager.Instance.UpdateSelectedFromSchema(schemaName);
            }
        }

        private async void retryConnection_Click(object sender, RoutedEventArgs e)
        {
            await TryGetSQLTables();
        }

        /// <summary>
        /// The dialog is modal, so the page waits until the table window is closed.
        /// </summary>
        private void removeTables_Click(object sender, RoutedEventArgs e)
        {
            SelectedTablesWindow window = new SelectedTablesWindow();
            window.ShowDialog();
        }

        private void databaseTableCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shows the hint only while table picking is disabled.
            if (!tableExportGrid.IsEnabled)
            {
                NotificationService.Instance.NewMessage(ResourceList.Information, ResourceList.LPSelectConfiguration, MessageType.InformationMessage);
            }
        }

        #region Local Private Methods

        /// <summary>
        /// Fills the combo box with the description of each MiniDumpType value, leaving out values
        /// without one. A prompt goes at index 0 and is selected. IncludeMiniDumps treats that
        /// prompt as "no type" and maps a chosen description back with GetValueFromDescription.
        /// </summary>
        private void GetAndDisplayMiniDumpOptions()
        {
            var options = new List<string>();

            foreach (MiniDumpType type in Enum.GetValues(typeof(MiniDumpType)))
            {
                var resultString = EnumHelper.GetDescription(type);

                if (!string.IsNullOrEmpty(resultString))
                {
                    options.Add(resultString);
                }
            }

            cbMiniDumpOptions.Items.Insert(0, ResourceList.LPSelectMiniDump);

            foreach (var miniDumpValue in options)
            {
                cbMiniDumpOptions.Items.Add(miniDumpValue);
            }
            cbMiniDumpOptions.SelectedIndex = 0;
        }

        /// <summary>
        /// Each Include* call both checks a section and writes its settings into the matching
        /// singleton, so passing validation also configures the run. The checks go in order: sites,
        /// logs, minidumps, event logs, database, files, then "anything chosen", then paths. The
        /// first non-empty error returns at once. Only ValidatePaths fills invalidChars.
        /// </summary>
        public void ValidateSelectedInformation(out string error, out List<char> invalidChars)
        {
            error = string.Empty;
            invalidChars = new List<char>();

            _includeSystemAnalysis = IncludeSitesAnalysis(out error);

            _includeLogs = IncludeLogs(customButton.IsChecked.Value, out error);
            if (!string.IsNullOrEmpty(error))
            {
                return;
            }

            _includeDumps = IncludeMiniDumps(out error);
            if (!string.IsNullOrEmpty(error))
            {
                return;
            }

            _includeEventLogs = IncludeEventViewerLogs();
            _includeDatabaseBackup = IncludeDataBaseBackUp();

            _includeAdditionalFiles = IncludeAdditionalFiles();

            VerifyDataIsSelected(out error);

            if (!string.IsNullOrEmpty(error))
            {
                return;
            };

            ValidatePaths(out error, out invalidChars);
        }

        /// <summary>
        /// When enabled, this clears GlobalSystemData and registers the home site with a
        /// configuration named after this machine. Its error is always empty.
        /// </summary>
        public bool IncludeSitesAnalysis(out string error)
        {
            error = string.Empty;

            if (chkBoxEnableSiteCollection.IsChecked == true)
            {
                GlobalSystemData.Reset();

                GlobalSystemData.Instance.TryAdd(MFASitesManager.Instance.CreateHomeSite(), new SystemConfiguration(Environment.MachineName));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Preset mode needs any of the four periods to be checked, then copies them and the
        /// computed dates into LogCollector. Example: with two weeks checked, StartDate is now
        /// minus 14 days and EndDate is now. Custom mode defers to VerifyLogDates. IncludeLogs is
        /// written on every call, so it is false when nothing is chosen.
        /// </summary>
        public bool IncludeLogs(bool isCustom, out string error)
        {
            error = string.Empty;
            bool areLogsIncluded = false;

            bool includeMiniDumps = chkBoxMiniDumps.IsChecked.Value;

            if (!isCustom)
            {
                var list1 = new List<bool>() { chkOneDay.IsChecked.Value, chkOneWeek.IsChecked.Value, chkTwoWeeks.IsChecked.Value, chkOneMonth.IsChecked.Value };
                areLogsIncluded = list1.Any(x => x);

                if (areLogsIncluded)
                {
                    LogCollector.Instance.OneDayCollection = chkOneDay.IsChecked.Value;
                    LogCollector.Instance.OneWeekCollection = chkOneWeek.IsChecked.Value;
                    LogCollector.Instance.TwoWeekCollection = chkTwoWeeks.IsChecked.Value;
                    LogCollector.Instance.OneMonthCollection = chkOneMonth.IsChecked.Value;
                    LogCollector.Instance.IncludeMinidumpFiles = includeMiniDumps;
                    LogCollector.Instance.StartDate = GetStartDate();
                    LogCollector.Instance.EndDate = GetEndDate();
                }
            }
            else
            {
                areLogsIncluded = VerifyLogDates(dateTimeStartDatePickerLogs.SelectedDate, dateTimeEndDatePickerLogs.SelectedDate, out error);

            }

            if (areLogsIncluded)
            {
                LogCollector.Instance.IncludeMinidumpFiles = chkBoxMiniDumps.IsChecked.Value;
            }

            LogCollector.Instance.IncludeLogs = areLogsIncluded;

            return areLogsIncluded;
        }

        /// <summary>
        /// Requires both dates. The start may not be after today and not after the end, comparing
        /// dates only, so equal days pass. A future end date is allowed. Example: a start of
        /// tomorrow is rejected at once. Start and end on the same past day pass and configure
        /// LogCollector.
        /// </summary>
        private bool VerifyLogDates(DateTime? startDate, DateTime? endDate, out string error)
        {
            error = string.Empty;


            if (startDate.HasValue)
            {
                if (startDate.Value.Date > DateTime.Now.Date)
                {
                    error = $"In the \"Logs\" section Start date cannot be in the future!";
                    return false;
                }

                if (endDate.HasValue)
                {
                    if (startDate.Value.Date > endDate.Value.Date)
                    {
                        error = $"In the \"Logs\" section Start date cannot be before end date!";
                        return false;
                    }
                }
                else
                {
                    error = $"In the \"Logs\" section both End and Start date need to have value";
                    return false;
                }
            }
            else
            {
                error = $"In the \"Logs\" section both End and Start date need to have value";
                return false;
            }

            LogCollector.Instance.OneDayCollection = chkOneDay.IsChecked.Value;
            LogCollector.Instance.OneWeekCollection = chkOneWeek.IsChecked.Value;
            LogCollector.Instance.TwoWeekCollection = chkTwoWeeks.IsChecked.Value;
            LogCollector.Instance.OneMonthCollection = chkOneMonth.IsChecked.Value;
            LogCollector.Instance.IncludeMinidumpFiles = chkBoxMiniDumps.IsChecked.Value;
            LogCollector.Instance.StartDate = GetStartDate();
            LogCollector.Instance.EndDate = GetEndDate();
            LogCollector.Instance.IncludeLogs = true;

            return true;
        }

        /// <summary>
        /// Returns the first checked preset in the order day, week, two weeks, month. Example:
        /// month gives now minus 31 days. With no preset checked, it reads the custom start picker,
        /// which VerifyLogDates has already checked to have a value.
        /// </summary>
        private DateTime GetStartDate()
        {
            if (chkOneDay.IsChecked.Value)
            {
                //1 day
                return DateTime.Now - new TimeSpan(1, 0, 0, 0);
            }
            if (chkOneWeek.IsChecked.Value)
            {
                //7 days
                return DateTime.Now - new TimeSpan(7, 0, 0, 0);
            }
            if (chkTwoWeeks.IsChecked.Value)
            {
                //14 days
                return DateTime.Now - new TimeSpan(14, 0, 0, 0);
            }
            if (chkOneMonth.IsChecked.Value)
            {
                //~31 days
                return DateTime.Now - new TimeSpan(31, 0, 0, 0);
            }

            return this.dateTimeStartDatePickerLogs.SelectedDate.Value;
        }

        /// <summary>
        /// Custom mode uses the end picker, which VerifyLogDates has checked to be non-null. Every
        /// other mode ends at the current time.
        /// </summary>
        private DateTime GetEndDate()
        {
            if (this.customButton.IsChecked.Value)
            {
                return this.dateTimeEndDatePickerLogs.SelectedDate.Value;
            }
            return DateTime.Now;
        }

        /// <summary>
        /// Returns true only if at least one of the five boxes is checked. "All" adds the four
        /// logs, and each single checked box adds its own log again. The exporter's list is only
        /// appended to here, never cleared, so Cleanup's reset between runs matters.
        /// </summary>
        public bool IncludeEventViewerLogs()
        {
            var list = new List<CheckBox>() { chkApplication, chkSecurity, chkSetup, chkSystem, chkBoxAllEventViewer };

            if (list.Any(x => x.IsChecked.HasValue))
            {
                if (list.Any(x => x.IsChecked == true))
                {
                    if (chkBoxAllEventViewer.IsChecked == true)
                    {
                        EventViewerExporter.Instance.LogsToExport.AddRange(new List<EventViewerLog>() { EventViewerLog.Application, EventViewerLog.Security, EventViewerLog.Setup, EventViewerLog.System });
                    }

                    if (chkApplication.IsChecked.Value)
                    {
                        EventViewerExporter.Instance.LogsToExport.Add(EventViewerLog.Application);
                    }
                    if (chkSecurity.IsChecked.Value)
                    {
                        EventViewerExporter.Instance.LogsToExport.Add(EventViewerLog.Security);
                    }
                    if (chkSetup.IsChecked.Value)
                    {
                        EventViewerExporter.Instance.LogsToExport.Add(EventViewerLog.Setup);
                    }
                    if (chkSystem.IsChecked.Value)
                    {
                        EventViewerExporter.Instance.LogsToExport.Add(EventViewerLog.System);
                    }

                    EventViewerExporter.Instance.IncludeEventViewer = true;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Four cases apply. A type and processes configure the minidump creator and return true. A
        /// type with no processes returns the no-processes error, and processes with no type return
        /// the no-type error. Neither returns false without an error, because minidumps are
        /// optional.
        /// </summary>
        public bool IncludeMiniDumps(out string error)
        {
            error = string.Empty;

            var input = cbMiniDumpOptions.SelectedItem as string;
            // A null or empty selection and the index-0 prompt both count as no type.
            bool isProcessTypeSelected = !string.IsNullOrEmpty(input) && input != ResourceList.LPSelectMiniDump;
            bool areProcessesSelected = lbProcesses.SelectedItems.Count > 0;

            if (isProcessTypeSelected && areProcessesSelected)
            {
                var enumValue = EnumHelper.GetValueFromDescription<MiniDumpType>(input);
                MinidumpCreator.Instance.MiniDumpType = enumValue;
                MinidumpCreator.Instance.Processes = MinidumpCreator.Instance.GetSelectedProcesses(lbProcesses.SelectedItems);
                MinidumpCreator.Instance.IncludeMinidump = true;

                return true;
            }

            if (isProcessTypeSelected && !areProcessesSelected)
            {
                error = ResourceList.LPNoProcesses;
                return false;
            }

            if (!isProcessTypeSelected && areProcessesSelected)
            {
                error = ResourceList.LPNoTypeSelected;
                return false;
            }

            return false;
        }

        /// <summary>
        /// If both options report checked, the full database backup wins and table export is not
        /// set.
        /// </summary>
        public bool IncludeDataBaseBackUp() //Database backup
        {
            if ((includeDatabaseExport.IsChecked.HasValue && includeDatabaseExport.IsChecked.Value) ||
                    (includeTableExport.IsChecked.HasValue && includeTableExport.IsChecked.Value))
            {
                if (includeDatabaseExport.IsChecked.Value)
                {
                    DatabaseCreator.Instance.IncludeDatabaseBackup = true;
                }
                else
                {
                    DatabaseCreator.Instance.ExportDatabaseTables = true;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when at least one additional file is queued in the shared FileManager.
        /// </summary>
        public bool IncludeAdditionalFiles()
        {
            if (FileManager.Instance.Files.Count > 0)
            {
                return true;
            }

            return false;
        }

        public void VerifyDataIsSelected(out string error)
        {
            error = string.Empty;

            // An error only when all six sections are off. Any single one is enough to proceed.
            if (!_includeDatabaseBackup && !_includeDumps && !_includeEventLogs && !_includeLogs && !_includeSystemAnalysis && !_includeAdditionalFiles)
            {
                error = ResourceList.LPNoDataToCollect;
            }
        }

        /// <summary>
        /// Checks the case-number text for invalid file name characters first, then the export
        /// folder for invalid path characters. The first failure returns a message with one "- c"
        /// line per offending character. The placeholder text itself is checked too, since it is
        /// never removed before this runs.
        /// </summary>
        public void ValidatePaths(out string error, out List<char> invalidChars)
        {
            invalidChars = new List<char>();
            error = string.Empty;

            if (IOManager.Instance.ContainsInvalidFileNameCharacters(mscAttribute.Text, out invalidChars))
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine(ResourceList.LPInvalidCaseNumber);
                sb.AppendLine(ResourceList.LPInvalidCharacter);

                foreach (var invalidChar in invalidChars)
                {
                    sb.AppendLine($"- {invalidChar}");
                }
                error = sb.ToString();
                return;
            }

            if (IOManager.Instance.ContainsInvalidPathCharacters(ZipArchiveCreator.Instance.ZipFileFolder, out invalidChars))
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine(ResourceList.LPInvalidFilesPath);
                sb.AppendLine(ResourceList.LPInvalidCharacter);

                foreach (var invalidChar in invalidChars)
                {
                    sb.AppendLine($"- {invalidChar}");
                }
                error = sb.ToString();
                return;
            }
        }

        #endregion Local Private Methods
    }
}
