/*
 * Builds an access control event report for the client's report framework, as a subclass of
 * ReportManager. CreateReport stores the search criteria in fields, picks a save folder and file
 * name, reads page and font settings from the host, and passes the definitions to the inherited
 * CreateReport. The overridden callbacks then read those fields: GetEstimatedReportSize counts
 * matching events, ReportCreationStarted saves the chosen folder as XML options, GetReportFooter
 * supplies the footer text, and GetReportElements pages events from each event server.
 * GetReportElements then builds a front page and one element per event, and sets a status from the
 * servers that failed. CreateReport must therefore run before any callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.DrarivelComponents.Report;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.AccessControl.Resources;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.RemoteClient.AccessControl.Report
{
    /// <summary>
    /// Report manager for access control events; all state is set by the public CreateReport and
    /// read by the overridden callbacks.
    /// </summary>
    internal class AccessControlReportManager : ReportManager
    {
        /// <summary>
        /// Converts and formats every timestamp in the report with the "G" pattern, including the
        /// time used in the default file name.
        /// </summary>
        private readonly ITimeZoneManager _timeZoneManager;
        /// <summary>
        /// Search criteria passed to every event count and event page query.
        /// </summary>
        private SearchGroup _searchGroup;
        /// <summary>
        /// Ordering used for the queries and again when the fetched events are aggregated.
        /// </summary>
        private SearchOrders _searchOrders;
        /// <summary>
        /// Start of the time range, sent only with the first page request when downtimes are asked
        /// for.
        /// </summary>
        private DateTime _searchFromTime;
        /// <summary>
        /// End of that same time range.
        /// </summary>
        private DateTime _searchToTime;
        /// <summary>
        /// Selected access control systems; their event servers decide which servers are queried,
        /// and more than one system adds a System row to each event.
        /// </summary>
        private IEnumerable<Guid> _systems;
        /// <summary>
        /// When true, the first page request also returns downtime data for the front page.
        /// </summary>
        private bool _showDowntimes;
        /// <summary>
        /// Key/value pairs listed on the front page; also shown in the create dialog's properties
        /// field.
        /// </summary>
        private List<KeyValuePair<string, string>> _properties;
        /// <summary>
        /// Text placed in the page-numbered footer.
        /// </summary>
        private string _footerText;
        /// <summary>
        /// Denominator for the progress fraction and the total shown in the progress text.
        /// </summary>
        private int _estimatedEventCount;

        /// <summary>
        /// An estimated count above this value sets ShowReportSizeWarning.
        /// </summary>
        private static readonly int EventCountWarningLimit = 1000;

        /// <summary>
        /// Identifies the options configuration entry that holds the saved report folder.
        /// </summary>
        private static readonly Guid SettingsOptionsId = new Guid("E63899EB-E5AB-4B6D-B0CB-5B88D4825A31");
        /// <summary>
        /// Name of the XML element written by BuildSettingsDocument and searched for by
        /// ParseFromXmlDocument.
        /// </summary>
        private static readonly string SettingsDataXmlName = "SettingsUserData";
        /// <summary>
        /// Name of the attribute on that element that holds the folder path.
        /// </summary>
        private static readonly string SettingsPathXmlName = "SettingsPath";

        public AccessControlReportManager()
        {
            // Resolves the time zone manager through the IoC helper; the true argument is passed
            // as given.
            _timeZoneManager = NotRecommendedIoCUtils.ResolveDependency<ITimeZoneManager>(true);
        }

        /// <summary>
        /// Stores all inputs in fields before anything else, because the callbacks run later and
        /// read only those fields. It then sets ReportPath from saved settings or a default folder,
        /// sets a sanitized default file name, and parents the dialog to the WPF main window.
        /// </summary>
        public void CreateReport(SearchGroup searchGroup, SearchOrders searchOrders, DateTime searchFromTime, DateTime searchToTime, IEnumerable<Guid> systems, bool showDowntimes, List<KeyValuePair<string, string>> properties, string footerText)
        {
            _searchGroup = searchGroup;
            _searchOrders = searchOrders;
            _searchFromTime = searchFromTime;
            _searchToTime = searchToTime;
            _systems = systems;
            _showDowntimes = showDowntimes;
            _properties = properties;
            _footerText = footerText;

            ReportPath = GetPath();
            ReportFileName = GetDefaultFileName();
            OwnerWindow = System.Windows.Application.Current.MainWindow;

            // Fallbacks used when the host gives no usable report settings.
            ReportPageFormat pageFormat = default;
            ReportFont defaultFont = ReportFont.DefaultFont;

            // Asks the host for its report settings; only the first response is looked at.
            Collection<object> responses = EnvironmentManager.Instance.SendMessage(new Message("SmartClient.Report.GetReportSettings"));
            if (responses != null && responses.Any())
            {
                object response = responses.First();
                // The response is used only when it is an object array whose first two items are a
                // page format and a font; in any other case the defaults stay.
                if (response is object[] responseObjects && responseObjects.Count() >= 2 && responseObjects[0] is ReportPageFormat && responseObjects[1] is ReportFont)
                {
                    pageFormat = (ReportPageFormat)responseObjects[0];
                    // The font is matched by Id against the known fonts, so an unknown Id falls
                    // back to the default font rather than using the received instance.
                    defaultFont = ReportFont.Fonts.SingleOrDefault(x => x.Id == ((ReportFont)responseObjects[1]).Id) ?? ReportFont.DefaultFont;
                }
            }

            ReportDefinition reportDefinition = new ReportDefinition()
            {
                PageFormat = pageFormat,
                DefaultFont = defaultFont
            };

            // Shows the properties, comment and include-snapshots fields; the comment and snapshot
            // choice come back in ReportCreateDialogValues to GetReportElements.
            ReportCreateDialogDefinition reportCreateDialogDefinition = new ReportCreateDialogDefinition()
            {
                Title = Strings.AccessControlReportManager_CreateReportDialogTitle,
                PropertiesLabel = Strings.AccessControlReportManager_CreateReportDialogPropertiesLabel,
                DataTypeDisplayName = Strings.AccessControlReportManager_CreateReportDialogDataTypeDisplayName,
                ShowPropertiesField = true,
                ShowCommentField = true,
                ShowIncludeSnapshotsField = true,
                Properties = properties
            };

            // Hands both definitions to the inherited CreateReport overload.
            CreateReport(reportDefinition, reportCreateDialogDefinition);
        }

        /// <summary>
        /// Blocks on the async event count for the stored criteria. The cancellation token is not
        /// passed on.
        /// </summary>
        public override GetEstimatedReportSizeResult GetEstimatedReportSize(CancellationToken cancellationToken)
        {
            SearchEventCountResult searchEventCountResult = AccessControlManager.Instance.SearchEventCountAsync(Guid.NewGuid(), _searchGroup, _searchOrders, _systems).Result;
            // If any server faulted, the count is incomplete, so a failed size result is returned
            // instead of a partial number.
            if (searchEventCountResult.FaultedServers.Any())
            {
                return GetEstimatedReportSizeResult.FailedReportSizeResult;
            }

            // Example: a count of 1500 exceeds the limit of 1000, so the warning flag is set; a
            // count of exactly 1000 is not.
            return new GetEstimatedReportSizeResult()
            {
                ReportSize = searchEventCountResult.Count,
                ShowReportSizeWarning = searchEventCountResult.Count > EventCountWarningLimit
            };
        }

        /// <summary>
        /// Persists whatever ReportPath holds when creation starts, so the next GetPath call offers
        /// the same folder.
        /// </summary>
        public override void ReportCreationStarted(ReportCreateDialogValues reportCreateDialogValues)
        {
            VideoOS.Platform.Configuration.Instance.SaveOptionsConfiguration(SettingsOptionsId, true, BuildSettingsDocument(ReportPath));
        }

        /// <summary>
        /// Footer with page numbers and the stored footer text, left off the first page, which is
        /// the front page.
        /// </summary>
        public override GetReportFooterResult GetReportFooter(ReportCreateDialogValues reportCreateDialogValues, CancellationToken cancellationToken)
        {
            return new GetReportFooterResult
            {
                Footer = new TextPageNumberReportFooter()
                {
                    IncludeOnFirstPage = false,
                    Text = new ReportText
                    {
                        Text = _footerText
                    }
                }
            };
        }

        /// <summary>
        /// Fetches events page by page from the event servers of the selected systems, then builds
        /// the front page, one element per event and a status. The status is Success, Warning if
        /// some servers failed, or Failed if all did.
        /// </summary>
        public override GetReportElementsResult GetReportElements(ReportCreateDialogValues reportCreateDialogValues, ReportTaskProgress reportTaskProgress, CancellationToken cancellationToken)
        {
            List<ReportElement> reportElements = new List<ReportElement>();
            IEnumerable<DowntimeData> downtimeData = null;
            List<AccessControlEventLine> accessControlEvents = new List<AccessControlEventLine>();
            List<ServerId> faultedServers = new List<ServerId>();
            int totalCompletedServers = 0;

            // Servers still being read; the minPluginVersion argument limits them to servers whose
            // plugin meets that version. Servers are removed as they report completed or faulted.
            ISet<ServerId> completedServers = AccessControlManager.Instance.GetAccessControlSystemEventServers(_systems, minPluginVersion: new Version(3, 3, 0, 0));
            // Number of servers at the start, kept to tell whether every server later failed.
            totalCompletedServers = completedServers.Count;

            // Page number and page size go to every request; the page number grows by one after
            // each page that returned events.
            int pageSize = 1000;
            int pageNumber = 0;
            bool firstPageDone = false;

            while (true)
            {
                // Progress is reported before each page request, from the number of events
                // gathered so far.
                reportTaskProgress.Update((double)accessControlEvents.Count / _estimatedEventCount, string.Format(CultureInfo.CurrentCulture, Strings.AccessControlReportManager_RetrievingEventsProgressText, accessControlEvents.Count, _estimatedEventCount));

                // On cancellation the loop stops at once and returns a Success status without
                // elements.
                if (cancellationToken.IsCancellationRequested)
                {
                    return new GetReportElementsResult { Status = GetReportElementsStatus.Success };
                }

                Task<SearchEventPageResult> searchEventPageTask;
                // Only the very first request, and only when downtimes are wanted, uses the
                // variant that also takes the time range and returns downtime data; all later
                // pages use the plain search.
                if (!firstPageDone && _showDowntimes)
                {
                    // Systems are recomputed from the remaining servers for each request, so
                    // finished servers are no longer queried.
                    searchEventPageTask = AccessControlManager.Instance.SearchEventPageWithDowntimesAsync(Guid.NewGuid(), _searchGroup, _searchOrders, AccessControlManager.Instance.GetAccessControlSystemsOnServers(completedServers), pageNumber, pageSize, _searchFromTime, _searchToTime);
                    searchEventPageTask.Wait();
                    if (!searchEventPageTask.IsCompleted)
                    {
                        return new GetReportElementsResult { Status = GetReportElementsStatus.Failed };
                    }

                    downtimeData = searchEventPageTask.Result.DowntimeData;
                    firstPageDone = true;
                }
                else
                {
                    searchEventPageTask = AccessControlManager.Instance.SearchEventPageAsync(Guid.NewGuid(), _searchGroup, _searchOrders, AccessControlManager.Instance.GetAccessControlSystemsOnServers(completedServers), pageNumber, pageSize);
                    searchEventPageTask.Wait();
                    if (!searchEventPageTask.IsCompleted)
                    {
                        return new GetReportElementsResult { Status = GetReportElementsStatus.Failed };
                    }
                }
                
                // Servers that have delivered all their events leave the remaining set.
                if (searchEventPageTask.Result.CompletedServers != null)
                {
                    foreach (ServerId completedServer in searchEventPageTask.Result.CompletedServers)
                    {
                        completedServers.Remove(completedServer);
                    }
                }

                // Faulted servers are recorded for the status and for the names listed on the
                // front page, and also leave the remaining set.
                if (searchEventPageTask.Result.FaultedServers != null)
                {
                    faultedServers.AddRange(searchEventPageTask.Result.FaultedServers);
                    foreach (ServerId failedServer in searchEventPageTask.Result.FaultedServers)
                    {
                        completedServers.Remove(failedServer);
                    }
                }

                accessControlEvents.AddRange(searchEventPageTask.Result.AccessControlEvents);

                // Stops when no server is left or a page came back empty. Example: servers A and
                // B; page 0 returns 1000 events and A completes, leaving {B}; page 1 returns 300
                // events and B completes, leaving {}; the loop ends with 1300 events.
                if (completedServers.Count < 1 || searchEventPageTask.Result.AccessControlEvents.Count() < 1)
                {
                    break;
                }

                pageNumber++;
            }

            // Any server still in the set when the loop ended never reported completion, so it is
            // counted as faulted.
            faultedServers.AddRange(completedServers);
            var faultedSystems = GetFaultedSystems(faultedServers);
            // Aggregates and orders the collected events according to the search orders before
            // they are laid out.
            accessControlEvents = AccessControlAggregator.AggregateOrderAccessControlEvents(accessControlEvents, _searchOrders).ToList();

            Assembly thisDll = Assembly.GetExecutingAssembly();
            // Loads the front page icon from an embedded resource whose name is prefixed with this
            // assembly's name.
            var headerIconImage = Image.FromStream(thisDll.GetManifestResourceStream(thisDll.GetName().Name + ".Resources.Report-Icon-Access-Control.png"));
            List<ReportPropertySection> propertySections = new List<ReportPropertySection>()
            {
                new ReportPropertySection
                {
                    // The first section has no header; it lists the dialog properties followed by
                    // one row for the user's comment.
                    HeaderText = null,
                    Properties = _properties.Select(x => new ReportTextProperty()
                    {
                        Key = new ReportText()
                        {
                            Text = x.Key
                        },
                        Value = new ReportText()
                        {
                            Text = x.Value
                        }
                    }).Concat(new List<ReportTextProperty>
                    {
                        new ReportTextProperty()
                        {
                            Key = new ReportText()
                            {
                                Text = Strings.EXPORT_COMMENT
                            },
                            Value = new ReportText()
                            {
                                Text = reportCreateDialogValues.Comment
                            }
                        }
                    }).ToList()
                }
            };

            // A second section names the systems on faulted servers, joined with commas.
            if (faultedSystems != null && faultedSystems.Any())
            {
                var systemsText = String.Join(", ", faultedSystems);
                var failedSystemReportPropertySection = new ReportPropertySection
                {
                    HeaderText = new ReportText { Text = Strings.AccessControlReportManager_FailedAccessControlSystemsHeader },
                    Properties = new List<ReportTextProperty>
                    {
                        new ReportTextProperty
                        {
                            Key = new ReportText { Text = Strings.AccessControlReportManager_FailedAccessControlSystemsKey },
                            Value = new ReportText { Text = systemsText }
                        }
                    }
                };
                propertySections.Add(failedSystemReportPropertySection);
            }

            // A downtime section is added only when the first page returned downtime data.
            if (downtimeData != null && downtimeData.Any())
            {
                var downTimesPropertySection = new ReportPropertySection
                {
                    HeaderText = new ReportText { Text = Strings.AccessControlReportManager_DowntimeHeader },
                    Properties = BuildDowntimeProperties(downtimeData)
                };

                propertySections.Add(downTimesPropertySection);

            }

            // The front page is always the first element, so the list is never empty when its last
            // element is checked below.
            reportElements.Add(new ImageTitlePropertiesFrontPageReportElement
            {
                Image = headerIconImage,
                Title = new ReportText { Text = Strings.AccessControlReportManager_ReportTitle },
                PropertySections = propertySections
            });

            // Each event becomes a properties element, with snapshots only if the user chose to
            // include them, followed by a separator line.
            foreach (var accessControlEventLine in accessControlEvents)
            {
                var properties = BuildEventLineProperties(accessControlEventLine);
                var snapshots = reportCreateDialogValues.IncludeSnapshots ? BuildEventLineSnapshots(accessControlEventLine) : new List<ReportSnapshot>();

                reportElements.Add(new PropertiesSnapshotsReportElement
                {
                    Properties = properties,
                    Snapshots = snapshots,
                    SnapshotColumns = 3
                });

                reportElements.Add(new HorizontalLineReportElement());
            }

            // Drops the separator after the final event; with no events the last element is the
            // front page and nothing is removed.
            if (reportElements.Last() is HorizontalLineReportElement)
            {
                reportElements.Remove(reportElements.Last());
            }

            var result = new GetReportElementsResult
            {
                ReportElements = reportElements
            };

            if (faultedServers.Count() > 0)
            {
                // Example: 3 servers at the start and 3 faulted entries gives Failed; 1 of 3 gives
                // Warning with the failed system names as a second message.
                if (faultedServers.Count() == totalCompletedServers)
                {
                    // Get error from all servers
                    var errorMessage = new List<string>();
                    errorMessage.Add(Strings.AccessControlReportManager_FailedToGetEventsFromAllACSystems);
                    result.Status = GetReportElementsStatus.Failed;
                    result.ErrorMessages = errorMessage;
                }
                else {
                    var errorMessage = new List<string>();
                    errorMessage.Add(Strings.AccessControlReportManager_FailedToGetEventsFromSomeACSystems);
                    errorMessage.Add(String.Join(", ", faultedSystems));
                    result.Status = GetReportElementsStatus.Warning;
                    result.ErrorMessages = errorMessage;
                }
            }
            else
            {
                result.Status = GetReportElementsStatus.Success;
            }

            return result;
        }

        /// <summary>
        /// Orders downtimes by name and then by start time, so entries for one name stay together
        /// in time order.
        /// </summary>
        private IEnumerable<ReportTextProperty> BuildDowntimeProperties(IEnumerable<DowntimeData> downtimeData)
        {
            return downtimeData.OrderBy(d => d.Name).ThenBy(d => d.Start).Select(d => BuildDowntimeProperty(d));
        }

        /// <summary>
        /// Builds one row keyed by the downtime name whose value shows its start and stop times.
        /// </summary>
        private ReportTextProperty BuildDowntimeProperty(DowntimeData downTimeData)
        {
            // A start equal to DateTime.MinValue or MaxValue is treated as not set and shown as
            // empty.
            var startTime = downTimeData.Start > DateTime.MinValue && downTimeData.Start < DateTime.MaxValue ?
                _timeZoneManager.ConvertAndFormat("G", downTimeData.Start) :
                String.Empty;

            // The end may be null; null or boundary values also give an empty stop time.
            var stopTime = downTimeData.End != null && downTimeData.End > DateTime.MinValue && downTimeData.End < DateTime.MaxValue ?
                _timeZoneManager.ConvertAndFormat("G", downTimeData.End.Value) :
                String.Empty;

            String value = String.Empty;
            // The format string is applied only when at least one of the two times exists; with
            // neither the value stays empty.
            if (!String.IsNullOrEmpty(startTime) || !String.IsNullOrEmpty(stopTime))
            {
                value = string.Format(CultureInfo.CurrentCulture, Strings.AccessControlReportManager_DowntimeValueFormat, startTime, stopTime);
            }

            return new ReportTextProperty()
            {
                Key = new ReportText()
                {
                    Text = downTimeData.Name
                },
                Value = new ReportText()
                {
                    Text = value
                }
            };
        }

        /// <summary>
        /// Returns one snapshot per distinct related camera that configuration can resolve, taken
        /// at the event's time. Items of other kinds and unresolvable cameras are skipped.
        /// </summary>
        private List<ReportSnapshot> BuildEventLineSnapshots(AccessControlEventLine accessControlEventLine)
        {
            List<ReportSnapshot> snapshots = new List<ReportSnapshot>();
            foreach (var item in accessControlEventLine.FullEvent.RelatedSurveillanceItems.Distinct())
            {
                if (item.Kind == Kind.Camera)
                {
                    var camera = VideoOS.Platform.Configuration.Instance.GetItem(item);
                    if (camera != null)
                    {
                        snapshots.Add(new ReportSnapshot
                        {
                            CameraItem = camera,
                            Timestamp = accessControlEventLine.Time
                        });
                    }
                }
            }
            return snapshots;
        }

        /// <summary>
        /// Builds the fixed rows Time, Door, Source, Event, Reason and Cardholder for one event,
        /// plus System when several systems were searched.
        /// </summary>
        private List<ReportTextProperty> BuildEventLineProperties(AccessControlEventLine accessControlEventLine)
        {
            List<ReportTextProperty> reportTextProperties = new List<ReportTextProperty>();
            reportTextProperties.Add(new ReportTextProperty()
            {
                Key = new ReportText { Text = Strings.AccessControlReportManager_ReportEventDetailTime },
                Value = new ReportText { Text = _timeZoneManager.ConvertAndFormat("G", accessControlEventLine.Time) }
            });

            var doorName = String.Empty;
            // The door name comes from the door ancestor of the event's source unit. If the source
            // is not an access control unit or has no such ancestor, the Door row stays empty.
            if (AccessControlManager.Instance.GetAccessControlElement(accessControlEventLine.FullEvent.EventHeader.Source.FQID.ObjectId) is AccessControlUnit accessControlElement)
            {
                var doorAncestorUnit = VideoOS.Platform.AccessControl.Internal.Util.DoorHelper.GetDoorAncestorUnit(accessControlElement);
                if (doorAncestorUnit != null)
                {
                    doorName = doorAncestorUnit.Name;
                }
            }

            reportTextProperties.Add(new ReportTextProperty()
            {
                Key = new ReportText { Text = Strings.AccessControlReportManager_ReportEventDetailDoor },
                Value = new ReportText { Text = doorName }
            });
            reportTextProperties.Add(new ReportTextProperty()
            {
                Key = new ReportText { Text = Strings.AccessControlReportManager_ReportEventDetailSource },
                Value = new ReportText { Text = accessControlEventLine.SourceName }
            });
            reportTextProperties.Add(new ReportTextProperty()
            {
                Key = new ReportText { Text = Strings.AccessControlReportManager_ReportEventDetailEvent },
                Value = new ReportText { Text = accessControlEventLine.EventTypeName }
            });
            reportTextProperties.Add(new ReportTextProperty()
            {
                Key = new ReportText { Text = Strings.AccessControlReportManager_ReportEventDetailReason },
                Value = new ReportText { Text = accessControlEventLine.FullEvent.Reason }
            });
            reportTextProperties.Add(new ReportTextProperty()
            {
                Key = new ReportText { Text = Strings.AccessControlReportManager_ReportEventDetailCardholder },
                Value = new ReportText { Text = accessControlEventLine.CardholderName }
            });

            // Counts the stored systems; with a single system the System row would repeat the same
            // name on every event.
            if (_systems.Count() > 1)
            {
                reportTextProperties.Add(new ReportTextProperty()
                {
                    Key = new ReportText { Text = Strings.AccessControlReportManager_ReportEventDetailSystem },
                    Value = new ReportText { Text = accessControlEventLine.SystemName }
                });
            }

            return reportTextProperties;
        }

        /// <summary>
        /// Returns the saved folder when the options entry exists and holds a non-blank path.
        /// Otherwise it returns the user's Personal folder combined with the environment's company
        /// folder name and the localized report folder name.
        /// </summary>
        private static string GetPath()
        {
            XmlNode settingsDocument = VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(SettingsOptionsId, true);
            if (settingsDocument != null)
            {
                ParseFromXmlDocument(settingsDocument, out string path);
                if (!string.IsNullOrWhiteSpace(path))
                {
                    return path;
                }
            }

            string personalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string companyNameFolder = EnvironmentManager.Instance.EnvironmentOptions["CompanyNameFolder"];
            string reportFolderName = Strings.AccessControlReportManager_ReportFolderName;
            return Path.Combine(personalFolder, companyNameFolder, reportFolderName);
        }

        /// <summary>
        /// Formats the current time into the localized file name pattern. Characters invalid in
        /// paths or file names, such as the '/' and ':' the "G" pattern can produce, are each
        /// replaced with '-'.
        /// </summary>
        private string GetDefaultFileName()
        {
            string fileName = string.Format(CultureInfo.CurrentCulture, Strings.AccessControlReportManager_ReportFileName, _timeZoneManager.ConvertAndFormat("G", DateTime.Now));

            foreach (var invalidPathChar in Path.GetInvalidPathChars())
            {
                fileName = fileName.Replace(invalidPathChar, '-');
            }

            foreach (var invalidFileNameChar in Path.GetInvalidFileNameChars())
            {
                fileName = fileName.Replace(invalidFileNameChar, '-');
            }

            return fileName;
        }

        /// <summary>
        /// Maps each selected system to its event server, then collects the names of systems whose
        /// server is in the faulted list. Systems without a server, or without a system manager,
        /// are left out. An empty input gives an empty list, and a server listed twice adds its
        /// names twice.
        /// </summary>
        private List<string> GetFaultedSystems(IEnumerable<ServerId> faultedServers)
        {
            List<String> accessControlSystemNames = new List<string>();
            if (faultedServers.Count() > 0)
            {
                Dictionary<ServerId, List<Guid>> serverSystemMap = new Dictionary<ServerId, List<Guid>>();
                foreach (var system in _systems)
                {
                    var server = AccessControlManager.Instance.GetAccessControlSystemEventServer(system);
                    if (server != null)
                    {
                        if (serverSystemMap.TryGetValue(server, out List<Guid> systems))
                        {
                            systems.Add(system);
                        }
                        else
                        {
                            serverSystemMap.Add(server, new List<Guid>() { system });
                        }
                    }
                }

                foreach (var faultedServer in faultedServers)
                {
                    if (serverSystemMap.TryGetValue(faultedServer, out List<Guid> faultedSystems))
                    {
                        foreach (var faultedSystem in faultedSystems)
                        {
                            var accessControlSystemManager = AccessControlManager.Instance.GetAccessControlSystemManager(faultedSystem);
                            if (accessControlSystemManager != null)
                            {
                                accessControlSystemNames.Add(accessControlSystemManager.Name);
                            }
                        }
                    }
                }
            }
            return accessControlSystemNames;
        }

        /// <summary>
        /// Writes a single SettingsUserData element with a SettingsPath attribute into a memory
        /// stream and loads it back as an XmlDocument for the options configuration.
        /// </summary>
        private static System.Xml.XmlDocument BuildSettingsDocument(string path)
        {
            System.Xml.XmlDocument doc;
            using (MemoryStream stream = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
                writer.WriteStartDocument();
                writer.WriteStartElement(SettingsDataXmlName);
                writer.WriteAttributeString(SettingsPathXmlName, path);
                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Flushing pushes the written bytes into the stream, and rewinding lets Load read
                // from the start; without either, Load would see an incomplete or empty document.
                writer.Flush();
                stream.Position = 0;
                doc = new XmlDocument();
                doc.Load(stream);
            }

            return doc;
        }

        /// <summary>
        /// Reads the path attribute back from the saved options XML; path stays empty if the node
        /// is null or holds no matching element or attribute.
        /// </summary>
        private static void ParseFromXmlDocument(XmlNode settingsDocument, out string path)
        {
            path = string.Empty;
            if (settingsDocument != null)
            {
                // Reads from the node's OuterXml text, so the XML is parsed again rather than
                // walked as a DOM.
                using (StringReader stringReader = new StringReader(settingsDocument.OuterXml))
                using (XmlReader reader = XmlReader.Create(stringReader))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.LocalName == SettingsDataXmlName)
                        {
                            // Walks every attribute of the element; the attribute name is matched
                            // without regard to case.
                            reader.MoveToFirstAttribute();
                            do
                            {
                                if (reader.LocalName.Equals(SettingsPathXmlName, StringComparison.OrdinalIgnoreCase))
                                {
                                    path = reader.Value;
                                }
                            } while (reader.MoveToNextAttribute());
                        }

                        // Stops at the element's closing tag. A self-closing element has none, so
                        // reading then runs on until the end of the input.
                        if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == SettingsDataXmlName)
                        {
                            return;
                        }
                    }
                }
            }
        }
    }
}
