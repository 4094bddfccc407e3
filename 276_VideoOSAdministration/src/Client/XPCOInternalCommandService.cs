/*
 * Serves recorded video, audio and metadata from recording servers through toolkit playback
 * sessions, and fetches sequence lists from the recorder web service. A connect call builds a
 * configuration XML string with the nested ToolkitXmlWriter, has the lazily created toolkit
 * factory make an instance, registers it with a fresh MediaSessionInfo and connects it. The
 * toolkit object itself is returned and is the session id for every later call. Frame calls move
 * the toolkit by time or by a named command, read one record and turn it into JPEGData, BitmapData
 * or a RawVideoSourceDataList, with previous and next timestamps attached. Token, quality, crop
 * and size changes go through UpdateConfiguration keys that must match the update_key attributes
 * written into the XML. Each session needs an ImageExporterDisconnect to drop its registrations,
 * and after Dispose any factory access throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;

using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;
using VideoOS.Toolkit;

namespace VideoOS.Administration.Client
{

    /// <summary>
    /// Implements Internal command service
    /// </summary>
    internal class XPCOInternalCommandService : InternalCommandService, IDisposable
    {
        /// <summary>
        /// Set inside the _sync lock in Dispose and checked by the ToolkitFactory getter. Once it
        /// is true, every later create or delete of a toolkit throws ObjectDisposedException
        /// instead of reaching a disposed factory.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// The factory is built on first use rather than in the constructor. Dispose checks
        /// IsValueCreated, so a factory that was never used is not created just to be disposed.
        /// </summary>
        private readonly Lazy<IToolkitFactory> _factory;

        /// <summary>
        /// Every factory access goes through this getter, which makes the disposed check part of
        /// each CreateInstance and DeleteInstance call.
        /// </summary>
        private IToolkitFactory ToolkitFactory
        {
            get
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("The object has been disposed.");
                }

                return _factory.Value;
            }
        }

        /// <summary>
        /// Guards _mediaSessionInfos, the factory's create and delete calls and the disposal flag.
        /// Because all of these share one lock, a create that races with Dispose either finishes
        /// first or sees the disposed flag.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// One entry per live toolkit, holding that session's privacy-mask cache.
        /// CreateAndRegisterToolkit adds the entry and ImageExporterDisconnect removes it.
        /// GetAndHandleToolkitRaw throws if a session has no entry, so raw reads only work between
        /// connect and disconnect.
        /// </summary>
        private readonly Dictionary<IToolkit, MediaSessionInfo> _mediaSessionInfos = new Dictionary<IToolkit, MediaSessionInfo>();
        /// <summary>
        /// Caller-supplied data keyed by the session object. SetCustomData fills it,
        /// GetAndHandleToolkitData copies the value onto each returned JPEGData, and the entry goes
        /// away on disconnect or when null custom data is set.
        /// </summary>
        private Dictionary<object, object> _sessionCustomDataDictionary = new Dictionary<object, object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="XPCOInternalCommandService"/> class.
        /// </summary>
        public XPCOInternalCommandService()
        {
            // Lazy<T> built from only a delegate uses the thread-safe ExecutionAndPublication
            // mode. Concurrent first callers therefore all get the same single ToolkitFactory.
            _factory = new Lazy<IToolkitFactory>(() =>
            {
                return new ToolkitFactory();
            });
        }

        /// <summary>
        /// Runs the managed cleanup path and then suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path does any work. The flag is set and the factory is disposed in one
        /// locked block, so no toolkit can be created or deleted halfway through disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (_sync)
                {
                    _disposed = true;

                    if (_factory.IsValueCreated)
                    {
                        _factory.Value.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// True if the command service has finished initialization, False otherwise.
        /// </summary>
        public override bool Initialized => true;

        /// <summary>
        /// Calls the shared worker with throwException false. Any failure is passed to the
        /// environment exception handler, and the caller gets an empty array rather than an
        /// exception.
        /// </summary>
        public override SequenceEntry[] SequencesGetAroundWithSpan(FQID deviceFQID, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            return GetSequencesForDevice(deviceFQID, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, false);
        }

        /// <summary>
        /// Same as the overload above, but the caller chooses whether failures are rethrown or
        /// reported and turned into an empty array.
        /// </summary>
        public override SequenceEntry[] SequencesGetAroundWithSpan(FQID deviceFQID, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, bool throwException)
        {
            return GetSequencesForDevice(deviceFQID, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, throwException);
        }

        /// <summary>
        /// Picks the recorder proxy by the device's ParentId and queries it with the device's
        /// ObjectId. It converts both time spans to the web service's microsecond durations and
        /// copies each returned entry into a SequenceEntry, in the order the service returned them.
        /// </summary>
        private static SequenceEntry[] GetSequencesForDevice(FQID deviceFqid, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore,
             TimeSpan maxTimeAfter, int maxCountAfter, bool throwException)
        {
            try
            {
                var proxy = StaticApp.App.RecorderApiProxies[deviceFqid.ParentId];
                // A TimeSpan tick is 100 ns, so dividing by 10 gives microseconds. For example,
                // 1.5 s is 15,000,000 ticks, which is sent as 1,500,000 microseconds.
                var before = new VideoOS.RecorderWebservice.Shared.TimeDuration { MicroSeconds = (maxTimeBefore.Ticks / 10) };
                var after = new VideoOS.RecorderWebservice.Shared.TimeDuration { MicroSeconds = (maxTimeAfter.Ticks / 10) };

                var sequenceEntryList = proxy.SequencesGetAroundWithSpan(deviceFqid.ObjectId, sequenceType, centerTime, before, maxCountBefore, after, maxCountAfter);
                var sequenceEntries = new List<SequenceEntry>();

                // Only the begin, end and trigger times are carried over. Any other data on the
                // web service entry is not copied.
                foreach (var sequenceEntry in sequenceEntryList)
                {
                    sequenceEntries.Add(new SequenceEntry
                    {
                        TimeBeginField = sequenceEntry.TimeBegin,
                        TimeEndField = sequenceEntry.TimeEnd,
                        TimeTriggedField = sequenceEntry.TimeTrigged
                    });
                }

                return sequenceEntries.ToArray();
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the original exception with its stack intact. Otherwise
                // the error is reported and control falls through to the empty-array return below.
                if (throwException)
                    throw;
                else
                    EnvironmentManager.Instance.ExceptionHandler(nameof(GetSequencesForDevice), ex);
            }
            return new SequenceEntry[0];
        }

        /// <summary>
        /// Returns at once and runs the query on a thread-pool thread. All arguments are packed
        /// into a SequenceThreadPoolContainer. UnsafeQueueUserWorkItem does not flow the caller's
        /// execution context to that thread.
        /// </summary>
        public override void AsyncSequencesGetAroundWithSpan(FQID deviceFQID, object asyncState, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter,
                                                int maxCountAfter, AsyncCallbackHandler resultCallbackHandler)
        {
            ThreadPool.UnsafeQueueUserWorkItem(AsyncSequencesGetAroundWithSpanHandler,
                                               new SequenceThreadPoolContainer(resultCallbackHandler, deviceFQID, asyncState, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter));
        }

        /// <summary>
        /// Calls the non-throwing overload, so a failed query reaches the callback as an empty
        /// array. The catch here only sees a failed cast, or an exception thrown by the callback
        /// itself, and reports it under the "CommandService" source.
        /// </summary>
        private void AsyncSequencesGetAroundWithSpanHandler(object parm)
        {
            try
            {
                var parms = (SequenceThreadPoolContainer)parm;
                var res = SequencesGetAroundWithSpan(parms.SeqFQID, parms.SeqType, parms.CenterTime, parms.TimeBefore, parms.MaxCountBefore, parms.TimeAfter, parms.MaxCountAfter);
                parms.AsyncItemsHandler(res, parms.AsyncState);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("CommandService", nameof(AsyncSequencesGetAroundWithSpanHandler), ex);
            }
        }

        /// <summary>
        /// Get all SequenceTypes.
        /// </summary>
        /// <param name="deviceFQID">FQID de device</param>
        /// <returns>SequenceType[]</returns>
        public override SequenceType[] SequencesGetTypes(FQID deviceFQID)
        {
            // A null device gives an empty array here. The async path below skips this check and
            // goes to GetSequenceTypesFromDevice directly.
            if (deviceFQID == null)
            {
                return new SequenceType[0];
            }

            return GetSequenceTypesFromDevice(deviceFQID);
        }

        /// <summary>
        /// Cameras get five sequence types: motion, recording, recording with trigger and the two
        /// timeline types. Any other kind, and also a null FQID, gets only RecordingSequence.
        /// </summary>
        private static SequenceType[] GetSequenceTypesFromDevice(FQID deviceFQID)
        {
            if ((deviceFQID != null) && (deviceFQID.Kind == Kind.Camera))
            {
                return new[]
                           {new SequenceType {Id = DataType.SequenceTypeGuids.MotionSequence, Name = "MotionSequence"},
                           new SequenceType {Id = DataType.SequenceTypeGuids.RecordingSequence, Name = "RecordingSequence"},
                           new SequenceType {Id = DataType.SequenceTypeGuids.RecordingWithTriggerSequence, Name = "RecordingWithTriggerSequence"},
                           new SequenceType {Id = DataType.SequenceTypeGuids.TimelineMotionDetected, Name = "MotionSequenceFromTimeline"},
                           new SequenceType {Id = DataType.SequenceTypeGuids.TimelineRecording, Name = "RecordingsFromTimeline"}};
            }
            return new[]
                           { new SequenceType { Id = DataType.SequenceTypeGuids.RecordingSequence, Name = "RecordingSequence" } };
        }

        /// <summary>
        /// Despite its name this is synchronous: the callback runs on the caller's thread before
        /// the method returns. A null callback throws ArgumentException. A null device reaches the
        /// callback as the single RecordingSequence entry.
        /// </summary>
        public override void AsyncSequencesGetTypes(FQID deviceFQID, object asyncState, AsyncCallbackHandler resultCallbackHandler)
        {
            if (resultCallbackHandler == null)
            {
                throw new ArgumentException("AsyncCallbackHandler cannot be null");
            }

            resultCallbackHandler(GetSequenceTypesFromDevice(deviceFQID), asyncState);
        }

        /// <summary>
        /// Connect to media source. Assume you want the media data returned as Jpeg images
        /// No media headers in the data
        /// Use witdh and height defaults.
        /// </summary>
        /// <param name="deviceFQID">FQID of the device you want to connect to</param>
        /// <returns>Session Id for the opened session</returns>
        public override object ImageExporterConnect(FQID deviceFQID)
        {
            // Width and height 0 make WriteResizeTransform leave out the resize element. Frames
            // keep their source size, and no width_key or height_key exists for SetWidthHeight to
            // update later.
            return ImageExporterConnect(deviceFQID, 0, 0);
        }

        /// <summary>
        /// Connect to media source. Assume you want the media data returned as Jpeg images
        /// No media headers in the data
        /// </summary>
        /// <param name="deviceFQID">FQID of the device you want to connect to</param>
        /// <param name="width">Width of the returned image</param>
        /// <param name="height">height of the returned image</param>
        /// <returns>Session Id for the opened session</returns>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height)
        {
            // Sets no aspect-ratio keeping and no fill. Together with the defaults below, the JPEG
            // output uses a plain image_resize when a size is given.
            return ImageExporterConnect(deviceFQID, width, height, false, false);
        }

        /// <summary>
        /// Connect to media source. Assume you want the media data returned as Jpeg images
        /// No media headers in the data
        /// If one of the values widht or heigth is omitted, a default value for the aspect ration is choosen
        /// </summary>
        /// <param name="deviceFQID">FQID of the device you want to connect to</param>
        /// <param name="width">Width of the returned image</param>
        /// <param name="height">height of the returned image</param>
        /// <param name="keepAspectRatio">keeps the raito of the media</param>
        /// <param name="fillSpace">the media is maximized to fill the space</param>
        /// <returns>Session Id for the opened session</returns>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace)
        {
            // Upscaling is allowed by default. This value is written into the allow_upscaling
            // attribute of the resize element.
            return ImageExporterConnect(deviceFQID, width, height, keepAspectRatio, fillSpace, true);
        }

        ///<summary>
        /// Connect to media source. Assume you want the media data returned as Jpeg images
        /// No media headers in the data
        /// If one of the values widht or heigth is omitted, a default value for the aspect ration is choosen
        ///</summary>
        /// <param name="deviceFQID">FQID of the device you want to connect to</param>
        /// <param name="width">Width of the returned image</param>
        /// <param name="height">height of the returned image</param>
        /// <param name="keepAspectRatio">keeps the raito of the media</param>
        /// <param name="fillSpace">the media is maximized to fill the space</param>
        /// <param name="allowUspcaling">Is upscaling allowed</param>
        /// <returns>Session Id for the opened session</returns>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace, bool allowUspcaling)
        {
            // Registers the toolkit before connecting. A failed connect can then be undone through
            // Cleanup, which goes through the normal disconnect path and removes the registration
            // again.
            var toolkit = CreateToolkitSource(deviceFQID, width, height, keepAspectRatio, fillSpace, allowUspcaling);

            ISet<string> availableProperties;
            // These property names are asked for on connect. GetRecordAndInfo reads the
            // Prev_Begin_Time and Next_Begin_Time values, and the raw path reads Has_Motion,
            // Privacy_Mask and Sequence_Number. The set of properties the toolkit reports as
            // available is not used.
            ISet<string> properties = new SortedSet<string>
                                          {"Next_Begin_Time",
                                           "Next_End_Time", "Prev_Begin_Time", 
                                           "Prev_End_Time", "Has_Motion", 
                                           "Privacy_Mask", "Sequence_Number"};

            // Throws CommunicationDRARIVELException or DRARIVELException after cleanup. A returned
            // toolkit is therefore always connected.
            ToolkitConnectWithExceptionHandling(toolkit, properties, out availableProperties);

            return toolkit;
        }

        /// <summary>
        /// Connect to media source. The media source will deliver the media data as one of the
        /// provided BitmapFormats, and will deliver a BitmapData container in stead of a JpegDataContainer.
        /// </summary>
        /// <param name="deviceFQID">FQID of the device you want to connect to</param>
        /// <param name="width">Width of the returned image</param>
        /// <param name="height">height of the returned image</param>
        /// <param name="format"></param>
        /// <returns></returns>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, BitmapFormat format)
        {
            // No aspect-ratio keeping and no fill. The bitmap configuration always allows
            // upscaling when a size is given.
            return ImageExporterConnect(deviceFQID, width, height, false, false, format);
        }

        /// <summary>
        /// Connect to media source. The media source will deliver the media data as one of the
        /// provided BitmapFormats, and will deliver a BitmapData container in stead of a JpegDataContainer.
        /// </summary>
        /// <param name="deviceFQID">FQID of the device you want to connect to</param>
        /// <param name="width">Width of the returned image</param>
        /// <param name="height">height of the returned image</param>
        /// <param name="keepAspectRatio">keeps the raito of the media</param>
        /// <param name="fillSpace">the media is maximized to fill the space</param>
        /// <param name="format"></param>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace, BitmapFormat format)
        {
            // Same connect flow as the JPEG variant, but the configuration converts decoded frames
            // to the requested BitmapFormat instead of JPEG-encoding them. Frames are read back as
            // IImage records.
            var toolkit = CreateToolkitSource(deviceFQID, width, height, format, keepAspectRatio, fillSpace);

            ISet<string> availableProperties;
            ISet<string> properties = new SortedSet<string>
                                          {"Next_Begin_Time",
                                           "Next_End_Time", "Prev_Begin_Time", 
                                           "Prev_End_Time", "Has_Motion", 
                                           "Privacy_Mask", "Sequence_Number"};

            ToolkitConnectWithExceptionHandling(toolkit, properties, out availableProperties);

            return toolkit;
        }

        /// <summary>
        /// Connect to media source for raw data retrieval.
        /// </summary>
        /// <param name="deviceFQID">FQID of the device to retrieve raw data from</param>
        /// <param name="media">requested media type: video/audio</param>
        /// <param name="requestSignatures">to indicate if signature shall be retrieved</param>
        /// <returns>Session Id for the opened session</returns>
        public override object ImageExporterConnect(FQID deviceFQID, string media, bool requestSignatures)
        {
            // The raw configuration is just the source toolkit: no encoder, resize or crop.
            // Quality, crop and size updates have no matching keys in it, and the media type comes
            // from the device kind.
            var toolkit = CreateToolkitSource(deviceFQID);

            ISet<string> properties = new SortedSet<string>
                                          {"Next_Begin_Time",
                                           "Next_End_Time", "Prev_Begin_Time",
                                           "Prev_End_Time", "Has_Motion",
                                           "Privacy_Mask", "Sequence_Number"};

            // Only raw sessions can ask for signatures. GetAndHandleToolkitRaw copies the
            // Recorded_Signatures bytes into the returned list's Signature.
            if (requestSignatures)
            {
                properties.Add("Recorded_Signatures");
            }

            ISet<string> availableProperties;
            ToolkitConnectWithExceptionHandling(toolkit, properties, out availableProperties);

            return toolkit;
        }

        /// <summary>
        /// Cleanup runs before the wrapped exception is thrown, so a toolkit that failed to connect
        /// does not stay in the factory or in _mediaSessionInfos.
        /// </summary>
        private void ToolkitConnectWithExceptionHandling(IPlaybackSourceToolkit toolkit, ISet<string> properties, out ISet<string> availableProperties)
        {
            try
            {
                // The toolkit gets 30 seconds to connect. A NotConnectedException is then turned
                // into a CommunicationDRARIVELException; every other failure is logged and wrapped in a
                // DRARIVELException.
                toolkit.Connect(properties, out availableProperties, TimeSpan.FromSeconds(30));
            }
            catch (NotConnectedException ex)
            {
                Cleanup(toolkit);
                throw new CommunicationDRARIVELException(ex.Message, ex);
            }
            catch (Exception ex)
            {
                Cleanup(toolkit);
                EnvironmentManager.Instance.Log(false, "Toolkit.Connect", ex.Message, ex);
                throw new DRARIVELException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Errors during cleanup are logged and swallowed. This way the connect failure, not a
        /// secondary disconnect error, is what reaches the caller.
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

        /// <summary>
        /// Disconnect from ArchiveStorage
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        public override void ImageExporterDisconnect(object sessionId)
        {
            // A session id that is not a playback toolkit, including null, is ignored without
            // error.
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit == null)
            {
                return;
            }

            // The steps run in a fixed order: custom data is dropped, the toolkit is disconnected,
            // then the factory instance is deleted and the session info removed, with the last two
            // under the lock.
            if (_sessionCustomDataDictionary.ContainsKey(toolkit))
            {
                _sessionCustomDataDictionary.Remove(toolkit);
            }
            toolkit.Disconnect();

            lock (_sync)
            {
                ToolkitFactory.DeleteInstance(toolkit);

                // An unregistered toolkit is logged rather than thrown, so disconnect still
                // completes for a toolkit missing from the dictionary.
                if (!_mediaSessionInfos.Remove(toolkit))
                {
                    EnvironmentManager.Instance.Log(false, "ImageExporterDisconnect", "Unable to free toolkit source, not found in dictionary");
                }
            }
        }

        /// <summary>
        /// This method always throws. NotConnectedException becomes a CommunicationDRARIVELException
        /// without being logged; every other exception is logged first and wrapped in a
        /// DRARIVELException.
        /// </summary>
        private static void HandleToolkitExceptions(string method, Exception ex)
        {
            if (ex is NotConnectedException)
            {
                throw new CommunicationDRARIVELException(ex.Message, ex);
            }

            EnvironmentManager.Instance.Log(false, method, ex.Message, ex);

            if (ex is ToolkitException cex)
            {
                throw new DRARIVELException(ex.Message, cex);
            }

            throw new DRARIVELException(ex.Message, ex);
        }

        /// <summary>
        /// Returns null when the session is not a playback toolkit, when MoveTo does not report OK,
        /// or when no usable frame is read. Errors never come back as null, because
        /// HandleToolkitExceptions always throws. The deviceFQID argument is not read.
        /// </summary>
        public override JPEGData ImageExporterJPEGGetAt(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    // Moves to the first frame at or after the requested time, then reads it as
                    // JPEG.
                    var status = toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.SEARCH_AT_OR_AFTER);

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitData(toolkit);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("JPEGGetAt", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Same as JPEGGetAt, but SEARCH_CLOSEST_MATCH picks the frame nearest the requested time
        /// in either direction.
        /// </summary>
        public override JPEGData ImageExporterJPEGGetNearest(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    var status = toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.SEARCH_CLOSEST_MATCH);

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitData(toolkit);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("JPEGGetNearest", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Same as JPEGGetAt, but moves to the last frame at or before the requested time.
        /// </summary>
        public override JPEGData ImageExporterJPEGGetAtOrBefore(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    var status = toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.SEARCH_AT_OR_BEFORE);

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitData(toolkit);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("JPEGGetAtOrBefore", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// The command names are case-sensitive: "Begin", "End", "Previous", "Next",
        /// "PreviousSequence" and "NextSequence". Any other string leaves the status INDEX_INVALID,
        /// so the toolkit is not moved and null is returned.
        /// </summary>
        public override JPEGData ImageExporterCommand(object sessionId, string command)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    IPlaybackSourceToolkit.MoveStatus status = IPlaybackSourceToolkit.MoveStatus.INDEX_INVALID;

                    switch (command)
                    {
                        case "Begin":
                            status = toolkit.MoveFirst();
                            break;

                        case "End":
                            status = toolkit.MoveLast();
                            break;

                        case "Previous":
                            status = toolkit.MovePrevious();
                            break;

                        case "Next":
                            status = toolkit.MoveNext();
                            break;

                        case "PreviousSequence":
                            status = toolkit.MovePreviousSequence();
                            break;

                        case "NextSequence":
                            status = toolkit.MoveNextSequence();
                            break;
                    }

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitData(toolkit);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions($"Toolkit.Command:{command}", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Same move as ImageExporterGoTo2, but the found/not-found result is dropped.
        /// </summary>
        public override void ImageExporterGoTo(object sessionId, DateTime time, string direction)
        {
            ImageExporterGoTo2(sessionId, time, direction);
        }

        /// <summary>
        /// returns false if no images found at requested time-> sequence limit
        /// </summary>
        public override bool ImageExporterGoTo2(object sessionId, DateTime time, string direction)
        {
            // Only moves the toolkit and reads no data. A later command or GetAt call reads from
            // the new position.
            if (sessionId is IPlaybackSourceToolkit toolkit)
            {
                IPlaybackSourceToolkit.SearchCriteria searchCriteria = IPlaybackSourceToolkit.SearchCriteria.SEARCH_CLOSEST_MATCH;

                // "Forward" maps to at-or-after and "Reverse" to at-or-before. Any other string,
                // including null, keeps the closest match.
                switch (direction)
                {
                    case "Forward":
                        searchCriteria = IPlaybackSourceToolkit.SearchCriteria.SEARCH_AT_OR_AFTER;
                        break;

                    case "Reverse":
                        searchCriteria = IPlaybackSourceToolkit.SearchCriteria.SEARCH_AT_OR_BEFORE;
                        break;
                }
                try
                {
                    var status = toolkit.MoveTo(time, searchCriteria);

                    return (status == IPlaybackSourceToolkit.MoveStatus.OK);
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("Toolkit.GoTo", ex);
                }
            }

            return false;
        }

        /// <summary>
        /// Bitmap counterpart of JPEGGetAt. The record is handed to the returned PlaybackBitmapData
        /// for later disposal instead of being disposed here.
        /// </summary>
        public override BitmapData ImageExporterBitmapGetAt(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    var status = toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.SEARCH_AT_OR_AFTER);

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitBitmap(toolkit);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("BitmapGetAt", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Closest-match search. The result and null rules are the same as
        /// ImageExporterBitmapGetAt.
        /// </summary>
        public override BitmapData ImageExporterBitmapGetNearest(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    var status = toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.SEARCH_CLOSEST_MATCH);

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitBitmap(toolkit);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("BitmapGetNearest", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// At-or-before search. The result and null rules are the same as ImageExporterBitmapGetAt.
        /// </summary>
        public override BitmapData ImageExporterBitmapGetAtOrBefore(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    var status = toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.SEARCH_AT_OR_BEFORE);

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitBitmap(toolkit);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("BitmapGetAtOrBefore", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Accepts the same command strings as ImageExporterCommand. An unknown command returns
        /// null without moving.
        /// </summary>
        public override BitmapData ImageExporterBitmapCommand(object sessionId, string command)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    var status = IPlaybackSourceToolkit.MoveStatus.INDEX_INVALID;

                    switch (command)
                    {
                        case "Begin":
                            status = toolkit.MoveFirst();
                            break;

                        case "End":
                            status = toolkit.MoveLast();
                            break;

                        case "Previous":
                            status = toolkit.MovePrevious();
                            break;

                        case "Next":
                            status = toolkit.MoveNext();
                            break;

                        case "PreviousSequence":
                            status = toolkit.MovePreviousSequence();
                            break;

                        case "NextSequence":
                            status = toolkit.MoveNextSequence();
                            break;
                    }

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitBitmap(toolkit);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions($"BitmapCommand:{command}", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Defaults to withHeader true, so each entry's content is the full GetData buffer.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetAt(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetAt(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// With withHeader true the content comes from GetData(); with false it comes from
        /// GetMediaBody(). The same choice is made for every entry of a multi-entry record.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetAt(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    var status = toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.SEARCH_AT_OR_AFTER);

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitRaw(toolkit, withHeader);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("RawGetAt", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Defaults to withHeader true.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetNearest(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetNearest(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Closest-match search, with the same null and exception rules as the at-or-after variant.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetNearest(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    var status = toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.SEARCH_CLOSEST_MATCH);

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitRaw(toolkit, withHeader);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("RawGetNearest", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Defaults to withHeader true.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetAtOrBefore(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetAtOrBefore(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// At-or-before search, with the same null and exception rules as the at-or-after variant.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetAtOrBefore(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    var status = toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.SEARCH_AT_OR_BEFORE);

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitRaw(toolkit, withHeader);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("RawGetAtOrBefore", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Defaults to withHeader true.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetBefore(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetBefore(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Uses SEARCH_BEFORE, unlike the SEARCH_AT_OR_BEFORE used by
        /// ImageExporterRawGetAtOrBefore.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetBefore(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    var status = toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.SEARCH_BEFORE);

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitRaw(toolkit, withHeader);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("RawGetBefore", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Defaults to withHeader true.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetAfter(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetAfter(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Uses SEARCH_AFTER, unlike the SEARCH_AT_OR_AFTER used by ImageExporterRawGetAt.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetAfter(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    var status = toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.SEARCH_AFTER);

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitRaw(toolkit, withHeader);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("RawGetAfter", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Defaults to withHeader true.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawCommand(object sessionId, string command)
        {
            return ImageExporterRawCommand(sessionId, command, true);
        }

        /// <summary>
        /// Accepts the same six case-sensitive command names as the JPEG and bitmap commands. An
        /// unknown command returns null.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawCommand(object sessionId, string command, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;

            if (toolkit != null)
            {
                try
                {
                    var status = IPlaybackSourceToolkit.MoveStatus.INDEX_INVALID;

                    switch (command)
                    {
                        case "Begin":
                            status = toolkit.MoveFirst();
                            break;

                        case "End":
                            status = toolkit.MoveLast();
                            break;

                        case "Previous":
                            status = toolkit.MovePrevious();
                            break;

                        case "Next":
                            status = toolkit.MoveNext();
                            break;

                        case "PreviousSequence":
                            status = toolkit.MovePreviousSequence();
                            break;

                        case "NextSequence":
                            status = toolkit.MoveNextSequence();
                            break;
                    }

                    if (status == IPlaybackSourceToolkit.MoveStatus.OK)
                    {
                        return GetAndHandleToolkitRaw(toolkit, withHeader);
                    }
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("RawGetCommand", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Set new token for connected source
        /// </summary>
        /// <param name="sessionId">Already connected Session Id</param>
        /// <param name="token">New token</param>
        public override void SetNewToken(object sessionId, string token)
        {
            // "token_key" matches the update_key on the token element written by WriteIsSource, so
            // the running source starts using the new token. Sessions that are not
            // ILiveSourceToolkit are ignored without error.
            var toolkit = sessionId as ILiveSourceToolkit;

            if (toolkit != null)
            {
                toolkit.UpdateConfiguration("token_key", token);
            }
        }

        /// <summary>
        /// Set the encoding quality for connected source
        /// </summary>
        /// <param name="sessionId">Already connected Session Id</param>
        /// <param name="quality">Set encoding quality</param>
        public override void SetCompression(object sessionId, int quality)
        {
            var toolkit = sessionId as ILiveSourceToolkit;

            if (toolkit != null)
            {
                // "quality_key" matches only the quality_update_key on the jpeg_encoder element.
                // The bitmap and raw configurations have no encoder carrying that key. The value
                // is written with invariant culture.
                toolkit.UpdateConfiguration("quality_key", quality.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Only sessions that are ILiveSourceToolkit are affected. Non-null data replaces any
        /// earlier value, and null removes the entry.
        /// </summary>
        public override void SetCustomData(object sessionId, object customData)
        {
            if (sessionId is ILiveSourceToolkit toolkit)
            {
                if (customData != null)
                {
                    _sessionCustomDataDictionary[sessionId] = customData;
                }
                else if (_sessionCustomDataDictionary.ContainsKey(toolkit))
                {
                    _sessionCustomDataDictionary.Remove(toolkit);
                }
            }
        }

        public override void SetCropRectangle(object sessionId, double x, double y, double width, double height)
        {
            SetCropRectangleCommon(sessionId, x, y, width, height);
        }

        /// <summary>
        /// Coordinates are fractions of the frame from 0.0 to 1.0. The four values are sent to the
        /// image_crop element through the cropx_key, cropy_key, cropwidth_key and cropheight_key
        /// update keys written in the JPEG and bitmap configurations.
        /// </summary>
        private static void SetCropRectangleCommon(object sessionId, double x, double y, double width, double height)
        {
            var toolkit = sessionId as ILiveSourceToolkit;

            if (toolkit == null) return;

            // Width is clipped so the right edge stays inside the frame. For example, x 0.8 with
            // width 0.5 sums to 1.3, so width becomes 1.0 − 0.8, about 0.2.
            if (x + width > 1.0)
            {
                width = 1.0 - x;
            }
            if (y + height > 1.0)
            {
                height = 1.0 - y;
            }

            // A rectangle that is still out of range after clipping is dropped without error. For
            // example, x 1.2 with width 0.1 clips width to −0.2, which is negative, so nothing is
            // sent.
            if (x < 0.0 || y < 0.0 || width < 0.0 || height < 0.0 || x + width > 1.0 || y + height > 1.0) return;

            // Each value is sent as text with six decimals in invariant culture, so the decimal
            // point is always '.', e.g. 0.25 becomes "0.250000".
            toolkit.UpdateConfiguration("cropx_key", x.ToString("0.000000", CultureInfo.InvariantCulture));
            toolkit.UpdateConfiguration("cropy_key", y.ToString("0.000000", CultureInfo.InvariantCulture));
            toolkit.UpdateConfiguration("cropwidth_key", width.ToString("0.000000", CultureInfo.InvariantCulture));
            toolkit.UpdateConfiguration("cropheight_key", height.ToString("0.000000", CultureInfo.InvariantCulture));

            EnvironmentManager.Instance.Log(false, nameof(SetCropRectangleCommon), $"Cropheight_key={height.ToString("0.000000", CultureInfo.InvariantCulture)}");
        }

        /// <summary>
        /// Upscaling defaults to allowed.
        /// </summary>
        public override void SetWidthHeight(object sessionId, int width, int height)
        {
            SetWidthHeight(sessionId, width, height, true);
        }

        /// <summary>
        /// Set widht and height for output
        /// If one of the values widht or heigth is omitted, a default value for the aspect ration is choosen
        /// </summary>
        /// <param name="sessionId">Already connected Session Id</param>
        /// <param name="width">desired width</param>
        /// <param name="height">desired height</param>
        /// <param name="allowUpscaling">go width and height can be ignored (live source)</param>
        public override void SetWidthHeight(object sessionId, int width, int height, bool allowUpscaling)
        {
            // If either size is 0, nothing is sent. The width_key, height_key and
            // allow_upscaling_key targets exist only when the session was connected with both
            // sizes non-zero, because only then is a resize element written.
            var toolkit = sessionId as ILiveSourceToolkit;

            if (toolkit != null)
            {
                if (width != 0 && height != 0)
                {
                    toolkit.UpdateConfiguration("width_key", width.ToString(CultureInfo.InvariantCulture));
                    toolkit.UpdateConfiguration("height_key", height.ToString(CultureInfo.InvariantCulture));
                    toolkit.UpdateConfiguration("allow_upscaling_key", allowUpscaling ? "true" : "false");
                }
            }
        }

        /// <summary>
        /// Creating the instance and registering its MediaSessionInfo happen under one lock. Any
        /// toolkit the factory hands out therefore has session info before a caller can use it.
        /// </summary>
        private T CreateAndRegisterToolkit<T>(string configXml) where T : class, IToolkit
        {
            IToolkit toolkit;
            lock (_sync)
            {
                toolkit = ToolkitFactory.CreateInstance(configXml);
                _mediaSessionInfos.Add(toolkit, new MediaSessionInfo());
            }

            return toolkit as T;
        }

        /// <summary>
        /// Builds the JPEG configuration with media "VIDEO" and registers a playback toolkit from
        /// it.
        /// </summary>
        private IPlaybackSourceToolkit CreateToolkitSource(FQID fqid, int width, int height, bool keepAspectRatio, bool fillSpace, bool allowUpscaling)
        {
            var configXml = ToolkitXmlWriter.BuildToolkitXml(fqid, width, height, "VIDEO", keepAspectRatio, fillSpace, allowUpscaling);
            return CreateAndRegisterToolkit<IPlaybackSourceToolkit>(configXml);
        }

        /// <summary>
        /// Builds the bitmap-conversion configuration and registers a playback toolkit from it.
        /// </summary>
        private IPlaybackSourceToolkit CreateToolkitSource(FQID fqid, int width, int height, BitmapFormat format, bool keepAspectRatio, bool fillSpace)
        {
            var configXml = ToolkitXmlWriter.BuildToolkitXml(fqid, width, height, format, keepAspectRatio, fillSpace);
            return CreateAndRegisterToolkit<IPlaybackSourceToolkit>(configXml);
        }

        /// <summary>
        /// Builds the raw source configuration, with the media type taken from the device kind, and
        /// registers a playback toolkit from it.
        /// </summary>
        private IPlaybackSourceToolkit CreateToolkitSource(FQID fqid)
        {
            var configXml = ToolkitXmlWriter.BuildToolkitRawXml(fqid);
            return CreateAndRegisterToolkit<IPlaybackSourceToolkit>(configXml);
        }

        /// <summary>
        /// Reads the record at the toolkit's current position. When GetData is not OK the result is
        /// null, and the outputs stay at MinValue/MaxValue and false. Previous and next times come
        /// from the Prev_Begin_Time and Next_Begin_Time properties.
        /// </summary>
        private static IData GetRecordAndInfo(IPlaybackSourceToolkit toolkit, out DateTime prevTime, out bool isPrevAvail, out DateTime nextTime, out bool isNextAvail)
        {
            prevTime = DateTime.MinValue;
            nextTime = DateTime.MaxValue;
            isPrevAvail = false;
            isNextAvail = false;

            if (toolkit.GetData(out var record) == IPlaybackSourceToolkit.GetDataStatus.OK)
            {
                FillDateTime(record, out prevTime, out isPrevAvail, "Prev_Begin_Time");
                FillDateTime(record, out nextTime, out isNextAvail, "Next_Begin_Time");

                // FillDateTime falls back to DateTime.UtcNow when a property is missing. These
                // resets replace that fallback with MinValue or MaxValue, so a missing neighbour
                // never looks like a real time.
                if (!isPrevAvail)
                {
                    prevTime = DateTime.MinValue;
                }
                if (!isNextAvail)
                {
                    nextTime = DateTime.MaxValue;
                }

                return record;
            }

            return null;
        }

        /// <summary>
        /// Returns null when there is no record, the record is not IMediaData, its begin year is
        /// 1970, or GetMediaBody returns null. The record is disposed only after the JPEGData has
        /// been filled.
        /// </summary>
        private JPEGData GetAndHandleToolkitData(IPlaybackSourceToolkit toolkit)
        {
            var record = GetRecordAndInfo(toolkit, out var prevTime, out var isPrevAvail, out var nextTime, out var isNextAvail);

            if (record is IMediaData mediaData)
            {
                // Frames whose begin timestamp has year 1970 are logged and dropped, so the caller
                // gets null for them.
                if (record.BeginTimeStamp.Year == 1970)
                {
                    EnvironmentManager.Instance.Log(false, nameof(GetAndHandleToolkitData), @"The mediaData is != null, but BeginTime == 1970 -> Frame ignored");
                }
                else
                {
                    var content = mediaData.GetMediaBody();

                    if (content != null)
                    {
                        var jpeg = new JPEGData
                        {
                            Bytes = content,
                            DateTime = record.BeginTimeStamp,
                            IsNextAvailable = isNextAvail,
                            IsPreviousAvailable = isPrevAvail,
                            NextDateTime = nextTime,
                            PreviousDateTime = prevTime
                        };

                        // Attaches the session's custom data, if any, so the caller can match the
                        // frame to what it set with SetCustomData.
                        if (_sessionCustomDataDictionary.ContainsKey(toolkit))
                        {
                            jpeg.CustomData = _sessionCustomDataDictionary[toolkit];
                        }

                        record.Dispose();
                        return jpeg;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Only IImage records become bitmaps. The record is not disposed here; it becomes
        /// ObjectToDispose on the result, so the holder of the PlaybackBitmapData owns its
        /// lifetime.
        /// </summary>
        private static BitmapData GetAndHandleToolkitBitmap(IPlaybackSourceToolkit toolkit)
        {
            var record = GetRecordAndInfo(toolkit, out var prevTime, out var isPrevAvail, out var nextTime, out var isNextAvail);

            if (record is IImage image)
            {
                if (record.BeginTimeStamp.Year == 1970)
                {
                    EnvironmentManager.Instance.Log(false, nameof(GetAndHandleToolkitBitmap), @"The mediaData is != null, but BeginTime == 1970 -> Frame ignored");
                }
                else
                {
                    return new PlaybackBitmapData(image)
                    {
                        DateTime = record.BeginTimeStamp,
                        IsNextAvailable = isNextAvail,
                        IsPreviousAvailable = isPrevAvail,
                        NextDateTime = nextTime,
                        PreviousDateTime = prevTime,
                        ObjectToDispose = record
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Turns the current record into one or more RawVideoSourceData entries. A vector record
        /// gives one entry per element; a single IMediaData gives one entry. Motion, sequence
        /// number and privacy mask come from the record's properties, and signatures come at record
        /// level.
        /// </summary>
        private RawVideoSourceDataList GetAndHandleToolkitRaw(IPlaybackSourceToolkit toolkit, bool withHeader)
        {
            var record = GetRecordAndInfo(toolkit, out var prevTime, out var isPrevAvail, out var nextTime, out var isNextAvail);
            if (record != null)
            {
                var hasMotion = false;
                var sequenceNumber = 0L;
                byte[] signature = null;
                MediaSessionInfo sessionInfo;

                lock (_sync)
                {
                    // A session that was never registered, or was already disconnected, throws
                    // here. The lock covers only the lookup; the session info is then updated
                    // outside it.
                    if (!_mediaSessionInfos.TryGetValue(toolkit, out sessionInfo))
                    {
                        throw new DRARIVELException("GetAndHandleToolkitRaw session is not registered");
                    }
                }

                // The record-level mask updates the session cache first. For a vector record, each
                // element's own mask then replaces it.
                UpdatePrivacyMask(record.GetProperty("Privacy_Mask") as IPrivacyMaskProperty, sessionInfo);

                // Signatures are present only when the session was connected with
                // requestSignatures. Otherwise the returned Signature stays null.
                if (record.GetProperty("Recorded_Signatures") is ByteArrayProperty signatureProp)
                {
                    signature = signatureProp.Value;
                }
                // Record-level Has_Motion and Sequence_Number are the starting values. When an
                // element of a vector lacks these properties, the last value seen is carried
                // forward.
                if (record.GetProperty("Has_Motion") is BooleanProperty hasMotionProp)
                {
                    hasMotion = hasMotionProp.Value;
                }
                if (record.GetProperty("Sequence_Number") is Int64Property sequenceProp)
                {
                    sequenceNumber = sequenceProp.Value;
                }

                // The vector branch does not apply the 1970 check. It returns every element and
                // disposes each element and then the record, so the returned list's
                // ObjectToDispose is null.
                if (record is IMediaDataVector vector)
                {
                    var res = new List<RawVideoSourceData>();
                    var vec = vector.GetVector();
                    var prevTimeForRecord = prevTime;
                    for (var i = 0; i < vec.Length; i++)
                    {
                        var mediaData = vec[i];
                        var currTime = mediaData.BeginTimeStamp;

                        // The properties are read from each media entry, so every entry in the
                        // vector gets its own mask, motion flag and sequence number.
                        UpdatePrivacyMask(mediaData.GetProperty("Privacy_Mask") as IPrivacyMaskProperty, sessionInfo);
                        // Without a Has_Motion property on this element, the value from the record
                        // or the previous element is kept.
                        if (mediaData.GetProperty("Has_Motion") is BooleanProperty p)
                        {
                            hasMotion = p.Value;
                        }

                        if (mediaData.GetProperty("Sequence_Number") is Int64Property p1)
                        {
                            sequenceNumber = p1.Value;
                        }

                        // Neighbour times are chained between elements. With outer times P and N
                        // and elements at 10:00:00, 10:00:01 and 10:00:02, the first gets P and
                        // 10:00:01, the middle gets 10:00:00 and 10:00:02, and the last gets
                        // 10:00:01 and N.
                        var previousTimeForEntry = i == 0 ? prevTime : prevTimeForRecord;
                        var nextTimeForRecord = i == vec.Length - 1 ? nextTime : vec[i + 1].BeginTimeStamp;

                        prevTimeForRecord = currTime;
                        // Inside a vector both availability flags are set true, even at the ends
                        // where P or N may be MinValue or MaxValue.
                        res.Add(new RawVideoSourceData
                        {
                            Content = withHeader ? mediaData.GetData() : mediaData.GetMediaBody(),
                            DateTime = currTime,
                            IsNextAvailable = true,
                            IsPreviousAvailable = true,
                            NextDateTime = nextTimeForRecord,
                            PreviousDateTime = previousTimeForEntry,
                            PrivacyMask = sessionInfo.LastPrivacyMask,
                            HasMotion = hasMotion,
                            SequenceNumber = sequenceNumber
                        });
                        mediaData.Dispose();
                    }

                    record.Dispose();

                    return new RawVideoSourceDataList
                    {
                        List = res,
                        ObjectToDispose = null,
                        Signature = signature
                    };
                }

                // A single-frame record carries the availability flags from GetRecordAndInfo. Like
                // the JPEG and bitmap paths, it drops frames whose begin year is 1970.
                if (record is IMediaData)
                {
                    if (record.BeginTimeStamp.Year == 1970)
                    {
                        EnvironmentManager.Instance.Log(false, nameof(GetAndHandleToolkitRaw), @"The mediaData is != null, but BeginTime == 1970 -> Frame ignored");
                    }
                    else
                    {
                        var mediaData = record as IMediaData;

                        var rawData = new RawVideoSourceData
                        {
                            Content = withHeader ? mediaData.GetData() : mediaData.GetMediaBody(),
                            DateTime = record.BeginTimeStamp,
                            IsNextAvailable = isNextAvail,
                            IsPreviousAvailable = isPrevAvail,
                            NextDateTime = nextTime,
                            PreviousDateTime = prevTime,
                            PrivacyMask = sessionInfo.LastPrivacyMask,
                            HasMotion = hasMotion,
                            SequenceNumber = sequenceNumber
                        };

                        record.Dispose();

                        return new RawVideoSourceDataList
                        {
                            List = new List<RawVideoSourceData> { rawData },
                            ObjectToDispose = null,
                            Signature = signature
                        };
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps a text form of the current privacy mask in the session info. A missing property
        /// clears both the text and the id, so the entries that follow report no mask until one
        /// appears again.
        /// </summary>
        private static void UpdatePrivacyMask(IPrivacyMaskProperty privacyMaskProperty, MediaSessionInfo sessionInfo)
        {
            if (privacyMaskProperty == null)
            {
                sessionInfo.LastPrivacyMask = null;
                sessionInfo.LastPrivacyMaskId = PrivacyMaskProperty.UnknownId;
            }
            else
            {
                // The string is rebuilt unless both the cached id and the new id are known and
                // equal. An unknown id on either side always forces a rebuild.
                if (sessionInfo.LastPrivacyMaskId == PrivacyMaskProperty.UnknownId ||
                    privacyMaskProperty.Id == PrivacyMaskProperty.UnknownId ||
                    sessionInfo.LastPrivacyMaskId != privacyMaskProperty.Id)
                {
                    var gridSize = (int)privacyMaskProperty.GridSize;

                    if (gridSize == 0)
                    {
                        sessionInfo.LastPrivacyMask = null;
                        sessionInfo.LastPrivacyMaskId = privacyMaskProperty.Id;
                    }

                    // The text is "<n>x<n>" followed by one character per cell, row by row. For
                    // example, a 2×2 grid with cells PIXELATE, other, other, PIXELATE gives
                    // "2x20110"; the capacity here is 2*2+2+5 = 11.
                    var privacyMask = new StringBuilder(gridSize * gridSize + gridSize + 5);

                    privacyMask.Append(gridSize);
                    privacyMask.Append('x');
                    privacyMask.Append(gridSize);

                    for (byte row = 0; row < gridSize; row++)
                    {
                        for (byte column = 0; column < gridSize; column++)
                        {
                            var cell = privacyMaskProperty.GetCellData(row, column);
                            // A PIXELATE cell is written as '0' and any other method as '1'.
                            privacyMask.Append(cell.Method == PrivacyMaskCellMethod.PIXELATE ? '0' : '1');
                        }
                    }

                    sessionInfo.LastPrivacyMask = privacyMask.ToString();
                    sessionInfo.LastPrivacyMaskId = privacyMaskProperty.Id;
                }
            }
        }

        /// <summary>
        /// Sets isAvail true only when the property exists as a UTCTimeProperty. Otherwise time is
        /// left at the current UTC time, which GetRecordAndInfo then replaces.
        /// </summary>
        private static void FillDateTime(IData record, out DateTime time, out bool isAvail, string key)
        {
            isAvail = false;
            time = DateTime.UtcNow;
            if (record.GetProperty(key) is UTCTimeProperty prop)
            {
                time = prop.Value;
                isAvail = true;
            }
        }

        /// <summary>
        /// Builds the toolkit configuration strings. The JPEG and bitmap forms wrap an inner "is"
        /// source toolkit in processing elements. The raw form is only that inner source. All three
        /// read the session token from LoginSettingsCache and throw DRARIVELException when no
        /// settings are found.
        /// </summary>
        private static class ToolkitXmlWriter
        {
            public static string BuildToolkitXml(FQID fqid, int width, int height, string media, bool keepAspectRatio, bool fillSpace, bool allowUpscaling)
            {
                return BuildToolkitIsXml(fqid, width, height, media, keepAspectRatio, fillSpace, allowUpscaling);
            }

            public static string BuildToolkitXml(FQID fqid, int width, int height, BitmapFormat format, bool keepAspectRatio, bool fillSpace)
            {
                return BuildToolkitIsXml(fqid, width, height, format, keepAspectRatio, fillSpace);
            }

            public static string BuildToolkitRawXml(FQID fqid)
            {
                return BuildToolkitRawXml(fqid, DateTime.MinValue, DateTime.MinValue);
            }

            /// <summary>
            /// Writes toolkit/config/jpeg_encoder, then an optional resize element, then
            /// image_crop, video_decoder and the inner source toolkit. Each element is closed in
            /// reverse order further down.
            /// </summary>
            private static string BuildToolkitIsXml(FQID fqid, int width, int height, string media, bool keepAspectRatio, bool fillSpace, bool allowUpscaling)
            {
                var loginSettings = LoginSettingsCache.GetLoginSettings(fqid);

                if (loginSettings == null)
                {
                    throw new DRARIVELException("LoginSettings not found");
                }

                var stringBuilder = new StringBuilder();
                // The StringWriter fills stringBuilder, and invariant culture keeps any
                // culture-formatted text stable.
                var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture);

                try
                {
                    using (var xw = new XmlTextWriter(stringWriter))
                    {
                        // From here the XmlTextWriter owns the StringWriter and closes it on
                        // dispose. Setting the local to null stops the finally block from closing
                        // it again. If the XmlTextWriter constructor throws, the finally still
                        // closes it.
                        stringWriter = null; //xmlTextWriter will destruct stringWriter

                        xw.WriteStartElement("toolkit");
                        xw.WriteAttributeString("type", "source");
                        xw.WriteElementString("provider", "mmp");
                        xw.WriteStartElement("config");
                        xw.WriteStartElement("jpeg_encoder");
                        xw.WriteAttributeString("quality_update_key", "quality_key");

                        // This may open a resize element without closing it. The crop and decoder
                        // elements nest inside it, and the matching end element is written below.
                        WriteResizeTransform(xw, keepAspectRatio, fillSpace, width, height, allowUpscaling);

                        // The crop starts as the whole frame (offset 0,0 with size 1,1). The
                        // update keys let SetCropRectangleCommon change it while the session is
                        // running.
                        xw.WriteStartElement("image_crop");
                        xw.WriteAttributeString("offset_x", "0.0");
                        xw.WriteAttributeString("offset_x_update_key", "cropx_key");
                        xw.WriteAttributeString("offset_y", "0.0");
                        xw.WriteAttributeString("offset_y_update_key", "cropy_key");
                        xw.WriteAttributeString("width", "1.0");
                        xw.WriteAttributeString("width_update_key", "cropwidth_key");
                        xw.WriteAttributeString("height", "1.0");
                        xw.WriteAttributeString("height_update_key", "cropheight_key");

                        xw.WriteStartElement("video_decoder");

                        WriteIsSource(xw, fqid.ServerId.Uri, fqid, loginSettings, media, DateTime.MinValue, DateTime.MinValue);

                        // end of video_decoder
                        xw.WriteEndElement();

                        // end of image_crop
                        xw.WriteEndElement();

                        // This must test exactly the same condition as WriteResizeTransform.
                        // Otherwise the extra end element would close jpeg_encoder or leave the
                        // resize element open.
                        if (width != 0 && height != 0)
                        {
                            // end of resize transform
                            xw.WriteEndElement();
                        }

                        // end of jpeg_encoder
                        xw.WriteEndElement();

                        // end of config
                        xw.WriteEndElement();

                        // end of toolkit
                        xw.WriteEndElement();

                        // Flush pushes the buffered XML into the StringBuilder before it is read.
                        // The string is taken inside the using block, before the writers are
                        // disposed.
                        xw.Flush();

                        return stringBuilder.ToString();
                    }
                }
                finally
                {
                    stringWriter?.Close();
                }
            }

            /// <summary>
            /// Same structure as the JPEG form, but image_color_format_convert, with the enum name
            /// as its format, takes the encoder's place as the outer processing element. Resize
            /// always allows upscaling, and the decoder gets a number_of_threads attribute.
            /// </summary>
            private static string BuildToolkitIsXml(FQID fqid, int width, int height, BitmapFormat bitmapFormat, bool keepAspectRatio, bool fillSpace)
            {
                var loginSettings = LoginSettingsCache.GetLoginSettings(fqid);

                if (loginSettings == null)
                {
                    throw new DRARIVELException("LoginSettings not found");
                }

                var sb = new StringBuilder();
                var sw = new StringWriter(sb, CultureInfo.InvariantCulture);
                try
                {
                    using (var xw = new XmlTextWriter(sw))
                    {
                        sw = null; //xmlTextWriter will destruct stringWriter

                        xw.WriteStartElement("toolkit");
                        xw.WriteAttributeString("type", "source");
                        xw.WriteElementString("provider", "mmp");
                        xw.WriteStartElement("config");

                        xw.WriteStartElement("image_color_format_convert");
                        xw.WriteAttributeString("format", bitmapFormat.ToString());

                        WriteResizeTransform(xw, keepAspectRatio, fillSpace, width, height, true);

                        xw.WriteStartElement("image_crop");
                        xw.WriteAttributeString("offset_x", "0.0");
                        xw.WriteAttributeString("offset_x_update_key", "cropx_key");
                        xw.WriteAttributeString("offset_y", "0.0");
                        xw.WriteAttributeString("offset_y_update_key", "cropy_key");
                        xw.WriteAttributeString("width", "1.0");
                        xw.WriteAttributeString("width_update_key", "cropwidth_key");
                        xw.WriteAttributeString("height", "1.0");
                        xw.WriteAttributeString("height_update_key", "cropheight_key");

                        // Video decoder
                        xw.WriteStartElement("video_decoder");
                        xw.WriteAttributeString("number_of_threads", "-1");

                        WriteIsSource(xw, fqid.ServerId.Uri, fqid, loginSettings, "VIDEO", DateTime.MinValue, DateTime.MinValue);

                        // end of video_decoder
                        xw.WriteEndElement();

                        // end of image_crop
                        xw.WriteEndElement();

                        // This mirrors the resize condition in WriteResizeTransform, as in the
                        // JPEG builder.
                        if (width != 0 && height != 0)
                        {
                            // end of resize transform
                            xw.WriteEndElement();
                        }

                        // end of image_color_format_convert
                        xw.WriteEndElement();

                        // end of config
                        xw.WriteEndElement();

                        // end of toolkit
                        xw.WriteEndElement();

                        // Flushes before reading the StringBuilder, for the same reason as in the
                        // JPEG builder.
                        xw.Flush();
                        return sb.ToString();
                    }
                }
                finally
                {
                    sw?.Close();
                }
            }

            /// <summary>
            /// Writes the inner source toolkit with the "is" provider. It sets the media type, the
            /// server URI, the device id in upper case, token authorization with update key
            /// token_key, a queue size and an optional time restriction.
            /// </summary>
            private static void WriteIsSource(XmlWriter xw, Uri uri, FQID fqid, LoginSettings loginSettings, string media, DateTime start, DateTime end)
            {
                xw.WriteStartElement("toolkit");
                xw.WriteAttributeString("type", "source");

                xw.WriteElementString("provider", "is");
                xw.WriteStartElement("config");
                xw.WriteElementString("media_type", media);
                xw.WriteElementString("server_uri", uri.ToString());
                xw.WriteStartElement("device_id");
                xw.WriteString(fqid.ObjectId.ToString().ToUpper()); // Must be in uppercase
                xw.WriteEndElement();
                xw.WriteStartElement("authorization");

                xw.WriteAttributeString("method", "token");
                xw.WriteStartElement("token");
                xw.WriteAttributeString("update_key", "token_key");
                xw.WriteString(loginSettings.Token);
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteElementString("maximum_queue_size", "25");

                // The time restriction element is written only when both start and end differ from
                // DateTime.MinValue. If either is MinValue, the source has no time bounds.
                if (start != DateTime.MinValue && end != DateTime.MinValue)
                {
                    WriteTimeRestrictionXml(xw, start, end);
                }

                // end of config
                xw.WriteEndElement();

                // end of toolkit
                xw.WriteEndElement();
            }

            /// <summary>
            /// XmlConvert with Utc mode turns the times into UTC before writing them as ISO 8601
            /// text, so local DateTime values are converted rather than written as they are.
            /// </summary>
            private static void WriteTimeRestrictionXml(XmlWriter xmlTextWriter, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc)
            {
                xmlTextWriter.WriteStartElement("timerestriction");
                xmlTextWriter.WriteElementString("starttime", XmlConvert.ToString(startTimeRestrictionUtc, XmlDateTimeSerializationMode.Utc));
                xmlTextWriter.WriteElementString("endtime", XmlConvert.ToString(endTimeRestrictionUtc, XmlDateTimeSerializationMode.Utc));
                xmlTextWriter.WriteEndElement();
            }

            /// <summary>
            /// Writes nothing when either size is 0. Otherwise keeping the aspect ratio with fill
            /// gives image_filled_resize, keeping it alone gives image_boxed_resize, and anything
            /// else gives image_resize. The element is left open for the caller to close.
            /// </summary>
            private static void WriteResizeTransform(XmlWriter xw, bool keepAspectRatio, bool fillSpace, int width, int height, bool allowUpscaling)
            {
                if (width != 0 && height != 0)
                {
                    if (keepAspectRatio && fillSpace)
                    {
                        xw.WriteStartElement("image_filled_resize");
                    }
                    else if (keepAspectRatio)
                    {
                        xw.WriteStartElement("image_boxed_resize");
                    }
                    else
                    {
                        xw.WriteStartElement("image_resize");
                    }
                    xw.WriteAttributeString("width", width.ToString(CultureInfo.InvariantCulture));
                    xw.WriteAttributeString("width_update_key", "width_key");
                    xw.WriteAttributeString("height", height.ToString(CultureInfo.InvariantCulture));
                    xw.WriteAttributeString("height_update_key", "height_key");
                    xw.WriteAttributeString("allow_upscaling", allowUpscaling ? "true" : "false");
                    xw.WriteAttributeString("allow_upscaling_update_key", "allow_upscaling_key");
                }
            }

            /// <summary>
            /// The raw configuration is only the source toolkit, with no outer wrapper. Its media
            /// type comes from ConvertToMedia, so unsupported device kinds throw before any XML is
            /// written.
            /// </summary>
            private static string BuildToolkitRawIsXml(FQID fqid, DateTime start, DateTime end)
            {
                var loginSettings = LoginSettingsCache.GetLoginSettings(fqid);

                if (loginSettings == null)
                {
                    throw new DRARIVELException("LoginSettings not found");
                }

                var media = ConvertToMedia(fqid);

                var sb = new StringBuilder();
                var sw = new StringWriter(sb, CultureInfo.InvariantCulture);

                try
                {
                    using (var xw = new XmlTextWriter(sw))
                    {
                        sw = null; //xmlTextWriter will destruct stringWriter

                        WriteIsSource(xw, fqid.ServerId.Uri, fqid, loginSettings, media, start, end);
                        xw.Flush();
                        return sb.ToString();
                    }
                }
                finally
                {
                    sw?.Close();
                }
            }

            /// <summary>
            /// Camera maps to "VIDEO", microphone or speaker to "AUDIO", and metadata to
            /// "METADATA". Any other kind throws DRARIVELException.
            /// </summary>
            private static string ConvertToMedia(FQID fqid)
            {
                string media;

                if (fqid.Kind == Kind.Camera)
                {
                    media = "VIDEO";
                }
                else if (fqid.Kind == Kind.Microphone || fqid.Kind == Kind.Speaker)
                {
                    media = "AUDIO";
                }
                else if (fqid.Kind == Kind.Metadata)
                {
                    media = "METADATA";
                }
                else
                {
                    throw new DRARIVELException(@"Toolkit: Unknown media type");
                }

                return media;
            }

            private static string BuildToolkitRawXml(FQID fqid, DateTime start, DateTime end)
            {
                return BuildToolkitRawIsXml(fqid, start, end);
            }
        }

        /// <summary>
        /// Per-session cache of the last privacy mask id and its text, so UpdatePrivacyMask can
        /// skip rebuilding the string when the id has not changed. Both start in the unknown state.
        /// </summary>
        private class MediaSessionInfo
        {
            public long LastPrivacyMaskId;
            public string LastPrivacyMask;

            public MediaSessionInfo()
            {
                LastPrivacyMaskId = PrivacyMaskProperty.UnknownId;
                LastPrivacyMask = null;
            }
        }

        /// <summary>
        /// An immutable bundle of the async sequence query's arguments, callback and state, passed
        /// to the thread pool as a single object and cast back in
        /// AsyncSequencesGetAroundWithSpanHandler.
        /// </summary>
        internal class SequenceThreadPoolContainer
        {
            private readonly Thread _callerThread;
            private readonly AsyncCallbackHandler _handler;

            private readonly FQID _seqFQID;
            private readonly DateTime _centerTime;
            private readonly TimeSpan _timeBefore;
            private readonly int _maxCountBefore;
            private readonly TimeSpan _timeAfter;
            private readonly int _maxCountAfter;
            private readonly object _asyncState;
            private readonly Guid _seqType;

            public SequenceThreadPoolContainer(AsyncCallbackHandler handler, FQID seqFQID, object asyncState, Guid seqType, DateTime centerTime, TimeSpan timeBefore, int maxCountBefore,
                TimeSpan timeAfter, int maxCountAfter)
            {
                // Records the thread that queued the request, since the callback itself runs on a
                // pool thread.
                _callerThread = Thread.CurrentThread;
                _handler = handler;
                _asyncState = asyncState;
                _seqFQID = seqFQID;
                _centerTime = centerTime;
                _timeBefore = timeBefore;
                _maxCountBefore = maxCountBefore;
                _timeAfter = timeAfter;
                _maxCountAfter = maxCountAfter;
                _seqType = seqType;
            }


            public Thread CallerThread => _callerThread;
            public AsyncCallbackHandler AsyncItemsHandler => _handler;
            public object AsyncState => _asyncState;
            public FQID SeqFQID => _seqFQID;
            public DateTime CenterTime => _centerTime;
            public TimeSpan TimeBefore => _timeBefore;
            public int MaxCountBefore => _maxCountBefore;
            public TimeSpan TimeAfter => _timeAfter;
            public int MaxCountAfter => _maxCountAfter;
            public Guid SeqType => _seqType;
        }
    }
}
