/*
 * Decides whether a message with a given message id may carry data of a given type name. The type
 * name is first reduced to a simple form: assembly details and generic arity are dropped, and
 * generic arguments go in angle brackets. For message ids listed in AllowedDataClasses, the
 * simplified name must equal one of that id's entries. For any other id, the type and each generic
 * argument pass unless they are prohibited by name, or are System or Microsoft types outside
 * AllowedSystemClasses. Decisions are cached per raw pair under a reader-writer lock, and the
 * static constructor can add message entries from an optional settings file before any check runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.DRARIVEL.CommunicationService
{
    internal static class DataClassVerifier
    {
        /// <summary>
        /// Guards _dataClassCache: lookups share the reader lock, and inserts take the writer lock.
        /// </summary>
        private static readonly ReaderWriterLock _dataClassCacheLock = new ReaderWriterLock();
        /// <summary>
        /// Keyed by the raw message id and type string, not the simplified form. Entries are only
        /// ever added, so memory grows with each distinct pair seen.
        /// </summary>
        private static readonly Dictionary<Tuple<string, string>, bool> _dataClassCache = new Dictionary<Tuple<string, string>, bool>();
        /// <summary>
        /// Entries are compared with SimpleType.ToString output. For example,
        /// Collection`1[[...EndPointIdentityData, ...]] must be listed as
        /// System.Collections.ObjectModel.Collection&lt;VideoOS.Platform.Messaging.EndPointIdentityData&gt;.
        /// A string.Empty entry matches an empty type string, which simplifies to an empty name. A
        /// listed message id accepts nothing outside its set, and the external checks below are not
        /// applied to it.
        /// </summary>
        private static readonly Dictionary<string, HashSet<string>> AllowedDataClasses
                    = new Dictionary<string, HashSet<string>>()
                          {
                              {"SmartWallBridge.ExecuteConfigRequest", new HashSet<string>(){"VideoOS.MelvorixWallBridge.Configuration.ConfigurationComand"}},
                              {"SmartWallBridge.ExecuteConfigResponse", new HashSet<string>(){"VideoOS.MelvorixWallBridge.Configuration.ConfigurationComand"}},
                              {"MessageCommunication.WhoAreOnlineRequest", new HashSet<string>(){string.Empty}},
                              {"MessageCommunication.WhoAreOnlineResponse", new HashSet<string>(){"System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.EndPointIdentityData>"}},
                              {"MessageCommunication.NewEndPointIndication", new HashSet<string>(){"VideoOS.Platform.Messaging.EndPointIdentityData"}},
                              {"MessageCommunication.EndPointCloseIndication", new HashSet<string>(){"VideoOS.Platform.Messaging.EndPointIdentityData"}},
                              {"MessageCommunication.EndPointTableChangedIndication", new HashSet<string>(){string.Empty}},
                              {"MessageCommunication.DumpResult", new HashSet<string>(){"System.String"}},
                              {"MessageCommunication.PingResult", new HashSet<string>(){"System.DateTime"}},
                              {"MessageCommunication.DumpElapseTimersResult", new HashSet<string>(){"System.String"}},
                              {"MessageCommunication.DumpRequest", new HashSet<string>(){string.Empty}},
                              {"MessageCommunication.PingRequest", new HashSet<string>(){string.Empty}},
                              {"MessageCommunication.DumpElapseTimersRequest", new HashSet<string>(){string.Empty}},
                              {"MessageCommunication.ProvideCurrentStateRequest", new HashSet<string>(){string.Empty, "System.String[]"}},
                              {"MessageCommunication.ProvideCurrentStateResponse", new HashSet<string>(){"System.Collections.ObjectModel.Collection<VideoOS.Platform.Messaging.ItemState>"}},
                              {"Chat.Line", new HashSet<string>(){"Chat.Client.ChatData"}},
                              {"TRACEFUNCTIONCALLS", new HashSet<string>(){"System.String"}},
                              {"MESSAGECOMTRACE", new HashSet<string>(){"System.String"}},
                              {"TRACESENDDETAILS", new HashSet<string>(){"System.String"}},
                              {"Calbevia.Plugins.StickyNotes.Changed", new HashSet<string>(){"VideoOS.Plugins.StickyNotes.SC.Domain.StickyNotesItem"}},
                              {"Calbevia.Plugins.StickyNotes.Deleted", new HashSet<string>(){"System.Guid"}},
                              {"Server.GetIPAddresRequest", new HashSet<string>(){"VideoOS.Platform.FQID"}},
                              {"Server.GetIPAddresResponse", new HashSet<string>(){"System.String"}},
                              {"Server.GetMapRequest", new HashSet<string>(){"VideoOS.Platform.Messaging.MapRequestData"}},
                              {"Server.GetMapResponse", new HashSet<string>(){"VideoOS.Platform.Messaging.MapResponseData"}},
                              {"Analytics.GetAnalyticsMessagesRequest", new HashSet<string>(){string.Empty}},
                              {"Analytics.GetAnalyticsMessagesResponse", new HashSet<string>(){"System.Collections.Generic.List<VideoOS.Platform.Messaging.AnalyticsMessageData>"}},
                              {"SmartClient.PlaybackCurrentTimeIndication", new HashSet<string>(){"System.DateTime"}},
                              {"SmartClient.PlaybackIndication", new HashSet<string>(){"VideoOS.Platform.Messaging.PlaybackCommandData"}},
                              {"SmartClient.PlaybackDeviceInformation", new HashSet<string>(){"VideoOS.Platform.Messaging.PlaybackTimeInformationData"}},
                              {"SmartClient.SelectedViewChangedIndication", new HashSet<string>(){string.Empty, "VideoOS.RemoteClient.Application.DRARIVEL.Manager.SCViewAndLayoutItem"}},
                              {"SmartClient.WindowStateChangedIndication", new HashSet<string>(){"System.String"}},
                              {MessageId.SmartClient.ShownWorkSpaceChangedIndication, new HashSet<string>(){"VideoOS.Platform.Item"}},
                              {MessageId.SmartClient.WorkSpaceStateChangedIndication, new HashSet<string>(){"VideoOS.Platform.WorkSpaceState"}},
                              {MessageId.SmartClient.ThemeChangedIndication, new HashSet<string>(){"VideoOS.Platform.Client.ThemeType"}},
                              {"SmartClient.SmartClientMessageButtonClickedIndication", new HashSet<string>(){"System.String"}},
                              {"SmartClient.SmartClientMessageRemovedIndication", new HashSet<string>(){"System.String"}},
                              {"SmartClient.SmartClientTimeZoneChangedIndication", new HashSet<string>(){"System.TimeZoneInfo"}},
                              {"SmartClient.SelectedViewItemChangedIndication", new HashSet<string>(){"VideoOS.Platform.FQID"}},
                              {"SmartClient.SmartMapGetPositionRequest", new HashSet<string>(){"VideoOS.Platform.Messaging.SmartMapGetPositionRequestData"}},
                              {"SmartClient.SmartMapPositionChangedIndication", new HashSet<string>(){"VideoOS.Platform.Messaging.SmartMapPositionData"}},
                              {"SmartClient.SmartMapNavigateToCamera", new HashSet<string>(){"VideoOS.Platform.Messaging.SmartMapNavigateToCameraData"}},
                              {"SmartClient.SmartMapNavigateToDevice", new HashSet<string>(){"VideoOS.Platform.Messaging.SmartMapNavigateToDevice"}}
                          };

        /// <summary>
        /// Checked only on the external path, against each name with trailing array brackets
        /// removed, so an array of a listed type is refused too.
        /// </summary>
        private static readonly HashSet<string> ProhibitedInternalClasses = new HashSet<string>(){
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
                              "Belikov.GenuineChannels.GenuineXHttp.XHttpConnectionManager"
                          };
        /// <summary>
        /// These names carry no generic arity, because GetTypePart cuts at the backtick. On the
        /// external path, a System. or Microsoft. name must match one of them exactly, so an array
        /// name such as System.String[] keeps its brackets and is not found here.
        /// </summary>
        private static readonly HashSet<string> AllowedSystemClasses = new HashSet<string>{ 
                                  "System.String",
                                  "System.Int16",
                                  "System.Int32", 
                                  "System.Int64",
                                  "System.Single",
                                  "System.Double",
                                  "System.Char",
                                  "System.Boolean",
                                  "System.DateTime", 
                                  "System.TimeSpan", 
                                  "System.Guid", 
                                  "System.Collections.ObjectModel.Collection",
                                  "System.Collections.Generic.List",
                                  "System.Collections.Generic.KeyValuePair", 
                                  "System.Collections.Generic.HashSet", 
                                  "System.Collections.Generic.Dictionary"
                              };
        /// <summary>
        /// The comma cuts off the assembly part of a qualified name, and the backtick cuts off the
        /// generic arity.
        /// </summary>
        private static readonly char[] ClassDelimiters = new char[] { ',', '`' };

        public static bool IsDataClassAllowed(string messageId, string dataClass)
        {
            // Null for either argument is always refused and never cached.
            if (messageId == null || dataClass == null)
                return false;

            // Tuple compares by value, so equal strings reach the same cache entry.
            Tuple<string, string> pair = new Tuple<string, string>(messageId, dataClass);
            _dataClassCacheLock.AcquireReaderLock(TimeSpan.FromSeconds(1));
            bool result;
            // A cache hit returns under the reader lock. The lock is released before computing, so
            // other readers are not blocked during simplification.
            if (_dataClassCache.TryGetValue(pair, out result))
            {
                _dataClassCacheLock.ReleaseReaderLock();
                return result;
            }
            _dataClassCacheLock.ReleaseReaderLock();

            SimpleType type = SimplifyTypes(dataClass);
            bool allowed = false;

            HashSet<string> DataClassesForMessage;
            // A listed id uses only its whitelist; any other id falls back to the name-based
            // checks on the type and its generic arguments.
            if (AllowedDataClasses.TryGetValue(messageId, out DataClassesForMessage))
                allowed = (DataClassesForMessage.Contains(type.ToString()));
            else
                allowed = type.VerifyExternal();

            // Two threads can compute the same pair at once. Both store the same value, because
            // the inputs and tables do not change after the static constructor.
            _dataClassCacheLock.AcquireWriterLock(TimeSpan.FromSeconds(1));
            _dataClassCache[pair] = allowed;
            _dataClassCacheLock.ReleaseWriterLock();

            return allowed;
        }

        static DataClassVerifier()
        {
            // The settings file is optional...
            try
            {
                // The assembly location is passed through UriBuilder and unescaped to get a plain
                // file path; its directory is where MessageCommunicationSettings.config is looked
                // for.
                var UnescapedLocation = new UriBuilder(Assembly.GetExecutingAssembly().Location);
                var path = UnescapedLocation.Path;
                var Directory = System.IO.Path.GetDirectoryName(Uri.UnescapeDataString(path));
                var fileName = System.IO.Path.Combine(Directory, "MessageCommunicationSettings.config");
                if (System.IO.File.Exists(fileName))
                {
                    XmlDocument document = new XmlDocument();
                    // With no resolver, loading fetches no external DTDs or entities that the file
                    // refers to.
                    document.XmlResolver = null;
                    document.Load(fileName);
                    // Expects AdditionalAllowedTransmitType elements with message and allowedTypes
                    // attributes; elements missing either attribute are skipped.
                    var nodes = document.SelectNodes("MessageCommunicationSettings/AdditionalAllowedTransmitTypes/AdditionalAllowedTransmitType");
                    foreach (XmlNode node in nodes)
                    {
                        var messageName = node.Attributes["message"];
                        var allowedTypes = node.Attributes["allowedTypes"];

                        if (messageName != null
                            && allowedTypes != null)
                        {
                            // allowedTypes is split on ';', and each part must be written in the
                            // simplified form, e.g. System.String;System.Int32. Add throws if the
                            // message id is already listed, including the built-in ids. That lands
                            // in the catch below and stops reading the remaining elements, but
                            // keeps the ones already added.
                            AllowedDataClasses.Add(messageName.Value, new HashSet<string>(allowedTypes.Value.Split(';')));
                            EnvironmentManager.Instance.Log(false, "MessageCommunication", "Additional allowed data class(es) for message '" +
                                messageName.Value + "' added: " + allowedTypes.Value);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure is logged as an error and swallowed, so the verifier runs with the
                // built-in tables plus whatever was added before the failure.
                EnvironmentManager.Instance.Log(true, "MessageCommunication",
                    string.Format("Error during read of MessageCommunicationSettings.config: {0}", exception));
            }
        }

        private static string GetTypePart(string dataClass)
        {
            // Returns everything before the first comma or backtick. For example,
            // System.Collections.Generic.List`1 gives System.Collections.Generic.List, and a
            // string with neither character comes back whole.
            return dataClass.Split(ClassDelimiters)[0];
        }

        private static SimpleType SimplifyTypes(string dataClass)
        {
            SimpleType returnClass = new SimpleType();

            // Everything from the first '[' to the last ']' holds generic arguments or array
            // ranks. For example, System.Collections.Generic.List`1[[System.String, mscorlib]]
            // gives the name System.Collections.Generic.List and arrayParameter [System.String,
            // mscorlib].
            int StartOfArray = dataClass.IndexOf("[", StringComparison.InvariantCulture);
            if (StartOfArray == -1)
            {
                returnClass.Name = GetTypePart(dataClass);
                return returnClass;
            }
            returnClass.Name = GetTypePart(dataClass.Substring(0, StartOfArray));
            int EndOfArray = dataClass.LastIndexOf("]", StringComparison.InvariantCulture);
            string arrayParameter = dataClass.Substring(StartOfArray + 1, EndOfArray - (StartOfArray + 1));
            // Empty brackets right after the name mark an array, so System.String[] becomes the
            // name System.String[] with no nested types.
            if (string.IsNullOrEmpty(arrayParameter))
            {
                returnClass.Name += "[]";
                return returnClass;
            }
            
            // Now we have to take each generic element into consideration
            int startchar = -1;
            // DepthLevel counts open brackets within arrayParameter, CharClosureLevel is the index
            // of the current character, and startchar is the index just after the top-level '['.
            // Commas between top-level groups, as in the two groups of a Dictionary`2, fall to the
            // default case.
            int DepthLevel = 0;
            int CharClosureLevel = 0;
            foreach (char c in arrayParameter)
            {
                switch (c)
                {
                    case '[':
                        DepthLevel++;
                        if (DepthLevel == 1)
                            startchar = CharClosureLevel + 1;
                        break;
                    case ']':
                        DepthLevel--;
                        if (DepthLevel == 0)
                        {
                            // Closing back to depth zero ends one top-level group. An empty group
                            // [] adds array brackets to the name; otherwise the group's contents
                            // recurse as a nested type. For [System.String, mscorlib], startchar
                            // is 1 and the closing ']' is at index 24, so Substring(1, 23) yields
                            // "System.String, mscorlib", which simplifies to System.String.
                            if (CharClosureLevel == startchar)
                                returnClass.Name += "[]";
                            else
                                returnClass.NestedTypes.Add(SimplifyTypes(arrayParameter.Substring(startchar, CharClosureLevel - startchar)));
                        }
                        break;
                    default:
                        break;
                }
                CharClosureLevel++;
            }

            return returnClass;
        }

        /// <summary>
        /// Tree of a simplified type: the name, including any array brackets, plus one child per
        /// generic argument in declaration order.
        /// </summary>
        private class SimpleType 
        {
            public List<SimpleType> NestedTypes = new List<SimpleType>();
            public string Name;

            public override string ToString()
            {
                // Renders Name<arg1,arg2> recursively with no spaces, which is the exact spelling
                // whitelist entries must use. For example, a Dictionary with String and Int32
                // arguments prints
                // System.Collections.Generic.Dictionary<System.String,System.Int32>.
                StringBuilder typeName = new StringBuilder(Name);
                if (NestedTypes.Any())
                {
                    typeName.Append('<');
                    bool firstIteration = true;
                    foreach (SimpleType type in NestedTypes)
                    {
                        if (!firstIteration)
                            typeName.Append(',');
                        typeName.Append(type.ToString());
                        firstIteration = false;
                    }
                    typeName.Append('>');
                }
                return typeName.ToString();
            }

            private bool VerifyName()
            {
                if (ProhibitedInternalClasses.Contains(Name.TrimEnd('[', ']')))
                    return false;

                // Names outside the System and Microsoft namespaces pass as long as they are not
                // prohibited; names inside them must be in AllowedSystemClasses.
                if (!Name.StartsWith("System.", StringComparison.InvariantCulture)
                    && !Name.StartsWith("Microsoft.", StringComparison.InvariantCulture))
                    return true;

                return AllowedSystemClasses.Contains(Name);
            }

            public bool VerifyExternal()
            {
                // The whole type is refused if its own name, or any generic argument at any depth,
                // fails VerifyName.
                if (!VerifyName())
                    return false;
                foreach (SimpleType type in NestedTypes)
                {
                    if (!type.VerifyExternal())
                        return false;
                }
                return true;
            }
        }
    }
}
