/*
 * Decides whether a message with a given id may carry a payload of a given type, named by a type
 * name string. Message ids in a built-in table, which a settings file beside the assembly can
 * extend when the class is first used, accept only the type names listed for them. Any other id
 * accepts any type that is neither prohibited nor a System or Microsoft type outside a small
 * allowed set, checked recursively over generic arguments. Type names are first parsed into a tree
 * of SimpleType nodes whose ToString gives the short form used in the table. Each verdict is
 * cached per message id and type name pair under a reader/writer lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using VideoOS.Platform;

namespace VideoOS.EventServer.Messages.Domain
{
    /// <summary>
    /// Verifier for datatransfer class out of PRIBEZO
    /// </summary>
    public static class DataClassVerifier
    {
        /// <summary>
        /// Guards DataClassCache: lookups take the read lock, and the writer lock is held only for
        /// the single store after a verdict is computed.
        /// </summary>
        private static readonly ReaderWriterLock DataClassCacheLock = new ReaderWriterLock();
        /// <summary>
        /// Cached verdicts keyed by the exact message id and the raw data class string; Tuple
        /// compares both items by value, so equal strings hit the same entry. Entries are never
        /// removed here.
        /// </summary>
        private static readonly Dictionary<Tuple<string, string>, bool> DataClassCache = new Dictionary<Tuple<string, string>, bool>();

        /// <summary>
        /// Message ids with a fixed set of accepted type names. Each entry is compared both to the
        /// short form from SimpleType.ToString and to the raw string. Ids found here never fall
        /// back to the external check, so an unlisted type is rejected even if it would pass
        /// VerifyExternal. The static constructor may add more ids.
        /// </summary>
        private static readonly Dictionary<string, HashSet<string>>
            AllowedDataClasses
            = new Dictionary<string, HashSet<string>>
                  {
                      // SmartWallBridge
                      { "SmartWallBridge.ExecuteConfigRequest", new HashSet<string> { "VideoOS.BarcoWallBridge.Configuration.ConfigurationComand" } },
                      { "SmartWallBridge.ExecuteConfigResponse", new HashSet<string> { "VideoOS.BarcoWallBridge.Configuration.ConfigurationComand" } },
                      // MessageCommunication
                      { "MessageCommunication.WhoAreOnlineRequest", new HashSet<string> { string.Empty } },
                      { "MessageCommunication.WhoAreOnlineResponse", new HashSet<string> { "System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.EndPointIdentityData>" } },
                      { "MessageCommunication.NewEndPointIndication", new HashSet<string> { "VideoOS.Platform.Messaging.EndPointIdentityData" } },
                      { "MessageCommunication.EndPointCloseIndication", new HashSet<string> { "VideoOS.Platform.Messaging.EndPointIdentityData" } },
                      { "MessageCommunication.EndPointTableChangedIndication", new HashSet<string> { string.Empty } },
                      { "MessageCommunication.DumpResult", new HashSet<string> { "System.String" } },
                      { "MessageCommunication.PingResult", new HashSet<string> { "System.DateTime" } },
                      { "MessageCommunication.DumpElapseTimersResult", new HashSet<string> { "System.String" } },
                      { "MessageCommunication.DumpRequest", new HashSet<string> { string.Empty } },
                      { "MessageCommunication.PingRequest", new HashSet<string> { string.Empty } },
                      { "MessageCommunication.DumpElapseTimersRequest", new HashSet<string> { string.Empty } },
                      { "MessageCommunication.ProvideCurrentStateRequest", new HashSet<string> { string.Empty, "System.String[]" } },
                      { "MessageCommunication.ProvideCurrentStateResponse", new HashSet<string> { "System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ItemState>" } },
                      // Chat
                      { "Chat.Line", new HashSet<string> { "Chat.Client.ChatData" } },
                      // Diagnostics
                      { "TRACEFUNCTIONCALLS", new HashSet<string> { "System.String" } },
                      { "MESSAGECOMTRACE", new HashSet<string> { "System.String" } },
                      { "TRACESENDDETAILS", new HashSet<string> { "System.String" } },
                      // StickyNotes
                      { "Calbevia.Plugins.StickyNotes.Changed", new HashSet<string> { "VideoOS.Plugins.StickyNotes.SC.Domain.StickyNotesItem", "System.Guid" } },
                      { "Calbevia.Plugins.StickyNotes.Deleted", new HashSet<string> { "System.Guid" } },

                      // VideoOSServer
                      { "Server.GetIPAddresRequest", new HashSet<string> { string.Empty } },
                      { "Server.GetIPAddresResponse", new HashSet<string> { "System.String" } },
                      { "Server.GetMapRequest", new HashSet<string> { "VideoOS.Platform.Messaging.MapRequestData" } },
                      { "Server.GetMapResponse", new HashSet<string> { "VideoOS.Platform.Messaging.MapResponseData" } },

                      { "Analytics.GetAnalyticsMessagesRequest", new HashSet<string> { string.Empty } },
                      { "Analytics.GetAnalyticsMessagesResponse", new HashSet<string> { "System.Collections.Generic.List<VideoOS.Platform.Messaging.AnalyticsMessageData>" } },

                      { "SmartClient.PlaybackCurrentTimeIndication", new HashSet<string> { "System.DateTime" } },
                      { "SmartClient.PlaybackIndication", new HashSet<string> { "VideoOS.Platform.Messaging.PlaybackCommandData" } },
                      { "SmartClient.PlaybackDeviceInformation", new HashSet<string> { "VideoOS.Platform.Messaging.PlaybackTimeInformationData" } },
                      { "SmartClient.SelectedViewChangedIndication", new HashSet<string> { string.Empty, "VideoOS.RemoteClient.Application.DRARIVEL.Manager.SCViewAndLayoutItem" } },
                      { "SmartClient.WindowStateChangedIndication", new HashSet<string> { "System.String" } },
                      { Platform.Messaging.MessageId.SmartClient.ShownWorkSpaceChangedIndication, new HashSet<string> { "VideoOS.Platform.Item" } },
                      { Platform.Messaging.MessageId.SmartClient.WorkSpaceStateChangedIndication, new HashSet<string> { "VideoOS.Platform.WorkSpaceState" } },
                      { Platform.Messaging.MessageId.SmartClient.ThemeChangedIndication, new HashSet<string> { "VideoOS.Platform.Client.ThemeType" } },
                      { "SmartClient.SmartClientMessageButtonClickedIndication", new HashSet<string> { "System.String" } },
                      { "SmartClient.SmartClientMessageRemovedIndication", new HashSet<string> { "System.String" } },
                      { "SmartClient.SmartClientTimeZoneChangedIndication", new HashSet<string> { "System.TimeZoneInfo" } },
                      { "SmartClient.SelectedViewItemChangedIndication", new HashSet<string> { "VideoOS.Platform.FQID" } },
                      { "SmartClient.SmartMapGetPositionRequest", new HashSet<string> { "VideoOS.Platform.Messaging.SmartMapGetPositionRequestData" } },
                      { "SmartClient.SmartMapPositionChangedIndication", new HashSet<string> { "VideoOS.Platform.Messaging.SmartMapPositionData" } },
                      { "SmartClient.SmartMapNavigateToCamera", new HashSet<string> { "VideoOS.Platform.Messaging.SmartMapNavigateToCameraData" } },
                      { "SmartClient.SmartMapNavigateToDevice", new HashSet<string> { "VideoOS.Platform.Messaging.SmartMapNavigateToDevice" } },
                  };

        /// <summary>
        /// Full type names rejected for message ids missing from the table. VerifyName strips
        /// trailing brackets before the lookup, so arrays of these types are rejected too.
        /// </summary>
        private static readonly HashSet<string> ProhibitedInternalClasses = new HashSet<string>
            {
                // Internal data classes
                "VideoOS.Platform.License.OemResources.OemResourceItemImage",
                "VideoOS.Utilities.OemResource.OemResourceItemImage",
                "VideoOS.EventServer.GisMap.DB.DataAccessFramework.SqlPropertyColumnBinder",
                "VideoOS.Common.Integration.Command.BackupConfigFailedResponse",
                "VideoOS.Common.Integration.Command.ExceptionResponse",
                "VideoOS.Common.Integration.Command.HardwareSetupInformation",
                "VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject",
                "VideoOS.Common.Integration.LogEntry",
                "VideoOS.Common.Integration.Security.SecurityManagerDataTransferObject",
                "VideoOS.Installer.UI.Framework.Backup.BackupConfigFailedResponse",
                "VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses.ACConfigurationSerializeData",
                "VideoOS.Utilities.Formatting.Base64Encoder",
                "VideoOS.Common.Integration.MemoryMessagePersister",
                // Genuine Channels
                "Belikov.GenuineChannels.DotNetRemotingLayer.AsyncSinkStackResponseProcessor",
                "Belikov.GenuineChannels.DotNetRemotingLayer.SyncSinkStackResponseProcessor",
                "Belikov.GenuineChannels.Receiving.GenuineReceivingHandler",
                "Belikov.GenuineChannels.GenuineHttp.HttpClientConnectionManager",
                "Belikov.GenuineChannels.Messaging.MessageCoder",
                "Belikov.GenuineChannels.BroadcastEngine.ResultCollector",
                "Belikov.GenuineChannels.Security.SecuritySession_SelfEstablishingSymmetric",
                "Belikov.GenuineChannels.Security.SSPI.SecuritySession_SspiServer",
                "Belikov.GenuineChannels.Security.ZeroProofAuthorization.SecuritySession_ZpaClient",
                "Belikov.GenuineChannels.Security.ZeroProofAuthorization.SecuritySession_ZpaServer",
                "Belikov.GenuineChannels.DirectExchange.SyncResponseProcessorWithEvent",
                "Belikov.GenuineChannels.DirectExchange.UniversalAsyncResponseProcessor",
                "Belikov.GenuineChannels.GenuineXHttp.XHttpConnectionManager",
            };

        /// <summary>
        /// The only System names accepted for ids missing from the table. Generic types appear
        /// without an arity suffix because GetTypePart cuts at the backtick, so
        /// "System.Collections.Generic.List`1[...]" is checked as
        /// "System.Collections.Generic.List".
        /// </summary>
        private static readonly HashSet<string> AllowedSystemClasses = new HashSet<string>
            {
                "System.String", "System.Int16", "System.Int32", "System.Int64", "System.Single", "System.Double",
                "System.Char", "System.Boolean", "System.DateTime", "System.TimeSpan", "System.Guid",
                "System.Collections.ObjectModel.Collection", "System.Collections.Generic.List",
                "System.Collections.Generic.KeyValuePair", "System.Collections.Generic.HashSet", "System.Collections.Generic.Dictionary"
            };

        /// <summary>
        /// Check if the data class is allowed for the message id
        /// </summary>
        /// <param name="messageId">Id of message in question</param>
        /// <param name="dataClass">Class of data transfered</param>
        /// <returns><c>true</c> if data class is allowed</returns>
        public static bool IsDataClassAllowed(string messageId, string dataClass)
        {
            // A null id or type is always rejected and never cached.
            if (messageId == null || dataClass == null)
                return false;
            var key = new Tuple<string, string>(messageId, dataClass);
            // The one-second value is the time allowed for acquiring the read lock.
            DataClassCacheLock.AcquireReaderLock(TimeSpan.FromSeconds(1));
            if (DataClassCache.TryGetValue(key, out bool result))
            {
                // The read lock is released on both paths, so the parse and checks below run with
                // no lock held.
                DataClassCacheLock.ReleaseReaderLock();
                return result;
            }
            DataClassCacheLock.ReleaseReaderLock();

            // Example:
            // "System.Collections.Generic.List`1[[VideoOS.Platform.Messaging.AnalyticsMessageData,
            // VideoOS.Platform, ...]]" simplifies to
            // "System.Collections.Generic.List<VideoOS.Platform.Messaging.AnalyticsMessageData>",
            // which matches the entry for Analytics.GetAnalyticsMessagesResponse.
            var simplifiedDataClass = SimplifyTypes(dataClass);

            var found = false;
            if (AllowedDataClasses.TryGetValue(messageId, out var classList))
            {
                // Either form may match, so an entry can be written as the short form or as the
                // exact string callers pass.
                found = classList.Contains(simplifiedDataClass.ToString()) || classList.Contains(dataClass);
            }
            else
            {
                // Id not in the table: accept any type tree in which every node passes VerifyName.
                found = simplifiedDataClass.VerifyExternal();
            }

            // Two callers missing the same key can both compute and store it. The indexer
            // overwrites rather than throwing, and both store the same verdict because the inputs
            // and tables are the same.
            DataClassCacheLock.AcquireWriterLock(TimeSpan.FromSeconds(1));
            DataClassCache[key] = found;
            DataClassCacheLock.ReleaseWriterLock();

            return found;
        }

        /// <summary>
        /// Runs once before the class is first used. All static field initializers, including the
        /// built-in table, have already run, so settings entries are added on top of it.
        /// </summary>
        static DataClassVerifier()
        {
            try
            {
                // Turns the assembly location into a file system path; UnescapeDataString undoes
                // any percent-encoding in the URI path before the directory is taken.
                var uri = new UriBuilder(Assembly.GetExecutingAssembly().Location);
                var config = Path.Combine(Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path)), "MessageCommunicationSettings.config");
                // Without the file, the built-in table is used unchanged.
                if (File.Exists(config))
                {
                    var doc = new XmlDocument();
                    doc.Load(config);
                    // Each AdditionalAllowedTransmitType element with both a message and an
                    // allowedTypes attribute adds one id; elements missing either attribute are
                    // skipped without logging.
                    foreach (XmlNode node in doc.SelectNodes("MessageCommunicationSettings/AdditionalAllowedTransmitTypes/AdditionalAllowedTransmitType"))
                    {
                        var messageAttribute = node.Attributes["message"];
                        var typeAttribute = node.Attributes["allowedTypes"];
                        if (messageAttribute != null && typeAttribute != null)
                        {
                            // allowedTypes is a semicolon-separated list: "A;B" gives the set {A,
                            // B}. Add throws on an id already in the table, which ends the loop
                            // through the catch below, so later elements are not read.
                            AllowedDataClasses.Add(messageAttribute.Value, new HashSet<string>(typeAttribute.Value.Split(';')));
                            EnvironmentManager.Instance.Log(false, "MessageCommunication", "Additional allowed data class(es) for message '" + messageAttribute.Value + "' added: " + typeAttribute.Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged; entries added before it stay in effect and the class
                // still initialises.
                EnvironmentManager.Instance.Log(true, "MessageCommunication", string.Format("Error during read of MessageCommunicationSettings.config: {0}", ex));
            }
        }

        /// <summary>
        /// A comma ends the type part of an assembly-qualified name, and a backtick starts a
        /// generic arity suffix.
        /// </summary>
        private static readonly char[] ClassDelimiters = { ',', '`' };

        /// <summary>
        /// Keeps the text before the first comma or backtick: "System.Guid, mscorlib" gives
        /// "System.Guid", and "System.Collections.Generic.Dictionary`2" gives
        /// "System.Collections.Generic.Dictionary". Input with neither character comes back whole.
        /// </summary>
        private static string GetTypePart(string dataClass)
        {
            var parts = dataClass.Split(ClassDelimiters);
            return parts[0];
        }

        /// <summary>
        /// One node of a parsed type name. Name holds the bare type name, with "[]" appended for an
        /// array marker, and NestedTypes holds the generic arguments in order.
        /// </summary>
        private class SimpleType
        {
            public readonly List<SimpleType> NestedTypes = new List<SimpleType>();
            public string Name;

            /// <summary>
            /// Rebuilds the short form used for table lookups, joining arguments with ',' and no
            /// spaces: "System.Collections.Generic.Dictionary&lt;System.String,System.Int32&gt;". A
            /// node without arguments yields just Name.
            /// </summary>
            public override string ToString()
            {
                var b = new StringBuilder(Name);
                if (NestedTypes.Count != 0)
                {
                    b.Append('<');
                    // Puts a comma before every argument except the first.
                    var first = true;
                    foreach (var simpleType in NestedTypes)
                    {
                        if (!first)
                            b.Append(',');
                        b.Append(simpleType.ToString());
                        first = false;
                    }

                    b.Append('>');
                }
                return b.ToString();
            }

            /// <summary>
            /// Prohibited names fail first. Then any name starting with "System." or "Microsoft."
            /// fails unless it is in AllowedSystemClasses, and every other name passes. That set
            /// lookup uses Name as is, so an array name such as "System.String[]" is not found in
            /// it.
            /// </summary>
            private bool VerifyName()
            {
                if (ProhibitedInternalClasses.Contains(Name.TrimEnd('[', ']')))
                    return false;

                return !(Name.StartsWith("System.", StringComparison.InvariantCulture) || Name.StartsWith("Microsoft.", StringComparison.InvariantCulture)) ||
                       (AllowedSystemClasses.Contains(Name));
            }

            /// <summary>
            /// Depth-first walk: a node's own name is checked before its generic arguments, and the
            /// first failing node ends the walk with false.
            /// </summary>
            public bool VerifyExternal()
            {
                if (!VerifyName())
                    return false;
                foreach (SimpleType t in NestedTypes)
                {
                    if (!t.VerifyExternal())
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Parses a type name string recursively into a SimpleType tree. The name is the text
        /// before the first '['. The text between that '[' and the last ']' is either empty,
        /// meaning an array, or holds bracketed generic arguments, each parsed by a recursive call.
        /// </summary>
        private static SimpleType SimplifyTypes(string dataClass)
        {
            var result = new SimpleType();
            var indexOfFirst = dataClass.IndexOf("[", StringComparison.InvariantCulture);
            // No brackets: "System.String, mscorlib" becomes a node named "System.String".
            if (indexOfFirst == -1)
            {
                result.Name = GetTypePart(dataClass);
                return result;
            }
            // Cut at the first '[' and then at any comma or backtick, so
            // "System.Collections.Generic.List`1[[...]]" yields "System.Collections.Generic.List".
            result.Name = GetTypePart(dataClass.Substring(0, indexOfFirst));

            var indexOfLast = dataClass.LastIndexOf("]", StringComparison.InvariantCulture);
            string nestedClasses = dataClass.Substring(indexOfFirst + 1, indexOfLast - (indexOfFirst + 1));
            // Empty brackets mean an array: "System.String[]" gives the name "System.String[]",
            // which matches table entries written that way.
            if (string.IsNullOrEmpty(nestedClasses))
            {
                result.Name += "[]";
                return result;
            }

            // arrayIndex is where the current top-level bracket's content starts, nested is the
            // bracket depth, and nestedCount is the position of x in nestedClasses.
            int arrayIndex = -1;
            var nested = 0;
            var nestedCount = 0;
            foreach(var x in nestedClasses)
            {
                if (x == '[')
                {
                    // A top-level bracket opens here, so its content starts at the next character.
                    if (++nested == 1)
                    {
                        arrayIndex = nestedCount + 1;
                    }
                }
                else if (x == ']')
                {
                    // A top-level bracket closes here; inner brackets, such as those of a nested
                    // generic, only change the depth.
                    if (--nested == 0)
                    {
                        // Closing right after opening means the content is empty, so the pair is
                        // an array marker.
                        if (nestedCount == arrayIndex)
                        {
                            result.Name += "[]";
                        }
                        else
                        {
                            // Otherwise the text between the brackets is one generic argument: for
                            // "[K, A],[V, B]" the two top-level pairs yield "K, A" and "V, B",
                            // which parse to K and V.
                            result.NestedTypes.Add(SimplifyTypes(nestedClasses.Substring(arrayIndex, nestedCount - arrayIndex)));
                        }
                    }
                }
                // Incremented after the checks, so arrayIndex and the Substring bounds refer to
                // positions in nestedClasses.
                nestedCount++;
            }

            // Commas between top-level bracket pairs are skipped, which is how generic arguments
            // are separated.
            return result;
        }
    }
}
