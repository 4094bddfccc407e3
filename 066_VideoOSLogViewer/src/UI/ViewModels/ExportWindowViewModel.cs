/*
 * Backs a dialog that writes the selected tab's log entries to a file chosen by folder and name.
 * The constructor fills in a default folder under the user's documents and a default name built
 * from the tab title and the current time. It then wires commands to browse for a folder, run the
 * export, open the folder and cancel. Editing the name or folder reruns validation, which sets the
 * error-message properties the view shows. The export creates the folder, opens a text file named
 * from ExportName plus the handler's extension and lets the export handler write into it, turning
 * file-system failures into path error messages; ExportWindowViewModelFactory always supplies a
 * CSV export handler.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogViewer.Export;
using VideoOS.LogViewer.Oem;
using VideoOS.LogViewer.Resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using Forms = System.Windows.Forms;

namespace VideoOS.LogViewer.UI.ViewModels
{
    internal class ExportWindowViewModel : ViewModelBase
    {
        private readonly ITab _selectedTab;
        private readonly ILog _logger;
        private readonly IOemResourceHandler _oemResourceHandler;

        private string _exportName;
        public string ExportName
        {
            get { return _exportName; }
            set
            {
                if (SetProperty(ref _exportName, value))
                {
                    // Runs only when SetProperty reports a change, so assigning the same text
                    // again does not revalidate.
                    Revalidate();
                }
            }
        }

        private string _exportNameErrorMessage;
        public string ExportNameErrorMessage
        {
            get { return _exportNameErrorMessage; }
            private set { SetProperty(ref _exportNameErrorMessage, value); }
        }

        private string _exportPath;
        public string ExportPath
        {
            get { return _exportPath; }
            set
            {
                if (SetProperty(ref _exportPath, value))
                {
                    Revalidate();
                }
            }
        }

        private string _exportPathErrorMessage;
        public string ExportPathErrorMessage
        {
            get { return _exportPathErrorMessage; }
            private set { SetProperty(ref _exportPathErrorMessage, value); }
        }

        /// <summary>
        /// Converts the OEM icon to a new bitmap on every read and yields null when the handler
        /// supplies no icon.
        /// </summary>
        public Image Icon => _oemResourceHandler.ApplicationIcon?.ToBitmap();

        public IExportHandler ExportHandler { get; }

        public IAsyncCommand ExportCommand { get; }

        public ICommand BrowseExportPathCommand { get; }

        public ICommand OpenExportDestinationFolderCommand { get; }

        public ICommand CancelCommand { get; }

        public ExportWindowViewModel(
            ITab selectedTab,
            ILog logger,
            IOemResourceHandler oemResourceHandler,
            IExportHandler exportHandler)
        {
            if (selectedTab == null) throw new ArgumentNullException("selectedTab");
            if (logger == null) throw new ArgumentNullException("logger");
            if (oemResourceHandler == null) throw new ArgumentNullException("oemResourceHandler");
            if (exportHandler == null) throw new ArgumentNullException("exportHandler");

            _selectedTab = selectedTab;
            _logger = logger;
            _oemResourceHandler = oemResourceHandler;
            ExportHandler = exportHandler;

            // Writes the backing fields directly, so no change notification and no Revalidate
            // happen while the object is being built.
            FillInDefaultValues();

            BrowseExportPathCommand = new DelegateCommand(_ => BrowseExportPath());
            OpenExportDestinationFolderCommand = new DelegateCommand(_ => OpenExportDestinationFolder());
            ExportCommand = new AsyncDelegateCommand(async _ => await ExportAsync());
            // The command parameter must be the Window to close; any other object fails the cast
            // in the lambda.
            CancelCommand = new DelegateCommand(window => Cancel((Window)window));
        }

        private async Task ExportAsync()
        {
            try
            {
                // CreateDirectory builds every missing level, so the default folder chain under
                // the documents folder appears on the first export.
                if (!Directory.Exists(ExportPath))
                {
                    Directory.CreateDirectory(ExportPath);
                }

                // ExportName and FileExtension are joined with no separator, so the extension text
                // supplies any dot; the file lands directly inside ExportPath.
                var exportFilePath = Path.Combine(
                    ExportPath,
                    ExportName + ExportHandler.FileExtension);

                // File.CreateText replaces an existing file of that name, which Revalidate only
                // reports; the writer closes the file once the handler's task completes or throws.
                using (var exportWriter = File.CreateText(exportFilePath))
                {
                    // Each write is flushed at once, so text already produced is in the file even
                    // if the export ends early.
                    exportWriter.AutoFlush = true;
                    await ExportHandler
                        .StartExportAsync(exportWriter);
                }
            }
            catch (PathTooLongException)
            {
                // PathTooLongException derives from IOException, so this handler has to come
                // before the IOException one or it would never be reached.
                ExportPathErrorMessage = Strings.ExportWindow_ExportPathIsTooLong;
            }
            catch (UnauthorizedAccessException)
            {
                ExportPathErrorMessage = Strings.ExportWindow_ExportPathIsIllegal;
            }
            catch (IOException)
            {
                // Any other IOException, such as a missing directory or a file held open
                // elsewhere, lands here; other exception types propagate out to the async command.
                ExportPathErrorMessage = Strings.ExportWindow_ExportPathIsInvalid;
            }
        }

        private void BrowseExportPath()
        {
            using (var folderBrowserDialog = new Forms.FolderBrowserDialog
            {
                Description = Strings.ExportWindow_FolderBrowserInstruction
            })
            {
                if (folderBrowserDialog.ShowDialog() == Forms.DialogResult.OK)
                {
                    // Assigning through the property rather than the field reruns validation
                    // against the new folder.
                    ExportPath = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private void OpenExportDestinationFolder()
        {
            Process.Start(ExportPath);
        }

        private void Cancel(Window window)
        {
            // A running export is stopped before the window closes; otherwise the window just
            // closes.
            if (ExportHandler.IsExportStarted)
            {
                ExportHandler.StopExport();
            }

            window.Close();
        }

        private void FillInDefaultValues()
        {
            try
            {
                // Default folder is the Personal folder, then the OEM short application name, then
                // the localized export folder name; a null part makes Path.Combine throw, which is
                // logged and leaves ExportPath null.
                _exportPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    _oemResourceHandler.ApplicationNameShort,
                    Strings.LogExportFolder);
            }
            catch (Exception exception) when (exception is ArgumentNullException || exception is ArgumentException)
            {
                _logger.LogError(string.Format(
                    CultureInfo.InvariantCulture,
                    "Could not get default export path. Error: {0}",
                    exception));
            }

            try
            {
                var now = DateTime.Now;
                // Culture-formatted date and time can contain characters such as '/' or ':' that a
                // file name cannot hold, so they are replaced first.
                var currentDate = ReplaceInvalidChars(now.ToShortDateString());
                var currentTime = ReplaceInvalidChars(now.ToLongTimeString());

                // Example: title "System log", prefix P and a time of 10:05:30 give "System log P
                // <date> 10-05-30", the four parts joined by single spaces.
                _exportName = string.Join(
                    " ",
                    _selectedTab.Title,
                    Strings.LogExportFileNamePrefix,
                    currentDate,
                    currentTime);
            }
            catch (Exception exception) when (exception is ArgumentNullException || exception is FormatException)
            {
                _logger.LogError(string.Format(
                    CultureInfo.InvariantCulture,
                    "Could not get default export file name. Error: {0}",
                    exception));
            }
        }

        /// <summary>
        /// Replaces each character invalid in a path or a file name with '-'; the file-name set
        /// includes the directory separators, so the result cannot add folder levels.
        /// </summary>
        private static string ReplaceInvalidChars(string input)
        {
            string result = input;

            foreach (char c in Path.GetInvalidPathChars())
            {
                result = result.Replace(c, '-');
            }

            foreach (char c in Path.GetInvalidFileNameChars())
            {
                result = result.Replace(c, '-');
            }

            return result;
        }

        /// <summary>
        /// Cached once for Revalidate's name check.
        /// </summary>
        private static char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

        /// <summary>
        /// The name checks run in order and stop at the first failure: blank, then a character not
        /// allowed in file names, then a file that already exists at the target path.
        /// </summary>
        private void Revalidate()
        {
            // Both messages are reset first, so a message left by an earlier edit or a failed
            // export disappears as soon as the input changes.
            ExportNameErrorMessage = null;
            ExportPathErrorMessage = null;

            if (string.IsNullOrWhiteSpace(ExportName))
            {
                ExportNameErrorMessage = Strings.ExportWindow_NameFieldCannotBeEmpty;
                return;
            }

            if (ExportName.IndexOfAny(invalidFileNameChars) >= 0)
            {
                ExportNameErrorMessage = Strings.ExportWindow_NameCannotContainAnyOfTheFollowingCharacters;
                return;
            }

            if (File.Exists(Path.Combine(ExportPath, ExportName + ExportHandler.FileExtension)))
            {
                ExportNameErrorMessage = Strings.ExportWindow_FileNameAlreadyExists;
            }
        }
    }

    internal static class ExportWindowViewModelFactory
    {
        /// <summary>
        /// Builds the export handler for the given tab, always the CSV kind, and passes the same
        /// tab and logger on to the view model.
        /// </summary>
        public static ExportWindowViewModel Create(ITab selectedTab, IOemResourceHandler oemResourceHandler, ILog logger)
        {
            var factory = new ExportHandlerFactory(selectedTab, logger);

            var exportHandler = factory.CreateCSVExportHandler();
            var exportWindowViewModel = new ExportWindowViewModel(selectedTab, logger, oemResourceHandler, exportHandler);

            return exportWindowViewModel;
        }
    }
}
