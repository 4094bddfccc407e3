using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Xml;

using Syncfusion.Pdf;

using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Utility;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;
using VideoOS.Utilities.Validation;

using Icon = System.Drawing.Icon;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// Holds all data for one search report. A search report can be separated into different pages,
    /// header page, result page displaying the search results and a define search page displaying the definition of the search.
    /// The header page holds title and subtitle of the search and list up the selected cameras, chosen time profile and main filter setting.
    /// This class also holds the factory used for creating the result page and define search page in the search result (pdf) report. 
    /// Is used for both the general action (Define search => Report) and the result action (Search result => Create report).
    /// </summary>
    internal class SearchReportViewModel : ISearchReportViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Setting key to use for setting report destination
        /// </summary>
        private static readonly Guid SettingsOptionsId = new Guid("2A383F8F-F674-4CA4-96F7-CC7FD481FAD1");

        /// <summary>
        /// This limit is applied to the full report path, including the ".pdf" extension.
        /// </summary>
        private const int MaxFileNameLength = 260;
        private const string FallbackReportName = "report";

        [NotNull]
        private readonly IControllerManager _controllerManager;

        [NotNull]
        private readonly Func<ISearchReportData, string, CancellationTokenSource, ISearchReportClientMessage> _searchReportClientMessageFactory;

        [NotNull]
        private readonly Func<ISearchReportData, ISearchReportClientMessage, IControllerManager, ISearchReportPrintFactory> _searchReportPrintFactory;

        private readonly IResourceManager _resourceManager;

        private readonly IOemResourceController _oemResourceController;

        private readonly IWpfMessageBoxService _messageBoxService;

        private string _reportDestination;
        /// <summary>
        /// Both names must match between BuildSettingsDocument and ParseFromXmlNode; renaming
        /// either one stops previously saved destinations from being found.
        /// </summary>
        private static readonly string SettingsDataXmlName = "SettingsUserData";
        private static readonly string SettingsPathXmlName = "SettingsPath";

        /// <summary>
        /// Gets the current report search data.
        /// </summary>
        public ISearchReportData SearchReportData { get; set; }

        /// <summary>
        /// Gets or sets the search definitions.
        /// </summary>
        public List<ISearchDefinitionViewModel> SearchDefinitions { get; set; }

        /// <summary>
        /// Browse for storage folder
        /// </summary>
        public System.Windows.Input.ICommand BrowseCommand { get; set; }

        /// <summary>
        /// Start create report
        /// </summary>
        public System.Windows.Input.ICommand CreateReportCommand { get; set; }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the path to save report
        /// </summary>
        public string ReportDestination
        {
            get => _reportDestination;
            set
            {
                _reportDestination = value;
                OnPropertyChanged(nameof(ReportDestination));
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="searchReportData">Search report data which is is automatically created by the client plugin during a search operation.</param>
        /// <param name="controllerManager">Provides access for the common controller features of the Smart Client platform</param>
        /// <param name="searchReportClientMessageFactory">factory function to create report message, Including PdfReportCreationProgress to track the report creation process</param>
        /// <param name="searchReportPrintFactory">Create report print formatting</param>
        /// <param name="resourceManager">Interface for handling a collection of Styles, Colors, Gradients, Animations, etc.</param>
        /// <param name="oemResourceController">Provides access to oem specific resources, eg. Icons</param>
        /// <param name="messageBoxService">Service for showing message boxes</param>
        /// <param name="searchViewModel">ViewModel containing design time information like Search Category, AddIn Data and Time Profiles</param>
        public SearchReportViewModel(
            ISearchReportData searchReportData,
            [NotNull] IControllerManager controllerManager,
            [NotNull] Func<ISearchReportData, string, CancellationTokenSource, ISearchReportClientMessage> searchReportClientMessageFactory,
            [NotNull] Func<ISearchReportData, ISearchReportClientMessage, IControllerManager, ISearchReportPrintFactory> searchReportPrintFactory,
            [NotNull] IResourceManager resourceManager,
            [NotNull] IOemResourceController oemResourceController,
            [NotNull] IWpfMessageBoxService messageBoxService,
            [NotNull] ISearchViewModel searchViewModel)
        {
            _ = controllerManager.NullCheck();
            _ = searchReportClientMessageFactory.NullCheck();
            _ = searchReportPrintFactory.NullCheck();
            _ = resourceManager.NullCheck();
            _ = oemResourceController.NullCheck();
            _ = messageBoxService.NullCheck();
            _ = searchViewModel.NullCheck();

            SearchReportData = searchReportData;
            // ToList copies the definitions, so later changes to the search view model's
            // collection do not affect this report.
            SearchDefinitions = searchViewModel.SearchDefinitions.ToList();

            _controllerManager = controllerManager;
            _searchReportClientMessageFactory = searchReportClientMessageFactory;
            _searchReportPrintFactory = searchReportPrintFactory;
            _resourceManager = resourceManager;
            _oemResourceController = oemResourceController;
            _messageBoxService = messageBoxService;

            // The saved destination is used when it is present and not blank; otherwise the
            // default folder under My Documents is used.
            ReportDestination = GetDefaultReportDestination();
            CreateReportCommand = new DelegateCommand(CreateReport);
            BrowseCommand = new DelegateCommand((o) => Browse());
        }

        /// <summary>
        /// The save and create report.
        /// </summary>
        /// <param name="obj">The window</param>
        private void CreateReport(object obj)
        {
            // Checked at the moment the report is created, because a remembered folder may have
            // been removed or lost its permissions since it was saved.
            if (!IsDirectoryWritable(ReportDestination))
            {
                var configuration = new WpfMessageBoxConfiguration
                {
                    Icon = _oemResourceController.ApplicationIcon,
                    OkButtonStyle = _resourceManager.TryFindResource("ScPrimaryButton") as Style
                };
                _messageBoxService.Show(
                    Strings.SearchReportViewModel_UnableToSaveReport_Text,
                    Strings.SearchReportViewModel_UnableToSaveReport_Title,
                    WpfMessageBoxButton.OK,
                    WpfMessageBoxImage.Error,
                    configuration);
                return;
            }

            // The destination is remembered only after it has passed the write check, so a folder
            // that cannot be written to is never stored.
            SaveReportDestinationToUserSettings(BuildSettingsDocument(ReportDestination));

            // The report runs on the thread pool and is not awaited, so the dialog closes at once.
            // Failures from creating or saving the PDF are caught inside the task and shown
            // through the client message.
            _ = Task.Run(CreatePdfDocumentAsync);
            (obj as System.Windows.Window)?.Close();
        }

        /// <summary>
        /// Check if a directory exist and if we can write to it.
        /// </summary>
        /// <param name="dirPath">
        /// The directory to check.
        /// </param>
        /// <returns>
        /// The <see cref="bool" />.
        /// </returns>
        public static bool IsDirectoryWritable(string dirPath)
        {
            // Set only when this check creates the folder, so the finally block removes just that
            // folder and a folder that already existed is never deleted. A missing folder
            // therefore passes the check but does not exist afterwards.
            var delete = false;
            try
            {
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                    delete = true;
                }

                // try opening an empty file for writing.
                using (
                    var fs = File.Create(
                        Path.Combine(dirPath, Path.GetRandomFileName()),
                        1,
                        FileOptions.DeleteOnClose))
                {
                }

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (delete)
                {
                    Directory.Delete(dirPath);
                }
            }
        }

        /// <summary>
        /// Create the PDF document
        /// </summary>
        internal async Task CreatePdfDocumentAsync()
        {
            // Get report creation message instance through search report client message factory to track the report process.
            var tokenSource = new CancellationTokenSource();
            // The message is registered before creation starts so progress is visible right away.
            // It receives the token source, so cancellation comes through the message.
            var message = _searchReportClientMessageFactory(SearchReportData, ReportDestination, tokenSource);
            _controllerManager.ClientMessageController.AddMessage(message);

            // Create the print formatting protocol for search report using the search report print factory and call it's report
            // creation function in an asynchronous way. If an error occurs it will break out of the try catch loop and take us
            // directly to print creation status update below.
            var errorFound = false;
            var errorMessages = new List<string>();
            PdfDocument document = null;
            try
            {
                document = await _searchReportPrintFactory(SearchReportData, message, _controllerManager).CreateReportAsync(tokenSource.Token);
            }
            catch
            {
                errorFound = true;
                errorMessages.Add(Strings.SearchResultActionCreateReportMessageBarCreateReportFailed);
            }

            // If no error is detected and the pdf document was created, save the report file.
            if (document != null && !errorFound)
            {
                try
                {
                    SaveReport(document, SearchReportData);
                }
                catch
                {
                    errorFound = true;
                    errorMessages.Add(Strings.SearchResultActionCreateReportMessageBarSaveFailed);
                }
            }

            // Check if the user has already cancelled the report creation. If not, update the message progress status to 100 % or error.
            if (!tokenSource.Token.IsCancellationRequested)
            {
                if (errorFound)
                {
                    message.SetErrorState(errorMessages);
                }
                else
                {
                    message.UpdateStates(100);
                }
            }
        }

        /// <summary>
        /// Save report as PDF file.
        /// </summary>
        /// <param name="document">The pdf document containing the complete report (header, result and define search page)</param>
        /// <param name="searchReportData">Search report data containing the report document file name.</param>
        private void SaveReport(PdfDocument document, ISearchReportData searchReportData)
        {
            // The final path is written back to the report data, replacing any earlier value.
            searchReportData.ReportFileName = MakeReportFileName(searchReportData.ReportName, ReportDestination);

            Directory.CreateDirectory(ReportDestination);
            document.Save(searchReportData.ReportFileName);

            document.Close(true);
        }

        private static string MakeReportFileName(string reportName, string destinationPath)
        {
            // The two character sets overlap, which is harmless inside a regex character class.
            // Regex.Escape keeps characters such as the backslash literal within the brackets.
            var invalidPathCharacters = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            var invalidPathCharactersPattern = new Regex(FormattableString.Invariant($"[{Regex.Escape(invalidPathCharacters)}]"));
            // A null report name makes Replace throw. SaveReport's caller catches this and reports
            // it as a save failure.
            var safeReportName = invalidPathCharactersPattern.Replace(reportName, "");
            // A name made only of invalid characters or whitespace would leave just the folder
            // path, so it is replaced by the fallback name.
            if (string.IsNullOrWhiteSpace(safeReportName))
            {
                safeReportName = FallbackReportName;
            }

            var reportFileName = Path.Combine(destinationPath, safeReportName);
            // The limit applies to the whole path, folder included, not just the name. The path is
            // cut to 256 characters so that adding ".pdf" stays within 260; for example, a
            // 300-character path becomes 256 characters plus ".pdf", 260 in all.
            reportFileName = reportFileName.Substring(0, Math.Min(reportFileName.Length, MaxFileNameLength - 4));
            reportFileName += ".pdf";
            return reportFileName;
        }

        /// <summary>
        /// Sets the path to save report as settingData
        /// </summary>
        /// <param name="userSettings">settings object to persist application state</param>
        private void SaveReportDestinationToUserSettings(XmlNode userSettings)
        {
            VideoOS.Platform.Configuration.Instance.SaveOptionsConfiguration(SettingsOptionsId, true, userSettings);
        }

        private void Browse()
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.ShowNewFolderButton = true;
            dlg.Description = Strings.SearchResultActionCreateReportBrowseDialogDescription;
            // The dialog opens at the current destination. If the user cancels, the destination
            // stays unchanged.
            dlg.SelectedPath = ReportDestination;

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ReportDestination = dlg.SelectedPath;
            }
        }

        private XmlDocument BuildSettingsDocument(string path)
        {
            XmlDocument doc;
            using (MemoryStream stream = new MemoryStream())
            {
                // The writer is only flushed, never closed, because closing an XmlTextWriter also
                // closes the stream that is loaded below.
                XmlTextWriter xmlWriter = new XmlTextWriter(stream, Encoding.UTF8);
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement(SettingsDataXmlName);
                xmlWriter.WriteAttributeString(SettingsPathXmlName, path);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                xmlWriter.Flush();
                // The stream must be rewound after writing, or Load would start reading at its
                // end.
                stream.Position = 0;
                doc = new XmlDocument();
                doc.Load(stream);
            }

            return doc;
        }

        /// <summary>
        /// Loads the destination to save report
        /// </summary>
        private string GetDefaultReportDestination()
        {
            XmlNode reportDestination = GetReportDestinationFromUserSettings();
            if (reportDestination != null)
            {
                string dir = ParseFromXmlNode(reportDestination);
                // A stored empty or whitespace-only path falls back to the default folder.
                if (!string.IsNullOrWhiteSpace(dir))
                {
                    return dir;
                }
            }

            return GetDefaultFolder();
        }

        private XmlNode GetReportDestinationFromUserSettings()
        {
            return VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(SettingsOptionsId, true);
        }

        private string GetDefaultFolder()
        {
            // Personal resolves to the user's Documents folder.
            string myDocumentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string companyDirectoryName = EnvironmentManager.Instance.EnvironmentOptions["CompanyNameFolder"];
            return Path.Combine(myDocumentsFolder, companyDirectoryName);
        }

        private string ParseFromXmlNode(XmlNode settingsNode)
        {
            string path = string.Empty;
            if (settingsNode != null && settingsNode.Name.Equals(SettingsDataXmlName, StringComparison.OrdinalIgnoreCase))
            {
                if (settingsNode.Attributes != null && settingsNode.Attributes.Count > 0)
                {
                    // A missing attribute yields null, which the callers treat the same as an
                    // empty path.
                    path = settingsNode.Attributes[SettingsPathXmlName]?.Value;
                }
            }
            else if (settingsNode.HasChildNodes)
            {
                foreach (XmlNode childNode in settingsNode.ChildNodes)
                {
                    path = ParseFromXmlNode(childNode);
                    if (!string.IsNullOrEmpty(path))
                    {
                        break;
                    }
                }
            }

            return path;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
