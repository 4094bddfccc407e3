/*
 * Provides image export, sequence lookup and media export on top of toolkit objects. A Connect or
 * Create call hands the caller an opaque session object, and every later call passes it back; each
 * method casts it to the toolkit interface it needs and quietly does nothing, or returns a
 * default, when the cast fails. Frame reads go through DataGet or Command with a search criterion
 * and one of three converters that turn toolkit records into JPEG, bitmap or raw results. Setters
 * push named configuration keys into a live toolkit, and those keys match the *_update_key
 * attributes written into the XML pipelines built further down. Export sessions run Create, then
 * the blocking Start (with Cancel, estimation and progress called from other threads), then Close,
 * which unregisters the toolkit under the shared _sync lock.
 */
using System;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using System.Collections.Generic;
using VideoOS.Platform.Common;
using VideoOS.Platform.Common.Util;
using VideoOS.Platform.Config;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Dom;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Proxy.AlarmServer;
using VideoOS.Platform.SDK.Proxy.Commands;
using VideoOS.Platform.SDK.Proxy.ConfigAPI;
using VideoOS.Platform.SDK.Proxy.RecorderServices;
using VideoOS.Platform.SDK.Proxy.Status2;
using VideoOS.Platform.SDK.Util;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.SecurityServices;
using VideoOS.Platform.Client;
using VIDEOOS_VideoSourceDataOnJpegData=VideoOS.Platform.Data.VideoSourceDataOnJpegDataProxy;
using VideoOS.Toolkit;
using VIDEOOS_VideoSourceDataOnBitmapData=VideoOS.Platform.Data.VideoSourceDataOnBitmapDataProxy;
using System.Threading;
using System.IO;
using System.Linq;
using System.Text;
using System.Net;
using System.Xml;
using System.Globalization;
using Exception=System.Exception;
using VideoOS.Platform.SDK.Proxy;
using MediaCommonUtility = VideoOS.Platform.Common.Util.MediaCommonUtility;

namespace VideoOS.Platform.SDK.Export
{
	#region SDKInternalCommandService class

	/// <summary>
	/// Handles command service calls from VideoOS.Platform.
	/// </summary>
    internal partial class SDKInternalCommandService : InternalCommandServiceCommon
    {
        /// <summary>
        /// The factory is built on the first read of ToolkitFactory, not in the constructor, so a
        /// service that never touches a toolkit never creates one; Lazy&lt;T&gt; with its default
        /// mode builds the value once even when several threads race to read it.
        /// </summary>
        private readonly Lazy<IToolkitFactory> _factory;
        /// <summary>
        /// Gets the ToolkitFactory
        /// </summary>
        protected override IToolkitFactory ToolkitFactory { get { return _factory.Value; } }
        /// <summary>
        /// Initializes a new instance of the <see cref="SDKInternalCommandService"/> class.
        /// </summary>
        public SDKInternalCommandService()
        {
            // Only the factory delegate is stored here; the ToolkitFactory constructor does not
            // run until _factory.Value is first read.
            this._factory = new Lazy<IToolkitFactory>(() => new ToolkitFactory());
        }

        #region Sequence

        /// <summary>
        /// Gets sequences around the specified center time. At most the specified number of sequences are retrieved but also constrained
        /// by the limits of number of sequences and max timespan.
        /// </summary>
        /// <param name="deviceFQID">The fqid.</param>
        /// <param name="sequenceType">Type of the sequence.</param>
        /// <param name="centerTime">The center time.</param>
        /// <param name="maxTimeBefore">The max time before.</param>
        /// <param name="maxCountBefore">The max count before.</param>
        /// <param name="maxTimeAfter">The max time after.</param>
        /// <param name="maxCountAfter">The max count after.</param>
        /// <returns>
        /// Array with SequenceEntries
        /// </returns>
        public override SequenceEntry[] SequencesGetAroundWithSpan(FQID deviceFQID, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // Forwards every argument unchanged to the eight-argument overload and sets its final
            // flag to false, so the public seven-argument form always uses that overload's default
            // behaviour.
            return SequencesGetAroundWithSpan(deviceFQID, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, false);
        }

        /// <summary>
        /// Picks the device collection on ISystemInfo that matches the FQID kind, looks the device
        /// up by ObjectId and asks it for the sequences around centerTime with the same before and
        /// after limits; the sequence type Guid is passed last.
        /// </summary>
        private static Config.SequenceCollection GetSequencesForDevice(FQID deviceFqid, Guid sequenceType,
                                                             DateTime centerTime, TimeSpan maxTimeBefore,
                                                             int maxCountBefore, TimeSpan maxTimeAfter,
                                                             int maxCountAfter, ISystemInfo systemInfo)
        {
            // The four branches differ only in the collection they index (Cameras,
            // MetadataDevices, Microphones, Speakers); an ObjectId missing from that collection
            // fails in the indexer, not here.
            if (deviceFqid.Kind == Kind.Camera)
            {
                return systemInfo.Cameras[deviceFqid.ObjectId].GetSequenceAtTimeMinutes(centerTime,
                                                                                        maxTimeBefore,
                                                                                        maxCountBefore,
                                                                                        maxTimeAfter,
                                                                                        maxCountAfter,
                                                                                        sequenceType);
            }
            if (deviceFqid.Kind == Kind.Metadata)
            {
                return systemInfo.MetadataDevices[deviceFqid.ObjectId].GetSequenceAtTimeMinutes(centerTime,
                                                                                                maxTimeBefore,
                                                                                                maxCountBefore,
                                                                                                maxTimeAfter,
                                                                                                maxCountAfter,
                                                                                                sequenceType);
            }
            if (deviceFqid.Kind == Kind.Microphone)
            {
                return systemInfo.Microphones[deviceFqid.ObjectId].GetSequenceAtTimeMinutes(centerTime,
                                                                                            maxTimeBefore,
                                                                                            maxCountBefore,
                                                                                            maxTimeAfter,
                                                                                            maxCountAfter,
                                                                                            sequenceType);
            }
            if (deviceFqid.Kind == Kind.Speaker)
            {
                return systemInfo.Speakers[deviceFqid.ObjectId].GetSequenceAtTimeMinutes(centerTime,
                                                                                            maxTimeBefore,
                                                                                            maxCountBefore,
                                                                                            maxTimeAfter,
                                                                                            maxCountAfter,
                                                                                            sequenceType);
            }

            // Any kind other than the four handled above ends here with an exception that names
            // the kind, so callers never get an empty collection for an unsupported device.
            throw new ImplementationDRARIVELException("Sequences not implemented for device type " + deviceFqid.Kind);
        }

        /// <summary>
        /// Asyncs the sequences get around with span.
        /// </summary>
        /// <param name="deviceFQID">The fqid.</param>
        /// <param name="asyncState">State of the async.</param>
        /// <param name="sequenceType">Type of the sequence.</param>
        /// <param name="centerTime">The center time.</param>
        /// <param name="maxTimeBefore">The max time before.</param>
        /// <param name="maxCountBefore">The max count before.</param>
        /// <param name="maxTimeAfter">The max time after.</param>
        /// <param name="maxCountAfter">The max count after.</param>
        /// <param name="resultCallbackHandler">The result callback handler.</param>
        public override void AsyncSequencesGetAroundWithSpan(FQID deviceFQID, object asyncState,
                                                            Guid sequenceType, DateTime centerTime,
                                                            TimeSpan maxTimeBefore, int maxCountBefore,
                                                            TimeSpan maxTimeAfter, int maxCountAfter,
                                                            AsyncCallbackHandler resultCallbackHandler)
        { 
            // Returns at once. The thread-pool callback takes a single object, so every argument
            // is packed into a SequenceThreadPoolContainer; UnsafeQueueUserWorkItem does not flow
            // the caller's execution context to the pool thread.
            ThreadPool.UnsafeQueueUserWorkItem(AsyncSequencesGetAroundWithSpanHandler,
                                                               new SequenceThreadPoolContainer(
                                                                    resultCallbackHandler,
                                                                    deviceFQID,
                                                                    asyncState,
                                                                    sequenceType,
                                                                    centerTime,
                                                                    maxTimeBefore,
                                                                    maxCountBefore,
                                                                    maxTimeAfter,
                                                                    maxCountAfter));
        }

        /// <summary>
        /// Runs on a thread-pool thread: unpacks the container, runs the synchronous query and
        /// hands the result to the caller's callback together with the caller's async state.
        /// </summary>
        private void AsyncSequencesGetAroundWithSpanHandler(Object parm)
        {
            try
            {
                // A parameter of any other type throws InvalidCastException here, and the catch
                // below reports it like any other failure.
                SequenceThreadPoolContainer container = (SequenceThreadPoolContainer)parm;

                // Uses the public seven-argument method, so the asynchronous path gives exactly
                // the same sequences as a synchronous call with the same arguments.
                SequenceEntry[] sequences = SequencesGetAroundWithSpan(container.SeqFQID,
                                                                                container.SeqType,
                                                                                container.CenterTime,
                                                                                container.TimeBefore,
                                                                                container.MaxCountBefore,
                                                                                container.TimeAfter,
                                                                                container.MaxCountAfter);

                // The callback runs on the pool thread, not on the thread that started the
                // request, even though the container records that thread as CallerThread.
                container.AsyncItemsHandler(sequences, container.AsyncState);
                
            }
            catch (Exception e)
            {
                // Exceptions from the query and from the callback both land here and go to the
                // environment's handler. When the query throws, the callback is never invoked, so
                // a caller waiting for it receives nothing.
                EnvironmentManager.Instance.ExceptionHandler("CommandService", "AsyncSequencesGetAroundWithSpanHandler", e);
            }
        }

        /// <summary>
        /// Gets the sequences types.
        /// </summary>
        /// <param name="deviceFQID">The device fqid.</param>
        /// <returns>Array of SequenceType</returns>
        public override SequenceType[] SequencesGetTypes(FQID deviceFQID)
        {
            // A null list from the device selects the fixed fallback below; a non-null list, even
            // an empty one, is used as is.
            var dynSequenceTypes = GetSequenceTypesFromDevice(deviceFQID);

            // The fallback holds exactly three types (motion, recording, recording with trigger)
            // and does not include the two timeline types that the device path appends.
            if (dynSequenceTypes == null)
            {
                //Fall back to the hard coded types
                return new[]
                    {
                        new SequenceType {Id = DataType.SequenceTypeGuids.MotionSequence, Name = "MotionSequence"},
                        new SequenceType {Id = DataType.SequenceTypeGuids.RecordingSequence, Name = "RecordingSequence"},
                        new SequenceType {Id = DataType.SequenceTypeGuids.RecordingWithTriggerSequence, Name = "RecordingWithTriggerSequence"}
                    };
            }

            // Each device type is copied into a new SequenceType with the same Id and Name,
            // keeping the device's order. For example, a device reporting two types gives a result
            // of four: its two types followed by the two timeline types.
            var sequenceTypes = dynSequenceTypes.Select(type => new SequenceType { Id = type.Id, Name = type.Name }).ToList();
            // The timeline types are appended after the device types on every non-null path, so
            // they always come last in the returned array.
            sequenceTypes.Add(new SequenceType {Id = DataType.SequenceTypeGuids.TimelineMotionDetected, Name = "MotionSequenceFromTimeline"});
            sequenceTypes.Add(new SequenceType { Id = DataType.SequenceTypeGuids.TimelineRecording, Name = "RecordingsFromTimeline" });
            
            return sequenceTypes.ToArray();
        }

        /// <summary>
        /// Asyncs the sequences get types.
        /// </summary>
        /// <param name="deviceFQID">The device fqid.</param>
        /// <param name="asyncState">State of the async.</param>
        /// <param name="resultCallbackHandler">The result callback handler.</param>
        public override void AsyncSequencesGetTypes(FQID deviceFQID, object asyncState, AsyncCallbackHandler resultCallbackHandler)
        {

            // Despite its name this runs synchronously on the calling thread, and the callback
            // fires before the method returns.
            var dynSequenceTypes = GetSequenceTypesFromDevice(deviceFQID);

            // Builds the same list as SequencesGetTypes: device types in order, then the two
            // timeline types.
            if (dynSequenceTypes != null)
            {
                List<SequenceType> sequenceTypes = new List<SequenceType>();

                for (int i = 0; i < dynSequenceTypes.Length; i++)
                {
                    sequenceTypes.Add(new SequenceType { Id = dynSequenceTypes[i].Id, Name = dynSequenceTypes[i].Name });
                }

                sequenceTypes.Add(new SequenceType { Id = DataType.SequenceTypeGuids.TimelineMotionDetected, Name = "MotionSequenceFromTimeline" });
                sequenceTypes.Add(new SequenceType { Id = DataType.SequenceTypeGuids.TimelineRecording, Name = "RecordingsFromTimeline" });

                resultCallbackHandler(sequenceTypes.ToArray(), asyncState);
            }
            else
            {
                // When the device yields no type list, the callback receives an empty
                // SequenceEntry array instead of the three fallback types that SequencesGetTypes
                // returns.
                resultCallbackHandler(new SequenceEntry[0], asyncState);
            }
        }

        #endregion Sequence

        #region Image Exporter
        /// <summary>
        /// Create an ImageExporter connected to the specified device.
        /// </summary>
        /// <param name="deviceFQID">Device FQID</param>
        /// <returns>An object that represents the connection. This object should only be passed to the ImageExporter- methods. Null is returned if anything goes wrong.</returns>
        public override object ImageExporterConnect(FQID deviceFQID)
        {
            // Zero width and height mean no scaling. In the XML builders below, zero leaves out
            // the resize element and sets the decoder target dimension to "-1".
            return ImageExporterConnect(deviceFQID, 0, 0);
        }

        /// <summary>
        /// Create an ImageExporter connected to the specified device.
        /// </summary>
        /// <param name="deviceFQID">Device FQID</param>
        /// <param name="width">Scaled width</param>
        /// <param name="height">Scaled height</param>
        /// <returns>An object that represents the connection. This object should only be passed to the ImageExporter- methods. Null is returned if anything goes wrong.</returns>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height)
        {
            // Defaults to stretching to the given size, with aspect ratio not kept and fillSpace
            // off.
            return ImageExporterConnect(deviceFQID, width, height, false, false);
        }

        /// <summary>
        /// Gets the image exporter connect.
        /// </summary>
        /// <param name="deviceFQID">The fqid.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="keepAspectRatio">if set to <c>true</c> [keep aspect ratio].</param>
        /// <param name="fillSpace">if set to <c>true</c> [fill space].</param>
        /// <returns></returns>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace)
        {
            // Defaults allowUspcaling to true, so an image smaller than the target may be
            // enlarged.
            return ImageExporterConnect(deviceFQID, width, height, keepAspectRatio, fillSpace, true);
        }

        /// <summary>
        /// Create an ImageExporter connected to the specified device.
        /// </summary>
        /// <param name="deviceFQID">Device FQID</param>
        /// <param name="width">Scaled width</param>
        /// <param name="height">Scaled height</param>
        /// <param name="keepAspectRatio">Whether to keep the aspect ratio.</param>
        /// <param name="fillSpace">Whether the video should fill the target space when keeping aspect ratio. This may distort the image.</param>
        /// <param name="allowUspcaling">if set to <c>true</c> [allow upscaling].</param>
        /// <returns>
        /// An object that represents the connection. This object should only be passed to the ImageExporter- methods. Null is returned if anything goes wrong.
        /// </returns>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace, bool allowUspcaling)
        {
            // Every overload without a format ends here. CreateToolkitSource builds the source
            // from the dimensions and flags, and Connect registers it with no extra setting (null)
            // and returns the session object.
            return Connect(CreateToolkitSource(deviceFQID, width, height, keepAspectRatio, fillSpace, allowUspcaling), null);
        }

        /// <summary>
        /// Gets the image exporter connect.
        /// </summary>
        /// <param name="deviceFQID">The fqid.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="format">The format.</param>
        /// <returns></returns>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, BitmapFormat format)
        {
            // The format overloads default to no aspect-ratio handling, in the same way as the
            // plain width and height overload.
            return ImageExporterConnect(deviceFQID, width, height, false, false, format);
        }

        /// <summary>
        /// Gets the image exporter connect.
        /// </summary>
        /// <param name="deviceFQID">The fqid.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="keepAspectRatio">if set to <c>true</c> [keep aspect ratio].</param>
        /// <param name="fillSpace">if set to <c>true</c> [fill space].</param>
        /// <param name="format">The format.</param>
        /// <returns></returns>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace, BitmapFormat format)
        {
            // This CreateToolkitSource overload takes the format before the two flags, and has no
            // upscaling parameter; the bitmap XML builders always allow upscaling.
            return Connect(CreateToolkitSource(deviceFQID, width, height, format, keepAspectRatio, fillSpace), null);
        }

        /// <summary>
        /// Gets the image exporter connect.
        /// </summary>
        /// <param name="deviceFQID">The fqid.</param>
        /// <param name="media">The media.</param>
        /// <param name="requestSignatures">if set to <c>true</c> [request signatures].</param>
        /// <returns></returns>
        public override object ImageExporterConnect(FQID deviceFQID, string media, bool requestSignatures)
        {
            // With requestSignatures set, Connect gets the property name "Recorded_Signatures",
            // which GetAndHandleToolkitRaw reads from each record to fill the Signature of the
            // returned list. The media argument is not used here.
            return Connect(CreateToolkitSource(deviceFQID), requestSignatures ? "Recorded_Signatures" : null);
        }

        /// <summary>
        /// Initialize toolkit export for a specified time range.
        /// </summary>
        /// <param name="camera">The camera to export video from, may be null</param>
        /// <param name="audioSources">The audio sources to export</param>
        /// <param name="start">UTC based start time</param>
        /// <param name="end">UTC based end time</param>
        /// <param name="fullPath">Where to export to</param>
        /// <returns>if export session has been created, the session object should be be passed to the rest of the methods, if any timeout or error, null is returned</returns>
        public object ToolkitExportCreate(Item camera, List<Item> audioSources, DateTime start, DateTime end, string fullPath)
        {
            // Stays null when no camera is given, and BuildExportToolkitMkv then writes no video
            // track.
            string cameraSourceString = null;
            if (camera != null)
            {
                // Guid.Empty is passed as the track id for the camera source; only the XPCO export
                // passes a real track id.
                cameraSourceString = BuildToolkitRawXml(camera.FQID, start, end, Guid.Empty);
            }

            List<string> audioSourcesStringList = new List<string>();

            // audioSources must not be null, because foreach over null throws
            // NullReferenceException. An empty list gives an export with no audio tracks. Each
            // audio source uses the same start and end as the camera.
            foreach(Item audioItem in audioSources)
            {
                string audioSourceString = BuildToolkitRawXml(audioItem.FQID, start, end, Guid.Empty);
                audioSourcesStringList.Add(audioSourceString);
            }
            // The lifted-mask flag comes from the camera's user context only; with no camera it is
            // false, even if audio items belong to a context where masks are lifted.
            string exportXml = BuildExportToolkitMkv(fullPath, start, end, cameraSourceString, audioSourcesStringList, camera != null && camera.FQID.ServerId.UserContext.PrivacyMaskLifted);
            // The returned toolkit is the session object for ToolkitExportStart, Cancel,
            // GetEstimation, PercentCompleted, UpdateToken and Close.
            return CreateAndRegisterToolkit<IToolkit>(exportXml);
        }

        /// <summary>
        /// Initialize toolkit xpco export for a specified time range.
        /// </summary>
        /// <param name="exportItem">The item to export.</param>
        /// <param name="start">The start utc time.</param>
        /// <param name="end">The end utc time.</param>
        /// <param name="fullPath">The full path.</param>
        /// <param name="encryptionStrength">The encryption strength.</param>
        /// <param name="encryptionPassword">The encryption password.</param>
        /// <param name="signData">if set to <c>true</c> [sign data].</param>
        /// <param name="privacyMask">The privacy mask stirng on the following form: [height",x"]x[height]" followed by one character for each "grid" (0 = no mask, 1 mask)</param>
        /// <param name="reExportEnabled">If true items exported will be stored with metadata to allow for re-signature</param>
        /// <param name="trackId">As re-export and export are two separate actions we cannot use the same xpco db for both when create hash-chaining across all the exported images.</param>
        /// <returns></returns>
        internal object ToolkitExportXpcoCreate(Item exportItem, DateTime start, DateTime end, string fullPath, 
            EncryptionStrength encryptionStrength, string encryptionPassword, bool signData, string privacyMask, bool reExportEnabled, Guid trackId,
            bool failOnInvalidSignature)
        {
            // The same trackId goes into the source XML and into the export table name written by
            // BuildExportToolkitXpco, which ties the exported table to this GUID.
            string exportSourceString = BuildToolkitRawXml(exportItem.FQID, start, end, trackId);

            // A null, empty or whitespace-only password turns encryption off, so
            // BuildExportToolkitXpco writes neither an authorization nor an encryption element and
            // encryptionStrength is ignored.
            bool enableEncryption = !String.IsNullOrWhiteSpace(encryptionPassword);
            // The lifted-mask flag is taken from the export item's own user context and passed
            // separately from the privacy-mask grid string.
            string exportXml = BuildExportToolkitXpco(exportItem, fullPath, start, end, 
                exportSourceString, privacyMask, reExportEnabled, enableEncryption, encryptionStrength, encryptionPassword, signData, trackId, 
                exportItem.FQID.ServerId.UserContext.PrivacyMaskLifted, failOnInvalidSignature);
            // Returns the registered toolkit as the export session handle; the XML decides whether
            // it exports to a database or another target.
            return CreateAndRegisterToolkit<IToolkit>(exportXml);
        }

        /// <summary>
        /// Start export.
        /// This method is blocking until export is either cancelled, completed or timeout
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        public static int ToolkitExportStart(object sessionId)
        {
            // Static, so it reads no instance state: anything that is not an IExportToolkit,
            // including null, skips straight to the final return.
            IExportToolkit toolkit = sessionId as IExportToolkit;
            if (toolkit != null)
            {
                IData errorRecord;
                // Blocks the calling thread until the export finishes, is cancelled or fails;
                // cancelling therefore has to come from another thread through
                // ToolkitExportCancel.
                var result = toolkit.Export(out errorRecord);

                // Maps the export result to an int: Cancelled 0, Success 1, Error 2, Partial 3.
                switch (result)
                {
                    case IExportToolkit.ExportResult.Success:
                        return 1;
                    case IExportToolkit.ExportResult.Cancelled:
                        return 0;
                    case IExportToolkit.ExportResult.Error:
                        return 2;
                    case IExportToolkit.ExportResult.Partial:
                        return 3;
                }

                if (errorRecord != null)
                    errorRecord.Dispose();
            }

            // Objects that are not export toolkits also return 0, the same value as cancelled.
            return 0;
        }

        /// <summary>
        /// Update the token used for authentication in communication with the recorder
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="token">The token.</param>
        public static void ToolkitExportUpdateToken(object sessionId, string token)
        {
            IExportToolkit toolkit = sessionId as IExportToolkit;
            if (toolkit != null)
            {
                try
                {
                    // "token_key" is the configuration key the toolkit uses for the recorder
                    // token, the same key SetNewToken sends to image sources.
                    toolkit.UpdateConfiguration("token_key", token);
                }
                catch (NotConnectedException ex)
                {
                    // A NotConnectedException is wrapped as a communication exception without
                    // being logged; this catch must stay before the general one, or the compiler
                    // rejects the unreachable clause.
                    throw new CommunicationDRARIVELException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    // Every other failure is logged with the exception attached and then rethrown
                    // as a DRARIVELException carrying the same message and inner exception.
                    EnvironmentManager.Instance.Log(false, "Toolkit.UpdateToken", ex.Message, new object[] { ex });
                    throw new DRARIVELException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Cancel the export. Must be called from a different thread than ToolkitExportStart was called from.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        public static void ToolkitExportCancel(object sessionId)
        {
            if (sessionId is IExportToolkit toolkit)
            {
                // Sessions that are not export toolkits are ignored; the true argument goes
                // straight to CancelExport, and the blocked ToolkitExportStart then returns its
                // result.
                toolkit.CancelExport(true);
            }
        }

        /// <summary>
        /// Returns an estimate of the current size of the export
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        public static ulong ToolkitExportGetEstimation(object sessionId)
        {
            if (sessionId is IExportToolkit toolkit)
            {
                ulong estimatedSize;
                toolkit.EstimateSizeOfExport(out estimatedSize);
                // The estimate is whatever EstimateSizeOfExport writes to the out parameter; no
                // unit conversion happens here.
                return estimatedSize;
            }
            // Non-export sessions report 0, which cannot be told apart from an empty export.
            return 0;
        }
        
        /// <summary>
        /// Returns the percentage complete of the current export operation
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        public static int ToolkitExportPercentCompleted(object sessionId)
        {
           if (sessionId is IExportToolkit toolkit)
           {
                // The toolkit's own percentage is returned unchanged.
                return toolkit.GetPercentageCompleted();
           }
            // -1 marks a session that is not an export toolkit, so callers can tell it apart from
            // an export that is at 0 percent.
            return -1;
        }

        /// <summary>
        /// Closes connection and frees resources.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        public void ToolkitExportClose(object sessionId)
        {
            // Null and non-export objects return without touching the factory or the session
            // dictionary.
            IExportToolkit exportToolkit = sessionId as IExportToolkit;
            if (exportToolkit == null)
                return;

            // _sync also guards the _mediaSessionInfos lookup in GetAndHandleToolkitRaw, so a
            // frame read cannot see a half-removed session.
            lock (_sync)
            {
                // The toolkit instance is deleted before the dictionary is checked, so it is
                // released even when it was never registered; a missing entry is only logged.
                ToolkitFactory.DeleteInstance(exportToolkit);
                if (!_mediaSessionInfos.Remove(exportToolkit))
                {
                    EnvironmentManager.Instance.Log(false, "ToolkitExportClose", "Unable to free toolkit source, not found in dictionary");
                }
            }
        }

        /// <summary>
        /// Gets the jpeg image from the specified device at the requested time.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device fqid.</param>
        /// <param name="time">The time.</param>
        /// <returns>
        /// If there are no frames at the specific device, <c>null</c> is returned. A valid byte[] array are returned otherwise.
        /// </returns>
        public override JPEGData ImageExporterJPEGGetAt(object sessionId, FQID deviceFQID, System.DateTime time)
        {
            // The image getters map their names to search criteria: GetAt uses After, GetNearest
            // uses Nearest, GetAtOrBefore uses Before, GetBefore uses Reverse and GetAfter uses
            // Forward. DataGet applies the criterion for the time and then runs the given
            // converter on the toolkit.
            return DataGet(sessionId, deviceFQID, time, GetAndHandleToolkitData, IPlaybackSourceToolkit.SearchCriteria.After);
        }

        /// <summary>
        /// Gets the jpeg image from the specified device at the requested time.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device fqid.</param>
        /// <param name="time">The time.</param>
        /// <returns>
        /// If there are no frames at the specific device, <c>null</c> is returned. A valid byte[] array are returned otherwise.
        /// </returns>
        public override JPEGData ImageExporterJPEGGetNearest(object sessionId, FQID deviceFQID, System.DateTime time)
        {
            // Nearest lets DataGet take the frame closest to the time in either direction.
            return DataGet(sessionId, deviceFQID, time, GetAndHandleToolkitData, IPlaybackSourceToolkit.SearchCriteria.Nearest);
        }

        /// <summary>
        /// Gets the jpeg image from the specified device at the requested time.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device fqid.</param>
        /// <param name="time">The time.</param>
        /// <returns>
        /// If there are no frames at the specific device, <c>null</c> is returned. A valid byte[] array are returned otherwise.
        /// </returns>
        public override JPEGData ImageExporterJPEGGetAtOrBefore(object sessionId, FQID deviceFQID, System.DateTime time)
        {
            // Before limits the search to frames at or before the time.
            return DataGet(sessionId, deviceFQID, time, GetAndHandleToolkitData, IPlaybackSourceToolkit.SearchCriteria.Before);
        }

        /// <summary>
        /// Commands the specified command.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="command">The command.</param>
        /// <returns>byte[] if successful, otherwise null or an exception is thrown.</returns>
        public override JPEGData ImageExporterCommand(object sessionId, string command)
        {
            // Command runs the navigation command on the session and converts the frame it lands
            // on with the same JPEG converter used by the time-based getters.
            return Command(sessionId, command, GetAndHandleToolkitData);
        }

        /// <summary>
        /// Move to specific position on list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="time">The time.</param>
        /// <param name="direction">The direction.</param>
        public override void ImageExporterGoTo(object sessionId, System.DateTime time, string direction)
        {
            // The bool from ImageExporterGoTo2, which tells whether an image is available, is
            // dropped here.
            ImageExporterGoTo2(sessionId, time, direction);
        }

        /// <summary>
        /// Move to a specific position on list
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="time">The time.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>
        /// If True, a image is available, otherwise False
        /// </returns>
        public override bool ImageExporterGoTo2(object sessionId, System.DateTime time, string direction)
        {
            IPlaybackSourceToolkit playbackSource = sessionId as IPlaybackSourceToolkit;
            if (playbackSource != null)
            {
                // Nearest is the default, so any direction other than exactly "Forward" or
                // "Reverse", including null, an empty string or a different case, searches in both
                // directions.
                IPlaybackSourceToolkit.SearchCriteria searchCriteria = IPlaybackSourceToolkit.SearchCriteria.Nearest;

                switch(direction)
                {
                    case "Forward":
                        searchCriteria = IPlaybackSourceToolkit.SearchCriteria.After;
                        break;

                    case "Reverse":
                        searchCriteria = IPlaybackSourceToolkit.SearchCriteria.Before;
                        break;
                }
                try
                {
                    // Only MoveStatus.Valid counts as success; every other status gives false.
                    return playbackSource.MoveTo(time, searchCriteria) == IPlaybackSourceToolkit.MoveStatus.Valid;
                }
                catch (Exception ex)
                {
                   // HandleToolkitExceptions decides whether the failure is rethrown; if it
                   // returns normally, the method falls through and returns false.
                   HandleToolkitExceptions("Toolkit.GoTo", ex);
                }
            }
            // Also reached when the session is not a playback toolkit.
            return false;
        }

        /// <summary>
        /// Gets image at.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device fqid.</param>
        /// <param name="time">The time.</param>
        /// <returns></returns>
        public override BitmapData ImageExporterBitmapGetAt(object sessionId, FQID deviceFQID, System.DateTime time)
        {
            // The bitmap getters use the same criterion mapping as the JPEG getters, but convert
            // with GetAndHandleToolkitBitmap.
            return DataGet(sessionId, deviceFQID, time, GetAndHandleToolkitBitmap, IPlaybackSourceToolkit.SearchCriteria.After);
        }

        /// <summary>
        /// Gets the nearest image.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device fqid.</param>
        /// <param name="time">The time.</param>
        /// <returns></returns>
        public override BitmapData ImageExporterBitmapGetNearest(object sessionId, FQID deviceFQID, System.DateTime time)
        {
            return DataGet(sessionId, deviceFQID, time, GetAndHandleToolkitBitmap, IPlaybackSourceToolkit.SearchCriteria.Nearest);
        }

        /// <summary>
        /// Gets the image at or before.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device fqid.</param>
        /// <param name="time">The time.</param>
        /// <returns></returns>
        public override BitmapData ImageExporterBitmapGetAtOrBefore(object sessionId, FQID deviceFQID, System.DateTime time)
        {
            return DataGet(sessionId, deviceFQID, time, GetAndHandleToolkitBitmap, IPlaybackSourceToolkit.SearchCriteria.Before);
        }

        /// <summary>
        /// Commands the specified command.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="command">The command.</param>
        /// <returns></returns>
        public override BitmapData ImageExporterBitmapCommand(object sessionId, string command)
        {
            // Command runs the navigation command and converts the resulting frame to a bitmap.
            return Command(sessionId, command, GetAndHandleToolkitBitmap);
        }

        /// <summary>
        /// Gets the raw bytes for the current image.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device FQID.</param>
        /// <param name="time">The time.</param>
        /// <returns>RawVideoSourceDataList</returns>
        public override RawVideoSourceDataList ImageExporterRawGetAt(object sessionId, FQID deviceFQID, DateTime time)
        {
            // The raw overloads without withHeader default to true, so Content holds the full data
            // including its header, not only the media body.
            return ImageExporterRawGetAt(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Gets the raw bytes for the current image.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device FQID.</param>
        /// <param name="time">The time.</param>
        /// <returns>RawVideoSourceDataList</returns>
        public override RawVideoSourceDataList ImageExporterRawGetAt(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            // The lambda captures withHeader so that DataGet, which expects a one-argument
            // converter, can still pass the flag on to GetAndHandleToolkitRaw.
            return DataGet(sessionId, deviceFQID, time, toolkit => GetAndHandleToolkitRaw(toolkit, withHeader), IPlaybackSourceToolkit.SearchCriteria.After);
        }

        /// <summary>
        /// Gets the raw bytes for the nearest image.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device FQID.</param>
        /// <param name="time">The time.</param>
        /// <returns>RawVideoSourceDataList that is the nearest to this time, in both directions</returns>
        public override RawVideoSourceDataList ImageExporterRawGetNearest(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetNearest(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Gets the raw bytes for the nearest image.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device FQID.</param>
        /// <param name="time">The time.</param>
        /// <returns>RawVideoSourceDataList that is the nearest to this time, in both directions</returns>
        public override RawVideoSourceDataList ImageExporterRawGetNearest(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            return DataGet(sessionId, deviceFQID, time, toolkit => GetAndHandleToolkitRaw(toolkit, withHeader), IPlaybackSourceToolkit.SearchCriteria.Nearest);
        }

        /// <summary>
        /// Gets the raw bytes for the current image or one before.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device FQID.</param>
        /// <param name="time">The time.</param>
        /// <returns>RawVideoSourceDataList</returns>
        public override RawVideoSourceDataList ImageExporterRawGetAtOrBefore(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetAtOrBefore(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Gets the raw bytes for the current image or one before.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device FQID.</param>
        /// <param name="time">The time.</param>
        /// <returns>RawVideoSourceDataList</returns>
        public override RawVideoSourceDataList ImageExporterRawGetAtOrBefore(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            return DataGet(sessionId, deviceFQID, time, toolkit => GetAndHandleToolkitRaw(toolkit, withHeader), IPlaybackSourceToolkit.SearchCriteria.Before);
        }

        /// <summary>
        /// Gets the raw bytes for a image one before the currently shown image.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device FQID.</param>
        /// <param name="time">The time.</param>
        /// <returns>RawVideoSourceDataList</returns>
        public override RawVideoSourceDataList ImageExporterRawGetBefore(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetBefore(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Gets the raw bytes for a image before the currently shown image.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device FQID.</param>
        /// <param name="time">The time.</param>
        /// <returns>RawVideoSourceDataList</returns>
        public override RawVideoSourceDataList ImageExporterRawGetBefore(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            // Reverse, not Before, is used here, which gives a frame before the current one rather
            // than one at or before the time.
            return DataGet(sessionId, deviceFQID, time, toolkit => GetAndHandleToolkitRaw(toolkit, withHeader), IPlaybackSourceToolkit.SearchCriteria.Reverse);
        }

        /// <summary>
        /// Gets the raw bytes for a image after the currently shown image.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device FQID.</param>
        /// <param name="time">The time.</param>
        /// <returns>RawVideoSourceDataList</returns>
        public override RawVideoSourceDataList ImageExporterRawGetAfter(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetAfter(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Gets the raw bytes for a image after the currently shown image.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceFQID">The device FQID.</param>
        /// <param name="time">The time.</param>
        /// <returns>RawVideoSourceDataList</returns>
        public override RawVideoSourceDataList ImageExporterRawGetAfter(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            // Forward pairs with Reverse above and gives the frame after the current one.
            return DataGet(sessionId, deviceFQID, time, toolkit => GetAndHandleToolkitRaw(toolkit, withHeader), IPlaybackSourceToolkit.SearchCriteria.Forward);
        }

        /// <summary>
        /// Executes the specified command
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="command">The command.</param>
        /// <returns>RawVideoSourceDataList</returns>
        public override RawVideoSourceDataList ImageExporterRawCommand(object sessionId, string command)
        {
            // Command with the header kept, matching the other raw defaults.
            return ImageExporterRawCommand(sessionId, command, true);
        }

        /// <summary>
        /// Executes the specified command
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="command">The command.</param>
        /// <returns>RawVideoSourceDataList</returns>
        public override RawVideoSourceDataList ImageExporterRawCommand(object sessionId, string command, bool withHeader)
        {
            // Runs the command and converts the frame the same way as the time-based raw getters,
            // keeping the caller's header choice.
            return Command(sessionId, command, toolkit => GetAndHandleToolkitRaw(toolkit, withHeader));
        }

        /// <summary>
        /// Sets the new token.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="token">The token.</param>
        public override void SetNewToken(object sessionId, string token)
        {
            // Any ISourceToolkit accepts a new token; other objects are ignored without an error.
            ISourceToolkit source = sessionId as ISourceToolkit;
            if (source != null)
            {
                source.UpdateConfiguration("token_key", token);
            }
        }

        /// <summary>
        /// Sets the removable masks lifted.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="lifted">if set to <c>true</c> [lifted].</param>
        public override void SetRemovableMasksLifted(object sessionId, bool lifted)
        {
            // Only ILiveSourceToolkit sessions accept this key; other sessions ignore it.
            ILiveSourceToolkit source = sessionId as ILiveSourceToolkit;
            if (source != null)
            {
                // The key matches the removable_masks_lifted_update_key attribute that the
                // BuildToolkitIsXml builders write on video_decoder; the database builders do not
                // write that attribute.
                source.UpdateConfiguration("removable_masks_lifted_key", lifted ? "true" : "false");
            }
        }

        /// <summary>
        /// Sets the compression.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="quality">Valid values: 0-100</param>
        public override void SetCompression(object sessionId, int quality)
        {
            ISourceToolkit source = sessionId as ISourceToolkit;
            if (source != null)
            {
                // The value goes to the jpeg_encoder through its quality_update_key; no range
                // check is made here, so values outside 0 to 100 reach the toolkit unchanged.
                source.UpdateConfiguration("quality_key", quality.ToString() ?? "" );
            }
        }

        /// <summary>
        /// Sets the crop rectangle.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="x">The coordinates are relative, so all have values between 0 and 1
        /// The x coordinate of the top left corner of the area to cut out.</param>
        /// <param name="y">The y coordinate of the top left corner of the area to cut out.</param>
        /// <param name="width">The width of the area to cut out.</param>
        /// <param name="height">The height of the area to cut out.</param>
        public override void SetCropRectangle(object sessionId, double x, double y, double width, double height)
        {
            // Delegates to a static helper that needs no instance state.
            SetCropRectangleCommon(sessionId, x, y, width, height);
        }

        /// <summary>
        /// Clamps the rectangle to the unit square on the right and bottom, then writes the four
        /// crop keys only if the result is fully valid.
        /// </summary>
        private static void SetCropRectangleCommon(object sessionId, double x, double y, double width, double height)
        {
            ISourceToolkit source = sessionId as ISourceToolkit;

            if (source == null)
                return;

            // Only width and height are trimmed, never x or y. For example, x = 0.6 and width =
            // 0.5 gives 1.1 > 1, so width becomes 0.4.
            if (x + width > 1.0)
            {
                width = 1 - x;
            }
            if (y + height > 1.0)
            {
                height = 1 - y;
            }

            // If any value is negative, including an x or y outside the frame, nothing is written,
            // so the previous crop stays in force and no partial update happens.
            if (x >= 0.0
                && y >= 0
                && width >= 0
                && height >= 0
                && x + width <= 1
                && y + height <= 1)
            {
                // Six decimals in the invariant culture give a '.' separator on every locale; for
                // example 0.25 is sent as "0.250000" to the image_crop offset_x_update_key.
                source.UpdateConfiguration("cropx_key", x.ToString("0.000000", CultureInfo.InvariantCulture));
                source.UpdateConfiguration("cropy_key", y.ToString("0.000000", CultureInfo.InvariantCulture));
                source.UpdateConfiguration("cropwidth_key", width.ToString("0.000000", CultureInfo.InvariantCulture));
                source.UpdateConfiguration("cropheight_key", height.ToString("0.000000", CultureInfo.InvariantCulture));
                // Only the height is logged, formatted the same way as the value sent.
                EnvironmentManager.Instance.Log(false, "SetCropRectangleCommon", "Cropheight_key=" + height.ToString("0.000000", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Sets the width height.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public override void SetWidthHeight(object sessionId, int width, int height)
        {
            // Defaults allowUpscaling to true.
            SetWidthHeight(sessionId, width, height, true);
        }

        /// <summary>
        /// Sets the width height.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public override void SetWidthHeight(object sessionId, int width, int height, bool allowUpscaling)
        {
            var source = sessionId as ISourceToolkit;
            // A zero width or height makes the call do nothing at all, so it cannot switch off
            // resizing; the decoder keys keep their earlier values too.
            if (source != null && width != 0 && height != 0)
            {
                // width_key and height_key drive the resize element written by
                // WriteResizeTransform; they only take effect if that element was written, which
                // needs nonzero dimensions when the source is built.
                source.UpdateConfiguration("width_key", width.ToString() ?? "");
                source.UpdateConfiguration("height_key", height.ToString() ?? "");
                // The decoder target gets the same numbers, so decoding and resizing aim at the
                // same size.
                source.UpdateConfiguration("decode_width_key", ConvertToDecoderDimension(width));
                source.UpdateConfiguration("decode_height_key", ConvertToDecoderDimension(height));
                // Sent as the literal strings "true" or "false" to the resize element's
                // allow_upscaling_update_key.
                source.UpdateConfiguration("allow_upscaling_key", allowUpscaling ? "true" : "false");
            }
        }

        /// <summary>
        /// Sets the decoder width and height only.
        /// Use this to change the decoder width and height. For instance the ImageServerControl doesn't need
        /// the decoder to scale down the image below the item displayed, but ImageExporter might in some cases get a too high
        /// resolution, and want that lowered.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public override void SetDecoderWidthHeight(object sessionId, int width, int height)
        {
            // Unlike SetWidthHeight, zero is accepted here: ConvertToDecoderDimension turns it
            // into "-1", which is also what the XML builders write when no target size is given.
            var source = sessionId as ISourceToolkit;
            if (source != null)
            {
                source.UpdateConfiguration("decode_width_key", ConvertToDecoderDimension(width));
                source.UpdateConfiguration("decode_height_key", ConvertToDecoderDimension(height));
            }
        }

        #endregion Image exporter

        #region Image generic exporter

        /// <summary>
        /// Creates the AVI exporter.
        /// </summary>
        /// <returns></returns>
        public override IAVIExporter CreateAVIExporter()
        {
            // Each call returns a new exporter; nothing is cached or shared between them.
            return new AVIExporter();
        }

        /// <summary>
        /// Creates the WAV exporter.
        /// </summary>
        /// <returns></returns>
        public override IWAVExporter CreateWAVExporter()
        {
            return new SDKWAVExporter();
        }

        /// <summary>
        /// Creates the Media Database exporter.
        /// </summary>
        /// <returns></returns>
        public override IDBExporter CreateDBExporter()
        {
            // Always creates the XPCO database exporter.
            return new DBExporterXpco();
        }

        /// <summary>
        /// Creates the Media Database exporter.
        /// </summary>
        /// <param name="blkFormat">Not supported</param>
        /// <returns></returns>        
        public override IDBExporter CreateDBExporter(bool blkFormat)
        {
            // blkFormat is not read, so both CreateDBExporter overloads return the same exporter
            // type.
            return new DBExporterXpco();
        }
        
        /// <summary>
        /// Creates the MKV exporter.
        /// </summary>
        /// <returns></returns>
        public override IMKVExporter CreateMKVExporter()
        {
            // Each call returns a new MKV exporter.
            return new MKVExporter();
        }

        #endregion Image generic exporter

        /// <summary>
        /// Adapts a one-result converter to GetAndHandleToolkitMultiRecord. The first callback
        /// records the decoder implementation reported by the data, the two converter callbacks
        /// pass that value to convertor, and the list selector keeps only the first converted item.
        /// </summary>
        private static TReturnType GetAndHandleToolkitRecord<TReturnType, TRecordType>(IPlaybackSourceToolkit toolkit, Func<TRecordType, string, TReturnType> convertor, Func<TReturnType, ISourceData> sourceDataProxy)
            where TReturnType : class
            where TRecordType : class, IMediaData
        {
            // "ipp" stays in place when no data carries a Decoder_Implementation string property;
            // the converters read this local through the closure, so they see whatever value the
            // callback last stored.
            string decoderImplementation = "ipp";

            return GetAndHandleToolkitMultiRecord<TReturnType, TReturnType, TRecordType>(toolkit, 
                data =>
                {
                    // A property of any other type gives null through the as cast and leaves the
                    // current value unchanged.
                    StringProperty decoderImplementationProperty = data.GetProperty("Decoder_Implementation") as StringProperty;

                    if (decoderImplementationProperty != null) decoderImplementation = decoderImplementationProperty.Value;
                },
                record => convertor(record, decoderImplementation),
                mediaData => convertor(mediaData as TRecordType, decoderImplementation), list => list.First(), sourceDataProxy);
        }

        /// <summary>
        /// Turns the current toolkit record into JPEGData holding the media body, the decoder
        /// implementation and any custom data registered for this session.
        /// </summary>
        private JPEGData GetAndHandleToolkitData(IPlaybackSourceToolkit toolkit)
        {
            return GetAndHandleToolkitRecord<JPEGData, IMediaData>(toolkit, (mediaData, decoderImplementation) =>
                {
                    // A null body gives a null result, and in that case the record is not disposed
                    // here.
                    byte[] bytes = mediaData.GetMediaBody();

                    if (bytes != null)
                    {
                        // HardwareDecodingStatus carries the decoder implementation string taken
                        // from the data, or "ipp" when none was reported.
                        JPEGData jpegData = new JPEGData { Bytes = bytes, HardwareDecodingStatus = decoderImplementation };

                        // _sessionCustomDataDictionary is keyed by the toolkit object itself, so
                        // only sessions that registered custom data get it attached.
                        if (_sessionCustomDataDictionary.ContainsKey(toolkit))
                            jpegData.CustomData = _sessionCustomDataDictionary[toolkit];

                        // Disposed only after GetMediaBody has been called, and only on the
                        // non-null path.
                        mediaData.Dispose();

                        return jpegData;
                    }

                    return null;
                },
                jpegData => new VIDEOOS_VideoSourceDataOnJpegData(jpegData));
        }

        /// <summary>
        /// Wraps each decoded IImage in a PlaybackBitmapData. The image is not disposed here: it is
        /// handed over as ObjectToDispose, so its lifetime ends when the bitmap data is disposed.
        /// </summary>
        private static BitmapData GetAndHandleToolkitBitmap(IPlaybackSourceToolkit toolkit)
        {
            return GetAndHandleToolkitRecord<PlaybackBitmapData, IImage>(toolkit, (image, decoderImplementation) =>
                {
                    PlaybackBitmapData bitmapData = new PlaybackBitmapData(image) { ObjectToDispose = (IDisposable)image, HardwareDecodingStatus = decoderImplementation };
                    return bitmapData;
                },
                bitmapData => new VIDEOOS_VideoSourceDataOnBitmapData(bitmapData));
        }

        /// <summary>
        /// Builds a raw result list from the current toolkit position. The first callback runs per
        /// record and updates shared state, the second turns each data item into a
        /// RawVideoSourceData, and the third wraps them all with the last signature seen.
        /// </summary>
        private RawVideoSourceDataList GetAndHandleToolkitRaw(IPlaybackSourceToolkit toolkit, bool withHeader)
        {
            // These locals are shared by all callbacks through the closure, so a value found on
            // one record or data item carries over to later items that lack the property.
            bool hasMotion = false;
            long sequence = 0;
            byte[] signature = null;

            MediaSessionInfo sessionInfo = null;

            return GetAndHandleToolkitMultiRecord<RawVideoSourceData, RawVideoSourceDataList>(toolkit,
                record =>
                {
                    // The session lookup runs under _sync so it cannot race ToolkitExportClose,
                    // which removes entries under the same lock.
                    lock (_sync)
                    {
                        // A toolkit that was never registered, or was already closed, aborts the
                        // read with an exception instead of returning data without a privacy mask.
                        if(!_mediaSessionInfos.TryGetValue(toolkit, out sessionInfo))
                            throw new DRARIVELException("GetAndHandleToolkitRaw session is not registered");
                    }

                    IPrivacyMaskProperty privacyMaskProperty = record.GetProperty("Privacy_Mask") as IPrivacyMaskProperty;

                    // Refreshes the cached mask string on the session. A record without a
                    // privacy-mask property clears it, so later items in this read get a null
                    // mask.
                    UpdatePrivacyMask(privacyMaskProperty, sessionInfo);

                    ByteArrayProperty signatureProperty = record.GetProperty("Recorded_Signatures") as ByteArrayProperty;

                    // Stays null unless the session asked for "Recorded_Signatures" on connect and
                    // the record carries it.
                    if(signatureProperty != null)
                        signature = signatureProperty.Value;

                    BooleanProperty motionProperty = record.GetProperty("Has_Motion") as BooleanProperty;

                    // Each data item reads Has_Motion again below, so the record-level value only
                    // counts for items without their own property.
                    if(motionProperty != null)
                        hasMotion = motionProperty.Value;
                },
                data =>
                {
                    BooleanProperty motionProperty = data.GetProperty("Has_Motion") as BooleanProperty;

                    if (motionProperty != null)
                        hasMotion = motionProperty.Value;

                    // Without a Sequence_Number property an item gets the previous item's number,
                    // or 0 for the first.
                    Int64Property sequenceProperty = data.GetProperty("Sequence_Number") as Int64Property;
                    if (sequenceProperty != null)
                        sequence = sequenceProperty.Value;

                    RawVideoSourceData singleData = new RawVideoSourceData();

                    // withHeader selects the full data through GetData or only the payload through
                    // GetMediaBody.
                    singleData.Content = withHeader ? data.GetData() : data.GetMediaBody();
                    // Reads the mask cached by UpdatePrivacyMask in the record callback, which
                    // depends on that callback having run for this toolkit before any data item.
                    singleData.PrivacyMask = sessionInfo.LastPrivacyMask;
                    singleData.HasMotion = hasMotion;
                    singleData.SequenceNumber = sequence;

                    // Each data item is disposed once its content has been taken, so the result
                    // list holds only the taken content.
                    data.Dispose();

                    return singleData;
                },
                dataList => new RawVideoSourceDataList { List = new List<RawVideoSourceData>(dataList), ObjectToDispose = null, Signature = signature },
                rawVideoSourceData => new SourceDataOnRawDataProxy(rawVideoSourceData));
        }

        /// <summary>
        /// Caches on the session a text form of the privacy-mask grid and rebuilds it only when the
        /// mask id changes or is unknown, so records sharing a mask id reuse one string.
        /// </summary>
        private static void UpdatePrivacyMask(IPrivacyMaskProperty privacyMaskProperty, MediaSessionInfo sessionInfo)
        {
            if (privacyMaskProperty == null)
            {
                // With no mask property the cache is reset, so the next record that carries a mask
                // is always rebuilt.
                sessionInfo.LastPrivacyMask = null;
                sessionInfo.LastPrivacyMaskId = PrivacyMaskProperty.UnknownId;
                return;
            }

            // UnknownId on either side forces a rebuild, because two unknown ids cannot be known
            // to describe the same mask.
            if (sessionInfo.LastPrivacyMaskId == PrivacyMaskProperty.UnknownId || privacyMaskProperty.Id == PrivacyMaskProperty.UnknownId || sessionInfo.LastPrivacyMaskId != privacyMaskProperty.Id)
            {
                byte gridSize = privacyMaskProperty.GridSize;

                // A zero grid size means no mask: the cached string becomes null, but the id is
                // still stored so the same id does not trigger a rebuild.
                if (gridSize == 0)
                {
                    sessionInfo.LastPrivacyMask = null;
                    sessionInfo.LastPrivacyMaskId = privacyMaskProperty.Id;
                    return;
                }

                // Capacity covers the cells plus the prefix with some spare; for gridSize 2 that
                // is 4 + 2 + 5 = 11 characters.
                StringBuilder buffer = new StringBuilder(gridSize*gridSize + gridSize + 5);

                // The prefix is the size written twice around an 'x', so a grid of 2 starts with
                // "2x2".
                buffer.Append(gridSize);
                buffer.Append('x');
                buffer.Append(gridSize);

                // x is the outer loop and y the inner, so cells come out in the order (0,0),
                // (0,1), (1,0), (1,1); for example "2x20110" means cell (0,0) is unmasked and the
                // other three are masked.
                for(byte x = 0 ; x < gridSize ; ++x)
                for (byte y = 0 ; y < gridSize ; ++y)
                    {
                        PrivacyMaskCellData data = privacyMaskProperty.GetCellData(x, y);
                        // Any masking method other than None counts as masked and gives '1'.
                        buffer.Append(data.Method == PrivacyMaskCellMethod.None ? '0' : '1');
                    }

                sessionInfo.LastPrivacyMask = buffer.ToString();
                sessionInfo.LastPrivacyMaskId = privacyMaskProperty.Id;
            }
        }

        /// <summary>
        /// Maps 0 to "-1" and passes every other value through as its decimal text, so 640 becomes
        /// "640" and a negative number keeps its sign.
        /// </summary>
        private static string ConvertToDecoderDimension(int dim)
        {
            return (dim == 0) ? "-1" : dim.ToString();
        }

        #region implementation methods

        /// <summary>
        /// Builds the source XML for reading from a local media database at the device's path.
        /// "RAW" gives a bare database source; any other media wraps that source in a jpeg_encoder,
        /// optional resize, image_crop and video_decoder chain whose attributes carry the update
        /// keys used by the setters above.
        /// </summary>
        protected override string BuildToolkitXPCODbXml(FQID fqid, int width, int height, string media,
                                                        bool keepAspectRatio, bool fillSpace, bool allowUpscaling)
        {
            var xmlString = new StringBuilder();
            // The StringWriter writes straight into xmlString, so the result is read from the
            // builder after the XML writer is flushed.
            var textWriter = new StringWriter(xmlString, CultureInfo.InvariantCulture);
            try
            {
                // A missing directory throws before any XML is written; the finally block then
                // closes the writer that was never handed over.
                var path = GetDatabasePath(fqid);
                if (!Directory.Exists(path))
                {
                    throw new DRARIVELException("Directory not found:" + path);
                }
                using (XmlWriter xw = new XmlTextWriter(textWriter))
                {
                    // From here the XmlTextWriter owns the StringWriter and closes it on dispose;
                    // clearing the local stops the finally block from closing it a second time.
                    textWriter = null;
                    // The comparison is exact and case-sensitive, so "raw" or null goes to the
                    // decoding branch.
                    if ("RAW".Equals(media))
                    {
                        #region Raw, XPCO
                        xw.WriteStartElement("toolkit");
                        xw.WriteAttributeString("type", "source");
                        xw.WriteElementString("provider", "mpms");
                        xw.WriteStartElement("config");
                        xw.WriteStartElement("table");
                        xw.WriteAttributeString("include_archives", "yes");
                        // The textual object id wins when present; otherwise the Guid's default
                        // string is used as the table name.
                        xw.WriteElementString("name", string.IsNullOrEmpty(fqid.ObjectIdString)
                                                          ? fqid.ObjectId.ToString()
                                                          : fqid.ObjectIdString);
                        xw.WriteStartElement("bank");
                        xw.WriteElementString("path", path);
                        // An authorization element is written only when cached login settings
                        // exist with a non-empty password.
                        LoginSettings ls = LoginSettingsCache.GetLoginSettings(fqid);
                        if (ls != null && !string.IsNullOrEmpty(ls.NetworkCredential.Password))
                        {
                            xw.WriteStartElement("authorization");
                            xw.WriteAttributeString("method", "anonymous");
                            xw.WriteElementString("password", ls.NetworkCredential.Password);
                            xw.WriteEndElement();
                        }
                        // Closes bank, table, config and toolkit in that order, the reverse of how
                        // they were opened.
                        xw.WriteEndElement();
                        xw.WriteEndElement();
                        xw.WriteEndElement();
                        xw.WriteEndElement();
                        #endregion Raw, XPCO
                    }
                    else
                    {
                        #region vms_decoder & jpeg_encoder, APCO
                        // Nesting from outside in: encoder, optional resize, crop, decoder,
                        // database source. Each stage wraps the one that feeds it, and the end
                        // calls below must mirror this order exactly.
                        xw.WriteStartElement("toolkit");
                        xw.WriteAttributeString("type", "source");
                        xw.WriteElementString("provider", "mmp");
                        xw.WriteStartElement("config");
                        xw.WriteStartElement("jpeg_encoder");
                        xw.WriteAttributeString("quality_update_key", "quality_key");
                        // Leaves the resize element open when it is written; it is closed further
                        // down under the same width and height condition.
                        WriteResizeTransform(xw, keepAspectRatio, fillSpace, width, height, allowUpscaling);

                        // Starts uncropped: offset 0 and size 1 in relative units, changed later
                        // through the crop keys.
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
                        // The decoder implementation name is chosen by MediaCommonUtility and
                        // written unchanged.
                        string hwDecoding = MediaCommonUtility.GetDecoderImplementation();
                        xw.WriteAttributeString("decoder_implementation", hwDecoding);
                        // The thread count is derived from how many sessions are in
                        // _activeSessions when this XML is built; it is not updated afterwards.
                        xw.WriteAttributeString("number_of_threads", MediaCommonUtility.GetDecoderThreads(_activeSessions.Count));
                        // Fixed when the pipeline is built; this variant writes no update key for
                        // it, so SetRemovableMasksLifted cannot change it later.
                        xw.WriteAttributeString("removable_masks_lifted", fqid.ServerId.UserContext.PrivacyMaskLifted ? "true" : "false");
                        xw.WriteAttributeString("normalize_pixel_aspect_ratio", "true");
                        xw.WriteAttributeString("target_resolution_width", ConvertToDecoderDimension(width));
                        xw.WriteAttributeString("target_resolution_width_update_key", "decode_width_key");
                        xw.WriteAttributeString("target_resolution_height", ConvertToDecoderDimension(height) );
                        xw.WriteAttributeString("target_resolution_height_update_key", "decode_height_key");

                        // The inner database source has the same shape as the "RAW" branch above.
                        xw.WriteStartElement("toolkit");
                        xw.WriteAttributeString("type", "source");
                        xw.WriteElementString("provider", "mpms");
                        xw.WriteStartElement("config");

                        xw.WriteStartElement("table");
                        xw.WriteAttributeString("include_archives", "yes");
                        xw.WriteElementString("name", string.IsNullOrEmpty(fqid.ObjectIdString)
                                                          ? fqid.ObjectId.ToString()
                                                          : fqid.ObjectIdString);
                        xw.WriteStartElement("bank");
                        xw.WriteElementString("path", path);
                        LoginSettings ls = LoginSettingsCache.GetLoginSettings(fqid);
                        if (ls != null && !string.IsNullOrEmpty(ls.NetworkCredential.Password))
                        {
                            xw.WriteStartElement("authorization");
                            xw.WriteAttributeString("method", "anonymous");
                            xw.WriteElementString("password", ls.NetworkCredential.Password);
                            xw.WriteEndElement();
                        }
                        xw.WriteEndElement();
                        xw.WriteEndElement();
                        xw.WriteEndElement();
                        // Four ends close bank, table, config and the inner toolkit.
                        xw.WriteEndElement(); // Toolkit

                        xw.WriteEndElement(); // video_decoder
                        xw.WriteEndElement(); // image_crop
                        // Must use the same condition as WriteResizeTransform; if the two ever
                        // differ, the nesting breaks and the XML writer throws or closes the wrong
                        // element.
                        if (width != 0 && height != 0)
                        {
                            xw.WriteEndElement(); // boxed/filled/image resize
                        }
                        xw.WriteEndElement(); // jpeg_encoder
                        xw.WriteEndElement(); // config
                        xw.WriteEndElement(); // toolkit
                        #endregion vmsdecoder & jpeg encoder, XPCO
                    }
                    // The writer buffers, so it must be flushed before xmlString holds the whole
                    // document.
                    xw.Flush();
                    return xmlString.ToString();
                }
            }
            finally
            {
                // Not null only if an exception was thrown before the XmlTextWriter took over the
                // StringWriter.
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }
        }

        /// <summary>
        /// Builds the same decoding chain as the database variant, but the innermost source is
        /// written by WriteIsSource and points at the server from the FQID instead of a local path.
        /// </summary>
        protected override string BuildToolkitIsXml(FQID fqid, int width, int height, string media,
                                                    bool keepAspectRatio, bool fillSpace, bool allowUpscaling)
        {
            // Login settings are required here, so a missing cache entry throws before any XML is
            // written.
            LoginSettings ls = LoginSettingsCache.GetLoginSettings(fqid);
            if (ls == null)
            {
                throw new DRARIVELException("LoginSettings not found");
            }
            // The server URI is made from the FQID's scheme, host name and port only.
            var uri = new UriBuilder(fqid.ServerId.ServerScheme, fqid.ServerId.ServerHostname, fqid.ServerId.Serverport).Uri;

            var xmlString = new StringBuilder();
            var textWriter = new StringWriter(xmlString, CultureInfo.InvariantCulture);
            try
            {
                using (XmlWriter xw = new XmlTextWriter(textWriter))
                {
                    textWriter = null;
                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mmp");
                    xw.WriteStartElement("config");

                    xw.WriteStartElement("jpeg_encoder");
                    xw.WriteAttributeString("quality_update_key", "quality_key");
                    WriteResizeTransform(xw, keepAspectRatio, fillSpace, width, height, allowUpscaling);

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
                    string hwDecoding = MediaCommonUtility.GetDecoderImplementation();
                    xw.WriteAttributeString("decoder_implementation", hwDecoding);
                    xw.WriteAttributeString("number_of_threads", MediaCommonUtility.GetDecoderThreads(_activeSessions.Count));
                    xw.WriteAttributeString("removable_masks_lifted", fqid.ServerId.UserContext.PrivacyMaskLifted ? "true" : "false");
                    // Unlike the database variants, this pipeline exposes an update key so
                    // SetRemovableMasksLifted can change the lifted state on a live session.
                    xw.WriteAttributeString("removable_masks_lifted_update_key", "removable_masks_lifted_key");
                    xw.WriteAttributeString("target_resolution_width", ConvertToDecoderDimension(width));
                    xw.WriteAttributeString("target_resolution_width_update_key", "decode_width_key");
                    xw.WriteAttributeString("target_resolution_height", ConvertToDecoderDimension(height));
                    xw.WriteAttributeString("target_resolution_height_update_key", "decode_height_key");
                    
                    // DateTime.MinValue for both times and Guid.Empty for the track give a source
                    // without a fixed span, used for browsing rather than export; media is passed
                    // through as given.
                    WriteIsSource(xw, uri, fqid, ls, media, DateTime.MinValue, DateTime.MinValue, Guid.Empty);

                    xw.WriteEndElement(); // video_decoder
                    xw.WriteEndElement(); // image_crop
                    if (width != 0 && height != 0)
                    {
                        // Closed only when WriteResizeTransform opened it, using the same nonzero
                        // check.
                        xw.WriteEndElement(); // boxed/filled/image resize
                    }
                    xw.WriteEndElement(); // jpeg_encoder

                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.Flush();
                    return xmlString.ToString();
                }
            }
            finally
            {
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }
        }

        /// <summary>
        /// Builds the MKV export description: a file path, a begin and end span, the lifted-mask
        /// flag, then one video track if given and one audio track for each audio source string, in
        /// list order.
        /// </summary>
        private static string BuildExportToolkitMkv(string fullPath,
            DateTime startTime, DateTime endTime, string cameraSourceString, List<string> audioSourceStringList, bool removableMaskLifted)
        {
            // Both ends are turned into GMT strings by TimeConvert, so the span is written the
            // same way whatever the local time zone.
            var beginTime = VideoOS.Platform.Util.TimeConvert.ToGmtString(startTime, true);
            var finalTime = VideoOS.Platform.Util.TimeConvert.ToGmtString(endTime, true);
            var xmlString = new StringBuilder();
            var textWriter = new StringWriter(xmlString, CultureInfo.InvariantCulture);
            try
            {
                using (XmlWriter xw = new XmlTextWriter(textWriter))
                {
                    textWriter = null;
                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "export");
                    xw.WriteElementString("provider", "mkv");
                    xw.WriteStartElement("config");
                    xw.WriteElementString("file", fullPath);
                    xw.WriteStartElement("span");
                    xw.WriteAttributeString("begin", beginTime);
                    xw.WriteAttributeString("end", finalTime);
                    xw.WriteEndElement();
                    
                    // Written as a child element here, while the source builders write it as a
                    // video_decoder attribute.
                    xw.WriteElementString("removable_masks_lifted", removableMaskLifted ? "true" : "false" );
                    
                    if (cameraSourceString != null)
                    {
                        xw.WriteStartElement("track");
                        xw.WriteAttributeString("type", "video");
                        // WriteRaw inserts the source XML without escaping. Its own XML
                        // declaration is stripped first, because a declaration in the middle of
                        // the document would make it invalid.
                        xw.WriteRaw(SDK.Util.ConfigUtil.StripXmlHeader(cameraSourceString));
                        xw.WriteEndElement();
                    }

                    // An empty list adds no audio tracks; a null list would throw in foreach.
                    foreach (string audioSourceString in audioSourceStringList)
                    {
                        xw.WriteStartElement("track");
                        xw.WriteAttributeString("type", "audio");
                        xw.WriteRaw(SDK.Util.ConfigUtil.StripXmlHeader(audioSourceString));
                        xw.WriteEndElement();
                    }

                    // Closes config and then the export toolkit.
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    xw.Flush();
                    return xmlString.ToString();
                }
            }
            finally
            {
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }
        }

        /// <summary>
        /// Builds the XPCO database export description: the span, one track that optionally applies
        /// a privacy mask, the bank path, a table named by trackId with device metadata, and
        /// optional encryption and signing settings.
        /// </summary>
        private static string BuildExportToolkitXpco(Item exportItem,
            string fullPath, DateTime startTime, DateTime endTime, string sourceString, 
            string privacyMask, bool reExportEnabled, bool encryptionEnabled, EncryptionStrength encryptionStrength, string encryptionPassword, 
            bool signData, Guid trackId, bool removableMaskLifted, bool failOnInvalidSignature)
        {
            var beginTime = VideoOS.Platform.Util.TimeConvert.ToGmtString(startTime, true); 
            var finalTime = VideoOS.Platform.Util.TimeConvert.ToGmtString(endTime, true);

            // The header is stripped once here because sourceString is inserted raw on either
            // branch below.
            sourceString = SDK.Util.ConfigUtil.StripXmlHeader(sourceString);

            var xmlString = new StringBuilder();
            var textWriter = new StringWriter(xmlString, CultureInfo.InvariantCulture);
            try
            {
                using (var xw = new XmlTextWriter(textWriter))
                {
                    textWriter = null;
                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "export");
                    xw.WriteElementString("provider", "mpms");
                    xw.WriteStartElement("config");
                    xw.WriteStartElement("span");
                    xw.WriteAttributeString("begin", beginTime);
                    xw.WriteAttributeString("end", finalTime);
                    xw.WriteEndElement();
                    xw.WriteElementString("removable_masks_lifted", removableMaskLifted ? "true" : "false");

                    xw.WriteStartElement("track");
                    // Privacy masking is applied only to cameras; for other kinds, or a blank
                    // mask, the source is inserted without a decoding chain.
                    if (!String.IsNullOrWhiteSpace(privacyMask) && exportItem.FQID.Kind == Kind.Camera)
                    {
                        xw.WriteStartElement("toolkit");
                        xw.WriteAttributeString("type", "source");
                        xw.WriteElementString("provider", "mmp");
                        xw.WriteStartElement("config");

                        xw.WriteStartElement("jpeg_encoder");
                        xw.WriteStartElement("apply_privacy_mask");
                        // The mask string goes into the attribute as given; it uses the grid
                        // format from the method docs, the same shape UpdatePrivacyMask produces.
                        xw.WriteAttributeString("mask", privacyMask);
                        xw.WriteStartElement("video_decoder");
                        string hwDecoding = MediaCommonUtility.GetDecoderImplementation();
                        xw.WriteAttributeString("decoder_implementation", hwDecoding);
                        // The decoder thread count uses the static _activeSessions count, so this
                        // static method needs no instance.
                        xw.WriteAttributeString("number_of_threads", MediaCommonUtility.GetDecoderThreads(_activeSessions.Count));
                        xw.WriteAttributeString("removable_masks_lifted", exportItem.FQID.ServerId.UserContext.PrivacyMaskLifted ? "true" : "false");

                        xw.WriteRaw(sourceString);

                        // Five elements were opened in this branch (toolkit, config, jpeg_encoder,
                        // apply_privacy_mask, video_decoder); the five end calls close them
                        // innermost first.
                        xw.WriteEndElement();
                        xw.WriteEndElement();
                        xw.WriteEndElement();
                        xw.WriteEndElement();

                        xw.WriteEndElement();
                    }
                    else
                    {
                        xw.WriteRaw(sourceString);
                    }
                    // Closes the track on both branches.
                    xw.WriteEndElement();
                    // The bank path is the export target given by the caller.
                    xw.WriteElementString("bank_path", fullPath);
                    xw.WriteStartElement("table");

                    // reexport_enabled is written as the literal "true" or "false".
                    xw.WriteAttributeString("reexport_enabled", reExportEnabled ? "true" : "false");
                    // Naming the table by trackId keeps re-export and export in separate tables,
                    // as the trackId docs require.
                    xw.WriteElementString("name", trackId.ToString());
                    // The item name is escaped with SecurityElement.Escape before
                    // WriteElementString writes it.
                    xw.WriteElementString("description", System.Security.SecurityElement.Escape(exportItem.Name));

                    xw.WriteStartElement("meta_data");
                    xw.WriteStartElement("entry");
                    xw.WriteAttributeString("key", "device_type");
                    // Only these four kinds get a value; any other kind leaves an empty
                    // device_type entry.
                    if (exportItem.FQID.Kind == Kind.Camera)
                    {
                        xw.WriteValue("Camera");
                    }
                    else if (exportItem.FQID.Kind == Kind.Microphone)
                    {
                        xw.WriteValue("Microphone");
                    }
                    else if (exportItem.FQID.Kind == Kind.Speaker)
                    {
                        xw.WriteValue("Speaker");
                    }
                    else if (exportItem.FQID.Kind == Kind.Metadata)
                    {
                        xw.WriteValue("Metadata");
                    }
                    xw.WriteEndElement();

                    if (exportItem.FQID.Kind == Kind.Camera)
                    {
                        // Only cameras get panoramic info; its XML declaration is stripped before
                        // the raw insert.
                        xw.WriteRaw(SDK.Util.ConfigUtil.StripXmlHeader( GetPanoramicInfoForXpcoDb(exportItem.FQID)));
                    }
                    xw.WriteEndElement(); // MetaData
                    // Closes the table. Authorization, encryption and signing below are siblings
                    // of the table inside config, not children of it.
                    xw.WriteEndElement();

                    // Both elements are written only when a non-blank password was given in
                    // ToolkitExportXpcoCreate.
                    if (encryptionEnabled)
                    {
                        xw.WriteStartElement("authorization");
                        xw.WriteAttributeString("method", "anonymous");
                        xw.WriteStartElement("password");
                        // The password is written here and again inside the encryption element
                        // below.
                        xw.WriteValue(encryptionPassword);
                        xw.WriteEndElement();
                        xw.WriteEndElement();

                        xw.WriteStartElement("encryption");
                        // A strength not matched by the four cases leaves the encryption element
                        // without algorithm or strength attributes.
                        switch (encryptionStrength)
                        {
                            case EncryptionStrength.DES56:
                                xw.WriteAttributeString("algorithm", "DES");
                                xw.WriteAttributeString("strength", "56");
                                break;
                            case EncryptionStrength.AES128:
                                xw.WriteAttributeString("algorithm", "AES");
                                xw.WriteAttributeString("strength", "128");
                                break;
                            case EncryptionStrength.AES192:
                                xw.WriteAttributeString("algorithm", "AES");
                                xw.WriteAttributeString("strength", "192");
                                break;
                            case EncryptionStrength.AES256:
                                xw.WriteAttributeString("algorithm", "AES");
                                xw.WriteAttributeString("strength", "256");
                                break;
                        }
                        xw.WriteElementString("password", encryptionPassword);
                        xw.WriteEndElement();
                    }

                    // Signing keeps the recorded signatures and generates export signatures;
                    // fail_on_invalid_signature is written only inside this block.
                    if (signData)
                    {
                        xw.WriteStartElement("signing");
                        xw.WriteAttributeString("recorded_signatures", "include");
                        xw.WriteAttributeString("exported_signatures", "generate");
                        xw.WriteAttributeString("fail_on_invalid_signature", failOnInvalidSignature ? "true" : "false");
                        xw.WriteEndElement();
                    }
                    // Closes config.
                    xw.WriteEndElement();

                    // Closes the export toolkit.
                    xw.WriteEndElement();

                    xw.Flush();
                    return xmlString.ToString();
                }
            }
            finally
            {
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }
        }


        /// <summary>
        /// The bitmap form of the database source: an optional colour conversion wraps the resize,
        /// crop, decoder and database-source chain, with upscaling always allowed.
        /// </summary>
        protected override string BuildToolkitXPCODbXml(
            FQID fqid,
            int width,
            int height,
            BitmapFormat bitmapFormat,
            bool keepAspectRatio,
            bool fillSpace
            )
        {
            var xmlString = new StringBuilder();
            var textWriter = new StringWriter(xmlString, CultureInfo.InvariantCulture);
            try
            {
                string path = GetDatabasePath(fqid);
                if (!Directory.Exists(path))
                {
                    throw new DRARIVELException("Directory not found:" + path);
                }
                using (XmlWriter xw = new XmlTextWriter(textWriter))
                {
                    textWriter = null;
                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mmp");
                    xw.WriteStartElement("config");
                    // The default enum value is taken as RGB and gets no conversion element; any
                    // other format adds a converter named by the enum's ToString.
                    if (bitmapFormat != default(BitmapFormat)) //Assume RGB
                    {
                        xw.WriteStartElement("image_color_format_convert");
                        xw.WriteAttributeString("format", bitmapFormat.ToString());
                    }
                    // Upscaling is fixed at true for bitmaps, though the allow_upscaling_key
                    // update can still change it when the resize element exists.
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

                    xw.WriteStartElement("video_decoder");
                    string hwDecoding = MediaCommonUtility.GetDecoderImplementation();
                    xw.WriteAttributeString("decoder_implementation", hwDecoding);
                    xw.WriteAttributeString("number_of_threads", MediaCommonUtility.GetDecoderThreads(_activeSessions.Count));
                    xw.WriteAttributeString("removable_masks_lifted", fqid.ServerId.UserContext.PrivacyMaskLifted ? "true" : "false");
                    xw.WriteAttributeString("target_resolution_width", ConvertToDecoderDimension(width));
                    xw.WriteAttributeString("target_resolution_width_update_key", "decode_width_key");
                    xw.WriteAttributeString("target_resolution_height", ConvertToDecoderDimension(height));
                    xw.WriteAttributeString("target_resolution_height_update_key", "decode_height_key");

                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mpms");

                    xw.WriteStartElement("config");

                    xw.WriteStartElement("table");
                    xw.WriteAttributeString("include_archives", "yes");
                    // The textual object id wins when present, as in the other database builders.
                    xw.WriteElementString("name", string.IsNullOrEmpty(fqid.ObjectIdString) ? fqid.ObjectId.ToString() : fqid.ObjectIdString);
                    xw.WriteStartElement("bank");
                    xw.WriteElementString("path", path);
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(fqid);
                    if (ls != null && !string.IsNullOrEmpty(ls.NetworkCredential.Password))
                    {
                        xw.WriteStartElement("authorization");
                        xw.WriteAttributeString("method", "anonymous");
                        xw.WriteElementString("password", ls.NetworkCredential.Password);
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    xw.WriteEndElement(); // Toolkit

                    xw.WriteEndElement(); // video_decoder
                    xw.WriteEndElement(); // image_crop
                    // Closed under the same nonzero test WriteResizeTransform used when opening
                    // it.
                    if (width != 0 && height != 0)
                    {
                        xw.WriteEndElement(); // boxed/filled resize
                    }
                    // Mirrors the default-format check above; the two checks must stay identical
                    // for the nesting to balance.
                    if (bitmapFormat != default(BitmapFormat))
                    {
                        xw.WriteEndElement(); // color format convert
                    }
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.Flush();
                    return xmlString.ToString();
                }
            }
            finally
            {
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }
        }

        /// <summary>
        /// The server-streaming bitmap source: like the database bitmap variant, but the colour
        /// conversion is always written and the innermost source comes from WriteIsSource.
        /// </summary>
        protected override string BuildToolkitIsXml(
            FQID fqid,
            int width,
            int height,
            BitmapFormat bitmapFormat,
            bool keepAspectRatio,
            bool fillSpace)
        {
            LoginSettings ls = LoginSettingsCache.GetLoginSettings(fqid);
            if (ls == null)
            {
                throw new DRARIVELException("LoginSettings not found");
            }
            var uri = new UriBuilder(fqid.ServerId.ServerScheme, fqid.ServerId.ServerHostname, fqid.ServerId.Serverport).Uri;

            var xmlString = new StringBuilder();
            var textWriter = new StringWriter(xmlString, CultureInfo.InvariantCulture);
            try
            {
                using (XmlWriter xw = new XmlTextWriter(textWriter))
                {
                    textWriter = null;
                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mmp");
                    xw.WriteStartElement("config");
                    // Written for every format, including the default one that the database
                    // variant leaves out.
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

                    xw.WriteStartElement("video_decoder");
                    string hwDecoding = MediaCommonUtility.GetDecoderImplementation();
                    xw.WriteAttributeString("decoder_implementation", hwDecoding);
                    xw.WriteAttributeString("number_of_threads", MediaCommonUtility.GetDecoderThreads(_activeSessions.Count));
                    xw.WriteAttributeString("removable_masks_lifted", fqid.ServerId.UserContext.PrivacyMaskLifted ? "true" : "false");
                    // Exposes the lifted-mask update key, as the JPEG streaming variant does.
                    xw.WriteAttributeString("removable_masks_lifted_update_key", "removable_masks_lifted_key");
                    xw.WriteAttributeString("target_resolution_width", ConvertToDecoderDimension(width));
                    xw.WriteAttributeString("target_resolution_width_update_key", "decode_width_key");
                    xw.WriteAttributeString("target_resolution_height", ConvertToDecoderDimension(height));
                    xw.WriteAttributeString("target_resolution_height_update_key", "decode_height_key");

                    // The media type is fixed to "VIDEO", with no span and no track id.
                    WriteIsSource(xw, uri, fqid, ls, "VIDEO", DateTime.MinValue, DateTime.MinValue, Guid.Empty);

                    xw.WriteEndElement(); // video_decoder
                    xw.WriteEndElement(); // image_crop
                    if (width != 0 && height != 0)
                    {
                        xw.WriteEndElement(); // boxed/filled resize
                    }
                    // Closed unconditionally, matching the unconditional start above.
                    xw.WriteEndElement(); // color format convert
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.Flush();
                    return xmlString.ToString();
                }
            }
            finally
            {
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }
        }

        /// <summary>
        /// Writes a resize transform toolkit filter XML element.
        /// </summary>
        private static void WriteResizeTransform(XmlWriter xw, bool keepAspectRatio, bool fillSpace,
                                                 int width, int height, bool allowUpscaling)
        {
            // Writes nothing when either dimension is zero, which is why every caller wraps its
            // matching end call in the same test. The element is left open for the caller's crop
            // and decoder stages to nest inside.
            if (width != 0 && height != 0)
            {
                // keepAspectRatio with fillSpace gives image_filled_resize, keepAspectRatio alone
                // gives image_boxed_resize, and otherwise image_resize; fillSpace without
                // keepAspectRatio is the same as neither.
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
                // The initial size plus update keys that SetWidthHeight later drives through
                // width_key, height_key and allow_upscaling_key.
                xw.WriteAttributeString("width", width.ToString() ?? "");
                xw.WriteAttributeString("width_update_key", "width_key");
                xw.WriteAttributeString("height", height.ToString() ?? "");
                xw.WriteAttributeString("height_update_key", "height_key");
                xw.WriteAttributeString("allow_upscaling", allowUpscaling ? "true" : "false");
                xw.WriteAttributeString("allow_upscaling_update_key", "allow_upscaling_key");
            }
        }

        /// <summary>
        /// Gets the toolkit RAW XML.
        /// </summary>
        /// <param name="fqid">The fqid.</param>
        /// <returns>Configuration string for the toolkit</returns>
        protected override string BuildToolkitRawXPCODbXml(FQID fqid)
        {
            // Builds only the bare database source with no decoding stages; a missing directory
            // throws before any XML is written.
            string path = GetDatabasePath(fqid);
            if (!Directory.Exists(path))
            {
                throw new DRARIVELException("Directory not found:" + path);
            }

            StringBuilder xmlString = new StringBuilder();
            // Here using blocks own both writers, so no null handoff is needed as in the other
            // builders.
            using (StringWriter stringRead = new StringWriter(xmlString, CultureInfo.InvariantCulture))
            {
                using (XmlTextWriter xw = new XmlTextWriter(stringRead))
                {
                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mpms");
                    xw.WriteStartElement("config");
                    xw.WriteStartElement("table");
                    xw.WriteAttributeString("include_archives", "yes");
                    xw.WriteElementString("name", string.IsNullOrEmpty(fqid.ObjectIdString) ? fqid.ObjectId.ToString() : fqid.ObjectIdString);
                    xw.WriteStartElement("bank");
                    xw.WriteElementString("path", path);
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(fqid);
                    if (ls != null && !string.IsNullOrEmpty(ls.NetworkCredential.Password))
                    {
                        xw.WriteStartElement("authorization");
                        xw.WriteAttributeString("method", "anonymous");
                        xw.WriteElementString("password", ls.NetworkCredential.Password);
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    // Four ends close bank, table, config and toolkit.
                    xw.WriteEndElement();
                    xw.Flush();
                    // Returning inside the using blocks is fine because Flush has already pushed
                    // all output into xmlString.
                    return xmlString.ToString();
                }
            }
        }

        #endregion

        /// <summary>
        /// Static and shared by every service instance; each XML builder reads its Count to size
        /// the decoder thread pool at build time.
        /// </summary>
        private static List<object> _activeSessions = new List<object>();

        /// <summary>
        /// Immutable bundle of an alert query and its callback, so all arguments can travel to a
        /// thread-pool worker as one object.
        /// </summary>
        internal class AlertThreadPoolContainer
        {
            private readonly Thread _callerThread;
            private readonly AsyncCallbackHandler _handler;
            private readonly FQID _alertFQID;
            private readonly DateTime _dateTime;
            private readonly TimeSpan _timeBefore;
            private readonly int _maxCountBefore;
            private readonly TimeSpan _timeAfter;
            private readonly int _maxCountAfter;
            private readonly Object _asyncState;

            internal AlertThreadPoolContainer(AsyncCallbackHandler handler,
                                                FQID alertFQID,
                                                Object asyncState,
                                                DateTime dateTime,
                                                TimeSpan timeBefore,
                                                int maxCountBefore,
                                                TimeSpan timeAfter,
                                                int maxCountAfter)
            {
                // Records the thread that built the container, which is the thread that made the
                // asynchronous request.
                _callerThread = Thread.CurrentThread;
                _handler = handler;
                _asyncState = asyncState;
                _alertFQID = alertFQID;
                _dateTime = dateTime;
                _timeBefore = timeBefore;
                _maxCountBefore = maxCountBefore;
                _timeAfter = timeAfter;
                _maxCountAfter = maxCountAfter;
            }

            internal Thread CallerThread
            {
                get { return _callerThread; }
            }

            internal AsyncCallbackHandler AsyncItemsHandler
            {
                get { return _handler; }
            }

            internal object AsyncState
            {
                get { return _asyncState; }
            }

            internal FQID AlertFQID
            {
                get { return _alertFQID; }
            }

            internal DateTime DateTime
            {
                get { return _dateTime; }
            }

            internal TimeSpan TimeBefore
            {
                get { return _timeBefore; }
            }

            internal int MaxCountBefore
            {
                get { return _maxCountBefore; }
            }

            internal TimeSpan TimeAfter
            {
                get { return _timeAfter; }
            }

            internal int MaxCountAfter
            {
                get { return _maxCountAfter; }
            }
        }

        /// <summary>
        /// Immutable bundle of the arguments to AsyncSequencesGetAroundWithSpan, unpacked by
        /// AsyncSequencesGetAroundWithSpanHandler on a pool thread.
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
            private readonly Object _asyncState;
            private readonly Guid _seqType;

            internal SequenceThreadPoolContainer(AsyncCallbackHandler handler,
                                                FQID seqFQID,
                                                Object asyncState,
                                                Guid seqType,
                                                DateTime centerTime,
                                                TimeSpan timeBefore,
                                                int maxCountBefore,
                                                TimeSpan timeAfter,
                                                int maxCountAfter)
            {
                // Captured on the requesting thread; the handler shown above does not use it and
                // invokes the callback on the pool thread.
                _callerThread = Thread.CurrentThread;
                _handler = handler;
                _asyncState = asyncState;
                _seqFQID = seqFQID;
                _centerTime = centerTime;
                _timeBefore = timeBefore;
                _maxCountBefore = maxCountBefore;
                _timeAfter = timeAfter;
                _maxCountAfter = maxCountAfter;
                // The sequence type Guid is passed as the second argument in the handler's call,
                // after the FQID.
                _seqType = seqType;
            }

            internal Thread CallerThread
            {
                get { return _callerThread; }
            }

            internal AsyncCallbackHandler AsyncItemsHandler
            {
                get { return _handler; }
            }

            internal object AsyncState
            {
                get { return _asyncState; }
            }

            internal FQID SeqFQID
            {
                get { return _seqFQID; }
            }

            internal DateTime CenterTime
            {
                get { return _centerTime; }
            }

            internal TimeSpan TimeBefore
            {
                get { return _timeBefore; }
            }

            internal int MaxCountBefore
            {
                get { return _maxCountBefore; }
            }

            internal TimeSpan TimeAfter
            {
                get { return _timeAfter; }
            }

            internal int MaxCountAfter
            {
                get { return _maxCountAfter; }
            }

            internal Guid SeqType
            {
                get { return _seqType; }
            }
        }
    }

    #endregion SDKInternalCommandService command agent
}
