/*
 * Shared base for command services that drive playback source toolkits. It builds configuration
 * XML for each kind of server, creates a toolkit through the subclass's factory and registers it,
 * and connects it while asking for a fixed set of record properties. The connected toolkit is
 * handed back as the session id, which later calls pass in again to move it by time or by a named
 * command. The record that the toolkit returns is then turned into a result list, and each item
 * gets the timestamps of its neighbours. _sync guards factory creation and deletion together with
 * _mediaSessionInfos, and ImageExporterDisconnect undoes everything a connect set up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.ToolkitXmlProviders;
using VideoOS.Platform.Common.ToolkitXmlProviders;
using VideoOS.Toolkit;

namespace VideoOS.Platform.Common
{
    internal abstract class InternalCommandServiceCommon : InternalCommandService
    {
        #region Private fields

        /// <summary>
        /// Held around each factory CreateInstance or DeleteInstance together with the matching add
        /// to or remove from _mediaSessionInfos, so the factory and the map change in step.
        /// </summary>
        protected readonly object _sync = new object();

        /// <summary>
        /// Keyed by the toolkit instance itself, added in CreateAndRegisterToolkit and removed in
        /// ImageExporterDisconnect; a missing key at removal is only logged.
        /// </summary>
        protected readonly Dictionary<IToolkit, MediaSessionInfo> _mediaSessionInfos = new Dictionary<IToolkit, MediaSessionInfo>();

        /// <summary>
        /// Keyed by the session id (the toolkit); SetCustomData fills it and
        /// ImageExporterDisconnect drops the entry.
        /// </summary>
        protected Dictionary<object, object> _sessionCustomDataDictionary = new Dictionary<object, object>();

        /// <summary>
        /// Supplied by subclasses; in this class it is only called inside lock (_sync).
        /// </summary>
        protected abstract IToolkitFactory ToolkitFactory { get; }

        #endregion

        #region Constructors

        protected InternalCommandServiceCommon()
        {
        }
        #endregion

        #region Private nested classes

        /// <summary>
        /// State kept per toolkit session; it starts with PrivacyMaskProperty.UnknownId and a null
        /// mask text.
        /// </summary>
        protected class MediaSessionInfo
        {
            public long LastPrivacyMaskId;
            public string LastPrivacyMask;

            internal MediaSessionInfo()
            {
                LastPrivacyMaskId = PrivacyMaskProperty.UnknownId;
                LastPrivacyMask = null;
            }
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// BuildToolkitXml sends servers whose ServerType is exactly "BLK" to the XPCODb builders
        /// and every other server to the Is builders; the BitmapFormat and media-string overloads
        /// follow the same split.
        /// </summary>
        protected abstract string BuildToolkitXPCODbXml(FQID fqid, int width, int height, BitmapFormat bitmapFormat, bool keepAspectRatio, bool fillSpace);

        protected abstract string BuildToolkitXPCODbXml(FQID fqid, int width, int height, string media, bool keepAspectRatio, bool fillSpace, bool allowUpscaling);

        protected abstract string BuildToolkitIsXml(FQID fqid, int width, int height, BitmapFormat bitmapFormat, bool keepAspectRatio, bool fillSpace);

        protected abstract string BuildToolkitIsXml(FQID fqid, int width, int height, string media, bool keepAspectRatio, bool fillSpace, bool allowUpscaling);

        protected abstract string BuildToolkitRawXPCODbXml(FQID fqid);

        #endregion

        #region Public methods

        /// <summary>
        /// Determines whether the object is completly initialized, especially usefull for maintaining Async/Sync calls.
        /// </summary>
        /// <value></value>
        public override bool Initialized
        {
            get
            {
                // Nothing is set up asynchronously here, so callers never have to wait for this
                // object.
                return true;
            }
        }

        /// <summary>
        /// Saves the client's custom data in session dictionary with session id as key.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="customData"></param>
        public override void SetCustomData(object sessionId, object customData)
        {
            // Only ISourceToolkit session ids are used; any other object is ignored without error,
            // so its custom data is never stored.
            ISourceToolkit sourceToolkit = sessionId as ISourceToolkit;
            if (sourceToolkit != null)
            {
                // A null customData removes the entry instead of storing null, so the dictionary
                // never holds a key that maps to null.
                if (customData != null)
                {
                    _sessionCustomDataDictionary[sessionId] = customData;
                }
                else
                {
                    _sessionCustomDataDictionary.Remove(sourceToolkit);
                }
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Always throws. NotConnectedException becomes CommunicationDRARIVELException without being
        /// logged. Everything else is logged first, and ToolkitException contributes its
        /// CompleteErrorMessage.
        /// </summary>
        protected static void HandleToolkitExceptions(string method, Exception ex)
        {
            // Checked first, so the loss of a connection is rethrown without being logged.
            if (ex is NotConnectedException)
            {
                throw new CommunicationDRARIVELException(ex.Message, ex);
            }

            EnvironmentManager.Instance.Log(false, method, ex.Message, ex);

            if (ex is ToolkitException toolKitex)
            {
                throw new DRARIVELException(toolKitex.CompleteErrorMessage, toolKitex);
            }

            throw new DRARIVELException(ex.Message, ex);
        }

        /// <summary>
        /// If the property is missing or is not a UTCTimeProperty, time stays at DateTime.UtcNow
        /// and isAvail at false; GetRecordAndInfo then replaces that time with a MinValue or
        /// MaxValue sentinel.
        /// </summary>
        protected static void FillDateTime(IData record, out DateTime time, out bool isAvail, string key)
        {
            isAvail = false;
            time = DateTime.UtcNow;
            if (record.GetProperty(key) is UTCTimeProperty fillThis)
            {
                time = fillThis.Value;
                isAvail = true;
            }
        }

        /// <summary>
        /// Returns null when sessionId is not a playback toolkit or the move does not succeed.
        /// Exceptions are always rethrown as DRARIVEL exceptions.
        /// </summary>
        protected static TReturnType DataGet<TReturnType>(object sessionId, FQID deviceFqid, DateTime time, Func<IPlaybackSourceToolkit, TReturnType> getAndHandleToolkitDataFunc, IPlaybackSourceToolkit.SearchCriteria searchCriteria) where TReturnType : class
        {
            // Session ids that are not playback toolkits skip straight to the null return.
            if (sessionId is IPlaybackSourceToolkit toolkit)
            {
                try
                {
                    // Places the toolkit at time using searchCriteria (Exact, Nearest or Before in
                    // the PCM callers); any status other than Success makes the method return null
                    // without reading data.
                    IPlaybackSourceToolkit.MoveStatus moveStatus = toolkit.MoveTo(time, searchCriteria);

                    if (moveStatus == IPlaybackSourceToolkit.MoveStatus.Success)
                    {
                        return getAndHandleToolkitDataFunc(toolkit);
                    }
                }
                catch (Exception ex)
                {
                    // HandleToolkitExceptions always throws, so the final return is reached only
                    // for non-toolkit ids or a failed move.
                    HandleToolkitExceptions("DataGet", ex);
                }
            }

            return null;
        }

        protected static TReturnType Command<TReturnType>(object sessionId, string command, Func<IPlaybackSourceToolkit, TReturnType> getAndHandleToolkitDataFunc) where TReturnType : class
        {
            if (sessionId is IPlaybackSourceToolkit toolkit)
            {
                try
                {
                    // This default stays in place when the command matches no case, so an unknown
                    // command never moves the toolkit and the method returns null; the string
                    // switch is case-sensitive.
                    IPlaybackSourceToolkit.MoveStatus moveStatus = IPlaybackSourceToolkit.MoveStatus.ErrorConnection;
                    switch (command)
                    {
                        case "Begin": moveStatus = toolkit.MoveFirst(); break;
                        case "End": moveStatus = toolkit.MoveLast(); break;
                        case "Previous": moveStatus = toolkit.MovePrevious(); break;
                        case "Next": moveStatus = toolkit.MoveNext(); break;
                        case "PreviousSequence": moveStatus = toolkit.MovePreviousSequence(); break;
                        case "NextSequence": moveStatus = toolkit.MoveNextSequence(); break;
                    }
                    if (moveStatus == IPlaybackSourceToolkit.MoveStatus.Success)
                    {
                        return getAndHandleToolkitDataFunc(toolkit);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged under a method name that includes the command, e.g.
                    // "Toolkit.Command:Next".
                    HandleToolkitExceptions("Toolkit.Command:" + command, ex);
                }
            }
            return null;
        }

        protected static IData GetRecordAndInfo(IPlaybackSourceToolkit toolkit, out DateTime prevTime, out bool isPrevAvail,
            out DateTime nextTime, out bool isNextAvail)
        {
            // The defaults act as sentinels: MinValue means there is no earlier record and
            // MaxValue means there is no later one; they hold even when GetData fails.
            prevTime = DateTime.MinValue;
            nextTime = DateTime.MaxValue;
            isPrevAvail = false;
            isNextAvail = false;

            if (toolkit.GetData(out IData record) == IPlaybackSourceToolkit.GetDataStatus.Success)
            {
                FillDateTime(record, out prevTime, out isPrevAvail, "Prev_Begin_Time");
                FillDateTime(record, out nextTime, out isNextAvail, "Next_Begin_Time");

                // FillDateTime leaves UtcNow in place when a neighbour is missing, so these lines
                // put the sentinels back; the per-frame availability checks in
                // GetAndHandleToolkitMultiRecord depend on them.
                if (isPrevAvail == false) prevTime = DateTime.MinValue;
                if (isNextAvail == false) nextTime = DateTime.MaxValue;

                return record;
            }
            return null;
        }

        protected static TReturnTypeList GetAndHandleToolkitMultiRecord<TReturnType, TReturnTypeList>(IPlaybackSourceToolkit toolkit, Action<IData> onRecord, Func<IMediaData, TReturnType> convertor, Func<IEnumerable<TReturnType>, TReturnTypeList> convertorList, Func<TReturnType, ISourceData> sourceDataProxy)
            where TReturnType : class
            where TReturnTypeList : class
        {
            // Passes the same convertor for both record shapes, with IMediaData as the record
            // type.
            return GetAndHandleToolkitMultiRecord<TReturnType, TReturnTypeList, IMediaData>(toolkit, onRecord, convertor, convertor, convertorList, sourceDataProxy);
        }

        protected static TReturnTypeList GetAndHandleToolkitMultiRecord<TReturnType, TReturnTypeList, TRecordType>(IPlaybackSourceToolkit toolkit, Action<IData> onRecord, Func<TRecordType, TReturnType> convertorFromRecordType, Func<IMediaData, TReturnType> convertorFromMediaData, Func<IEnumerable<TReturnType>, TReturnTypeList> convertorList, Func<TReturnType, ISourceData> sourceDataProxy)
            where TReturnType : class
            where TReturnTypeList : class
            where TRecordType : class, IMediaData
        {
            // Reads the current record and its neighbour times; null here (GetData not Success)
            // makes the method return null.
            IData data = GetRecordAndInfo(toolkit, out DateTime prevTime, out bool isPrevAvail, out DateTime nextTime, out bool isNextAvail);

            if (data != null)
            {
                DateTime recordBeginTime = data.BeginTimeStamp;

                onRecord?.Invoke(data);

                // A record can be a vector of frames, one media item of TRecordType, or neither;
                // the vector case is checked first and returns, and neither case returns null.
                IMediaDataVector mediaDataVector = data as IMediaDataVector;
                TRecordType mediaData = data as TRecordType;

                DateTime lastDataTime = prevTime;

                if (mediaDataVector != null)
                {
                    List<TReturnType> list = new List<TReturnType>();
                    IMediaData[] all = mediaDataVector.GetVector();
                    for (int pos = 0; pos < all.Length; pos++)
                    {
                        IMediaData frame = all[pos];
                        DateTime frameTime = frame.BeginTimeStamp;
                        // Within a vector, each frame's neighbours are the frames around it, and
                        // the record's own prev and next times are used only at the two ends. For
                        // example, frames at t1, t2, t3 with record prev P and next N give frame 1
                        // (P, t2), frame 2 (t1, t3) and frame 3 (t2, N).
                        DateTime prevFrameTime = pos == 0 ? prevTime : lastDataTime;
                        DateTime nextFrameTime = pos == all.Length - 1 ? nextTime : all[pos + 1].BeginTimeStamp;
                        lastDataTime = frameTime;

                        // The convertor may return null (the PCM convertor does when a frame has
                        // no body); the null is still added, so the list has one entry per frame.
                        var pcmAudioData = convertorFromMediaData(frame);
                        var sourceData = sourceDataProxy(pcmAudioData);
                        if (pcmAudioData != null && sourceData != null)
                        {
                            sourceData.DateTime = frameTime;
                            // Availability comes from the sentinels, so in the example above the
                            // last frame reports no next frame when N is DateTime.MaxValue.
                            sourceData.IsNextAvailable = nextFrameTime != DateTime.MaxValue;
                            sourceData.IsPreviousAvailable = prevFrameTime != DateTime.MinValue;
                            sourceData.NextDateTime = nextFrameTime;
                            sourceData.PreviousDateTime = prevFrameTime;
                        }
                        list.Add(pcmAudioData);
                    }

                    // ReSharper disable once SuspiciousTypeConversion.Global
                    ((IDisposable)mediaDataVector).Dispose();
                    // The vector is disposed only after every frame has been read and converted.
                    return convertorList(list);
                }

                if (mediaData != null)
                {
                    // A single record that begins in 1970 is logged and dropped, so the method
                    // returns null for it.
                    if (recordBeginTime.Year == 1970)
                    {
                        EnvironmentManager.Instance.Log(false, "GetAndHandleToolkitRaw", "The mediaData is != null, but BeginTime == 1970 -> Frame ignored");
                    }
                    else
                    {
                        var pcmAudioData = convertorFromRecordType(mediaData);
                        var sourceData = sourceDataProxy(pcmAudioData);
                        if (pcmAudioData != null && sourceData != null)
                        {
                            sourceData.DateTime = recordBeginTime;
                            // A single record takes the flags from GetRecordAndInfo directly, not
                            // by comparing against the sentinels.
                            sourceData.IsNextAvailable = isNextAvail;
                            sourceData.IsPreviousAvailable = isPrevAvail;
                            sourceData.NextDateTime = nextTime;
                            sourceData.PreviousDateTime = prevTime;
                        }

                        // The one-element array can hold null if the convertor returned null.
                        return convertorList(new[] { pcmAudioData });
                    }
                }
            }

            return null;
        }

        #endregion

        #region Protected and internal helper methods

        public string BuildToolkitXml(FQID fqid, int width, int height, string media, bool keepAspectRatio, bool fillSpace, bool allowUpscaling)
        {
            // Exact, case-sensitive match on the server type; any other value, including a
            // different case, takes the Is path.
            if (fqid.ServerId.ServerType == "BLK")
            {
                return BuildToolkitXPCODbXml(fqid, width, height, media, keepAspectRatio, fillSpace, allowUpscaling);
            }

            return BuildToolkitIsXml(fqid, width, height, media, keepAspectRatio, fillSpace, allowUpscaling);
        }
     
        private string BuildToolkitXml(FQID fqid, int width, int height, BitmapFormat format, bool keepAspectRatio, bool fillSpace)
        {
            if (fqid.ServerId.ServerType == "BLK")
            {
                return BuildToolkitXPCODbXml(fqid, width, height, format, keepAspectRatio, fillSpace);
            }

            return BuildToolkitIsXml(fqid, width, height, format, keepAspectRatio, fillSpace);
        }

        private static string BuildToolkitPcmXml(InternalMediaService.PcmAudioConnectParams pcmAudioConnectParameters)
        {
            // The decoder provider is chained to the source provider picked for the device and
            // stream, and the configuration text is read from the decoder provider after chaining.
            var xmlProvider = new AudioDecoderXmlProvider(pcmAudioConnectParameters);

            var sourceXmlProvider = CommonSourceXmlProvider.GetRelevantProvider(pcmAudioConnectParameters.DeviceFqid, pcmAudioConnectParameters.StreamId);
            xmlProvider.Chain(sourceXmlProvider);

            return xmlProvider.ConfigurationXml;
        }

        private string BuildToolkitRawXml(FQID fqid)
        {
            // MinValue for both times and Guid.Empty mean no time restriction and no track_id
            // attribute in WriteIsSource.
            return BuildToolkitRawXml(fqid, DateTime.MinValue, DateTime.MinValue, Guid.Empty);
        }

        protected string BuildToolkitRawXml(FQID fqid, DateTime start, DateTime end, Guid trackId)
        {
            if (fqid.ServerId.ServerType == "BLK")
            {
                // The "BLK" raw path takes only the FQID, so start, end and trackId have no effect
                // there.
                return BuildToolkitRawXPCODbXml(fqid);
            }

            return BuildToolkitRawIsXml(fqid, start, end, trackId);
        }

        private static string BuildToolkitRawIsXml(FQID fqid, DateTime start, DateTime end, Guid trackId)
        {
            // The token written into the XML comes from these cached settings, so a server without
            // cached login settings cannot get a configuration.
            LoginSettings isServerLoginSettings = LoginSettingsCache.GetLoginSettings(fqid);
            if (isServerLoginSettings == null)
            {
                throw new DRARIVELException("LoginSettings not found");
            }

            string media = ToMediaConverter.ToMedia(fqid);
            // The server URI is built from the FQID's scheme, host name and port.
            Uri uri = new UriBuilder(fqid.ServerId.ServerScheme, fqid.ServerId.ServerHostname, fqid.ServerId.Serverport).Uri;

            StringBuilder sb = new StringBuilder();
            StringWriter stringwriter = new StringWriter(sb, CultureInfo.InvariantCulture);
            try
            {
                using (XmlWriter xmlTextWriter = new XmlTextWriter(stringwriter))
                {
                    // StringWriter will be closed automaticly by Dispose, so we don not need to Close it explictly
                    stringwriter = null;

                    WriteIsSource(xmlTextWriter, uri, fqid, isServerLoginSettings, media, start, end, trackId);

                    // Flushes buffered output into sb before it is read; without this the returned
                    // string could be incomplete.
                    xmlTextWriter.Flush();
                    return sb.ToString();
                }
            }
            finally
            {
                // Non-null only if the XmlTextWriter constructor threw before the variable was
                // cleared; in that case the StringWriter is closed here.
                stringwriter?.Close();
            }
        }

        /// <summary>
        /// Writes one &lt;toolkit type="source"&gt; element with provider "is" and a config block.
        /// The config holds the media type, the server URI, the device id, token authorization, a
        /// queue size of 25 and an optional time restriction. Elements are closed in reverse order
        /// of opening.
        /// </summary>
        protected static void WriteIsSource(XmlWriter xw, Uri uri, FQID fqid, LoginSettings loginSettings, string media, DateTime start, DateTime end, Guid trackId)
        {
            xw.WriteStartElement("toolkit");
            xw.WriteAttributeString("type", "source");

            xw.WriteElementString("provider", "is");
            xw.WriteStartElement("config");

            xw.WriteElementString("media_type", media);
            xw.WriteElementString("server_uri", uri.ToString());
            xw.WriteStartElement("device_id");
            // The track_id attribute is written only for a non-empty track Guid.
            if (trackId != Guid.Empty)
            {
                xw.WriteAttributeString("track_id", trackId.ToString());
            }
            // The object id is upper-cased with the invariant culture, so the text does not depend
            // on the machine's culture.
            xw.WriteString(fqid.ObjectId.ToString().ToUpper(CultureInfo.InvariantCulture));
            xw.WriteEndElement();

            xw.WriteStartElement("authorization");
            xw.WriteAttributeString("method", "token");
            xw.WriteStartElement("token");
            xw.WriteAttributeString("update_key", "token_key");
            xw.WriteString(loginSettings.Token);
            xw.WriteEndElement();
            xw.WriteEndElement();

            xw.WriteElementString("maximum_queue_size", "25");

            // Both bounds must be set; if either is MinValue, no restriction element is written.
            if (start != DateTime.MinValue && end != DateTime.MinValue)
            {
                WriteTimeRestrictionXml(xw, start, end);
            }

            // Closes config, then the next call closes toolkit.
            xw.WriteEndElement();

            xw.WriteEndElement();

        }

        private static void WriteTimeRestrictionXml(XmlWriter xmlTextWriter, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc)
        {
            xmlTextWriter.WriteStartElement("timerestriction");
            // XmlConvert with Utc mode writes both times as UTC.
            xmlTextWriter.WriteElementString("starttime", XmlConvert.ToString(startTimeRestrictionUtc, XmlDateTimeSerializationMode.Utc));
            xmlTextWriter.WriteElementString("endtime", XmlConvert.ToString(endTimeRestrictionUtc, XmlDateTimeSerializationMode.Utc));
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// On any connect failure the toolkit is disconnected and unregistered before rethrowing,
        /// so no entry is left in _mediaSessionInfos; NotConnectedException is again rethrown
        /// without logging.
        /// </summary>
        protected void ToolkitConnectWithExceptionHandling(IPlaybackSourceToolkit toolkit, ISet<string> properties, out ISet<string> availableProperties)
        {
            try
            {
                toolkit.Connect(properties, out availableProperties);
            }
            catch (NotConnectedException ex)
            {
                Cleanup(toolkit);
                throw new CommunicationDRARIVELException(ex.Message, ex);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(false, "Toolkit.Connect", ex.Message, ex);

                Cleanup(toolkit);

                throw new DRARIVELException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Cleanup errors are logged and swallowed, so the caller sees the original connect
        /// exception and not the cleanup one.
        /// </summary>
        private void Cleanup(IPlaybackSourceToolkit toolkit)
        {
            try
            {
                ImageExporterDisconnect(toolkit);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(false, "ImageExporterDisconnect", e.Message, e);
            }
        }
        #endregion

        #region InternalCommandService methods

        public override void ImageExporterDisconnect(object sessionId)
        {
            // Session ids that are not playback toolkits are ignored.
            if (!(sessionId is IPlaybackSourceToolkit toolkit))
            {
                return;
            }

            // Custom data is dropped and the toolkit disconnected before the factory instance is
            // deleted under the lock.
            _sessionCustomDataDictionary.Remove(toolkit);
            toolkit.Disconnect();

            lock (_sync)
            {
                ToolkitFactory.DeleteInstance(toolkit);
                if (!_mediaSessionInfos.Remove(toolkit))
                {
                    EnvironmentManager.Instance.Log(false, "ImageExporterDisconnect", "Unable to free toolkit source, not found in dictionary");
                }
            }
        }

        protected object Connect(IPlaybackSourceToolkit toolkit, string additionalProperty = null)
        {
            // A SortedSet collapses duplicates, so an additionalProperty that is already in this
            // list adds nothing.
            ISet<string> additionalProperties = new SortedSet<string>
            {
                "Next_Begin_Time",
                "Next_End_Time",
                "Prev_Begin_Time",
                "Prev_End_Time",
                "Has_Motion",
                "Privacy_Mask",
                "Sequence_Number",
                "Decoder_Implementation"
            };
            if (!string.IsNullOrWhiteSpace(additionalProperty))
            {
                additionalProperties.Add(additionalProperty);
            }
            // The set of properties the toolkit reports as available is not used further here.
            ToolkitConnectWithExceptionHandling(toolkit, additionalProperties, out ISet<string> availableProperties);
            // The connected toolkit becomes the session id that DataGet, Command, SetCustomData
            // and ImageExporterDisconnect expect.
            return toolkit;
        }

        protected T CreateAndRegisterToolkit<T>(string configXml) where T : class, IToolkit
        {
            IToolkit toolkit;
            // Creation and registration share one lock, so the factory never holds an instance
            // without a matching entry in the map; Dictionary.Add throws if the same instance is
            // registered twice.
            lock (_sync)
            {
                toolkit = ToolkitFactory.CreateInstance(configXml);
                _mediaSessionInfos.Add(toolkit, new MediaSessionInfo());
            }
            // Returns null when the created instance is not a T.
            return toolkit as T;
        }
        
        protected IPlaybackSourceToolkit CreateToolkitSource(FQID fqid, int width, int height, bool keepAspectRatio, bool fillSpace, bool allowUpscaling)
        {
            // Media type "VIDEO" goes through the server-type dispatch in BuildToolkitXml.
            string configXml = BuildToolkitXml(fqid, width, height, "VIDEO", keepAspectRatio, fillSpace, allowUpscaling);
            return CreateAndRegisterToolkit<IPlaybackSourceToolkit>(configXml);
        }

        protected IPlaybackSourceToolkit CreateToolkitSource(FQID fqid, int width, int height, BitmapFormat format, bool keepAspectRatio, bool fillSpace)
        {
            string configXml = BuildToolkitXml(fqid, width, height, format, keepAspectRatio, fillSpace);
      
            return CreateAndRegisterToolkit<IPlaybackSourceToolkit>(configXml);
        }
        
        private IPlaybackSourceToolkit CreateToolkitSource(InternalMediaService.PcmAudioConnectParams pcmAudioConnectParameters)
        {
            string configXml = BuildToolkitPcmXml(pcmAudioConnectParameters);
            return CreateAndRegisterToolkit<IPlaybackSourceToolkit>(configXml);
        }
        
        protected IPlaybackSourceToolkit CreateToolkitSource(FQID fqid)
        {
            string configXml = BuildToolkitRawXml(fqid);

            return CreateAndRegisterToolkit<IPlaybackSourceToolkit>(configXml);
        }

        #endregion

        #region PCMInterface

        public override PcmAudioDataList PcmAudioGetAt(object sessionId, FQID deviceFQID, DateTime time)
        {
            // Exact criteria: only data at exactly this time counts as a successful move.
            return DataGet<PcmAudioDataList>(sessionId, deviceFQID, time, GetAndHandleToolkitPcm, IPlaybackSourceToolkit.SearchCriteria.Exact);
        }

        public override PcmAudioDataList PcmAudioGetNearest(object sessionId, FQID deviceFQID, DateTime time)
        {
            // Nearest criteria: the move lands on the record closest to time.
            return DataGet<PcmAudioDataList>(sessionId, deviceFQID, time, GetAndHandleToolkitPcm, IPlaybackSourceToolkit.SearchCriteria.Nearest);
        }

        public override PcmAudioDataList PcmAudioGetAtOrBefore(object sessionId, FQID deviceFQID, DateTime time)
        {
            // Before criteria: the move lands at or before time.
            return DataGet<PcmAudioDataList>(sessionId, deviceFQID, time, GetAndHandleToolkitPcm, IPlaybackSourceToolkit.SearchCriteria.Before);
        }


        public override PcmAudioDataList PcmAudioCommand(object sessionId, string command)
        {
            // Accepts the command names that Command switches on: Begin, End, Previous, Next,
            // PreviousSequence and NextSequence.
            return Command(sessionId, command, GetAndHandleToolkitPcm);
        }

        private PcmAudioDataList GetAndHandleToolkitPcm(IPlaybackSourceToolkit toolkit)
        {
            return GetAndHandleToolkitMultiRecord<PcmAudioData, PcmAudioDataList>(
                toolkit,
                null,
                mediaData =>
                {
                    PcmAudioData pcmAudioData = null;
                    // Each media item's body bytes become one PcmAudioData; a null body gives a
                    // null entry.
                    byte[] buffer = mediaData.GetMediaBody();
                    if (buffer != null)
                    {
                        pcmAudioData = new PcmAudioData
                        {
                            Data = buffer
                        };
                    }

                    // The media item is disposed after reading, whether or not it had a body.
                    mediaData.Dispose();
                    return pcmAudioData;
                },
                pcmAudioDatas =>
                {
                    return new PcmAudioDataList(pcmAudioDatas);
                },
                pcmAudioData =>
                {
                    // PcmAudioData serves as its own ISourceData, so the time and neighbour fields
                    // are set on the returned item itself.
                    return pcmAudioData;
                });
        }

        /// <summary>
        /// Setup Toolkit for PCM audio AND return sessionId
        /// </summary>
        /// <param name="pcmAudioConnectParameters"></param>
        /// <returns></returns>
        public override object PcmAudioConnect(InternalMediaService.PcmAudioConnectParams pcmAudioConnectParameters)
        {
            // Creates and registers a PCM toolkit, then connects it with the default property set;
            // any connect failure unregisters it again.
            return Connect(CreateToolkitSource(pcmAudioConnectParameters));
        }

        #endregion

    }
}
