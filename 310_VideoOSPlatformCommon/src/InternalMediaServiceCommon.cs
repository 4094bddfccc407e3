/*
 * Opens live video and audio sessions by building nested toolkit configuration XML, creating a
 * toolkit instance from it through a factory, and connecting that instance; the returned toolkit
 * object serves as the session id for every later call. Each public connect overload fills a
 * parameter object and funnels into the private LiveConnect helper. That helper builds either a
 * direct pipeline (a device source wrapped by decoder, subsampler, crop, resize and encoder or
 * converter elements) or, when forking is enabled, a configuration that reads a branch of shared
 * fork sources registered in a dictionary toolkit. Sessions and fork reference counts share
 * _stateLock, and LiveDisconnect releases both. Setter methods push runtime changes through update
 * keys that the generated XML ties to element attributes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.AdaptiveStreaming;
using VideoOS.Platform.Util.ToolkitXmlProviders;
using VideoOS.Toolkit;

namespace VideoOS.Platform.Common
{
    /// <summary>
    /// Derived classes supply the decoder, thread count, mask and multicast decisions through the
    /// abstract members, while the connection, fork sharing and XML building live here.
    /// </summary>
    internal abstract class InternalMediaServiceCommon : InternalMediaService
    {
        /// <summary>
        /// Creates toolkit instances from configuration XML and deletes them on disconnect; the
        /// dictionary toolkit is created through the same factory, and DisposeFactory releases it.
        /// </summary>
        private readonly IToolkitFactory _factory = new ToolkitFactory();
        /// <summary>
        /// Maps each created toolkit to its session data. LiveConnect adds the entry before
        /// connecting, so a failed connect can be cleaned up by LiveDisconnect, and its Count feeds
        /// GetDecoderThreads when XML is built.
        /// </summary>
        public readonly Dictionary<IToolkit, MediaSessionInfo> _mediaSessionInfos = new Dictionary<IToolkit, MediaSessionInfo>();
        /// <summary>
        /// Counts how many sessions use each fork id. The first registration stores the fork XML in
        /// the dictionary toolkit; the unregistration that brings the count to zero removes it
        /// again.
        /// </summary>
        public readonly Dictionary<string, int> _activeToolkitForkCounter = new Dictionary<string, int>();
        private readonly object _stateLock = new object();
        /// <summary>
        /// Suffix appended to the fork ids of a camera, keyed by its object id.
        /// MarkSessionForNoReuse increments it, so connects made after that build a new fork id
        /// instead of joining forks that already exist.
        /// </summary>
        private readonly Dictionary<Guid, string> _cameraForkIdPostfix = new Dictionary<Guid, string>();
        /// <summary>
        /// Holds fork configurations keyed by fork id, which the lookup element written by
        /// WriteToolkitBranch resolves. It is created lazily, once, by
        /// CheckAndCreateToolkitDictionary.
        /// </summary>
        private IDictionaryToolkit _toolkitDictionary;
        protected object _multicastConfigurationLock = new object();
        /// <summary>
        /// Keyed by device object id. ChangeMulticastConfiguration writes it,
        /// BuildIsSourceToolkitXml reads it when multicast is requested, and LiveDisconnect removes
        /// the entry named by OnLiveDisconnectMulticast. Every access takes
        /// _multicastConfigurationLock.
        /// </summary>
        protected Dictionary<Guid, MulticastConfiguration> _multicastConfigurations = new Dictionary<Guid, MulticastConfiguration>();

        /// <summary>
        /// Per-device multicast settings. When MulticastSupported is false the other fields keep
        /// their defaults and connects fall back to the server address.
        /// </summary>
        protected class MulticastConfiguration
        {
            public bool MulticastSupported;
            public string IpAddress;
            public int Port;
            public int Ssrc;
            public string PrivacyMask;
            public int PrivacyMaskVersion;
        }

        /// <summary>
        /// Data kept per connected toolkit. The fork id fields hold the names this session
        /// registered, so disconnect can release each of them; a null field means the session never
        /// registered that fork.
        /// </summary>
        public class MediaSessionInfo
        {
            public string IsForkId;
            public string JpegForkId;
            public string DecodeAllForkId;
            public string DecodeKeyforkId;
            public string BitmapForkId;
            public FQID DeviceFQID;
            /// <summary>
            /// LastPrivacyMask and LastPrivacyMaskId cache the most recent mask seen, so
            /// UpdatePrivacyMask rebuilds the string only when the mask id changes.
            /// </summary>
            public long LastPrivacyMaskId;
            public string LastPrivacyMask;
            /// <summary>
            /// Set by BuildIsSourceToolkitXml when a multicast configuration was applied;
            /// LiveDisconnect checks it to decide whether to call OnLiveDisconnectMulticast.
            /// </summary>
            public bool Multicast;

            internal MediaSessionInfo(FQID deviceFqid)
            {
                DeviceFQID = deviceFqid;
                IsForkId = null;
                JpegForkId = null;
                DecodeAllForkId = null;
                DecodeKeyforkId = null;
                BitmapForkId = null;
                LastPrivacyMaskId = PrivacyMaskProperty.UnknownId;
                LastPrivacyMask = null;
                Multicast = false;
            }
        }

        /// <summary>
        /// The returned string is written verbatim into the decoder_implementation attribute of
        /// every decoder element built here.
        /// </summary>
        public abstract string GetDecoderImplementation();
        /// <summary>
        /// Receives the current number of sessions and returns the value for the number_of_threads
        /// attribute; the count is read at the moment the XML is built.
        /// </summary>
        public abstract string GetDecoderThreads(int activeStreams);
        /// <summary>
        /// Supplies the initial removable_masks_lifted attribute; SetRemovableMasksLifted can
        /// change it later through its update key.
        /// </summary>
        public abstract string IsRemovableMasksLifted(FQID fqid);
        /// <summary>
        /// Called while _stateLock is held during disconnect of a multicast session. The returned
        /// id names the multicast configuration to drop, and Guid.Empty drops none.
        /// </summary>
        public abstract Guid OnLiveDisconnectMulticast(FQID fqid);

        protected void DisposeFactory()
        {
            _factory.Dispose();
        }

        /// <summary>
        /// Creates the toolkit and registers it, then connects it; the toolkit is returned as the
        /// session id. Any failure disconnects it again before the exception is rethrown, so a
        /// failed connect leaves neither a map entry nor fork counts behind.
        /// </summary>
        private object LiveConnect(string configurationXml, MediaSessionInfo sessionInfo, ISet<string> properties, TimeSpan connectTimeout)
        {
            ILiveSourceToolkit tk;
            // Creation and the map insertion happen together under the lock, so LiveDisconnect can
            // always find the session info of a toolkit that was returned or that failed to
            // connect.
            lock (_stateLock)
            {
                tk = _factory.CreateInstance(configurationXml) as ILiveSourceToolkit;
                if (tk == null)
                {
                    throw new DRARIVELException("Unknown Toolkit, or missing DLLs");
                }
                // Save session dictionary
                _mediaSessionInfos.Add(tk, sessionInfo);
            }

            // Connect runs outside the lock, so a slow connect bounded by connectTimeout does not
            // block other sessions from connecting or disconnecting.
            try
            {
                tk.Connect(properties, out _, connectTimeout);
            }
            catch (NotConnectedException ex)
            {
                // A NotConnectedException becomes a communication exception carrying the same
                // message, while any other exception is logged and wrapped in the general
                // exception type.
                LiveDisconnect(tk);
                throw new CommunicationDRARIVELException(ex.Message, ex);
            }
            catch (Exception e)
            {
                LiveDisconnect(tk);
                // Logging is skipped when no environment manager exists, but the wrapped exception
                // is thrown in both cases.
                if (EnvironmentManager.Instance != null)
                {
                    EnvironmentManager.Instance.Log(false, "LiveConnect", e.Message, e);
                }
                throw new DRARIVELException(e.Message, e);
            }
            return tk;
        }

        // helper
        private object LiveConnect(RawConnectParams parameters, Func<MediaSessionInfo, string, string> useForkConfXml, Func<MediaSessionInfo, Guid, string> configXml, ISet<string> properties, bool enableMulticast)
        {
            // The XML comes from one of the two callbacks, depending on whether a shared fork is
            // used.
            string xml;
            // A fresh session info is created for every connect; the fork builders and the source
            // builder fill in its fork ids and multicast flag.
            var sessionInfo = new MediaSessionInfo(parameters.DeviceFqid);

            // The fork path needs both the global fork setting and a fork callback, so the audio
            // connect, which passes null, always takes the direct path.
            if (UseFork() && useForkConfXml != null)
            {
                // Registers, or joins, the shared source fork for this device and stream; the
                // callback then builds the session XML that branches from that fork id.
                var forkId = CreateMediaForkWithIsSource(parameters, sessionInfo, enableMulticast);
                xml = useForkConfXml(sessionInfo, forkId);
            }
            else
            {
                // The callbacks passed by the callers of this helper ignore the stream id argument
                // and read the stream from their parameter objects.
                xml = configXml(sessionInfo, parameters.StreamId);
            }

            return LiveConnect(xml, sessionInfo, properties, parameters.ConnectTimeout);
        }

        public override object LiveVideoRawConnect(FQID deviceFqid, Guid streamId, string media, bool requestSignatures)
        {
            return LiveVideoRawConnect(deviceFqid, streamId, media, requestSignatures, false);
        }

        public override object LiveVideoRawConnect(FQID deviceFqid, Guid streamId, string media, bool requestSignatures, bool enableMulticast)
        {
            // The overloads default to no multicast and a timeout of -1 ms, the value .NET uses
            // for an infinite timeout.
            return LiveVideoRawConnect(deviceFqid, streamId, media, requestSignatures, enableMulticast, TimeSpan.FromMilliseconds(-1));
        }

        public override object LiveVideoRawConnect(FQID deviceFqid, Guid streamId, string media, bool requestSignatures, bool enableMulticast, TimeSpan connectTimeout)
        {
            var liveVideoRawConnect = new LiveVideoRawConnectParams
            {
                DeviceFqid = deviceFqid,
                StreamId = streamId,
                Media = media,
                RequestSignatures = requestSignatures,
                EnableMulticast = enableMulticast,
                ConnectTimeout = connectTimeout
            };

            return LiveVideoRawConnect(liveVideoRawConnect);
        }

        public override object LiveVideoRawConnect(LiveVideoRawConnectParams parameters)
        {
            // Frame properties requested from the toolkit on connect; signatures are added only
            // when requested, which is the fourth entry beyond the initial capacity of three.
            var properties = new HashSet<string>(3) { "Privacy_Mask", "Has_Motion", "Sequence_Number" };
            if (parameters.RequestSignatures) properties.Add("Recorded_Signatures");

            // In fork mode the session is a plain branch of the shared source fork and receives
            // the raw stream; otherwise it gets its own device source with the requested multicast
            // setting.
            return LiveConnect(parameters,
                (sessionInfo, isForkId) => BuildToolkitBranchRawXml(isForkId),
                (sessionInfo, strmId) => BuildIsSourceToolkitXml(parameters, sessionInfo, parameters.EnableMulticast),
                properties, parameters.EnableMulticast);
        }

        public override object LiveVideoConnect(FQID deviceFqid, int width, int height)
        {
            return LiveVideoConnect(deviceFqid, width, height, false, false);
        }

        public override object LiveVideoConnect(FQID deviceFqid, int width, int height, bool keepAspectRatio, bool fillSpace)
        {
            return LiveVideoConnect(deviceFqid, width, height, keepAspectRatio, fillSpace, false);
        }

        public override object LiveVideoConnect(FQID deviceFqid, int width, int height, bool keepAspectRatio, bool fillSpace, bool keyFramesOnly)
        {
            // Defaults: no aspect ratio handling, no fill, all frames, and Guid.Empty as the
            // stream, which omits the stream_id attribute from the source XML.
            return LiveVideoConnect(deviceFqid, width, height, keepAspectRatio, fillSpace, keyFramesOnly, System.Guid.Empty);
        }

        public override object LiveVideoConnect(FQID deviceFqid, int width, int height, bool keepAspectRatio, bool fillSpace, bool keyFramesOnly, System.Guid streamId)
        {
            var liveVideoConnect = new LiveVideoConnectParams
            {
                DeviceFqid = deviceFqid,
                Width = width,
                Height = height,
                KeepAspectRatio = keepAspectRatio,
                FillSpace = fillSpace,
                KeyFramesOnly = keyFramesOnly,
                StreamId = streamId
            };
            return LiveVideoConnect(liveVideoConnect);
        }

        public override object LiveVideoConnect(LiveVideoConnectParams parameters)
        {
            // In fork mode a shared decoding fork is created on top of the source fork. A session
            // with no size and no frame rate then reads from a further shared JPEG fork; any other
            // session gets its own encoder, crop, resize and subsampler chain branching from the
            // decoding fork.
            Func<MediaSessionInfo, string, string> useForkConfXml = (sessionInfo, forkId) =>
            {
                // Example: for source fork id F without key frames only, this registers
                // F_DecodeAll; a zero size and zero fps session then uses F_DecodeAll_Jpeg, shared
                // by all such sessions.
                var isForkId = CreateMediaForkWithDecodeSource(parameters.DeviceFqid, forkId, sessionInfo,
                    parameters.KeyFramesOnly);

                // check for special case - we should use a decoding fork to get a jpeg fork
                return parameters.Width == 0 && parameters.Height == 0 && parameters.Fps == 0
                    ? BuildForkUseXml(CreateMediaForkWithJpegSource(isForkId, sessionInfo))
                    : BuildForkToolkitJpegXml(isForkId, parameters);
            };

            // The direct path builds a complete private pipeline from device source to JPEG
            // encoder, and only the decoder implementation property is requested on connect.
            return LiveConnect(parameters,
                useForkConfXml,
                (sessionInfo, strmId) => BuildToolkitXml(parameters, sessionInfo),
                new HashSet<string>(1) { "Decoder_Implementation" }, parameters.EnableMulticast);
        }

        public override object LiveVideoConnect(FQID deviceFqid, int width, int height, BitmapFormat bitmapFormat)
        {
            // Defaults: no aspect ratio handling, no fill, all frames, no stream id, no multicast
            // and a -1 ms timeout.
            return LiveVideoConnect(deviceFqid, width, height, false, false, bitmapFormat);
        }

        public override object LiveVideoConnect(FQID deviceFqid, int width, int height, bool keepAspectRatio, bool fillSpace, BitmapFormat bitmapFormat)
        {
            return LiveVideoConnect(deviceFqid, width, height, keepAspectRatio, fillSpace, bitmapFormat, false);
        }

        public override object LiveVideoConnect(FQID deviceFqid, int width, int height, bool keepAspectRatio, bool fillSpace, BitmapFormat bitmapFormat, bool keyFramesOnly)
        {
            return LiveVideoConnect(deviceFqid, width, height, keepAspectRatio, fillSpace, bitmapFormat, keyFramesOnly, Guid.Empty);
        }

        public override object LiveVideoConnect(FQID deviceFqid, int width, int height, bool keepAspectRatio, bool fillSpace, BitmapFormat bitmapFormat, bool keyFramesOnly, Guid streamId)
        {
            return LiveVideoConnect(deviceFqid, width, height, keepAspectRatio, fillSpace, bitmapFormat, keyFramesOnly, streamId, false);
        }

        public override object LiveVideoConnect(FQID deviceFqid, int width, int height, bool keepAspectRatio, bool fillSpace, BitmapFormat bitmapFormat, bool keyFramesOnly, Guid streamId, bool enableMulticast)
        {
            return LiveVideoConnect(deviceFqid, width, height, keepAspectRatio, fillSpace, bitmapFormat, keyFramesOnly, streamId, enableMulticast, TimeSpan.FromMilliseconds(-1));
        }

        public override object LiveVideoConnect(FQID deviceFqid, int width, int height, bool keepAspectRatio, bool fillSpace, BitmapFormat bitmapFormat, bool keyFramesOnly, Guid streamId, bool enableMulticast, TimeSpan connectTimeout)
        {
            var liveVideoConnect = new LiveVideoConnectBitmapParams
            {
                DeviceFqid = deviceFqid,
                Width = width,
                Height = height,
                KeepAspectRatio = keepAspectRatio,
                FillSpace = fillSpace,
                BitmapFormat = bitmapFormat,
                KeyFramesOnly = keyFramesOnly,
                StreamId = streamId,
                EnableMulticast = enableMulticast,
                ConnectTimeout = connectTimeout
            };
            return LiveVideoConnect(liveVideoConnect);
        }

        public override object LiveVideoConnect(LiveVideoConnectBitmapParams parameters)
        {
            // Only a request for the original size in RGB24 at full frame rate can share decoded
            // frames; it then uses a shared decoding fork and a shared RGB24 conversion fork on
            // top of it.
            Func<MediaSessionInfo, string, string> useForkConfXml =
                (sessionInfo, forkId) =>
                {
                    // Math.Abs(parameters.Fps - 0) == 0 holds only for an fps of zero, so any
                    // frame rate limit takes the per-session path.
                    if (parameters.Width == 0 && parameters.Height == 0 && parameters.BitmapFormat == BitmapFormat.RGB24 && Math.Abs(parameters.Fps - 0) == 0)
                    {
                        var isForkId = CreateMediaForkWithDecodeSource(parameters.DeviceFqid, forkId, sessionInfo, parameters.KeyFramesOnly);
                        return BuildForkUseXml(CreateMediaForkWithBitmapSource(isForkId, sessionInfo));
                    }

                    // Any other request branches straight from the source fork, and the session
                    // XML contains its own decoder, so each such session decodes the stream by
                    // itself.
                    return BuildForkToolkitBitmapXml(forkId, parameters);
                };

            Func<MediaSessionInfo, Guid, string> configXml =
                (sessionInfo, strmId) => BuildToolkitXmlBitmap(parameters, sessionInfo);

            return LiveConnect(parameters, useForkConfXml, configXml, new HashSet<string>(1) { "Decoder_Implementation" }, parameters.EnableMulticast);
        }

        /// <summary>
        /// Records the multicast endpoint of a device for later connects and replaces any earlier
        /// entry for the same object id.
        /// </summary>
        public void ChangeMulticastConfiguration(Guid objectId, string ipAddress, int port, int ssrc, string privacyMask, int privacyMaskVersion)
        {
            var multicastConfiguration = new MulticastConfiguration();
            // An empty address stores an entry marked unsupported, so BuildIsSourceToolkitXml
            // keeps the server address for this device.
            if (ipAddress != string.Empty)
            {
                multicastConfiguration.MulticastSupported = true;
                multicastConfiguration.IpAddress = ipAddress;
                multicastConfiguration.Port = port;
                multicastConfiguration.Ssrc = ssrc;
                multicastConfiguration.PrivacyMask = privacyMask;
                multicastConfiguration.PrivacyMaskVersion = privacyMaskVersion;
            }
            else
            {
                multicastConfiguration.MulticastSupported = false;
                Trace.WriteLine("Multicast config not found");
            }
            // Only the dictionary write takes the lock; the configuration object is filled before
            // it becomes visible to readers.
            lock (_multicastConfigurationLock)
            {
                _multicastConfigurations[objectId] = multicastConfiguration;
            }
        }

        /// <summary>
        /// Passing null as the fork callback always takes the direct path, and the audio session
        /// requests no properties and never uses multicast.
        /// </summary>
        public override object LiveAudioConnect(PcmAudioConnectParams connectParameters)
        {
            return LiveConnect(connectParameters, null,
                (sessionInfo, strmId) =>
                {
                    var xmlProvider = new AudioDecoderXmlProvider(connectParameters);
                    // The audio decoder provider is chained to a device source for the same device
                    // and stream, and the combined configuration XML is used to create the
                    // toolkit.
                    xmlProvider.Chain(new IsSourceXmlProvider { Fqid = connectParameters.DeviceFqid, StreamId = connectParameters.StreamId });
                    return xmlProvider.ConfigurationXml;
                }, new HashSet<string>(), false);
        }

        /// <summary>
        /// Sends new PCM output parameters to a running audio session through the toolkit's update
        /// call; a session id that is not a live toolkit is ignored.
        /// </summary>
        public override void SetPcmParameters(object sessionId, uint channels, uint samplingRate, uint bitsPerSample)
        {
            if (sessionId is ILiveSourceToolkit tk)
            {
                var xmlProvider = new AudioDecoderXmlProvider
                {
                    Channels = channels,
                    SamplingRate = samplingRate,
                    BitsPerSample = bitsPerSample
                };
                xmlProvider.UpdateConfiguration(tk.UpdateConfiguration);
            }
        }

        /// <summary>
        /// Always reports true.
        /// </summary>
        public override bool Initialized => true;

        public override object LiveGet(object sessionId, TimeSpan waitTime)
        {
            // Calls the three-argument overload with false.
            return LiveGet(sessionId, waitTime, false);
        }

        /// <summary>
        /// Caches the privacy mask of a frame as a string: the grid size written as NxN, then one
        /// digit per cell, row by row, with '0' for cleared cells and '1' for all others. A null
        /// property resets the cache to unknown.
        /// </summary>
        private static void UpdatePrivacyMask(IPrivacyMaskProperty privacyMaskProperty, MediaSessionInfo sessionInfo)
        {
            if (privacyMaskProperty == null)
            {
                sessionInfo.LastPrivacyMask = null;
                sessionInfo.LastPrivacyMaskId = VideoOS.Toolkit.PrivacyMaskProperty.UnknownId;
                return;
            }

            // The mask is rebuilt when either id is unknown or the ids differ; otherwise the
            // cached string is kept as is.
            if (sessionInfo.LastPrivacyMaskId == VideoOS.Toolkit.PrivacyMaskProperty.UnknownId ||
                privacyMaskProperty.Id == VideoOS.Toolkit.PrivacyMaskProperty.UnknownId ||
                sessionInfo.LastPrivacyMaskId != privacyMaskProperty.Id)
            {
                // A grid size of zero means no mask: the string is cleared but the id is still
                // stored, so the next frame with the same id does not rebuild.
                var gridSize = (int)privacyMaskProperty.GridSize;
                if (gridSize == 0)
                {
                    // we no longer use a privacy mask
                    sessionInfo.LastPrivacyMask = null;
                    sessionInfo.LastPrivacyMaskId = privacyMaskProperty.Id;
                    return;
                }

                // new privacy mask is specified

                var mask = new StringBuilder(gridSize * gridSize + gridSize + 5);
                _ = mask.AppendFormat(CultureInfo.InvariantCulture, "{0}x{0}", gridSize);

                // Rows are the outer loop and columns the inner one. Example: a grid of 2 where
                // only cell (0,0) is clear yields "2x2" followed by "0111".
                for (byte y = 0; y < gridSize; y++)
                {
                    for (byte x = 0; x < gridSize; x++)
                    {
                        var cd = privacyMaskProperty.GetCellData(y, x);
                        _ = mask.Append(cd.Method == PrivacyMaskCellMethod.Clear ? '0' : '1');
                    }
                }

                sessionInfo.LastPrivacyMask = mask.ToString();
                sessionInfo.LastPrivacyMaskId = privacyMaskProperty.Id;
            }
        }

        public override void SetLiveModeStart(object sessionId, bool start)
        {
            SetLiveModeStart(sessionId, start, null);
        }

        /// <summary>
        /// Starts or stops the live stream of a session and throws if the session id is not a live
        /// toolkit.
        /// </summary>
        public override void SetLiveModeStart(object sessionId, bool start, IStreamSelectionParams streamSelectionParams)
        {
            var tk = sessionId as ILiveSourceToolkit;
            var sourceTk = sessionId as LivePlaybackSourceToolkit;
            if (tk == null)
            {
                throw new DRARIVELException("SetLiveModeStart sessionId is invalid");
            }

            if (start)
            {
                // Stream selection applies only when the session is a playback source toolkit and
                // parameters are given; otherwise the plain start is used.
                if (sourceTk != null && streamSelectionParams != null)
                {
                    sourceTk.StartLiveStream(streamSelectionParams.ToLiveStreamSelection());
                    return;
                }

                tk.StartLiveStream();
            }
            else
            {
                // Stopping ignores any stream selection parameters.
                tk.StopLiveStream();
            }
        }

        /// <summary>
        /// Stops and disconnects the toolkit, then deletes it and releases every fork it
        /// registered. A session id that is not a live toolkit is ignored.
        /// </summary>
        public override void LiveDisconnect(object sessionId)
        {
            if (sessionId is ILiveSourceToolkit tk)
            {
                // Errors from stopping or disconnecting are swallowed, so the instance is still
                // deleted and the fork counts are still released.
                try
                {
                    // In this special case we can do this without lock
                    tk.StopLiveStream();
                    tk.Disconnect();
                }
                catch
                {
                }

                // The multicast id is only recorded under _stateLock and acted on after that lock
                // is released, so the two locks are never held at the same time here.
                var multicastConfigurationToRemove = Guid.Empty;
                lock (_stateLock)
                {
                    _factory.DeleteInstance(tk);
                    if (_mediaSessionInfos.TryGetValue(tk, out var sessionInfo))
                    {
                        if (sessionInfo.Multicast)
                        {
                            multicastConfigurationToRemove = OnLiveDisconnectMulticast(sessionInfo.DeviceFQID);
                        }
                        // Forks are released from the consumers outward: the JPEG and bitmap forks
                        // first, then the decoding forks, then the source fork.
                        // UnregisterUseOfToolkit ignores the null ids of forks this session never
                        // created.
                        UnregisterUseOfToolkit(sessionInfo.JpegForkId);
                        UnregisterUseOfToolkit(sessionInfo.BitmapForkId);
                        UnregisterUseOfToolkit(sessionInfo.DecodeAllForkId);
                        UnregisterUseOfToolkit(sessionInfo.DecodeKeyforkId);
                        UnregisterUseOfToolkit(sessionInfo.IsForkId);
                        _ = _mediaSessionInfos.Remove(tk);
                    }
                    else
                    {
                        // A toolkit missing from the map is only logged; its instance has already
                        // been deleted above.
                        EnvironmentManager.Instance.Log(false, "Media LiveDisconnect", "Unable to free toolkit source, not found in dictionary");
                    }
                }
                if (multicastConfigurationToRemove != Guid.Empty)
                {
                    lock (_multicastConfigurationLock)
                    {
                        _ = _multicastConfigurations.Remove(multicastConfigurationToRemove);
                    }
                }
            }
        }

        /// <summary>
        /// token_key matches the update_key of the token element in the source XML, and
        /// WriteToolkitBranch forwards it, so a forked session also passes the new token on to the
        /// shared source.
        /// </summary>
        public override void SetNewToken(object sessionId, string token)
        {
            if (sessionId is ILiveSourceToolkit tk)
            {
                tk.UpdateConfiguration("token_key", token);
            }
        }

        public override void SetRemovableMasksLifted(object sessionId, bool lifted)
        {
            if (sessionId is ILiveSourceToolkit tk)
            {
                // The key is also forwarded by branches, so the flag reaches the decoder in a
                // shared decoding fork.
                tk.UpdateConfiguration("removable_masks_lifted_key", lifted ? "true" : "false");
            }
        }

        /// <summary>
        /// A zero fps disables the subsampler; any other value sets the interval first and then
        /// enables it. Example: fps 4 sets the interval to 250 ms.
        /// </summary>
        public override void SetFps(object sessionId, double fps)
        {
            if (sessionId is ILiveSourceToolkit tk)
            {
                if (Math.Abs(fps - 0) == 0)
                {
                    tk.UpdateConfiguration("fps_enable_key", "false");
                }
                else
                {
                    tk.UpdateConfiguration("interval_key", CalculateFrameInterval(fps));
                    tk.UpdateConfiguration("fps_enable_key", "true");
                }
            }
        }

        public override void SetWidthHeight(object sessionId, int width, int height)
        {
            SetWidthHeight(sessionId, width, height, true);
        }

        public override void SetWidthHeight(object sessionId, int width, int height, bool allowUpscaling)
        {
            // Both dimensions must be non-zero; otherwise the call changes nothing. The resize
            // keys change the output size, and the decode keys change the decoder's target
            // resolution.
            if (sessionId is ILiveSourceToolkit tk)
            {
                if (width != 0 && height != 0)
                {
                    tk.UpdateConfiguration("width_key", width.ToString() ?? "");
                    tk.UpdateConfiguration("height_key", height.ToString() ?? "");
                    tk.UpdateConfiguration("allow_upscaling_key", allowUpscaling ? "true" : "false");
                    tk.UpdateConfiguration("decode_width_key", ConvertToDecoderDimension(width));
                    tk.UpdateConfiguration("decode_height_key", ConvertToDecoderDimension(height));
                }
            }
        }

        public override void SetQuality(object sessionId, int quality)
        {
            if (sessionId is ILiveSourceToolkit tk)
            {
                // The quality_key is read by the jpeg_encoder element; sessions without an encoder
                // have no element with this key.
                tk.UpdateConfiguration("quality_key", quality.ToString() ?? "");
            }
        }

        /// <summary>
        /// The crop values are fractions of the frame. Example: x 0.25 and width 0.5 pass, while x
        /// 0.6 and width 0.5 sum to 1.1 and throw. A session id that is not a live toolkit is
        /// ignored without any check.
        /// </summary>
        public override void SetCropRectangle(object sessionId, double x, double y, double width, double height)
        {
            if (sessionId is ILiveSourceToolkit tk)
            {
                // verify the crop rectangle
                if (x >= 0 && y >= 0 && width >= 0 && height >= 0 &&
                    x + width <= 1 && y + height <= 1)
                {
                    // Fixed six-digit invariant formatting, so the toolkit always receives a dot
                    // as the decimal separator.
                    tk.UpdateConfiguration("cropx_key", x.ToString("0.000000", CultureInfo.InvariantCulture));
                    tk.UpdateConfiguration("cropy_key", y.ToString("0.000000", CultureInfo.InvariantCulture));
                    tk.UpdateConfiguration("cropwidth_key", width.ToString("0.000000", CultureInfo.InvariantCulture));
                    tk.UpdateConfiguration("cropheight_key", height.ToString("0.000000", CultureInfo.InvariantCulture));
                }
                else
                {
                    throw new InvalidParameterDRARIVELException("Crop Rectangle invalid: x=" + x + ", y=" + y + " width=" + width + ", height=" + height);
                }
            }
        }

        /// <summary>
        /// Increments the camera's fork id suffix: with no entry the suffix becomes "1", and the
        /// next call makes it "2". Sessions that already exist keep their forks, and later connects
        /// get new forks.
        /// </summary>
        public override void MarkSessionForNoReuse(object sessionId)
        {
            if (sessionId is ILiveSourceToolkit tk)
            {
                // This read and the write of _cameraForkIdPostfix happen under _stateLock.
                lock (_stateLock)
                {
                    if (_mediaSessionInfos.TryGetValue(tk, out var sessionInfo))
                    {
                        var fid = "";
                        var idx = 0;
                        if (_cameraForkIdPostfix.TryGetValue(sessionInfo.DeviceFQID.ObjectId, out fid))
                        {
                            // A stored suffix that cannot be parsed leaves idx at zero, so the new
                            // suffix is "1".
                            _ = int.TryParse(fid, out idx);
                        }
                        idx++;
                        _cameraForkIdPostfix[sessionInfo.DeviceFQID.ObjectId] = idx.ToString() ?? "";
                    }
                }
            }
        }

        public override void SetDecoderWidthHeight(object sessionId, int width, int height)
        {
            if (sessionId is ILiveSourceToolkit tk)
            {
                // Zero is sent as "-1", asking the decoder for the original size.
                tk.UpdateConfiguration("decode_width_key", ConvertToDecoderDimension(width));
                tk.UpdateConfiguration("decode_height_key", ConvertToDecoderDimension(height));
            }
        }

        public override void SetStreamSelectionParams(object sessionId, IStreamSelectionParams streamSelectionParams)
        {
            // A session that is not a playback source toolkit, or a null parameter set, is only
            // logged and then ignored.
            if (!(sessionId is LivePlaybackSourceToolkit liveSourceTk) || streamSelectionParams == null)
            {
                EnvironmentManager.Instance?.Log(false, "SetStreamSelectionParams", "Null parameter passed to the method");
                return;
            }

            liveSourceTk.UpdateLiveStreamSelection(streamSelectionParams.ToLiveStreamSelection());
        }

        #region Private methods

        // ReSharper disable once InconsistentNaming
        private static bool UseFork()
        {
            // Read on every connect, so changing the setting affects only sessions connected after
            // the change.
            return Util.MediaCommonUtility.IsToolkitForkEnabled();
        }

        // ReSharper disable once InconsistentNaming
        internal static string ConvertToMedia(FQID fqid)
        {
            // Produces the media_type value written into the source XML.
            return ToMediaConverter.ToMedia(fqid);
        }

        /// <summary>
        /// Reference counts a fork. Only the first registration stores its XML in the dictionary
        /// toolkit, and later callers with the same name only increment the count, so their XML is
        /// ignored. CheckAndCreateToolkitDictionary must have run before the first registration.
        /// </summary>
        private void RegisterUseOfToolkit(string toolkitForkName, string xml)
        {
            lock (_stateLock)
            {
                if (_activeToolkitForkCounter.ContainsKey(toolkitForkName))
                {
                    _activeToolkitForkCounter[toolkitForkName]++;
                }
                else
                {
                    _activeToolkitForkCounter.Add(toolkitForkName, 1);
                    _toolkitDictionary.Add(toolkitForkName, xml);
                }
            }
        }

        /// <summary>
        /// Decrements a fork's count and, at zero or below, removes the fork from both the
        /// dictionary toolkit and the counter. Null and unknown names are ignored.
        /// </summary>
        private void UnregisterUseOfToolkit(string toolkitForkName)
        {
            if (toolkitForkName != null)
            {
                lock (_stateLock)
                {
                    if (_activeToolkitForkCounter.ContainsKey(toolkitForkName))
                    {
                        _activeToolkitForkCounter[toolkitForkName]--;
                        if (_activeToolkitForkCounter[toolkitForkName] <= 0)
                        {
                            // A failure to remove the dictionary entry is swallowed, so the
                            // counter entry is still dropped.
                            try
                            {
                                _toolkitDictionary.Remove(toolkitForkName);
                            }
                            catch
                            {
                            }

                            _ = _activeToolkitForkCounter.Remove(toolkitForkName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the id of the shared source fork, registers the fork with a device source inside
        /// it, and records the id in the session. Sessions for the same device, stream and suffix
        /// share the fork.
        /// </summary>
        private string CreateMediaForkWithIsSource(RawConnectParams parameters, MediaSessionInfo sessionInfo, bool enableMulticast)
        {
            var idx = "";
            lock (_stateLock)
            {
                // With no suffix stored, idx is null, and the string concatenation below treats it
                // as empty.
                _ = _cameraForkIdPostfix.TryGetValue(parameters.DeviceFqid.ObjectId, out idx);
            }
            // The fork id is the device object id, the stream id and the suffix concatenated, so
            // each stream gets its own fork and a new suffix separates later sessions.
            var fid = parameters.DeviceFqid.ObjectId + parameters.StreamId.ToString() + idx;

            // The dictionary must exist before RegisterUseOfToolkit adds the fork XML to it.
            CheckAndCreateToolkitDictionary();

            // The source XML is built on every call, which also sets the session's multicast flag,
            // but only the first registration's XML is stored for the fork.
            var xml = BuildIsSourceToolkitXml(parameters, sessionInfo, enableMulticast);
            // The fork wrapper keeps up to 30 queued items and buffers the current GOP around the
            // device source.
            var stringXml = "<toolkit type=\"source\"><provider>mfork</provider><config><max_queue_length>30</max_queue_length><buffer_current_gop/>" + xml + "</config></toolkit>";
            RegisterUseOfToolkit(fid, stringXml);
            sessionInfo.IsForkId = fid;
            return fid;
        }

        /// <summary>
        /// Registers a shared decoding fork that reads from the given fork. A size of 0 by 0
        /// becomes -1 in the decoder, which means the original resolution.
        /// </summary>
        private string CreateMediaForkWithDecodeSource(FQID fqid, string forkId, MediaSessionInfo sessionInfo,
            bool keyFramesOnly)
        {
            var xml = BuildForkToolkitDecodingXml(fqid, forkId, keyFramesOnly, 0, 0);
            var stringXml = "<toolkit type=\"source\"><provider>mfork</provider><config>" + xml + "</config></toolkit>";

            // Key-frame and full decoding forks get different suffixes, so the two kinds are never
            // shared.
            var idx = keyFramesOnly ? "_DecodeKey" : "_DecodeAll";
            var fid = forkId + idx;

            RegisterUseOfToolkit(fid, stringXml);
            sessionInfo.DecodeAllForkId = fid;
            return fid;
        }

        /// <summary>
        /// Registers a shared JPEG encoder fork over the given decoding fork, with the encoder's
        /// default settings and no resize, crop or subsampling.
        /// </summary>
        private string CreateMediaForkWithJpegSource(string forkId, MediaSessionInfo sessionInfo)
        {
            var xml = BuildForkToolkitJpegXml(forkId);
            var stringXml = "<toolkit type=\"source\"><provider>mfork</provider><config>" + xml + "</config></toolkit>";
            var fid = forkId + "_Jpeg";
            RegisterUseOfToolkit(fid, stringXml);
            sessionInfo.JpegForkId = fid;
            return fid;
        }

        /// <summary>
        /// Registers a shared fork that converts decoded frames from the given fork to RGB24.
        /// </summary>
        private string CreateMediaForkWithBitmapSource(string forkId, MediaSessionInfo sessionInfo)
        {
            var xml = BuildForkToolkitBitmapOnDecoderXml(forkId);
            var stringXml = "<toolkit type=\"source\"><provider>mfork</provider><config>" + xml + "</config></toolkit>";
            var fid = forkId + "_Bitmap";
            RegisterUseOfToolkit(fid, stringXml);
            sessionInfo.BitmapForkId = fid;
            return fid;
        }

        /// <summary>
        /// Builds session XML that only reads a branch of the named fork. Once the XmlTextWriter
        /// owns the StringWriter, disposing the writer closes it, so the local is cleared and the
        /// finally block closes the StringWriter only if the writer was never created.
        /// </summary>
        private static string BuildForkUseXml(string forkId)
        {
            var stringBuilder = new StringBuilder();
            var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture);
            try
            {
                using (var writer = new XmlTextWriter(stringWriter))
                {
                    stringWriter = null;
                    WriteToolkitBranch(writer, forkId);

                    writer.Flush();
                    return stringBuilder.ToString();
                }
            }
            finally
            {
                stringWriter?.Close();
            }
        }

        private static string ConvertToDecoderDimension(int dim)
        {
            // in the image server width=0 and height=0 means use the original size, while width=0,height=1 means no picture. This converts as we want it
            return dim == 0 ? "-1" : dim.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds the direct JPEG pipeline. The elements nest from the outside in as encoder,
        /// optional resize, crop, subsampler, decoder and device source, so frames flow from the
        /// source outward to the encoder. Missing login settings for the device throw before any
        /// XML is written.
        /// </summary>
        private string BuildToolkitXml(LiveVideoConnectParams parameters, MediaSessionInfo sessionInfo)
        {
            var loginSettings = LoginSettingsCache.GetLoginSettings(parameters.DeviceFqid);
            if (loginSettings == null)
            {
                throw new CommunicationDRARIVELException("LoginSettings not found");
            }

            var stringBuilder = new StringBuilder();
            using (var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture))
            using (var writer = new XmlTextWriter(stringWriter))
            {
                writer.WriteStartElement("toolkit");
                writer.WriteAttributeString("type", "source");

                writer.WriteElementString("provider", "mmp");

                writer.WriteStartElement("config");
                writer.WriteStartElement("jpeg_encoder");
                writer.WriteAttributeString("quality_update_key", "quality_key");

                // Writes zero, one or two open resize elements; WriteResizeTransformEnd below must
                // receive the same parameters so the closings match.
                WriteResizeTransformStart(writer, parameters, parameters.AllowUpscaling);

                writer.WriteStartElement("image_crop");
                WriteCropAttributes(writer);

                WriteSubsamplerElement(parameters.Fps, writer);

                // Key-frame-only sessions get a decoder element that decodes only key frames.
                writer.WriteStartElement(parameters.KeyFramesOnly ? "key_frames_only_video_decoder" : "video_decoder");
                writer.WriteAttributeString("normalize_pixel_aspect_ratio", "true");

                var decoderImplementation = GetDecoderImplementation();
                writer.WriteAttributeString("decoder_implementation", decoderImplementation);

                writer.WriteAttributeString("number_of_threads", GetDecoderThreads(_mediaSessionInfos.Count));

                writer.WriteAttributeString("removable_masks_lifted", IsRemovableMasksLifted(parameters.DeviceFqid));
                writer.WriteAttributeString("removable_masks_lifted_update_key", "removable_masks_lifted_key");

                // Zero dimensions become -1, so a session without a size decodes at the original
                // resolution.
                writer.WriteAttributeString("target_resolution_width", ConvertToDecoderDimension(parameters.Width));
                writer.WriteAttributeString("target_resolution_width_update_key", "decode_width_key");

                writer.WriteAttributeString("target_resolution_height", ConvertToDecoderDimension(parameters.Height));
                writer.WriteAttributeString("target_resolution_height_update_key", "decode_height_key");

                // The device source XML is inserted raw as the decoder's child.
                writer.WriteRaw(BuildIsSourceToolkitXml(parameters, sessionInfo, parameters.EnableMulticast));

                // Closes the decoder, the subsampler and the crop, in that order.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                WriteResizeTransformEnd(writer, parameters);

                // Closes the encoder, the config and the outer toolkit.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.Flush();
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Same chain as the direct JPEG pipeline, but a branch of a decoding fork replaces the
        /// decoder and the device source, so decoding is shared and encoding is per session.
        /// </summary>
        private static string BuildForkToolkitJpegXml(string branchId, LiveVideoConnectParams parameters)
        {
            var stringBuilder = new StringBuilder();
            using (var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture))
            using (var writer = new XmlTextWriter(stringWriter))
            {
                writer.WriteStartElement("toolkit");
                writer.WriteAttributeString("type", "source");

                writer.WriteElementString("provider", "mmp");

                writer.WriteStartElement("config");
                writer.WriteStartElement("jpeg_encoder");
                writer.WriteAttributeString("quality_update_key", "quality_key");

                WriteResizeTransformStart(writer, parameters, parameters.AllowUpscaling);

                writer.WriteStartElement("image_crop");
                WriteCropAttributes(writer);

                WriteSubsamplerElement(parameters.Fps, writer);

                WriteToolkitBranch(writer, branchId);

                // Closes the subsampler and the crop; the decoder's place is taken by the
                // self-contained branch.
                writer.WriteEndElement();
                writer.WriteEndElement();

                WriteResizeTransformEnd(writer, parameters);

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.Flush();
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Writes the frame rate limiter. With fps 0 it is disabled with a 250 ms placeholder
        /// interval, so SetFps can enable it later through the same keys. Example: fps 10 writes
        /// interval 100, enabled.
        /// </summary>
        private static void WriteSubsamplerElement(double fps, XmlWriter xw)
        {
            xw.WriteStartElement("video_subsampler");
            xw.WriteAttributeString("interval_update_key", "interval_key");
            xw.WriteAttributeString("enable_update_key", "fps_enable_key");

            if (Math.Abs(fps - 0) == 0)
            {
                xw.WriteAttributeString("interval", "250");
                xw.WriteAttributeString("enable", "false");
            }
            else
            {
                xw.WriteAttributeString("interval", CalculateFrameInterval(fps));
                xw.WriteAttributeString("enable", "true");
            }
        }

        private static string CalculateFrameInterval(double fps)
        {
            // Convert.ToInt32 rounds to the nearest integer, with ties going to even. Example: fps
            // 3 gives 333.33, written as "333", and fps 0.5 gives "2000". Both callers handle fps
            // 0 before reaching this.
            return Convert.ToInt32( (1000 / fps)).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds the shared JPEG fork: an encoder with default settings directly over a branch of
        /// the decoding fork.
        /// </summary>
        private static string BuildForkToolkitJpegXml(string branchId)
        {
            var stringBuilder = new StringBuilder();
            var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture);
            try
            {
                using (var writer = new XmlTextWriter(stringWriter))
                {
                    stringWriter = null;

                    writer.WriteStartElement("toolkit");
                    writer.WriteAttributeString("type", "source");

                    writer.WriteElementString("provider", "mmp");
                    writer.WriteStartElement("config");
                    writer.WriteStartElement("jpeg_encoder");

                    WriteToolkitBranch(writer, branchId);

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.Flush();
                    return stringBuilder.ToString();
                }
            }
            finally
            {
                stringWriter?.Close();
            }
        }

        /// <summary>
        /// Builds the direct bitmap pipeline. It matches the JPEG pipeline, but a color format
        /// conversion to the requested format is the outermost element, and upscaling is always
        /// allowed.
        /// </summary>
        private string BuildToolkitXmlBitmap(LiveVideoConnectBitmapParams parameters, MediaSessionInfo sessionInfo)
        {
            var loginSettings = LoginSettingsCache.GetLoginSettings(parameters.DeviceFqid);
            if (loginSettings == null)
            {
                throw new CommunicationDRARIVELException("LoginSettings not found");
            }

            var stringBuilder = new StringBuilder();
            var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture);
            try
            {
                using (var writer = new XmlTextWriter(stringWriter))
                {
                    stringWriter = null;

                    writer.WriteStartElement("toolkit");
                    writer.WriteAttributeString("type", "source");

                    writer.WriteElementString("provider", "mmp");

                    writer.WriteStartElement("config");
                    writer.WriteStartElement("image_color_format_convert");
                    // The enum name of the bitmap format is written as the format attribute.
                    writer.WriteAttributeString("format", parameters.BitmapFormat.ToString());

                    WriteResizeTransformStart(writer, parameters, true);

                    writer.WriteStartElement("image_crop");
                    WriteCropAttributes(writer);

                    WriteSubsamplerElement(parameters.Fps, writer);

                    writer.WriteStartElement(parameters.KeyFramesOnly ? "key_frames_only_video_decoder" : "video_decoder");
                    writer.WriteAttributeString("normalize_pixel_aspect_ratio", "true");

                    var decoderImplementation = GetDecoderImplementation();
                    writer.WriteAttributeString("decoder_implementation", decoderImplementation);

                    writer.WriteAttributeString("number_of_threads", GetDecoderThreads(_mediaSessionInfos.Count));

                    writer.WriteAttributeString("removable_masks_lifted", IsRemovableMasksLifted(parameters.DeviceFqid));
                    writer.WriteAttributeString("removable_masks_lifted_update_key", "removable_masks_lifted_key");

                    writer.WriteAttributeString("target_resolution_width", ConvertToDecoderDimension(parameters.Width));
                    writer.WriteAttributeString("target_resolution_width_update_key", "decode_width_key");

                    writer.WriteAttributeString("target_resolution_height", ConvertToDecoderDimension(parameters.Height));
                    writer.WriteAttributeString("target_resolution_height_update_key", "decode_height_key");

                    writer.WriteRaw(BuildIsSourceToolkitXml(parameters, sessionInfo, parameters.EnableMulticast));

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    WriteResizeTransformEnd(writer, parameters);

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.Flush();
                    return stringBuilder.ToString();
                }
            }
            finally
            {
                stringWriter?.Close();
            }
        }

        /// <summary>
        /// Per-session bitmap XML for the fork path. It branches from the shared source fork and
        /// keeps its own decoder, so every such session decodes separately.
        /// </summary>
        private string BuildForkToolkitBitmapXml(string branchId, LiveVideoConnectBitmapParams parameters)
        {
            var stringBuilder = new StringBuilder();
            var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture);
            try
            {
                using (var writer = new XmlTextWriter(stringWriter))
                {
                    stringWriter = null;

                    writer.WriteStartElement("toolkit");
                    writer.WriteAttributeString("type", "source");

                    writer.WriteElementString("provider", "mmp");

                    writer.WriteStartElement("config");
                    writer.WriteStartElement("image_color_format_convert");
                    writer.WriteAttributeString("format", parameters.BitmapFormat.ToString());

                    WriteResizeTransformStart(writer, parameters, true);

                    writer.WriteStartElement("image_crop");
                    WriteCropAttributes(writer);

                    WriteSubsamplerElement(parameters.Fps, writer);

                    writer.WriteStartElement(parameters.KeyFramesOnly ? "key_frames_only_video_decoder" : "video_decoder");
                    writer.WriteAttributeString("normalize_pixel_aspect_ratio", "true");

                    var decoderImplementation = GetDecoderImplementation();
                    writer.WriteAttributeString("decoder_implementation", decoderImplementation);

                    writer.WriteAttributeString("number_of_threads", GetDecoderThreads(_mediaSessionInfos.Count));

                    writer.WriteAttributeString("removable_masks_lifted", IsRemovableMasksLifted(parameters.DeviceFqid));
                    writer.WriteAttributeString("removable_masks_lifted_update_key", "removable_masks_lifted_key");

                    writer.WriteAttributeString("target_resolution_width", ConvertToDecoderDimension(parameters.Width));
                    writer.WriteAttributeString("target_resolution_width_update_key", "decode_width_key");

                    writer.WriteAttributeString("target_resolution_height", ConvertToDecoderDimension(parameters.Height));
                    writer.WriteAttributeString("target_resolution_height_update_key", "decode_height_key");

                    // The branch replaces the device source as the decoder's input.
                    WriteToolkitBranch(writer, branchId);

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    WriteResizeTransformEnd(writer, parameters);

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.Flush();
                    return stringBuilder.ToString();
                }
            }
            finally
            {
                stringWriter?.Close();
            }
        }

        /// <summary>
        /// Builds the shared bitmap fork: an RGB24 conversion over a branch of the decoding fork,
        /// with no resize or crop.
        /// </summary>
        private static string BuildForkToolkitBitmapOnDecoderXml(string branchId)
        {
            var stringBuilder = new StringBuilder();
            var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture);
            try
            {
                using (var writer = new XmlTextWriter(stringWriter))
                {
                    stringWriter = null;

                    writer.WriteStartElement("toolkit");
                    writer.WriteAttributeString("type", "source");

                    writer.WriteElementString("provider", "mmp");

                    writer.WriteStartElement("config");
                    writer.WriteStartElement("image_color_format_convert");
                    writer.WriteAttributeString("format", BitmapFormat.RGB24.ToString());

                    WriteToolkitBranch(writer, branchId);

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.Flush();
                    return stringBuilder.ToString();
                }
            }
            finally
            {
                stringWriter?.Close();
            }
        }

        /// <summary>
        /// Opens the resize elements but leaves them open for the caller. Nothing is written unless
        /// both width and height are non-zero. Keeping the aspect ratio while filling the space
        /// uses one filled resize. Otherwise a plain resize encloses a boxed resize, and their
        /// enable flags are opposite, so only one of them acts.
        /// </summary>
        private static void WriteResizeTransformStart(XmlWriter xw, TranscodedVideoConnectParams parameters,
            bool allowUpscaling)
        {
            var width = parameters.Width;
            var height = parameters.Height;
            var keepAspectRatio = parameters.KeepAspectRatio;
            var fillSpace = parameters.FillSpace;

            if (width != 0 && height != 0)
            {
                if (keepAspectRatio && fillSpace)
                {
                    xw.WriteStartElement("image_filled_resize");
                    xw.WriteAttributeString("width", width.ToString() ?? "");
                    xw.WriteAttributeString("width_update_key", "width_key");
                    xw.WriteAttributeString("height", height.ToString() ?? "");
                    xw.WriteAttributeString("height_update_key", "height_key");
                    xw.WriteAttributeString("allow_upscaling", allowUpscaling ? "true" : "false");
                    xw.WriteAttributeString("allow_upscaling_update_key", "allow_upscaling_key");
                }
                else
                {
                    xw.WriteStartElement("image_resize");
                    xw.WriteAttributeString("width", width.ToString() ?? "");
                    xw.WriteAttributeString("width_update_key", "width_key");
                    xw.WriteAttributeString("height", height.ToString() ?? "");
                    xw.WriteAttributeString("height_update_key", "height_key");
                    xw.WriteAttributeString("allow_upscaling", allowUpscaling ? "true" : "false");
                    xw.WriteAttributeString("allow_upscaling_update_key", "allow_upscaling_key");
                    // Example: keep aspect ratio without fill gives the plain resize enable false
                    // and the boxed resize enable true, so the image is fitted inside the box.
                    xw.WriteAttributeString("enable", keepAspectRatio ? "false" : "true");
                    xw.WriteAttributeString("keep_pixel_aspect_ratio", "true");
                    xw.WriteAttributeString("enable_update_key", "imageresize_key");

                    xw.WriteStartElement("image_boxed_resize");
                    xw.WriteAttributeString("width", width.ToString() ?? "");
                    xw.WriteAttributeString("width_update_key", "width_key");
                    xw.WriteAttributeString("height", height.ToString() ?? "");
                    xw.WriteAttributeString("height_update_key", "height_key");
                    xw.WriteAttributeString("allow_upscaling", allowUpscaling ? "true" : "false");
                    xw.WriteAttributeString("allow_upscaling_update_key", "allow_upscaling_key");
                    xw.WriteAttributeString("enable", keepAspectRatio ? "true" : "false");
                    xw.WriteAttributeString("enable_update_key", "ibresize_key");
                }
            }
        }

        /// <summary>
        /// Closes exactly what WriteResizeTransformStart opened for the same parameters: nothing,
        /// one element, or the two nested ones.
        /// </summary>
        private static void WriteResizeTransformEnd(XmlWriter xw, TranscodedVideoConnectParams parameters)
        {
            var width = parameters.Width;
            var height = parameters.Height;
            var keepAspectRatio = parameters.KeepAspectRatio;
            var fillSpace = parameters.FillSpace;

            if (width != 0 && height != 0)
            {
                if (keepAspectRatio && fillSpace)
                {
                    xw.WriteEndElement();
                }
                else
                {
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Starts with the full frame, offsets 0 and size 1, which SetCropRectangle can change
        /// through the four crop keys.
        /// </summary>
        private static void WriteCropAttributes(XmlWriter xw)
        {
            xw.WriteAttributeString("offset_x", "0.0");
            xw.WriteAttributeString("offset_x_update_key", "cropx_key");
            xw.WriteAttributeString("offset_y", "0.0");
            xw.WriteAttributeString("offset_y_update_key", "cropy_key");
            xw.WriteAttributeString("width", "1.0");
            xw.WriteAttributeString("width_update_key", "cropwidth_key");
            xw.WriteAttributeString("height", "1.0");
            xw.WriteAttributeString("height_update_key", "cropheight_key");
        }

        /// <summary>
        /// Writes a fork reader that takes a branch of the fork found under branchId in the
        /// dictionary toolkit. On overflow it skips to the most recent GOP. Token, mask and decoder
        /// size updates are forwarded to the fork, while size, crop, fps and quality keys stay with
        /// this session's own elements.
        /// </summary>
        private static void WriteToolkitBranch(XmlWriter xw, string branchId)
        {
            xw.WriteStartElement("toolkit");
            xw.WriteAttributeString("type", "source");

            xw.WriteElementString("provider", "mfork");

            xw.WriteStartElement("config");
            xw.WriteStartElement("get_branch");
            xw.WriteElementString("on_overflow_skip_to_most_recent_gop", "");

            xw.WriteStartElement("forward_configuration_update");
            xw.WriteAttributeString("key", "token_key");
            xw.WriteEndElement();

            xw.WriteStartElement("forward_configuration_update");
            xw.WriteAttributeString("key", "removable_masks_lifted_key");
            xw.WriteEndElement();

            xw.WriteStartElement("forward_configuration_update");
            xw.WriteAttributeString("key", "decode_width_key");
            xw.WriteEndElement();

            xw.WriteStartElement("forward_configuration_update");
            xw.WriteAttributeString("key", "decode_height_key");
            xw.WriteEndElement();

            // The nested generic toolkit performs the lookup by name in the dictionary filled by
            // RegisterUseOfToolkit.
            xw.WriteStartElement("toolkit");
            xw.WriteAttributeString("type", "generic");

            xw.WriteElementString("provider", "mtd");

            xw.WriteStartElement("config");
            xw.WriteStartElement("lookup");
            xw.WriteAttributeString("name", branchId);
            // Closes the lookup, its config and the inner toolkit, then get_branch, the config and
            // the branch toolkit.
            xw.WriteEndElement();
            xw.WriteEndElement();
            xw.WriteEndElement();

            xw.WriteEndElement();
            xw.WriteEndElement();

            xw.WriteEndElement();
        }

        /// <summary>
        /// Builds a decoder over a branch of branchId. The fqid is used only for the removable
        /// masks setting, and the callers pass a size of 0 by 0.
        /// </summary>
        private string BuildForkToolkitDecodingXml(FQID fqid, string branchId, bool keyFramesOnly, int width, int height)
        {
            var stringBuilder = new StringBuilder();
            var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture);
            try
            {
                using (var writer = new XmlTextWriter(stringWriter))
                {
                    stringWriter = null;

                    writer.WriteStartElement("toolkit");
                    writer.WriteAttributeString("type", "source");

                    writer.WriteElementString("provider", "mmp");

                    writer.WriteStartElement("config");
                    writer.WriteStartElement(keyFramesOnly ? "key_frames_only_video_decoder" : "video_decoder");

                    writer.WriteAttributeString("normalize_pixel_aspect_ratio", "true");

                    var decoderImplementation = GetDecoderImplementation();
                    writer.WriteAttributeString("decoder_implementation", decoderImplementation);

                    writer.WriteAttributeString("number_of_threads", GetDecoderThreads(_mediaSessionInfos.Count));

                    writer.WriteAttributeString("removable_masks_lifted", IsRemovableMasksLifted(fqid));
                    writer.WriteAttributeString("removable_masks_lifted_update_key", "removable_masks_lifted_key");

                    writer.WriteAttributeString("target_resolution_width", ConvertToDecoderDimension(width));
                    writer.WriteAttributeString("target_resolution_width_update_key", "decode_width_key");

                    writer.WriteAttributeString("target_resolution_height", ConvertToDecoderDimension(height));
                    writer.WriteAttributeString("target_resolution_height_update_key", "decode_height_key");

                    WriteToolkitBranch(writer, branchId);

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.Flush();
                    return stringBuilder.ToString();
                }
            }
            finally
            {
                stringWriter?.Close();
            }
        }

        /// <summary>
        /// Builds session XML that reads a branch of the source fork directly, so the session
        /// receives undecoded frames.
        /// </summary>
        private static string BuildToolkitBranchRawXml(string branchId)
        {
            var stringBuilder = new StringBuilder();
            var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture);
            try
            {
                using (var writer = new XmlTextWriter(stringWriter))
                {
                    stringWriter = null;
                    WriteToolkitBranch(writer, branchId);

                    writer.Flush();
                    return stringBuilder.ToString();
                }
            }
            finally
            {
                stringWriter?.Close();
            }
        }

        /// <summary>
        /// Builds the device source XML: server address, device and stream, optional privacy mask,
        /// token authorization and queue size. Multicast replaces the server address with the
        /// configured multicast address only when requested and supported for the device.
        /// </summary>
        private string BuildIsSourceToolkitXml(RawConnectParams parameters, MediaSessionInfo sessionInfo, bool enableMulticast)
        {
            var fqid = parameters.DeviceFqid;
            var loginSettings = LoginSettingsCache.GetLoginSettings(fqid);
            if (loginSettings == null)
            {
                throw new CommunicationDRARIVELException("LoginSettings not found");
            }
            var deviceType = ConvertToMedia(fqid);

            // The default address is the scheme, host and port of the server that owns the device.
            var baseUri = new UriBuilder(fqid.ServerId.ServerScheme, fqid.ServerId.ServerHostname,
                fqid.ServerId.Serverport);

            var stringBuilder = new StringBuilder();
            var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture);
            try
            {
                using (var writer = new XmlTextWriter(stringWriter))
                {
                    stringWriter = null;

                    writer.WriteStartElement("toolkit");
                    writer.WriteAttributeString("type", "source");

                    writer.WriteElementString("provider", "is");

                    writer.WriteStartElement("config");

                    writer.WriteElementString("media_type", deviceType);

                    MulticastConfiguration multicastConfiguration = null;
                    // Cleared on every build, so the session is marked as multicast only if this
                    // build applied a multicast configuration.
                    sessionInfo.Multicast = false;
                    writer.WriteStartElement("server_uri");
                    if (enableMulticast)
                    {
                        lock (_multicastConfigurationLock)
                        {
                            if (_multicastConfigurations.TryGetValue(fqid.ObjectId, out multicastConfiguration) && multicastConfiguration.MulticastSupported)
                            {
                                // The multicast endpoint always uses the http scheme with the
                                // configured address and port.
                                baseUri = new UriBuilder(Uri.UriSchemeHttp, multicastConfiguration.IpAddress, multicastConfiguration.Port);
                                writer.WriteAttributeString("multicast", "true");
                                // A negative ssrc omits the attribute.
                                if (multicastConfiguration.Ssrc >= 0)
                                {
                                    writer.WriteAttributeString("ssrc", multicastConfiguration.Ssrc.ToString(CultureInfo.InvariantCulture));
                                }
                                sessionInfo.Multicast = true;
                                Trace.WriteLine("Multicast config used: " + multicastConfiguration.IpAddress + ":" + multicastConfiguration.Port.ToString(CultureInfo.InvariantCulture) + "," + multicastConfiguration.Ssrc.ToString());
                            }
                            else
                            {
                                Trace.WriteLine("No multicast configuration found or multicast not supported");
                            }
                        }
                    }
                    writer.WriteString(baseUri.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("device_id");
                    // Guid.Empty means no stream id, and the stream_id attribute is then left out.
                    if (parameters.StreamId != Guid.Empty)
                    {
                        writer.WriteAttributeString("stream_id", parameters.StreamId.ToString());
                    }
                    // The device id is written as the object id in upper case with invariant
                    // culture.
                    writer.WriteString(fqid.ObjectId.ToString().ToUpper(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();

                    // The privacy mask only comes from a multicast configuration that was found
                    // for the device and has a non-empty mask string.
                    if (multicastConfiguration != null && !string.IsNullOrEmpty(multicastConfiguration.PrivacyMask))
                    {
                        writer.WriteStartElement("privacy_mask");
                        writer.WriteAttributeString("version", multicastConfiguration.PrivacyMaskVersion.ToString(CultureInfo.InvariantCulture));
                        writer.WriteString(multicastConfiguration.PrivacyMask);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("authorization");
                    writer.WriteAttributeString("method", "token");
                    writer.WriteStartElement("token");
                    // The update key lets SetNewToken replace the token on a running source.
                    writer.WriteAttributeString("update_key", "token_key");
                    writer.WriteString(loginSettings.Token);
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteElementString("maximum_queue_size", "30");
                    // SendInitialImage is written in yes/no form.
                    writer.WriteElementString("sendinitialimage",
                        Util.BoolExtensions.ToYesNo(parameters.SendInitialImage));

                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.Flush();
                    return stringBuilder.ToString();
                }
            }
            finally
            {
                stringWriter?.Close();
            }
        }

        /// <summary>
        /// Creates the dictionary toolkit once, under _stateLock: an empty generic toolkit whose
        /// entries are later added and removed by the register and unregister methods.
        /// </summary>
        private void CheckAndCreateToolkitDictionary()
        {
            lock (_stateLock)
            {
                if (_toolkitDictionary != null)
                {
                    return;
                }

                var xml = "";
                var stringBuilder = new StringBuilder();
                var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture);
                try
                {
                    using (var writer = new XmlTextWriter(stringWriter))
                    {
                        stringWriter = null;
                        writer.WriteStartElement("toolkit");
                        writer.WriteAttributeString("type", "generic");

                        writer.WriteElementString("provider", "mtd");
                        writer.WriteStartElement("config"); // Empty element

                        writer.WriteEndElement();

                        writer.WriteEndElement();

                        writer.Flush();
                        xml = stringBuilder.ToString();
                    }
                }
                finally
                {
                    stringWriter?.Close();
                }

                // If the factory returns anything other than a dictionary toolkit, the field stays
                // null and the next call builds it again.
                _toolkitDictionary = _factory.CreateInstance(xml) as IDictionaryToolkit;
            }
        }

        #endregion Private methods
    }
}
