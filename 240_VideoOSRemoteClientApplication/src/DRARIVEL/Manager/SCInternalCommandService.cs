/*
 * Implements the client's internal command service on top of a controller manager and a media
 * toolkit factory. Smart search and sequence calls are forwarded to the server command controller,
 * and its result types are copied into platform data types. When throwExceptions is false, errors
 * go to the environment's exception handler. Image exporter sessions are toolkit objects built
 * from nested XML chain descriptions. The object returned by ImageExporterConnect is passed back
 * as sessionId to the navigation, frame-fetch and setting calls. Those setting calls change a
 * running chain through the update keys declared in the XML. The lazily created factory, the
 * session dictionaries and the disposed flag share the _sync lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Common;
using VideoOS.Platform.Client;
using VideoOS.Platform.Common.Util;
using VideoOS.Platform.Util;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.BusinessData;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Platform.Login;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Toolkit;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.Platform.Util.ToolkitXmlProviders;
using VideoOS.Shared.Native.Media.Exceptions;
using AsyncResultEventArgs = VideoOS.Common.CommandApi.AsyncResultEventArgs;
using SequenceEntry = VideoOS.Platform.Util.SequenceEntry;
using SequenceType = VideoOS.Platform.Util.SequenceType;
using SmartSearchStatus = VideoOS.Platform.Util.SmartSearchStatus;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    /// <summary>
    /// Every session-taking method casts sessionId to a toolkit interface. Any other object,
    /// including null, turns the call into a no-op that returns null or false.
    /// </summary>
    internal class SCInternalCommandService : InternalCommandServiceCommon, IDisposable
    {
        /// <summary>
        /// Once set by Dispose, this makes ToolkitFactory throw ObjectDisposedException, so no new
        /// toolkit chains can be created.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The constructor rejects a null manager, so every forwarding method can dereference it
        /// without checking.
        /// </summary>
        [NotNull] 
        private readonly IControllerManager _controllerManager;
        /// <summary>
        /// Lazy defers building the factory until the first ToolkitFactory read. A service that
        /// never opens an exporter session therefore never creates or disposes one.
        /// </summary>
        private readonly Lazy<IToolkitFactory> _factory;

        /// <summary>
        /// Access point for the base class's toolkit creation; the disposed check runs before
        /// Lazy.Value, so a disposed service never creates a fresh factory.
        /// </summary>
        protected override IToolkitFactory ToolkitFactory
        {
            get
            {
                if (_disposed)
                    throw new ObjectDisposedException("The object has been disposed.");
                return _factory.Value;
            }
        }

        public SCInternalCommandService([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck();
            _controllerManager = controllerManager;
            // Only the creation delegate is stored here; the factory itself is built on first use.
            _factory = new Lazy<IToolkitFactory>(() => new ToolkitFactory());
        }

        /// <summary>
        /// Reports readiness unconditionally; there is no initialization step to wait for.
        /// </summary>
        public override bool Initialized
        {
            get { return true; }
        }

        /// <summary>
        /// Runs under _sync so setting the flag and disposing the factory happen together with
        /// respect to other code holding the same lock.
        /// </summary>
        public void Dispose()
        {
            lock (_sync)
            {
                _disposed = true;
                // IsValueCreated avoids constructing a factory only to dispose it at once.
                if (_factory.IsValueCreated)
                    _factory.Value.Dispose();
            }
        }

        #region SmartSearch
        /// <summary>
        /// Copies the platform mask and result size into the controller's ImageMask and Size types.
        /// The controller call always passes false for its final flag. Errors are rethrown when
        /// throwExceptions is set; otherwise they are reported and Guid.Empty is returned, which
        /// callers can test for a failed start.
        /// </summary>
        public override Guid SmartSearchStart(FQID deviceFQID, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, TimeSpan searchInterval, SmartSearchMask searchMask, bool ignoreInitialMotion, SmartSearchSize resultMotionMaskSize, bool throwExceptions)
        {
            try
            {
                // The mask bytes are passed by reference, not copied; only the size is rebuilt as
                // a new object.
                var motionMask = new ImageMask
                {
                    Size = new Size
                    {
                        Width = searchMask.Size.Width, 
                        Height = searchMask.Size.Height
                    }, 
                    Mask = searchMask.Mask
                };
                var motionMaskSize = new Size 
                { 
                    Width = resultMotionMaskSize.Width, 
                    Height = resultMotionMaskSize.Height 
                };
                // Only the device's ObjectId reaches the server; the rest of the FQID is not used.
                return _controllerManager.ServerCommandController.SmartSearchStart(deviceFQID.ObjectId, searchBeginTime, searchEndTime, sensitivity, searchInterval, motionMask, ignoreInitialMotion, motionMaskSize, false);
            }
            catch (Exception ex)
            {
                if (throwExceptions)
                    throw;
                EnvironmentManager.Instance.ExceptionHandler("SmartSearchStart", ex);
            }
            // Reached only after a reported, swallowed exception.
            return Guid.Empty;
        }

        /// <summary>
        /// With throwExceptions false a failed cancel is only reported, so the caller gets no sign
        /// that the search may still be running.
        /// </summary>
        public override void SmartSearchCancel(FQID deviceFQID, Guid smartSearchId, bool throwExceptions)
        {
            try
            {
                _controllerManager.ServerCommandController.SmartSearchCancel(deviceFQID.ObjectId, smartSearchId);
            }
            catch (Exception ex)
            {
                if (throwExceptions)
                    throw;
                EnvironmentManager.Instance.ExceptionHandler("SmartSearchCancel", ex);
            }
        }

        /// <summary>
        /// Translates the controller's status enum into the platform's status strings and converts
        /// the current search time to UTC. Returns null when a swallowed exception occurred.
        /// </summary>
        public override SmartSearchStatus SmartSearchGetStatus(FQID deviceFQID, Guid smartSearchId, bool throwExceptions)
        {
            try
            {
                var status = _controllerManager.ServerCommandController.SmartSearchGetStatus(deviceFQID.ObjectId, smartSearchId, false);
                string statusStr;
                switch(status.Status)
                {
                    case SmartSearchStatusType.SearchInProgress:
                        statusStr = SmartSearchStatus.StatusSearchInProgress;
                        break;
                    case SmartSearchStatusType.SearchResultReady:
                        statusStr = SmartSearchStatus.StatusSearchResultReady;
                        break;
                    case SmartSearchStatusType.SearchEndTimeReached:
                        statusStr = SmartSearchStatus.StatusSearchEndTimeReached;
                        break;
                    case SmartSearchStatusType.SearchCancelled :
                        statusStr = SmartSearchStatus.StatusSearchCanceled;
                        break;
                    case SmartSearchStatusType.UnspecifiedError:
                        statusStr = SmartSearchStatus.StatusUnspecifiedError;
                        break;
                    // Any enum value without its own case is reported as an unspecified error, so
                    // callers only ever see the five known strings.
                    default:
                        statusStr = SmartSearchStatus.StatusUnspecifiedError;
                        break;
                }
                // ToUniversalTime treats an Unspecified-kind time as local, so the controller's
                // DateTime kind decides the resulting offset.
                return new SmartSearchStatus
                {
                    CurrentSearchTime = status.CurrentSearchTime.ToUniversalTime(), 
                    Status = statusStr
                };
            }
            catch (Exception ex)
            {
                if (throwExceptions)
                    throw;
                EnvironmentManager.Instance.ExceptionHandler("SmartSearchGetStatus", ex);
            }
            return null;
        }

        /// <summary>
        /// continueSearch is forwarded unchanged and asks the server to go on searching after this
        /// result. The result's motion areas, resolution and motion mask are copied member by
        /// member into platform types, with the image time converted to UTC. Returns null when a
        /// swallowed exception occurred.
        /// </summary>
        public override SmartSearchResult SmartSearchGetResult(FQID deviceFQID, Guid smartSearchId, bool continueSearch, bool throwExceptions)
        {
            try
            {
                var result = _controllerManager.ServerCommandController.SmartSearchGetResult(deviceFQID.ObjectId, smartSearchId, continueSearch, false);
                // Each server area becomes one SmartSearchMotionAreaInfo, in the same order. An
                // empty area list gives an empty array, not null.
                var areas = new SmartSearchMotionAreaInfos
                {
                    Resolution = new SmartSearchSize 
                    { 
                        Width = result.MotionAreas.Resolution.Width, 
                        Height = result.MotionAreas.Resolution.Height
                    }, 
                    MotionAreaInfo = result.MotionAreas.Areas.Select(x => new SmartSearchMotionAreaInfo 
                    { 
                        X = x.X, 
                        Y = x.Y, 
                        Width = x.Width, 
                        Height = x.Height
                    }).ToArray()
                };
                var motionMask = new SmartSearchMask 
                { 
                    Size = new SmartSearchSize 
                    { 
                        Width = result.MotionMask.Size.Width, 
                        Height = result.MotionMask.Size.Height
                    }, 
                    Mask = result.MotionMask.Mask
                };

                return new SmartSearchResult
                {
                    ImageTime = result.ImageTime.ToUniversalTime(), 
                    MotionAreas = areas, 
                    MotionMask = motionMask
                };

            }
            catch (Exception ex)
            {
                if (throwExceptions)
                    throw;
                EnvironmentManager.Instance.ExceptionHandler("SmartSearchGetResult", ex);
            }
            return null;
        }
        #endregion

        #region Sequences
        /// <summary>
        /// Convenience overload that never throws: it delegates with throwException false, so
        /// failures yield an empty array.
        /// </summary>
        public override SequenceEntry[] SequencesGetAroundWithSpan(
            FQID deviceFQID,
            Guid sequenceType,
            DateTime centerTime,
            TimeSpan maxTimeBefore,
            int maxCountBefore,
            TimeSpan maxTimeAfter,
            int maxCountAfter)
        {
            return SequencesGetAroundWithSpan(
                deviceFQID,
                sequenceType,
                centerTime,
                maxTimeBefore, 
                maxCountBefore,
                maxTimeAfter,
                maxCountAfter, false);
        }

        /// <summary>
        /// Asks the server for up to maxCountBefore sequences within maxTimeBefore of centerTime
        /// and up to maxCountAfter within maxTimeAfter. The call has no cancellation token, so it
        /// runs until the controller returns.
        /// </summary>
        public override SequenceEntry[] SequencesGetAroundWithSpan(
            FQID deviceFQID, 
            Guid sequenceType, 
            DateTime centerTime, 
            TimeSpan maxTimeBefore, 
            int maxCountBefore, 
            TimeSpan maxTimeAfter, 
            int maxCountAfter, bool throwException)
        {
            try
            {
                var seqentries = _controllerManager.ServerCommandController.SequencesGetAroundWithSpan(deviceFQID.ObjectId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, false, System.Threading.CancellationToken.None);
                // The output array keeps the server's order and length, copying only the
                // triggered, begin and end times of each entry.
                var sequences = new SequenceEntry[seqentries.Length];
                for (var i = 0; i < seqentries.Length; i++)
                {
                    var seq = seqentries[i];
                    sequences[i] = new SequenceEntry
                    {
                        TimeTriggedField = seq.TimeTrigged,
                        TimeBeginField = seq.TimeBegin,
                        TimeEndField = seq.TimeEnd
                    };
                }
                return sequences;
            }
            catch (Exception ex)
            {
                if (throwException)
                {
                    // Only when rethrowing is an unreachable server turned into
                    // CommunicationDRARIVELException. Every other exception is rethrown unchanged.
                    if (ex is VideoOS.Common.CommandApi.CommandAPIInternalUnreachableServerException castex)
                        throw new CommunicationDRARIVELException(castex.Message);
                    throw;
                }
                EnvironmentManager.Instance.ExceptionHandler("SequencesGetAroundWithSpan", ex);
            }
            // An empty array, never null, is returned after a swallowed failure, so callers can
            // iterate without a null check.
            return new SequenceEntry[0];
        }

        /// <summary>
        /// The caller's state and callback are wrapped in an InternalAsyncState and handed to the
        /// controller as its async state. The static handler below can then unpack them and convert
        /// the result before calling back.
        /// </summary>
        public override void AsyncSequencesGetAroundWithSpan(FQID deviceFQID, object asyncState, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, VideoOS.Platform.Data.AsyncCallbackHandler resultCallbackHandler)
        {
            var internalAsyncState = new InternalAsyncState
            {
                CallerAsyncState = asyncState,
                CallerCallbackHandler = resultCallbackHandler
            };
            // A method group is converted to the controller's delegate type so the static handler
            // can be passed directly.
            ServerCommandController.ResultCallbackEventHandler resultCallbackEventHandler = AsyncSequenceEventHandler;

            _controllerManager.ServerCommandController.AsyncSequencesGetAroundWithSpan(deviceFQID.ObjectId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, resultCallbackEventHandler, internalAsyncState);
        }

        /// <summary>
        /// Converts the completed async result into platform SequenceEntry objects. If the result
        /// is not an ISequenceEntry array, the caller's callback receives an empty array instead.
        /// </summary>
        private static void AsyncSequenceEventHandler(object sender, AsyncResultEventArgs asyncState)
        {
            var result = new SequenceEntry[0];
            if (asyncState != null && asyncState.Result is VideoOS.Shared.ServerAPI.Interface.ISequenceEntry[])
            {
                result = new SequenceEntry[((VideoOS.Shared.ServerAPI.Interface.ISequenceEntry[])asyncState.Result).Length];
                for (var i = 0; i < ((VideoOS.Shared.ServerAPI.Interface.ISequenceEntry[])asyncState.Result).Length; i++)
                {
                    var seq = ((VideoOS.Shared.ServerAPI.Interface.ISequenceEntry[])asyncState.Result)[i];
                    result[i] = new SequenceEntry
                    {
                        TimeTriggedField = seq.TimeTrigged,
                        TimeBeginField = seq.TimeBegin,
                        TimeEndField = seq.TimeEnd
                    };
                }
            }
            // The state object is the InternalAsyncState built in AsyncSequencesGetAroundWithSpan,
            // so this cast relies on that method being the only one to register this handler.
            var internalAsyncState = (InternalAsyncState)asyncState.AsyncState;
            
            // The caller's own asyncState is handed back unchanged as the second argument.
            internalAsyncState.CallerCallbackHandler(result, internalAsyncState.CallerAsyncState);
        }

        /// <summary>
        /// Pairs the caller's async state with the caller's callback so both travel through the
        /// controller's single state slot.
        /// </summary>
        public class InternalAsyncState
        {
            public object CallerAsyncState;

            public VideoOS.Platform.Data.AsyncCallbackHandler CallerCallbackHandler;
        }

        public delegate void AsyncCallbackHandler(object result, object state);

        /// <summary>
        /// In offline mode no server is asked, and the result is fixed to one entry.
        /// </summary>
        public override SequenceType[] SequencesGetTypes(FQID deviceFQID)
        {
            if(_controllerManager.ApplicationController.IsOffline)
                return new[]{new SequenceType{Id=VideoOS.Platform.Data.DataType.SequenceTypeGuids.RecordingSequence, Name="RecordingSequence"}}; // with offline database we cannot fetch the list from the server
            // Online, the server's types are copied by Id and Name into a new array of equal
            // length; an empty server list gives an empty array.
            var sequencetypes = _controllerManager.ServerCommandController.GetSequenceTypes(deviceFQID.ObjectId);
            var sequences = new SequenceType[sequencetypes.Length];
            for (var i = 0; i < sequencetypes.Length; i++)
            {
                var seq = sequencetypes[i];
                sequences[i] = new SequenceType
                {
                    Id = seq.Id,
                    Name = seq.Name
                };
            }
            return sequences;
        }

        /// <summary>
        /// Same wrapping scheme as AsyncSequencesGetAroundWithSpan, with
        /// AsyncGetSequenceTypeEventHandler as the completion handler.
        /// </summary>
        public override void AsyncSequencesGetTypes(FQID deviceFQID, object asyncState, VideoOS.Platform.Data.AsyncCallbackHandler resultCallbackHandler)
        {
            var internalAsyncState = new InternalAsyncState
            {
                CallerAsyncState = asyncState,
                CallerCallbackHandler = resultCallbackHandler
            };
            ServerCommandController.ResultCallbackEventHandler resultCallbackEventHandler = AsyncGetSequenceTypeEventHandler;
            _controllerManager.ServerCommandController.AsyncGetSequenceTypes(deviceFQID.ObjectId, resultCallbackEventHandler, internalAsyncState);
        }

        /// <summary>
        /// Builds the platform SequenceType array and calls the caller's callback only inside the
        /// type check. Any other result shape leads to no callback call from this handler.
        /// </summary>
        private static void AsyncGetSequenceTypeEventHandler(object sender, AsyncResultEventArgs asyncState)
        {
            if (asyncState != null && asyncState.Result is VideoOS.Shared.ServerAPI.Interface.ISequenceType[])
            {
                var result = new SequenceType[((VideoOS.Shared.ServerAPI.Interface.ISequenceType[])asyncState.Result).Length];
                for (var i = 0; i < ((VideoOS.Shared.ServerAPI.Interface.ISequenceType[])asyncState.Result).Length; i++)
                {
                    var seq = ((VideoOS.Shared.ServerAPI.Interface.ISequenceType[])asyncState.Result)[i];
                    result[i] = new SequenceType
                    {
                        Id = seq.Id,
                        Name = seq.Name
                    };
                }
                var internalAsyncState = (InternalAsyncState)asyncState.AsyncState;
                internalAsyncState.CallerCallbackHandler(result, internalAsyncState.CallerAsyncState);
            }
        }
        #endregion

        #region Toolkit
        /// <summary>
        /// Overload chain defaults: width and height 0 (so no resize element is written),
        /// keepAspectRatio false, fillSpace false, allowUpscaling true.
        /// </summary>
        public override object ImageExporterConnect(FQID deviceFQID)
        {
            return ImageExporterConnect(deviceFQID, 0, 0);
        }

        public override object ImageExporterConnect(FQID deviceFQID, int width, int height)
        {
            return ImageExporterConnect(deviceFQID, width, height, false , false);
        }

        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace)
        {
            return ImageExporterConnect(deviceFQID, width, height, keepAspectRatio, fillSpace, true);
        }

        /// <summary>
        /// Builds the toolkit source, connects it with the playback property set (live false), and
        /// returns the toolkit itself as the session object. The matched set returned by the
        /// connect helper is discarded.
        /// </summary>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace, bool allowUspcaling)
        {
            var toolkit = CreateToolkitSource(deviceFQID, width, height, keepAspectRatio, fillSpace, allowUspcaling);
            var properties = CreateToolkitConnectProperties(deviceFQID, false);
            ISet<string> matched;
            ToolkitConnectWithExceptionHandling(toolkit, properties, out matched);
            return toolkit;
        }

        /// <summary>
        /// Bitmap-format variant of the chain; it defaults keepAspectRatio and fillSpace to false.
        /// </summary>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, BitmapFormat format)
        {
            return ImageExporterConnect(deviceFQID, width, height, false, false, format);
        }

        /// <summary>
        /// Same connect sequence as the JPEG variant, but CreateToolkitSource is given the bitmap
        /// format. The chain it produces decodes to that pixel format instead of encoding JPEG.
        /// </summary>
        public override object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace, BitmapFormat format)
        {
            var toolkit = CreateToolkitSource(deviceFQID, width, height, format, keepAspectRatio, fillSpace);
            var properties = CreateToolkitConnectProperties(deviceFQID, false);
            ISet<string> matched;
            ToolkitConnectWithExceptionHandling(toolkit, properties, out matched);
            return toolkit;
        }

        /// <summary>
        /// Creates a source from the device FQID alone and connects it with the playback property
        /// set.
        /// </summary>
        public override object ImageExporterConnect(FQID deviceFQID, string media, bool requestSignatures)
        {
            var toolkit = CreateToolkitSource(deviceFQID);
            var properties = CreateToolkitConnectProperties(deviceFQID, false);
            ISet<string> matched;
            ToolkitConnectWithExceptionHandling(toolkit, properties, out matched);
            return toolkit;
        }

        /// <summary>
        /// Lists the media properties the toolkit should attach to each frame. Playback requests
        /// the previous and next begin and end times; non-metadata devices also get privacy mask,
        /// motion flag and sequence number. Example: a recorded camera gives all seven names, and a
        /// live metadata device gives an empty set. A SortedSet makes the order deterministic and
        /// ignores duplicates.
        /// </summary>
        internal static ISet<string> CreateToolkitConnectProperties(FQID fqid, bool live)
        {
            ISet<string> ret = new SortedSet<string>();
            if (!live)
            {
                ret.Add("Prev_Begin_Time");
                ret.Add("Prev_End_Time");
                ret.Add("Next_Begin_Time");
                ret.Add("Next_End_Time");
            }
            // These three names are exactly the properties GetAndHandleToolkitRaw later reads from
            // each frame.
            if (fqid.Kind != Kind.Metadata)
            {
                ret.Add("Privacy_Mask");
                ret.Add("Has_Motion");
                ret.Add("Sequence_Number");
            }
            return ret;
        }

        /// <summary>
        /// Forward search: moves to the first frame at or after time, then encodes it via
        /// GetAndHandleToolkitData. Returns null if the move fails or an exception is handled.
        /// </summary>
        public override JPEGData ImageExporterJPEGGetAt(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    // Any MoveStatus other than Success, such as reaching the end of the
                    // recording, yields null without reading a frame.
                    if (toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.Forward) == IPlaybackSourceToolkit.MoveStatus.Success)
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
        /// Same as JPEGGetAt, but the Nearest criterion picks the closest frame on either side of
        /// time.
        /// </summary>
        public override JPEGData ImageExporterJPEGGetNearest(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    if (toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.Nearest) == IPlaybackSourceToolkit.MoveStatus.Success)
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
        /// Reverse search: picks the frame at or before time.
        /// </summary>
        public override JPEGData ImageExporterJPEGGetAtOrBefore(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    if (toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.Reverse) == IPlaybackSourceToolkit.MoveStatus.Success)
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
        /// Relative navigation from the toolkit's current position. The six accepted command
        /// strings are case-sensitive.
        /// </summary>
        public override JPEGData ImageExporterCommand(object sessionId, string command)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    // Seeded with a non-Success value so an unrecognized command leaves the
                    // position unchanged and returns null.
                    IPlaybackSourceToolkit.MoveStatus moved = IPlaybackSourceToolkit.MoveStatus.NoMoreSequences;
                    switch (command)
                    {
                        case "Begin": moved = toolkit.MoveFirst();  break;
                        case "End": moved = toolkit.MoveLast(); break;
                        case "Previous": moved = toolkit.MovePrevious(); break;
                        case "Next": moved = toolkit.MoveNext(); break;
                        case "PreviousSequence": moved = toolkit.MovePreviousSequence(); break;
                        case "NextSequence": moved = toolkit.MoveNextSequence(); break;
                    }
                    if (moved == IPlaybackSourceToolkit.MoveStatus.Success)
                        return GetAndHandleToolkitData(toolkit);
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("Toolkit.Command:" + command, ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Discards the success flag from ImageExporterGoTo2.
        /// </summary>
        public override void ImageExporterGoTo(object sessionId, DateTime time, string direction)
        {
            ImageExporterGoTo2(sessionId, time, direction);
        }

        /// <summary>
        /// Moves the session without fetching a frame. direction "Forward" or "Reverse" selects
        /// that search. Any other string, including null, means Nearest. Returns true only when the
        /// toolkit reports Success.
        /// </summary>
        public override bool ImageExporterGoTo2(object sessionId, DateTime time, string direction)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                var dir = VideoOS.Toolkit.IPlaybackSourceToolkit.SearchCriteria.Nearest;
                switch (direction)
                {
                    case "Forward": dir = VideoOS.Toolkit.IPlaybackSourceToolkit.SearchCriteria.Forward; break;
                    case "Reverse": dir = VideoOS.Toolkit.IPlaybackSourceToolkit.SearchCriteria.Reverse; break;
                }
                try
                {
                    var result = toolkit.MoveTo(time, dir);
                    return result == IPlaybackSourceToolkit.MoveStatus.Success;
                }
                catch(Exception ex)
                {
                    HandleToolkitExceptions("Toolkit.GoTo", ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Bitmap counterpart of JPEGGetAt. The returned BitmapData holds the underlying media
        /// object, which the caller must dispose.
        /// </summary>
        public override BitmapData ImageExporterBitmapGetAt(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    if (toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.Forward) == IPlaybackSourceToolkit.MoveStatus.Success)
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
        /// Bitmap fetch using the Nearest criterion.
        /// </summary>
        public override BitmapData ImageExporterBitmapGetNearest(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    if (toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.Nearest) == IPlaybackSourceToolkit.MoveStatus.Success)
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
        /// Bitmap fetch using the Reverse criterion, so the frame is at or before time.
        /// </summary>
        public override BitmapData ImageExporterBitmapGetAtOrBefore(object sessionId, FQID deviceFQID, DateTime time)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    if (toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.Reverse) == IPlaybackSourceToolkit.MoveStatus.Success)
                    {
                        return GetAndHandleToolkitBitmap(toolkit);
                    }
                }
                catch(Exception ex)
                {
                    HandleToolkitExceptions("BitmapGetAtOrBefore", ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Same command table as ImageExporterCommand, returning a bitmap instead of JPEG bytes.
        /// </summary>
        public override BitmapData ImageExporterBitmapCommand(object sessionId, string command)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    IPlaybackSourceToolkit.MoveStatus moved = IPlaybackSourceToolkit.MoveStatus.NoMoreSequences;
                    switch (command)
                    {
                        case "Begin": moved = toolkit.MoveFirst(); break;
                        case "End": moved = toolkit.MoveLast(); break;
                        case "Previous": moved = toolkit.MovePrevious(); break;
                        case "Next": moved = toolkit.MoveNext(); break;
                        case "PreviousSequence": moved = toolkit.MovePreviousSequence(); break;
                        case "NextSequence": moved = toolkit.MoveNextSequence(); break;
                    }
                    if (moved == IPlaybackSourceToolkit.MoveStatus.Success)
                        return GetAndHandleToolkitBitmap(toolkit);
                }
                catch(Exception ex)
                {
                    HandleToolkitExceptions("BitmapCommand:" + command, ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Pushes a new authorization token into a running chain. Only chains whose token element
        /// declares update_key "token_key" pick it up, which the BuildToolkitIsXml builders do.
        /// </summary>
        public override void SetNewToken(object sessionId, string token)
        {
            var toolkit = sessionId as ILiveSourceToolkit;
            if (toolkit != null)
            {
                toolkit.UpdateConfiguration("token_key", token);
            }
        }
        /// <summary>
        /// Only the BuildToolkitIsXml chains declare removable_masks_lifted_update_key. In other
        /// chains the flag is fixed when the XML is built.
        /// </summary>
        public override void SetRemovableMasksLifted(object sessionId, bool lifted)
        {
            var toolkit = sessionId as ILiveSourceToolkit;
            if (toolkit != null)
            {
                toolkit.UpdateConfiguration("removable_masks_lifted_key", lifted ? "true" : "false");
            }
        }
        /// <summary>Set compression of JPEG / bitmap source</summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="quality">Quality if JPEG source</param>
        public override void SetCompression(object sessionId, int quality)
        {
            // The key matches quality_update_key on the jpeg_encoder element. Bitmap chains have
            // no encoder to receive it.
            var toolkit = sessionId as ILiveSourceToolkit;
            if (toolkit != null)
            {
                toolkit.UpdateConfiguration("quality_key",  quality.ToString());
            }
        }

        /// <summary>Set cropping rectangle</summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="x">X Normalized, x coordinate (horizontal offset from left)</param>
        /// <param name="y">Y Normalized, y coordinate (vertical position from top)</param>
        /// <param name="width">Width normalized</param>
        /// <param name="height">Height normalized</param>
        public override void SetCropRectangle(object sessionId, double x, double y, double width, double height)
        {
            // Delegates to a static helper that takes no instance state.
            SetCropRectangleCommon(sessionId, x, y, width, height);
        }

        /// <summary>
        /// Values are fractions of the frame in the range 0 to 1. Width and height that overrun the
        /// right or bottom edge are clipped first. Example: x 0.8, width 0.5 gives width 0.2, sent
        /// as "0.200000". A rectangle that is still invalid after clipping, such as x 1.2 giving
        /// width -0.2 or a negative x, is dropped without any update.
        /// </summary>
        private static void SetCropRectangleCommon(object sessionId, double x, double y, double width, double height)
        {
            var toolkit = sessionId as ILiveSourceToolkit;
            if (toolkit != null)
            {
                // Verify that the crop rectangle does not produce an invalid rectangle
                if (x + width > 1)
                    width = 1 - x;
                if (y + height > 1)
                    height = 1 - y;
                if (x >= 0 && y >= 0 && width >= 0 && height >= 0 && x + width <= 1 && y + height <= 1)
                {
                    // Invariant culture keeps the decimal point a dot in every locale, as the
                    // toolkit keys expect; six decimals fix the precision.
                    toolkit.UpdateConfiguration("cropx_key", x.ToString("0.000000", CultureInfo.InvariantCulture));
                    toolkit.UpdateConfiguration("cropy_key", y.ToString("0.000000", CultureInfo.InvariantCulture));
                    toolkit.UpdateConfiguration("cropwidth_key", width.ToString("0.000000", CultureInfo.InvariantCulture));
                    toolkit.UpdateConfiguration("cropheight_key", height.ToString("0.000000", CultureInfo.InvariantCulture));
                }
            }
        }
        /// <summary>Set width and height</summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        public override void SetWidthHeight(object sessionId, int width, int height)
        {
            // Keeps upscaling allowed by default.
            SetWidthHeight(sessionId, width, height, true);
        }

        /// <summary>Set width and height</summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        public override void SetWidthHeight(object sessionId, int width, int height, bool allowUpscaling)
        {
            var toolkit = sessionId as ILiveSourceToolkit;
            if (toolkit != null)
            {
                // A zero width or height leaves the current size unchanged. This mirrors the
                // build-time rule where zero means no resize element.
                if (width != 0 && height != 0)
                {
                    toolkit.UpdateConfiguration("width_key", width.ToString());
                    toolkit.UpdateConfiguration("height_key", height.ToString());
                    // These keys only take effect when the chain was built with a resize element,
                    // since the update keys are declared on that element.
                    toolkit.UpdateConfiguration("allow_upscaling_key", allowUpscaling ? "true" : "false");
                }
            }
        }
        #endregion

        #region Exporter
        public override IAVIExporter CreateAVIExporter()
        {
            return new PlatformAVIExporter();
        }

        public override IWAVExporter CreateWAVExporter()
        {
            return new PlatformWAVExporter();
        }

        public override IDBExporter CreateDBExporter()
        {
            return new PlatformDBExporter();
        }

        public override IMKVExporter CreateMKVExporter()
        {
            return new PlatformMKVExporter();
        }

        /// <summary>
        /// Either way a BLK-capable exporter is returned; a false request is only logged, not
        /// refused.
        /// </summary>
        public override IDBExporter CreateDBExporter(bool blkFormat)
        {
            if (!blkFormat)
                EnvironmentManager.Instance.Log(false, "InternalCommandService", "CreateDBExporter only supports BLK format in the Smart Client");
            return new PlatformDBExporter();
        }

        #endregion

        /// <summary>Create a ViewAndLayoutItem of type Workspace.</summary>
        public override ViewAndLayoutItem CreateWorkSpaceViewAndLayoutItem(Guid workSpacePluginId)
        {
            // Creates the workspace item for the given plugin id; no other setup is done here.
            var item = new SCViewAndLayoutItem(workSpacePluginId);
            return item;
        }


        #region Raw
        /// <summary>
        /// Overload that includes the header, as do the other short Raw overloads.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetAt(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetAt(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Forward search followed by GetAndHandleToolkitRaw. withHeader true returns the full
        /// frame data, and false returns only the media body.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetAt(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    if (toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.Forward) == IPlaybackSourceToolkit.MoveStatus.Success)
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

        public override RawVideoSourceDataList ImageExporterRawGetAtOrBefore(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetAtOrBefore(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Reverse search, so the frame is at or before time.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetAtOrBefore(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    if (toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.Reverse) == IPlaybackSourceToolkit.MoveStatus.Success)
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

        public override RawVideoSourceDataList ImageExporterRawGetNearest(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetNearest(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Nearest search, so the frame may be before or after time.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetNearest(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    if (toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.Nearest) == IPlaybackSourceToolkit.MoveStatus.Success)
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

        public override RawVideoSourceDataList ImageExporterRawCommand(object sessionId, string command)
        {
            return ImageExporterRawCommand(sessionId, command, true);
        }

        /// <summary>
        /// The same six commands as the JPEG and bitmap command methods; an unknown command returns
        /// null without moving.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawCommand(object sessionId, string command, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    IPlaybackSourceToolkit.MoveStatus moved = IPlaybackSourceToolkit.MoveStatus.NoMoreSequences;
                    switch (command)
                    {
                        case "Begin": moved = toolkit.MoveFirst(); break;
                        case "End": moved = toolkit.MoveLast(); break;
                        case "Previous": moved = toolkit.MovePrevious(); break;
                        case "Next": moved = toolkit.MoveNext(); break;
                        case "PreviousSequence": moved = toolkit.MovePreviousSequence(); break;
                        case "NextSequence": moved = toolkit.MoveNextSequence(); break;
                    }
                    if (moved == IPlaybackSourceToolkit.MoveStatus.Success)
                        return GetAndHandleToolkitRaw(toolkit, withHeader);
                }
                catch (Exception ex)
                {
                    HandleToolkitExceptions("RawGetCommand", ex);
                }
            }
            return null;
        }

        public override RawVideoSourceDataList ImageExporterRawGetBefore(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetBefore(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Previous criterion, used here to fetch the frame before time. The exception handler tags
        /// errors with its own label.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetBefore(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    if (toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.Previous) == IPlaybackSourceToolkit.MoveStatus.Success)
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

        public override RawVideoSourceDataList ImageExporterRawGetAfter(object sessionId, FQID deviceFQID, DateTime time)
        {
            return ImageExporterRawGetAfter(sessionId, deviceFQID, time, true);
        }

        /// <summary>
        /// Next criterion, the counterpart of RawGetBefore, for the frame after time.
        /// </summary>
        public override RawVideoSourceDataList ImageExporterRawGetAfter(object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
        {
            var toolkit = sessionId as IPlaybackSourceToolkit;
            if (toolkit != null)
            {
                try
                {
                    if (toolkit.MoveTo(time, IPlaybackSourceToolkit.SearchCriteria.Next) == IPlaybackSourceToolkit.MoveStatus.Success)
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
        #endregion

        /// <summary>
        /// Reads the frame at the toolkit's position together with its neighbour times and
        /// availability flags. It wraps the media body bytes in JPEGData. Returns null when no
        /// frame is present or the frame is not IMediaData.
        /// </summary>
        private JPEGData GetAndHandleToolkitData(IPlaybackSourceToolkit toolkit)
        {
            bool isPreviousAvailable;
            DateTime previousDateTime;
            bool isNextAvailable;
            DateTime nextDateTime;
            var mediaData = GetRecordAndInfo(toolkit, out previousDateTime, out isPreviousAvailable, out nextDateTime, out isNextAvailable);
            if (mediaData != null)
            {
                var media = mediaData as IMediaData;
                if (media != null)
                {
                    // Frames stamped with year 1970 are logged and dropped, so the caller sees the
                    // same null as when no frame exists.
                    if (mediaData.BeginTimeStamp.Year == 1970)
                    {
                        EnvironmentManager.Instance.Log(false, "GetAndHandleToolkitData", "The mediaData is != null, but BeginTime == 1970 -> Frame ignored");
                        return null;
                    }
                    var content = media.GetMediaBody();
                    if (content != null)
                    {
                        var jpegData = new JPEGData
                        {
                            Bytes = content,
                            DateTime = mediaData.BeginTimeStamp,
                            IsNextAvailable = isNextAvailable,
                            IsPreviousAvailable = isPreviousAvailable,
                            NextDateTime = nextDateTime,
                            PreviousDateTime = previousDateTime
                        };
                        // Custom data stored for this session is attached so callers get it back
                        // with every frame.
                        if (_sessionCustomDataDictionary.ContainsKey(toolkit))
                            jpegData.CustomData = _sessionCustomDataDictionary[toolkit];
                        // The bytes are already held by jpegData, so the media object can be
                        // released before returning.
                        mediaData.Dispose();
                        return jpegData;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the raw frame or frames at the toolkit's current position. The session must have
        /// been registered in _mediaSessionInfos, otherwise a DRARIVELException is thrown. withHeader
        /// chooses between the full data and only the media body.
        /// </summary>
        private RawVideoSourceDataList GetAndHandleToolkitRaw(IPlaybackSourceToolkit toolkit, bool withHeader)
        {
            bool isPreviousAvailable;
            DateTime previousDateTime;
            bool isNextAvailable;
            DateTime nextDateTime;
            // GetRecordAndInfo fills the out values that the single-frame branch copies into the
            // result. The vector branch uses them only for the first and last entries.
            var mediaData = GetRecordAndInfo(toolkit, out previousDateTime, out isPreviousAvailable, out nextDateTime, out isNextAvailable);
            if (mediaData != null)
            {
                bool hasMotion = false;
                long sequenceNumber = 0;
                byte[] signature = null;
                MediaSessionInfo sessionInfo;
                // The lookup is locked because _mediaSessionInfos is shared through _sync. The
                // session info holds the privacy mask cache that UpdatePrivacyMask reuses across
                // calls.
                lock (_sync)
                {
                    if (!_mediaSessionInfos.TryGetValue(toolkit, out sessionInfo))
                        throw new DRARIVELException("GetAndHandleToolkitRaw session is not registered");
                }

                // Container-level properties are read first. For a vector they serve as starting
                // values that each element can override.
                var property = mediaData.GetProperty("Privacy_Mask") as IPrivacyMaskProperty;
                UpdatePrivacyMask(property, sessionInfo);

                var signatureProperty = mediaData.GetProperty("Recorded_Signatures") as ByteArrayProperty;
                if (signatureProperty != null)
                {
                    signature = signatureProperty.Value;
                }

                var decoderInfoProperty = mediaData.GetProperty("Has_Motion") as BooleanProperty;
                if (decoderInfoProperty != null)
                {
                    hasMotion = decoderInfoProperty.Value;
                }

                //Get the sequence number from the media data.
                var sequenceNumberProperty = mediaData.GetProperty("Sequence_Number") as Int64Property;
                if (sequenceNumberProperty != null)
                {
                    sequenceNumber = sequenceNumberProperty.Value;
                }

                // A result may be a vector of frames or a single frame; the vector case is checked
                // first and returns on its own.
                var mediaDataVector = mediaData as IMediaDataVector;
                var singleMedia = mediaData as IMediaData;
                DateTime previous = previousDateTime;
                if (mediaDataVector != null)
                {
                    var list = new List<RawVideoSourceData>();
                    var mediaDataArray = mediaDataVector.GetVector();
                    for (var i = 0; i < mediaDataArray.Length; i++)
                    {
                        var iterate = mediaDataArray[i];
                        var beginTime = iterate.BeginTimeStamp;

                        // Each element updates the shared mask cache. An element without a privacy
                        // mask property resets it to null for that entry.
                        property = iterate.GetProperty("Privacy_Mask") as IPrivacyMaskProperty;
                        UpdatePrivacyMask(property, sessionInfo);

                        // If an element lacks Has_Motion or Sequence_Number, it inherits the value
                        // from the previous element, or from the container for the first one.
                        var decoderInfoProp2 = iterate.GetProperty("Has_Motion") as BooleanProperty;
                        if (decoderInfoProp2 != null)
                        {
                            hasMotion = decoderInfoProp2.Value;
                        }

                        //Get the sequence number from the media data.
                        var sequenceNumberProperty2 = iterate.GetProperty("Sequence_Number") as Int64Property;
                        if (sequenceNumberProperty2 != null)
                        {
                            sequenceNumber = sequenceNumberProperty2.Value;
                        }

                        // Neighbour times link entries in a chain. For frames at t1, t2, t3 with
                        // outer previous P and next N, the entries get (P, t2), (t1, t3) and (t2,
                        // N). The first entry uses the toolkit's previous time and the last uses
                        // its next time.
                        var prev = i == 0 ? previousDateTime : previous;
                        var next = i == mediaDataArray.Length - 1 ? nextDateTime : mediaDataArray[i + 1].BeginTimeStamp;
                        previous = beginTime;
                        // Entries inside a vector are always flagged as having both neighbours,
                        // regardless of isNextAvailable and isPreviousAvailable.
                        list.Add(new RawVideoSourceData()
                        {
                            Content = withHeader ? iterate.GetData() : iterate.GetMediaBody(),
                            DateTime = beginTime,
                            IsNextAvailable = true,
                            IsPreviousAvailable = true,
                            NextDateTime = next,
                            PreviousDateTime = prev,
                            PrivacyMask = sessionInfo.LastPrivacyMask,
                            HasMotion = hasMotion,
                            SequenceNumber = sequenceNumber
                        });
                        // Each element is disposed after its bytes are taken; the vector itself is
                        // disposed after the loop. ObjectToDispose stays null because nothing is
                        // left for the caller to release.
                        iterate.Dispose();
                    }
                    mediaDataVector.Dispose();

                    return new RawVideoSourceDataList
                    {
                        List = list,
                        ObjectToDispose = null,
                        Signature = signature
                    };
                }
                if (singleMedia != null)
                {
                    // The 1970 check applies only to single frames; vector entries are returned
                    // whatever their timestamp.
                    if (mediaData.BeginTimeStamp.Year == 1970)
                    {
                        EnvironmentManager.Instance.Log(false, "GetAndHandleToolkitRaw", "The mediaData is != null, but BeginTime == 1970 -> Frame ignored");
                        return null;
                    }
                    RawVideoSourceData data = new RawVideoSourceData()
                    {
                        Content = withHeader ? singleMedia.GetData() : singleMedia.GetMediaBody(),
                        DateTime = mediaData.BeginTimeStamp,
                        IsNextAvailable = isNextAvailable,
                        IsPreviousAvailable = isPreviousAvailable,
                        NextDateTime = nextDateTime,
                        PreviousDateTime = previousDateTime,
                        PrivacyMask = sessionInfo.LastPrivacyMask,
                        HasMotion = hasMotion,
                        SequenceNumber = sequenceNumber
                    };
                    mediaData.Dispose();

                    return new RawVideoSourceDataList
                    {
                        List = new List<RawVideoSourceData>() { data },
                        ObjectToDispose = null,
                        Signature = signature
                    };
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps the session's mask string and its Id in step. With no property, both are reset to
        /// null and UnknownId. A known Id equal to the cached one reuses the cached string. An
        /// unknown Id on either side always forces a rebuild, because unknown Ids cannot be
        /// compared.
        /// </summary>
        private static void UpdatePrivacyMask(IPrivacyMaskProperty privacyMaskProperty, MediaSessionInfo sessionInfo)
        {
            if (privacyMaskProperty == null)
            {
                sessionInfo.LastPrivacyMask = null;
                sessionInfo.LastPrivacyMaskId = PrivacyMaskProperty.UnknownId;
                return;
            }
            // Create new privacy mask only if we do not have one or the new one is different from the last one. This save memory and CPU.
            if (sessionInfo.LastPrivacyMaskId == PrivacyMaskProperty.UnknownId ||
                privacyMaskProperty.Id == PrivacyMaskProperty.UnknownId ||
                sessionInfo.LastPrivacyMaskId != privacyMaskProperty.Id)
            {
                var gridSize = privacyMaskProperty.GridSize;
                // A zero grid means no mask cells: the string becomes null while the Id is
                // remembered.
                if (gridSize == 0)
                {
                    sessionInfo.LastPrivacyMask = null;
                    sessionInfo.LastPrivacyMaskId = privacyMaskProperty.Id;
                    return;
                }
                // The string is "NxN" followed by N*N row-major cells, '0' for no masking and '1'
                // for any method. Example: N 2 with only the top-left cell masked gives "2x21000".
                // The capacity covers the N*N cells plus some room for the prefix.
                var builder = new StringBuilder((gridSize * gridSize) + gridSize + 5);
                builder.Append(gridSize);
                builder.Append('x');
                builder.Append(gridSize);
                for (byte r = 0; r < gridSize; r++)
                {
                    for (byte c = 0; c < gridSize; c++)
                    {
                        var cellData = privacyMaskProperty.GetCellData(r, c);
                        builder.Append(cellData.Method == PrivacyMaskCellMethod.None ? '0' : '1');
                    }
                }
                sessionInfo.LastPrivacyMask = builder.ToString();
                sessionInfo.LastPrivacyMaskId = privacyMaskProperty.Id;
            }
        }

        /// <summary>
        /// Unlike the JPEG path, the media object is not disposed here: it is stored as
        /// ObjectToDispose because PlaybackBitmapData wraps the image. Releasing it is up to the
        /// caller.
        /// </summary>
        private static BitmapData GetAndHandleToolkitBitmap(IPlaybackSourceToolkit toolkit)
        {
            bool isPreviousAvailable;
            DateTime previousDateTime;
            bool isNextAvailable;
            DateTime nextDateTime;
            IData mediaData = GetRecordAndInfo(toolkit, out previousDateTime, out isPreviousAvailable, out nextDateTime, out isNextAvailable);
            if (mediaData != null)
            {
                var media = mediaData as IImage;
                if (media != null)
                {
                    if (mediaData.BeginTimeStamp.Year == 1970)
                    {
                        EnvironmentManager.Instance.Log(false, "GetAndHandleToolkitBitmap", "The mediaData is != null, but BeginTime == 1970 -> Frame ignored");
                        return null;
                    }
                    var bitmapData = new PlaybackBitmapData(media)
                    {
                        DateTime = mediaData.BeginTimeStamp,
                        IsNextAvailable = isNextAvailable,
                        IsPreviousAvailable = isPreviousAvailable,
                        NextDateTime = nextDateTime,
                        PreviousDateTime = previousDateTime,
                        ObjectToDispose = mediaData
                    };
                    return bitmapData;
                }
            }
            return null;
        }

        /// <summary>
        /// Build the db xml to open raw video
        /// </summary>
        protected override string BuildToolkitRawXPCODbXml(FQID fqid)
        {
            // Writer ownership pattern used by every builder. Once XmlTextWriter wraps the
            // StringWriter, the local is nulled so the using statement alone closes it. The
            // finally block closes the StringWriter only when an exception occurs before that
            // handover, for example in the validation throws.
            StringBuilder xmlStringBuilder = new StringBuilder();
            StringWriter xmlStringWriter = new StringWriter(xmlStringBuilder, CultureInfo.InvariantCulture);
            try
            {
                // The device must be an IOfflineDevice with a ready source whose bank directory
                // exists. Each failed check throws DRARIVELException before any XML is written.
                var device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(fqid.ObjectId);

                var offlineDevice = device as IOfflineDevice;
                if (offlineDevice == null)
                    throw new DRARIVELException("Unable to lookup offline fqid.objectid");

                var source = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(offlineDevice.SourceId);
                if (source == null || !source.SourceIsReady)
                    throw new DRARIVELException("Offline Source not available or not ready");
                if (!Directory.Exists(source.BankPath))
                    throw new DRARIVELException("Directory not found:" + source.BankPath);
                using (XmlWriter xw = new XmlTextWriter(xmlStringWriter))
                {
                    xmlStringWriter = null;

                    // Raw chains have no encoder, crop or decoder, only the source element. Frames
                    // therefore come back as stored, which is what the raw fetch methods return.
                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mpms");

                    xw.WriteStartElement("config");
                    xw.WriteStartElement("table");
                    xw.WriteAttributeString("include_archives", source.IncludeArchives ? "yes" : "no");
                    // One name element per table; an empty TableNames list gives a table element
                    // with only its include_archives attribute.
                    foreach (string tableName in source.TableNames)
                    {
                        xw.WriteElementString("name", tableName);
                    }
                    xw.WriteStartElement("bank");
                    xw.WriteElementString("path", source.BankPath);
                    // The authorization element is written only for encrypted sources and nests
                    // inside bank.
                    if (source.IsEncrypted)
                    {
                        xw.WriteStartElement("authorization");
                        xw.WriteAttributeString("method", "anonymous");
                        xw.WriteElementString("password", source.ClearPassword);
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement(); // bank
                    xw.WriteEndElement(); // table
                    xw.WriteEndElement(); // config
                    
                    xw.WriteEndElement(); // toolkit
                    // Flush moves buffered output into the StringBuilder; reading it before this
                    // could return incomplete XML.
                    xw.Flush();

                    var xml= xmlStringBuilder.ToString();
                    return xml;
                }
            }
            finally
            {
                if (xmlStringWriter != null)
                    xmlStringWriter.Close();
            }
        }

        private static string BuildToolkitDbXml(FQID fqid, int width, int height, bool keepAspectRatio, bool fillSpace, bool allowUpscaling)
        {
            StringBuilder xmlStringBuilder = new StringBuilder();
            StringWriter xmlStringWriter = new StringWriter(xmlStringBuilder, CultureInfo.InvariantCulture);
            try
            {
                string[] names = fqid.ServerId.ServerHostname.Split(',');
                Guid.TryParse(names[0], out var id);
                if (names.Length < 2)
                    throw new DRARIVELException("Database is empty");
                string firstFile = names[1];
                if (!firstFile.EndsWith(".PQZ", StringComparison.OrdinalIgnoreCase))
                    throw new DRARIVELException("FQID for PQZ file must end with PQZ");
                if (!File.Exists(firstFile))
                    throw new DRARIVELException("File not found:" + firstFile);
                using (XmlWriter xw = new XmlTextWriter(xmlStringWriter))
                {
                    xmlStringWriter = null;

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
                    xw.WriteAttributeString("decoder_implementation", GetDecoderImplementation());
                    xw.WriteAttributeString("number_of_threads", GetDecoderThreads());
                    xw.WriteAttributeString("removable_masks_lifted", Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted ? "true":"false");

                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mm025");

                    xw.WriteStartElement("config");
                    xw.WriteElementString("media_type", ToMediaConverter.ToMedia(fqid));
                    xw.WriteStartElement("spanning_database");
                    xw.WriteAttributeString("guid", id.ToString());
                    for (int idx = 1; idx < names.Length; idx++)
                    {
                        xw.WriteElementString("single_database", names[idx]);
                    }
                    // Close all attribute tags
                    xw.WriteEndElement(); // spanning_database
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.WriteEndElement(); // video_decoder
                    xw.WriteEndElement(); // image_crop

                    if (width != 0 && height != 0)
                    {
                        xw.WriteEndElement(); // resize
                    }

                    xw.WriteEndElement(); // jpeg_encoder
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.Flush();
                    var xml = xmlStringBuilder.ToString();
                    return xml;
                }
            }
            finally
            {
                if (xmlStringWriter != null)
                    xmlStringWriter.Close();
            }
        }

        /// <summary>
        /// Builds the JPEG toolkit chain for an offline storage bank. The device must resolve to an
        /// IOfflineDevice whose source is ready and whose bank directory exists; otherwise a
        /// DRARIVELException is thrown before any XML is written.
        /// </summary>
        protected override string BuildToolkitXPCODbXml(FQID fqid, int width, int height, string media, bool keepAspectRatio, bool fillSpace, bool allowUpscaling)
        {
            // Chain layout, outermost first: toolkit "mmp", then config, jpeg_encoder, optional
            // resize, image_crop, video_decoder, and the inner toolkit "mpms" with its table and
            // bank. Every element is later closed in reverse order.
            StringBuilder xmlStringBuilder = new StringBuilder();
            StringWriter xmlStringWriter = new StringWriter(xmlStringBuilder, CultureInfo.InvariantCulture);
            try
            {
                var device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(fqid.ObjectId);

                var offlineDevice = device as IOfflineDevice;
                if (offlineDevice == null)
                    throw new DRARIVELException("Unable to lookup offline fqid.objectid");

                var source = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(offlineDevice.SourceId);
                if (source == null || !source.SourceIsReady)
                    throw new DRARIVELException("Offline Source not available or not ready");
                if (!Directory.Exists(source.BankPath))
                    throw new DRARIVELException("Directory not found:" + source.BankPath);
                using (XmlWriter xw = new XmlTextWriter(xmlStringWriter))
                {
                    xmlStringWriter = null;

                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mmp");

                    xw.WriteStartElement("config");
                    xw.WriteStartElement("jpeg_encoder");
                    // The update key declared here is what SetCompression sends its quality value
                    // to.
                    xw.WriteAttributeString("quality_update_key", "quality_key");

                    // Opens a resize element only when width and height are both non-zero, and
                    // leaves it open. The matching close further down uses the same test, so the
                    // two conditions must stay identical or the nesting breaks.
                    WriteResizeTransform(xw, keepAspectRatio, fillSpace, width, height, allowUpscaling);

                    // The crop starts at the full frame (offset 0, size 1.0). Its four update keys
                    // are the ones SetCropRectangle writes to.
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
                    xw.WriteAttributeString("decoder_implementation", GetDecoderImplementation());
                    xw.WriteAttributeString("number_of_threads", GetDecoderThreads());
                    // The lifted flag is read once, when the chain is built; this chain declares
                    // no update key for it.
                    xw.WriteAttributeString("removable_masks_lifted", Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted ? "true":"false");
                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mpms");
                    xw.WriteStartElement("config");
                    xw.WriteStartElement("table");
                    xw.WriteAttributeString("include_archives", source.IncludeArchives ? "yes" : "no");
                    foreach (string tableName in source.TableNames)
                    {
                        xw.WriteElementString("name", tableName);
                    }
                    xw.WriteStartElement("bank");
                    xw.WriteElementString("path", source.BankPath);
                    if (source.IsEncrypted)
                    {
                        xw.WriteStartElement("authorization");
                        xw.WriteAttributeString("method", "anonymous");
                        xw.WriteElementString("password", source.ClearPassword);
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement(); // bank
                    xw.WriteEndElement(); // table
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.WriteEndElement(); // video_decoder
                    xw.WriteEndElement(); // image_crop

                    // Closes the resize element opened by WriteResizeTransform, using the same
                    // width and height test.
                    if (width != 0 && height != 0)
                    {
                        xw.WriteEndElement(); // resize
                    }

                    xw.WriteEndElement(); // jpeg_encoder
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.Flush();
                    return xmlStringBuilder.ToString();
                }
            }
            finally
            {
                if (xmlStringWriter != null)
                    xmlStringWriter.Close();
            }
        }

        /// <summary>
        /// Bitmap variant of the offline chain. image_color_format_convert replaces jpeg_encoder,
        /// the format is written as the enum member's name, and upscaling is always allowed.
        /// </summary>
        protected override string BuildToolkitXPCODbXml(FQID fqid, int width, int height, BitmapFormat bitmapFormat,
            bool keepAspectRatio, bool fillSpace)
        {
            StringBuilder xmlStringBuilder = new StringBuilder();
            StringWriter xmlStringWriter = new StringWriter(xmlStringBuilder, CultureInfo.InvariantCulture);
            try
            {
                var device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(fqid.ObjectId);

                var offlineDevice = device as IOfflineDevice;
                if (offlineDevice == null)
                    throw new DRARIVELException("Unable to lookup offline fqid.objectid");

                var source = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(offlineDevice.SourceId);
                if (source == null || !source.SourceIsReady)
                    throw new DRARIVELException("Offline Source not available or not ready");
                if (!Directory.Exists(source.BankPath))
                    throw new DRARIVELException("Directory not found:" + source.BankPath);
                using (XmlWriter xw = new XmlTextWriter(xmlStringWriter))
                {
                    xmlStringWriter = null;

                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mmp");

                    xw.WriteStartElement("config");
                    xw.WriteStartElement("image_color_format_convert");
                    // Enum ToString writes the member name. Renaming a BitmapFormat member
                    // therefore changes the text the toolkit receives.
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
                    xw.WriteAttributeString("decoder_implementation", GetDecoderImplementation());
                    xw.WriteAttributeString("number_of_threads", GetDecoderThreads());
                    xw.WriteAttributeString("removable_masks_lifted", Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted ? "true":"false");
                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mpms");
                    xw.WriteStartElement("config");
                    xw.WriteStartElement("table");
                    xw.WriteAttributeString("include_archives", source.IncludeArchives ? "yes" : "no");
                    foreach (string tableName in source.TableNames)
                    {
                        xw.WriteElementString("name", tableName);
                    }
                    xw.WriteStartElement("bank");
                    xw.WriteElementString("path", source.BankPath);
                    if (source.IsEncrypted)
                    {
                        xw.WriteStartElement("authorization");
                        xw.WriteAttributeString("method", "anonymous");
                        xw.WriteElementString("password", source.ClearPassword);
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement(); // bank
                    xw.WriteEndElement(); // table
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.WriteEndElement(); // video_decoder
                    xw.WriteEndElement(); // image_crop

                    if (width != 0 && height != 0)
                    {
                        xw.WriteEndElement(); // resize
                    }

                    // This closes image_color_format_convert; the bitmap chain has no
                    // jpeg_encoder.
                    xw.WriteEndElement(); // image_color_format_convert
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.Flush();
                    return xmlStringBuilder.ToString();
                }
            }
            finally
            {
                if (xmlStringWriter != null)
                    xmlStringWriter.Close();
            }
        }

        /// <summary>
        /// JPEG chain whose innermost source is provider "is", reached through the device's server
        /// Uri and id. It needs cached login settings for the FQID, otherwise DRARIVELException is
        /// thrown before any writer is created.
        /// </summary>
        protected override string BuildToolkitIsXml(FQID fqid, int width, int height, string media, bool keepAspectRatio, bool fillSpace, bool allowUpscaling)
        {
            // login settings for this authentication server
            var loginSettings = LoginSettingsCache.GetLoginSettings(fqid);
            if (loginSettings == null)
                throw new DRARIVELException("LoginSettings not found");

            // build the xml file for the toolkit connection
            StringBuilder xmlStringBuilder = new StringBuilder();
            StringWriter xmlStringWriter = new StringWriter(xmlStringBuilder, CultureInfo.InvariantCulture);
            try
            {
                using (XmlWriter xw = new XmlTextWriter(xmlStringWriter))
                {
                    xmlStringWriter = null;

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
                    xw.WriteAttributeString("decoder_implementation", GetDecoderImplementation());
                    xw.WriteAttributeString("number_of_threads", GetDecoderThreads());
                    xw.WriteAttributeString("removable_masks_lifted", Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted ? "true":"false");
                    // Only the "is" chains declare this key, so SetRemovableMasksLifted has an
                    // effect only on sessions built here.
                    xw.WriteAttributeString("removable_masks_lifted_update_key", "removable_masks_lifted_key");

                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "is");

                    xw.WriteStartElement("config");
                    // The caller's media string is written as given, unlike the bitmap overload,
                    // which derives it from the FQID.
                    xw.WriteElementString("media_type", media);
                    xw.WriteElementString("server_uri", fqid.ServerId.Uri.ToString());
                    // The device id is written in upper case, so the text is the same however the
                    // Guid is formatted elsewhere.
                    xw.WriteElementString("device_id", fqid.ObjectId.ToString().ToUpperInvariant());
                    xw.WriteStartElement("authorization");
                    xw.WriteAttributeString("method", "token");
                    xw.WriteStartElement("token");
                    // The token's update key lets SetNewToken replace the token in a running
                    // session without rebuilding the chain.
                    xw.WriteAttributeString("update_key", "token_key");
                    xw.WriteString(loginSettings.Token);
                    xw.WriteEndElement(); // token
                    xw.WriteEndElement(); // authorization
                    xw.WriteElementString("maximum_queue_size", "25");
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.WriteEndElement(); // video_decoder
                    xw.WriteEndElement(); // image_crop

                    if (width != 0 && height != 0)
                    {
                        xw.WriteEndElement(); // resize
                    }

                    xw.WriteEndElement(); // jpeg_encoder
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.Flush();
                    return xmlStringBuilder.ToString();
                }
            }
            finally
            {
                if (xmlStringWriter != null)
                    xmlStringWriter.Close();
            }
        }

        private static string BuildToolkitDbXml(FQID fqid, int width, int height, bool keepAspectRatio, bool fillSpace, BitmapFormat bitmapFormat)
        {
            StringBuilder xmlStringBuilder = new StringBuilder();
            StringWriter xmlStringWriter = new StringWriter(xmlStringBuilder, CultureInfo.InvariantCulture);
            try
            {
                string[] names = fqid.ServerId.ServerHostname.Split(',');
                Guid.TryParse(names[0], out var id);
                if (names.Length < 2)
                    throw new DRARIVELException("Database is empty");
                string firstFile = names[1];
                if (!firstFile.EndsWith(".PQZ", StringComparison.OrdinalIgnoreCase))
                    throw new DRARIVELException("FQID for PQZ file must end with PQZ");
                if (!File.Exists(firstFile))
                    throw new DRARIVELException("File not found:" + firstFile);
                using (XmlWriter xw = new XmlTextWriter(xmlStringWriter))
                {
                    xmlStringWriter = null;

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

                    xw.WriteStartElement("video_decoder");
                    xw.WriteAttributeString("decoder_implementation", GetDecoderImplementation());
                    xw.WriteAttributeString("number_of_threads", GetDecoderThreads());
                    xw.WriteAttributeString("removable_masks_lifted", Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted ? "true":"false");

                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "mm025");

                    xw.WriteStartElement("config");
                    xw.WriteElementString("media_type", ToMediaConverter.ToMedia(fqid));
                    xw.WriteStartElement("spanning_database");
                    xw.WriteAttributeString("guid", id.ToString());
                    for (int idx = 1; idx < names.Length; idx++)
                    {
                        xw.WriteElementString("single_database", names[idx]);
                    }
                    xw.WriteEndElement(); // spanning_database
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.WriteEndElement(); // video_decoder
                    xw.WriteEndElement(); // image_crop

                    if (width != 0 && height != 0)
                    {
                        xw.WriteEndElement(); // resize
                    }

                    xw.WriteEndElement(); // image_color_format_convert
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.Flush();
                    return xmlStringBuilder.ToString();
                }
            }
            finally
            {
                if (xmlStringWriter != null)
                    xmlStringWriter.Close();
            }
        }

        /// <summary>
        /// Bitmap counterpart of the "is" chain: it needs the same login settings, uses a color
        /// format converter instead of the JPEG encoder, and always allows upscaling.
        /// </summary>
        protected override string BuildToolkitIsXml(FQID fqid, int width, int height,
            BitmapFormat bitmapFormat, bool keepAspectRatio, bool fillSpace)
        {
            // login settings for this authentication server
            var loginSettings = LoginSettingsCache.GetLoginSettings(fqid);
            if (loginSettings == null)
                throw new DRARIVELException("LoginSettings not found");

            // build the xml file for the toolkit connection
            StringBuilder xmlStringBuilder = new StringBuilder();
            StringWriter xmlStringWriter = new StringWriter(xmlStringBuilder, CultureInfo.InvariantCulture);
            try
            {
                using (XmlWriter xw = new XmlTextWriter(xmlStringWriter))
                {
                    xmlStringWriter = null;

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

                    xw.WriteStartElement("video_decoder");
                    xw.WriteAttributeString("decoder_implementation", GetDecoderImplementation());
                    xw.WriteAttributeString("number_of_threads", GetDecoderThreads());
                    xw.WriteAttributeString("removable_masks_lifted", Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted ? "true":"false");
                    xw.WriteAttributeString("removable_masks_lifted_update_key", "removable_masks_lifted_key");

                    xw.WriteStartElement("toolkit");
                    xw.WriteAttributeString("type", "source");
                    xw.WriteElementString("provider", "is");

                    xw.WriteStartElement("config");
                    // The media type comes from the FQID here rather than from a caller argument.
                    xw.WriteElementString("media_type", ToMediaConverter.ToMedia(fqid));
                    xw.WriteElementString("server_uri", fqid.ServerId.Uri.ToString());
                    xw.WriteElementString("device_id", fqid.ObjectId.ToString().ToUpperInvariant());
                    xw.WriteStartElement("authorization");
                    xw.WriteAttributeString("method", "token");
                    xw.WriteStartElement("token");
                    xw.WriteAttributeString("update_key", "token_key");
                    xw.WriteString(loginSettings.Token);
                    xw.WriteEndElement(); // token
                    xw.WriteEndElement(); // authorization
                    xw.WriteElementString("maximum_queue_size", "25");
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.WriteEndElement(); // video_decoder
                    xw.WriteEndElement(); // image_crop

                    if (width != 0 && height != 0)
                    {
                        xw.WriteEndElement(); // resize
                    }

                    xw.WriteEndElement(); // image_color_format_convert
                    xw.WriteEndElement(); // config
                    xw.WriteEndElement(); // toolkit
                    xw.Flush();
                    return xmlStringBuilder.ToString();
                }
            }
            finally
            {
                if (xmlStringWriter != null)
                    xmlStringWriter.Close();
            }
        }

        /// <summary>
        /// Chooses the resize element: keepAspectRatio with fillSpace gives image_filled_resize,
        /// keepAspectRatio alone gives image_boxed_resize, and anything else gives image_resize.
        /// fillSpace has no effect without keepAspectRatio. Zero width or height writes nothing.
        /// Example: 640 by 0 leaves the frame at its source size.
        /// </summary>
        private static void WriteResizeTransform(XmlWriter xw, bool keepAspectRatio, bool fillSpace, int width, int height, bool allowUpscaling)
        {
            if (width != 0 && height != 0)
            {
                if (keepAspectRatio && fillSpace)
                    xw.WriteStartElement("image_filled_resize");
                else if (keepAspectRatio)
                    xw.WriteStartElement("image_boxed_resize");
                else
                    xw.WriteStartElement("image_resize");
                // Width and height are written with the current culture, while the decoder thread
                // count uses the invariant culture.
                xw.WriteAttributeString("width", width.ToString());
                // These update keys are the ones SetWidthHeight writes; they exist only when this
                // element was written.
                xw.WriteAttributeString("width_update_key", "width_key");
                xw.WriteAttributeString("height", height.ToString());
                xw.WriteAttributeString("height_update_key", "height_key");
                xw.WriteAttributeString("allow_upscaling", allowUpscaling ? "true" : "false");
                xw.WriteAttributeString("allow_upscaling_update_key", "allow_upscaling_key");
            }
        }

        private static string GetDecoderThreads()
        {
            // Invariant formatting keeps the thread count a plain integer string, whatever the UI
            // locale.
            return VideoQualityManager.GetThreadMaxThreads().ToString(CultureInfo.InvariantCulture);
        }

        public static string GetDecoderImplementation()
        {
            // Public and static so other code can get the same decoder choice the chains use.
            return MediaCommonUtility.GetDecoderImplementation();
        }
    }
}
