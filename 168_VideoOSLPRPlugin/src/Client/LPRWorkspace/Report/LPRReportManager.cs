/*
 * Builds a license-plate event report through the platform's report framework. The public
 * CreateReport stores the search parameters and footer text in fields. It then picks the save
 * folder and file name, and asks the Smart Client for page format and font before handing off to
 * the base class. The overridden GetEstimatedReportSize, ReportCreationStarted, GetReportFooter
 * and GetReportElements read those fields, so the public CreateReport must run before the
 * framework calls them. The estimated count stored by GetEstimatedReportSize later drives the
 * progress text in GetReportElements. The chosen folder is saved as a one-attribute XML options
 * document that GetPath reads back next time.
 */
#pragma warning disable 1591

#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Admin.Wizard;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
using VideoOS.LPR.Plugin.Utils;
using VideoOS.DrarivelComponents.Report;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using TextPageNumberReportFooter = VideoOS.DrarivelComponents.Report.TextPageNumberReportFooter;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.Report
{
    /// <summary>
    /// Holds per-report state in instance fields: the fields are filled by the public CreateReport
    /// and only read by the overrides, so one instance describes one report request at a time.
    /// </summary>
    internal class LPRReportManager: ReportManager
    {
        /// <summary>
        /// A strictly greater count triggers the size warning: 1001 events warn, 1000 do not.
        /// </summary>
        private static readonly int EventCountWarningLimit = 1000;

        /// <summary>
        /// Options-configuration key under which the report folder is both saved
        /// (ReportCreationStarted) and read (GetPath).
        /// </summary>
        private static readonly Guid SettingsOptionsId = new Guid("2A383F8F-F674-4CA4-96F7-CC7FD481FAD1");

        /// <summary>
        /// Element and attribute names shared by BuildSettingsDocument and ParseFromXmlDocument;
        /// changing one side alone makes saved folders unreadable.
        /// </summary>
        private static readonly string SettingsDataXmlName = "SettingsUserData";
        private static readonly string SettingsPathXmlName = "SettingsPath";

        private ServerCommunication _serverCommunication;
        private List<Guid> _searchLPRCameras;
        private EventServer.Communication.AlarmClient.SearchGroup _searchGroup;
        private EventServer.Communication.AlarmClient.SearchOrders _searchOrders;
        private List<KeyValuePair<string, string>> _properties;
        private string _footerText;

        /// <summary>
        /// Set only when the server returns a real count; otherwise it keeps its previous value,
        /// starting at zero, and is used as the denominator of the progress fraction.
        /// </summary>
        private int _estimatedEventCount;

        public void CreateReport(ServerCommunication serverCommunication, List<Guid> searchLPRCameras, EventServer.Communication.AlarmClient.SearchGroup searchGroup, EventServer.Communication.AlarmClient.SearchOrders searchOrders, List<KeyValuePair<string, string>> properties, string footerText)
        {
            _serverCommunication = serverCommunication;
            _searchLPRCameras = searchLPRCameras;
            _searchGroup = searchGroup;
            _searchOrders = searchOrders;
            _properties = properties;
            _footerText = footerText;

            // Uses the saved folder if one parses to a non-blank path, else a default under the
            // user's documents folder.
            ReportPath = GetPath();
            ReportFileName = GetDefaultFileName();
            // Requires a running WPF Application, since the main window is read from
            // Application.Current.
            OwnerWindow = System.Windows.Application.Current.MainWindow;

            var reportPageFormat = default(ReportPageFormat);
            var reportFont = ReportFont.DefaultFont;
            // The reply is expected to be an object array with the page format first and the font
            // second; any other shape keeps the default format and default font.
            Collection<object> responseObjects = EnvironmentManager.Instance.SendMessage(new Message("SmartClient.Report.GetReportSettings"));
            if (responseObjects != null && responseObjects.Any())
            {
                object response = responseObjects.First();
                var pageFormatAndFontAsObjects = response as object[];
                if (pageFormatAndFontAsObjects != null && pageFormatAndFontAsObjects.Count() >= 2 &&
                    pageFormatAndFontAsObjects[0] is ReportPageFormat && pageFormatAndFontAsObjects[1] is ReportFont)
                {
                    reportPageFormat = (ReportPageFormat) pageFormatAndFontAsObjects[0];
                    // The font is matched by Id against ReportFont.Fonts, so an id not in that
                    // list falls back to the default font.
                    reportFont = ReportFont.Fonts.SingleOrDefault(x => x.Id == ((ReportFont) pageFormatAndFontAsObjects[1]).Id) ??
                                 ReportFont.DefaultFont;
                }
            }

            var reportDefinition = new ReportDefinition
            {
                PageFormat = reportPageFormat,
                DefaultFont = reportFont
            };
            // The comment and snapshot choices entered in this dialog come back as
            // ReportCreateDialogValues to GetReportElements.
            var reportCreateDialogDefinition = new ReportCreateDialogDefinition
            {
                Title = ClientStrings.LPRReportManager_CreateReportDialogTitle,
                PropertiesLabel = ClientStrings.LPRReportManager_CreateReportDialogPropertiesLabel,
                DataTypeDisplayName = ClientStrings.LPRReportManager_CreateReportDialogDataTypeDisplayName,
                ShowPropertiesField = true,
                ShowCommentField = true,
                ShowIncludeSnapshotsField = true,
                Properties = properties
            };
            // Hands both definitions to the base overload, which drives the remaining overrides.
            CreateReport(reportDefinition, reportCreateDialogDefinition);
        }

        public override GetEstimatedReportSizeResult GetEstimatedReportSize(CancellationToken cancellationToken)
        {
            try
            {
                // Blocks on the asynchronous count; -1 is the server's signal that the count is
                // unknown, which maps to the unknown-size result.
                var estimatedEventCount = _serverCommunication.GetLicensePlateEventCountAsync(_searchGroup, cancellationToken).Result;
                if (estimatedEventCount == -1)
                {
                    return GetEstimatedReportSizeResult.UnknownReportSizeResult;
                }
                _estimatedEventCount = estimatedEventCount;
                // For example, 1500 events gives ReportSize 1500 with the warning shown; 800 gives
                // no warning.
                return new GetEstimatedReportSizeResult
                {
                    ReportSize = estimatedEventCount,
                    ShowReportSizeWarning = estimatedEventCount > EventCountWarningLimit
                };
            }
            catch (Exception exception)
            {
                // Any exception, including cancellation wrapped by Result, is logged and turned
                // into the failed-size result instead of propagating.
                EnvironmentManager.Instance.Log(true, "VideoOS.LPR.Plugin.Client.LPRWorkspace.Report.LPRReportManager",
                    String.Format(CultureInfo.InvariantCulture, "Failed to get estimated report size. Exception: {0}", exception));
            }
            return GetEstimatedReportSizeResult.FailedReportSizeResult;
        }

        public override void ReportCreationStarted(ReportCreateDialogValues reportCreateDialogValues)
        {
            // Saves the current ReportPath when creation begins, so the next GetPath suggests the
            // same folder.
            VideoOS.Platform.Configuration.Instance.SaveOptionsConfiguration(SettingsOptionsId, true, BuildSettingsDocument(ReportPath));
        }

        public override GetReportFooterResult GetReportFooter(ReportCreateDialogValues reportCreateDialogValues, CancellationToken cancellationToken)
        {
            // Page-numbered text footer, left off the first page, which holds the front page
            // element.
            var result = new GetReportFooterResult
            {
                Footer = new TextPageNumberReportFooter
                {
                    IncludeOnFirstPage = false,
                    Text = new ReportText { Text = _footerText }
                }
            };
            return result;
        }

        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
        public override GetReportElementsResult GetReportElements(ReportCreateDialogValues reportCreateDialogValues, ReportTaskProgress reportTaskProgress,
            CancellationToken cancellationToken)
        {
            // Pages through events on all servers, then builds a front page, one element per event
            // and a status from the failed cameras.
            var result = new List<ReportElement>();
            reportTaskProgress.Update(0, String.Format(CultureInfo.CurrentCulture, ClientStrings.LPRReportManager_RetrievingEventsProgressText, 0, _estimatedEventCount));

            // A server counts as exhausted once a page returns fewer than pageSize events.
            // Example: 2500 events give pages of 1000, 1000 and 500, so the server is done after
            // page 2. With exactly 1000 events, an extra page returning 0 is needed.
            var pageSize = 1000;
            var page = 0;

            // Site ids of servers that are done, either exhausted or failed; sent with each page
            // request, and the loop stops when it reaches ServerCount.
            var foundSources = new List<Guid>();
            // Holds camera ids, not site ids; used for the failed-cameras section and the final
            // status.
            var failedSources = new List<Guid>();

            var remainingLPREvents = new List<LPREventLineViewModel>();

            // Each round of the outer loop requests one page from the servers and waits for all
            // replies.
            while (!cancellationToken.IsCancellationRequested && foundSources.Count < _serverCommunication.ServerCount)
            {
                // A fresh SearchId is made for every page request.
                var searchInfo = new SearchInfo
                {
                    SearchId = Guid.NewGuid(),
                    SearchGroup = _searchGroup,
                    SearchOrders = _searchOrders,
                    Page = page,
                    PageSize = pageSize
                };
                var getLicensePlateEventsTasks = _serverCommunication.GetLicensePlateEvents(searchInfo, new ReadOnlyCollection<Guid>(foundSources))
                    .ToList();
                try
                {
                    // Handles replies in completion order rather than server order.
                    while (getLicensePlateEventsTasks.Any())
                    {
                        // WhenAny with the token is cancelled on cancel, and Result throws that
                        // wrapped in an AggregateException; the catch below swallows it and the
                        // loop condition then sees the cancellation and exits.
                        var getLicensePlateEventsTask = TaskEx.WhenAny(getLicensePlateEventsTasks, cancellationToken).Result;
                        // On success the events are wrapped as view models tagged with the
                        // replying site's id.
                        if (!getLicensePlateEventsTask.Result.ErrorOccurred)
                        {
                            remainingLPREvents.AddRange(getLicensePlateEventsTask.Result.LicensePlateEvents.Select(x =>
                                new LPREventLineViewModel(x.EventLine, x.AnalyticsEvent, x.LicensePlateInfo, getLicensePlateEventsTask.Result.SiteId, _serverCommunication)));

                            if (getLicensePlateEventsTask.Result.LicensePlateEvents.Count < pageSize)
                            {
                                foundSources.Add(getLicensePlateEventsTask.Result.SiteId);
                            }
                        }
                        else
                        {
                            // On failure every searched camera belonging to that site is marked
                            // failed, and the site is added to foundSources so it is not asked
                            // again.
                            failedSources.AddRange(ConfigurationSettingsCache.Instance.VideoSources
                                .Where(x => x.SiteId == getLicensePlateEventsTask.Result.SiteId && _searchLPRCameras.Contains(x.Id)).Select(x => x.Id));
                            foundSources.Add(getLicensePlateEventsTask.Result.SiteId);
                        }
                        // Progress is collected over estimated, e.g. 500 of 2000 gives 0.25.
                        reportTaskProgress.Update((double)remainingLPREvents.Count / _estimatedEventCount,
                            String.Format(CultureInfo.CurrentCulture, ClientStrings.LPRReportManager_RetrievingEventsProgressText, remainingLPREvents.Count, _estimatedEventCount));
                        // Removing the finished task keeps WhenAny from returning it again and
                        // lets the inner loop end.
                        getLicensePlateEventsTasks.Remove(getLicensePlateEventsTask);
                    }
                    // The page advances only after every reply of this round was handled without
                    // exception.
                    page++;
                }
                catch (OperationCanceledException) {}
                catch (AggregateException exception)
                {
                    if (!(exception.InnerException is OperationCanceledException))
                    {
                        throw;
                    }
                }
            }
            // On cancel, all events collected so far are discarded and the report fails with an
            // empty message list.
            if (cancellationToken.IsCancellationRequested)
            {
                return new GetReportElementsResult
                {
                    Status = GetReportElementsStatus.Failed,
                    ErrorMessages = new List<string>()
                };
            }

            // Sorts by the first search order only, so _searchOrders.Orders must contain at least
            // one entry.
            var orderedLPREvents = LPREventLineViewModel.OrderItems(remainingLPREvents, _searchOrders.Orders[0]);

            var assembly = Assembly.GetExecutingAssembly();
            // The front-page icon is an embedded resource whose name is prefixed by the executing
            // assembly's name.
            var billOfMaterialsAssembly = Image.FromStream(assembly.GetManifestResourceStream(assembly.GetName().Name + ".Client.LPRWorkspace.Resources.Report-Icon-LPR.png"));

            var reportPropertySections = new List<ReportPropertySection>();
            {
                // The front page lists the caller's key/value pairs first, then the user's comment
                // from the dialog.
                var reportTextProperties = new List<ReportTextProperty>();
                reportTextProperties.AddRange(_properties.Select(x => new ReportTextProperty
                {
                    Key = new ReportText {Text = x.Key},
                    Value = new ReportText {Text = x.Value}
                }));
                reportTextProperties.Add(new ReportTextProperty
                {
                    Key = new ReportText {Text = ClientStrings.LPRReportManager_PropertyComment},
                    Value = new ReportText {Text = reportCreateDialogValues.Comment}
                });

                reportPropertySections.Add(new ReportPropertySection {HeaderText = null, Properties = reportTextProperties});
            }

            if (failedSources.Any())
            {
                // Single requires every failed camera id to appear exactly once in the cached
                // video sources.
                var failedSourceNames = string.Join(", ", failedSources
                    .Select(x => ConfigurationSettingsCache.Instance.VideoSources.Single(y => y.Id == x).Name));
                var failedSourcesSection = new ReportPropertySection
                {
                    HeaderText = new ReportText { Text = ClientStrings.LPRReportManager_FailedLPRCamerasHeader },
                    Properties = new List<ReportTextProperty>
                    {
                        new ReportTextProperty
                        {
                            Key = new ReportText { Text = ClientStrings.LPRReportManager_FailedLPRCamerasKey },
                            Value = new ReportText { Text = failedSourceNames }
                        }
                    }
                };
                reportPropertySections.Add(failedSourcesSection);
            }
            var frontPage = new ImageTitlePropertiesFrontPageReportElement
            {
                Image = billOfMaterialsAssembly,
                Title = new ReportText {Text = ClientStrings.LPRReportManager_ReportTitle},
                PropertySections = reportPropertySections
            };
            result.Add(frontPage);

            if (orderedLPREvents.Any())
            {
                foreach (var item in orderedLPREvents)
                {
                    // Each event shows time, source, plate, trimmed country code and list, then
                    // the list's own properties.
                    var reportTextProperties = new List<ReportTextProperty>();
                    reportTextProperties.Add(new ReportTextProperty
                    {
                        Key = new ReportText {Text = ClientStrings.LPRReportManager_ReportEventDetailTime},
                        Value = new ReportText {Text = VideoOS.LPR.Common.Utils.DateTimeFormatter.ToShortDateLongTime(item.Timestamp)}
                    });
                    reportTextProperties.Add(new ReportTextProperty
                    {
                        Key = new ReportText {Text = ClientStrings.LPRReportManager_ReportEventDetailVideoSource},
                        Value = new ReportText {Text = item.Source}
                    });
                    reportTextProperties.Add(new ReportTextProperty
                    {
                        Key = new ReportText {Text = ClientStrings.LPRReportManager_ReportEventDetailLicensePlate},
                        Value = new ReportText {Text = item.Number}
                    });
                    reportTextProperties.Add(new ReportTextProperty
                    {
                        Key = new ReportText {Text = ClientStrings.LPRReportManager_ReportEventDetailCountryCode},
                        Value = new ReportText {Text = LPRWorkspaceViewModel.TrimCountryCodeForUI(item.Country)}
                    });
                    reportTextProperties.Add(new ReportTextProperty
                    {
                        Key = new ReportText {Text = ClientStrings.LPRReportManager_ReportEventDetailList},
                        Value = new ReportText {Text = item.List}
                    });
                    // Fetches each event's list properties synchronously, one call per event.
                    reportTextProperties.AddRange(item.GetListPropertiesAsync().Result.Select(x => new ReportTextProperty
                    {
                        Key = new ReportText {Text = x.Key},
                        Value = new ReportText {Text = x.Value}
                    }));

                    var snapShots = new List<ReportSnapshot>();
                    // With snapshots on, each event gets a full frame and, when a bounding box
                    // exists, a cropped frame at the same timestamp.
                    if (reportCreateDialogValues.IncludeSnapshots)
                    {
                        var cameraItem = VideoOS.Platform.Configuration.Instance.GetItem(item.CameraId, Kind.Camera);
                        if (cameraItem != null)
                        {
                            snapShots.Add(new ReportSnapshot {CameraItem = cameraItem, Timestamp = item.Timestamp});
                            var boundingBox = item.BoundingBox;
                            // Rect.Empty means no plate location is known, so only the full frame
                            // is added.
                            if (boundingBox != System.Windows.Rect.Empty)
                            {
                                // Margin is 3% of the shorter box side, truncated: a 200×50 box
                                // gives 1.5, so 1.
                                var margin = (int)(Math.Min(boundingBox.Width, boundingBox.Height) * 0.03);
                                boundingBox = RectangleTools.ApplyMargin(boundingBox, margin, 1, 1);

                                var drawingBox =
                                    new RectangleF((float)boundingBox.X, (float)boundingBox.Y, (float)boundingBox.Width, (float)boundingBox.Height);
                                snapShots.Add(new ReportSnapshot {CameraItem = cameraItem, Timestamp = item.Timestamp, CropRectangle = drawingBox});
                            }
                        }
                    }

                    // Two columns put the full frame and the crop side by side.
                    var propertiesSnapshots = new PropertiesSnapshotsReportElement
                    {
                        Properties = reportTextProperties,
                        Snapshots = snapShots,
                        SnapshotColumns = 2
                    };
                    result.Add(propertiesSnapshots);
                    // A separator follows every event.
                    result.Add(new HorizontalLineReportElement());
                }
                // Drops the separator after the last event; the Any guard ensures this removes a
                // line and never the front page.
                result.Remove(result.Last());
            }

            var reportElementsResult = new GetReportElementsResult
            {
                ReportElements = result,
            };

            // Status compares camera counts: none failed is Completed; for example 1 of 3 failed
            // is PartlyCompleted with the names listed; 3 of 3 failed is Failed.
            if (!failedSources.Any())
            {
                reportElementsResult.Status = GetReportElementsStatus.Completed;
            }
            else if (failedSources.Count < _searchLPRCameras.Count)
            {
                var errorMessages = new List<string>();
                errorMessages.Add(ClientStrings.LPRReportManager_FailedToGetEventsFromSomeLPRCameras);
                errorMessages.Add(string.Join(", ", failedSources
                    .Select(x => ConfigurationSettingsCache.Instance.VideoSources.Single(y => y.Id == x).Name)));
                reportElementsResult.Status = GetReportElementsStatus.PartlyCompleted;
                reportElementsResult.ErrorMessages = errorMessages;
            }
            else
            {
                var errorMessages = new List<string>();
                errorMessages.Add(ClientStrings.LPRReportManager_FailedToGetEventsFromAllLPRCameras);
                reportElementsResult.Status = GetReportElementsStatus.Failed;
                reportElementsResult.ErrorMessages = errorMessages;
            }
            return reportElementsResult;
        }

        /// <summary>
        /// Returns the saved folder when the options entry exists and holds a non-blank path,
        /// otherwise the default folder.
        /// </summary>
        private static string GetPath()
        {
            var xmlNode = VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(SettingsOptionsId, true);
            if (xmlNode != null)
            {
                string path;
                ParseFromXmlDocument(xmlNode, out path);
                if (!String.IsNullOrWhiteSpace(path))
                    return path;
            }

            // Default is Documents, then the environment's CompanyNameFolder, then the localized
            // report folder name.
            var myDocumentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var companyName = EnvironmentManager.Instance.EnvironmentOptions["CompanyNameFolder"];
            var folderName = ClientStrings.LPRReportManager_ReportFolderName;
            return Path.Combine(myDocumentsFolder, companyName, folderName);
        }

        /// <summary>
        /// Builds the name from the current time; characters invalid in paths or file names, such
        /// as the slashes or colons a date and time may contain, become '-'.
        /// </summary>
        private static string GetDefaultFileName()
        {
            var filename = String.Format(CultureInfo.CurrentCulture, ClientStrings.LPRReportManager_ReportFileName,
                VideoOS.LPR.Common.Utils.DateTimeFormatter.ToShortDateLongTime(DateTime.Now));

            foreach (var invalidChar in Path.GetInvalidPathChars())
            {
                filename = filename.Replace(invalidChar, '-');
            }
            foreach (var invalidChar in Path.GetInvalidFileNameChars())
            {
                filename = filename.Replace(invalidChar, '-');
            }
            return filename;
        }

        /// <summary>
        /// Writes an element named by SettingsDataXmlName with a single attribute named by
        /// SettingsPathXmlName holding the path, in UTF-8 in memory, then loads it back as an
        /// XmlDocument.
        /// </summary>
        private static XmlDocument BuildSettingsDocument(string path)
        {
            XmlDocument document;
            using (var stream = new MemoryStream())
            {
                var xmlWriter = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement(SettingsDataXmlName);
                xmlWriter.WriteAttributeString(SettingsPathXmlName, path);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                // Flushing and rewinding the stream are both required before Load can read what
                // the writer produced.
                xmlWriter.Flush();

                stream.Position = 0;
                document = new XmlDocument();
                document.Load(stream);
            }
            return document;
        }

        /// <summary>
        /// Scans the node's OuterXml for the settings element and copies its path attribute; path
        /// stays empty when the node is null or the attribute is absent.
        /// </summary>
        private static void ParseFromXmlDocument(XmlNode settingsDocument, out string path)
        {
            path = String.Empty;

            if (settingsDocument != null)
            {
                using (var stringReader = new StringReader(settingsDocument.OuterXml))
                {
                    using (var xmlReader = XmlReader.Create(stringReader))
                    {
                        while (xmlReader.Read())
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == SettingsDataXmlName)
                            {
                                // If the element has no attributes the reader stays on the
                                // element, whose name never matches, so path stays empty.
                                xmlReader.MoveToFirstAttribute();
                                do
                                {
                                    // The attribute name is matched case-insensitively.
                                    if (xmlReader.LocalName.Equals(SettingsPathXmlName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        path = xmlReader.Value;
                                    }
                                } while (xmlReader.MoveToNextAttribute());
                            }
                            // A self-closing element, as BuildSettingsDocument writes it, yields
                            // no EndElement, so the loop then ends when Read runs out of input.
                            if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.LocalName == SettingsDataXmlName)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
