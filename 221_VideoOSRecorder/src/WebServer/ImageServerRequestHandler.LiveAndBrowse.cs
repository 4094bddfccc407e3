/*
 * Handles the connect, live and browse commands of one image server connection. Connect setup
 * binds the device, builds its privacy-mask and restricted-media searches and widens any time
 * restriction to recorded GOP edges, and then the connect or connectupdate reply is written. A
 * live request stops any running LiveFeedHandler and starts a new one built from parsed
 * frame-rate, transcoding and adaptive-streaming options. Goto, next, previous and begin each
 * check browse permission, then either ask FrameBrowseLayer for a single frame or move
 * MediaStorageReader and send a whole GOP, falling back to the first or last recording when
 * nothing matches. The licence flags set while writing the full connect reply gate later
 * adaptive-streaming changes, so that reply must be written before those requests can take effect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common;
using VideoOS.Common.ConfigurationChange;
using VideoOS.Common.DataSecurity;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Authorization;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.PrivacyMasking;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Server;
using VideoOS.Common.ServerFramework.Audit;
using VideoOS.Common.ServerLog;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Json;
using VideoOS.IO.Drivers.MediaTypes;
using VideoOS.Management.Common.OpenID;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Services.Media;
using VideoOS.Recorder.WebService.Shared;
using VideoOS.Recorder.WebService.Shared.Json;
using VideoOS.Vms.Utilities;
using VideoOS.Vms.Utilities.Authentication;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder.WebServer;

internal partial class ImageServerRequestHandler : IRequestHandler
{
    /// <summary>
    /// Binds the connection to the device after connect. Camera feeds use the browse layer exactly
    /// when standard JPEG was requested, while microphone, speaker and metadata feeds are forced
    /// onto it when the client cannot take multipart data. _device is assigned before the time
    /// restriction is adjusted because that step reads _device.Tracks.
    /// </summary>
    private void HandleConnect_InitializeDevice(IDevice device)
    {
        if (_deviceType == DeviceTypeEnum.Camera)
        {
            _useBrowseLayer = _alwaysStdJpeg;
        }

        if (_deviceType == DeviceTypeEnum.Microphone
            || _deviceType == DeviceTypeEnum.Speaker
            || _deviceType == DeviceTypeEnum.Metadata)
        {
            if (!_clientCapMultiPartData)
            {
                _useBrowseLayer = true;
            }
        }

        _device = device;
        // Subscribing here lets later configuration changes rebuild the privacy-mask and
        // restricted-media searches through Device_ConfigurationChanged.
        _device.ConfigurationChanged += Device_ConfigurationChanged;

        SetPrivacyMaskFromDevice();
        SetRestrictedMediaFromDevice();

        if (_timeRestricted)
        {
            HandleConnect_AdjustTimeRestriction();
        }

        // The extension is created for the requested feed and told the connection is up.
        // HandleStop later reports termination to this same instance, so it must exist before a
        // stop request is handled.
        _dataSecurityExtension = _recorderEnvironment.PluginFactory.CreateDataSecurityExtension(_requestedFeedId);
        _dataSecurityExtension.ConnectionEstablished();
    }

    /// <summary>
    /// Widens the allowed time window to whole GOPs. Example: a window of 10:00:05 to 10:20:00,
    /// with GOPs 10:00:00–10:00:10 and 10:19:55–10:20:03, becomes 10:00:00 to 10:20:03, and that
    /// widened period is audited. If no GOP ends at or after the start, or the one found begins
    /// after the end, the window is left as given and nothing is audited. Storage errors go to
    /// HandleMediaStorageReaderException instead of escaping.
    /// </summary>
    private void HandleConnect_AdjustTimeRestriction()
    {
        try
        {
            // Explicitly using GenericGop (both concrete type and interface)
            // for backward compatibility reasons.
            GenericGop begin = null;

            if (MediaStorageReader.MoveTo(_timeLimitStart, RequestMediaSearchCriteria.EndEqualAfter))
            {
                begin = MediaStorageReader.GetGop();
            }

            if (begin != null)
            {
                if (begin.BeginTimestamp <= _timeLimitEnd)
                {
                    _timeLimitStart = begin.BeginTimestamp;

                    GenericGop end = null;

                    if (MediaStorageReader.MoveTo(_timeLimitEnd, RequestMediaSearchCriteria.BeginningBeforeEqual))
                    {
                        end = MediaStorageReader.GetGop();
                    }

                    if (end != null)
                    {
                        _timeLimitEnd = end.EndTimestamp;

                        // Edge tracks get their own audit entry. The check matches the requested
                        // track id against the device tracks whose kind is Edge.
                        if (_device.Tracks.Any(t => t.Id == _requestedTrackId && t.Kind == TrackType.Edge))
                        {
                            AuditLogBrowseEdgeAllowedTimePeriod(_timeLimitStart, _timeLimitEnd);
                        }
                        else
                        {
                            AuditLogBrowseAllowedTimePeriod(_timeLimitStart, _timeLimitEnd);
                        }
                        // The GOPs fetched here serve only for their timestamps and are disposed
                        // once read. begin is disposed whether or not an end GOP was found.
                        end.Dispose();
                    }
                }

                begin.Dispose();
            }
        }
        catch (MediaStorageReaderException ex)
        {
            HandleMediaStorageReaderException("Connect error (dba)", ex);
        }
    }

    /// <summary>
    /// Refreshes the security token of an open connection without reconnecting. connectparam is an
    /// ampersand-separated list, from which the connectiontoken value is picked and URL-decoded. A
    /// missing requestid, connectparam or token yields HTTP 400.
    /// </summary>
    private void HandleConnectUpdate(XmlElement methodcall)
    {
        if (methodcall["requestid"] == null)
        {
            throw new WebHttpException(400, ExceptionMessage.ParameterMissing(@"requestid"));
        }

        string requestId = methodcall["requestid"].InnerText;

        if (methodcall["connectparam"] == null)
        {
            throw new WebHttpException(400, ExceptionMessage.ParameterMissing(@"connectparam"));
        }

        string connectparam = methodcall["connectparam"].InnerText;
        string[] param = connectparam.Split('&');
        string connectiontoken = HttpUtility.UrlDecode(FindConnectParam(@"connectiontoken", param));

        if (string.IsNullOrEmpty(connectiontoken))
        {
            throw new WebHttpException(400, ExceptionMessage.ParameterMissing(@"connectparam.token"));
        }

        // The result replaces _activeSTI, which every later permission check in this handler uses.
        // On failure _activeSTI is therefore null from here on.
        _activeSTI = _recorderEnvironment.SecurityProvider.GetSecurityToken(connectiontoken, out var retval);

        if (_activeSTI != null)
        {
            WriteConnectResponse(requestId, true, @"success", true);
            return;
        }

        // An expired token gets no reply. The connection is closed after _waitTime instead.
        if (retval == TokenStatus.Expired)
        {
            //Close the connection – the client will then reconnect and hereby refresh the # security token:
            _connection.SignalClose(_waitTime);
            return;
        }

        // Any other failure sends a negative reply, leaves the connection open and leaves
        // _activeSTI null.
        WriteConnectResponse(requestId, false, @"Security token invalid", true);
    }

    /// <summary>
    /// Builds the body of the connect or connectupdate reply. A connectupdate reply carries only
    /// the connected flag and the error reason. A full connect reply also echoes the negotiated
    /// options, the client's declared capabilities and the server's capabilities. Flags are written
    /// as yes or no, numbers use invariant culture, and time limits are epoch values from
    /// ConvertEpochTime.
    /// </summary>
    private void WriteConnectResponse(string requestId, bool connected, string error, bool connectUpdate)
    {
        var response = new StringBuilder(4096);
        response.Append(@"<connected>" + (connected ? @"yes" : @"no") + @"</connected>");
        response.Append(@"<errorreason>" + (error) + @"</errorreason>");

        if (!connectUpdate)
        {
            response.Append(@"<includehasmotionflags>" + (_includeMotionFlags ? @"yes" : @"no") + @"</includehasmotionflags>");
            response.Append(@"<includesequencenumber>" + (_includeRecordSeqNo ? @"yes" : @"no") + @"</includesequencenumber>");
            response.Append(@"<includesignatures>" + (_includeSignature ? @"yes" : @"no") + @"</includesignatures>");
            response.Append(@"<alwaysstdjpeg>" + (_alwaysStdJpeg ? @"yes" : @"no") + @"</alwaysstdjpeg>");

            response.Append(@"<transcode>");
            response.Append(@"<allframes>" + (_transcodeAllFrames ? @"yes" : @"no") + @"</allframes>");
            // Size elements appear only when a transcode size was negotiated, while allframes is
            // always written inside transcode.
            if (_transcodeSize != null)
            {
                response.Append(@"<width>" + _transcodeSize.Width.ToString(CultureInfo.InvariantCulture) + @"</width>");
                response.Append(@"<height>" + _transcodeSize.Height.ToString(CultureInfo.InvariantCulture) + @"</height>");
                response.Append(@"<keepaspectratio>" + (_transcodeSize.KeepAspectRatio ? @"yes" : @"no") + @"</keepaspectratio>");
                response.Append(@"<allowupsizing>" + (_transcodeSize.AllowUpsizing ? @"yes" : @"no") + @"</allowupsizing>");
            }
            response.Append(@"</transcode>");

            // These are the current _timeLimitStart and _timeLimitEnd, which
            // HandleConnect_AdjustTimeRestriction may already have widened to GOP edges.
            if (_timeRestricted)
            {
                response.Append(@"<timerestriction>");
                response.Append(@"<starttime>" + ConvertEpochTime.DateTime2EpochTime(_timeLimitStart).ToString(CultureInfo.InvariantCulture) + @"</starttime>");
                response.Append(@"<endtime>" + ConvertEpochTime.DateTime2EpochTime(_timeLimitEnd).ToString(CultureInfo.InvariantCulture) + @"</endtime>");
                response.Append(@"</timerestriction>");
            }

            response.Append(@"<clientcapabilities>");
            response.Append(@"<privacymask>" + (_clientCapPrivacyMask ? @"yes" : @"no") + @"</privacymask>");
            response.Append(@"<privacymaskversion>" + _clientCapPrivacyMaskVersion.ToString(CultureInfo.InvariantCulture) + @"</privacymaskversion>");
            response.Append(@"<multipartdata>" + (_clientCapMultiPartData ? @"yes" : @"no") + @"</multipartdata>");
            response.Append(@"<datarestriction>" + (_clientCapDataRestriction ? @"yes" : @"no") + @"</datarestriction>");
            response.Append(@"</clientcapabilities>");
            response.Append(@"<servercapabilities>");
            response.Append(@"<connectupdate>yes</connectupdate>");
            response.Append(@"<signatures>yes</signatures>");
            // Besides advertising versions, these checks set the licence flags that
            // ReadAndSetLiveAdaptiveStreaming and HandleChangePlaybackAdaptiveStreaming test.
            // Adaptive playback is considered only when adaptive streaming is licensed too. This
            // code only ever sets the flags to true.
            if (_recorderEnvironment.LicenseFeatureProvider.IsFeatureLicensed(@"AdaptiveStreaming"))
            {
                _adaptiveStreamingLicensed = true;
                response.Append(@"<adaptivestreamingversion>1</adaptivestreamingversion>");
                if (_recorderEnvironment.LicenseFeatureProvider.IsFeatureLicensed(@"MultistreamRecording"))
                {
                    _adaptivePlaybackLicensed = true;
                    response.Append(@"<adaptiveplaybackversion>1</adaptiveplaybackversion>");
                }
            }
            response.Append(@"</servercapabilities>");
        }

        WriteMethodResponse(requestId, connectUpdate ? @"connectupdate" : @"connect", response.ToString());

        // Only full connect replies are counted, not connectupdate replies. A counter that is null
        // is skipped.
        if (!connectUpdate)
        {
            if (connected)
            {
                _webServerPerformanceCounters.ConnectsOk?.Increment();
            }
            else
            {
                _webServerPerformanceCounters.ConnectsRejected?.Increment();
            }
        }
    }

    /// <summary>
    /// Only cameras get a privacy-mask search, so for other device types _privacyMaskSearch is left
    /// as it was. With no bound device the method returns without changes.
    /// </summary>
    private void SetPrivacyMaskFromDevice()
    {
        IDevice device = _device;
        if (device == null)           // Fix sonar smell - Possible Null Pointer Dereference
        return;
        if (_deviceType == DeviceTypeEnum.Camera)
        {
            _privacyMaskSearch = device.PrivacyMaskHandler.CreateSearch();
        }
    }

    private void SetRestrictedMediaFromDevice()
    {
        IDevice device = _device;
        if (device == null)           // Fix sonar smell - Possible Null Pointer Dereference
            return;
        // A new search object is created on every call, so a configuration change replaces the
        // previous search rather than updating it.
        _restrictedMediaSearch = device.RestrictedMediaHandler.CreateSearch();
    }

    /// <summary>
    /// Subscribed in HandleConnect_InitializeDevice. Rebuilding both searches means later requests
    /// use searches built from the new device configuration.
    /// </summary>
    private void Device_ConfigurationChanged(object sender, EventArgs e)
    {
        SetPrivacyMaskFromDevice();
        SetRestrictedMediaFromDevice();
    }

    /// <summary>
    /// Starts live streaming and replaces any running live feed. Permission is checked first, then
    /// the request options are parsed, then the device and a feed handler are obtained, and finally
    /// a LiveFeedHandler is started. If the device is missing or stopped, or no feed handler can be
    /// had, the connection is closed without a reply.
    /// </summary>
    private void HandleLive(XmlElement methodcall)
    {
        Logger.LogDebug("HandleLive");
        string requestId = methodcall["requestid"].InnerText;

        // The previous live feed is stopped before the permission check, so a denied request still
        // ends an earlier stream.
        if (_liveFeedHandler != null)
        {
            _liveFeedHandler.Stop(true);
            _liveFeedHandler = null;
        }

        // The result is true when live access is allowed. On refusal the denial is audited, and
        // the connection is closed only when the refusal came from a time limit. Otherwise the
        // connection stays open and this request gets no reply.
        bool denyByRestrictedMedia =
            _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceLiveOnly(_activeSTI, _deviceSecurityLive, _requestedFeedId, out var timeDenied);

        if (!denyByRestrictedMedia)
        {
            AuditLogLiveDenied();
            if (timeDenied)
            {
                _connection.SignalClose();
            }
            return;
        }

        // The compression rate defaults to 100 when the request gives none. It is stored in
        // _liveCompressionRate and not passed to the feed handler below.
        _liveCompressionRate = 100;
        XmlElement xe = methodcall["compressionrate"];
        if (xe != null)
        {
            _liveCompressionRate = Convert.ToInt32(xe.InnerText, CultureInfo.InvariantCulture);
        }

        // Only "no" or "false", in any letter case, turn the initial image off. Any other value
        // keeps it on.
        bool sendInitialImage = true;
        XmlElement sendInitialImageXe = methodcall["sendinitialimage"];

        if (sendInitialImageXe != null)
        {
            if (string.Equals(sendInitialImageXe.InnerText, "no", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(sendInitialImageXe.InnerText, "false", StringComparison.OrdinalIgnoreCase))
            {
                sendInitialImage = false;
            }
        }

        // The framerate attribute picks a preset divisor: full gives 1, medium 4, low 20, and any
        // other value leaves 1. A positive frameraterelative overrides the preset, and a positive
        // framerateabsolute overrides both by setting the relative value to zero. Example:
        // framerate low with frameraterelative 5 gives relative 5 and absolute 0. Adding
        // framerateabsolute 10 gives relative 0 and absolute 10.
        bool motionOnly = false;
        int frameRateRelative = 1;
        int frameRateAbsolute = 0;
        XmlElement attributes = methodcall["attributes"];
        if (attributes != null)
        {
            int tempFrameRateRelative = 0;
            int tempFrameRateAbsolute = 0;

            foreach (XmlAttribute attr in attributes.Attributes)
            {
                if (string.Equals(@"motiononly", attr.Name, StringComparison.OrdinalIgnoreCase))
                {
                    // Attribute names are matched without regard to case, but this value is
                    // compared case-sensitively, so "True" counts as false.
                    motionOnly = attr.Value == @"true" || attr.Value == @"yes";
                }
                if (string.Equals(@"frameraterelative", attr.Name, StringComparison.OrdinalIgnoreCase))
                {
                    tempFrameRateRelative = Convert.ToInt32(attr.Value, CultureInfo.InvariantCulture);
                }
                if (string.Equals(@"framerateabsolute", attr.Name, StringComparison.OrdinalIgnoreCase))
                {
                    tempFrameRateAbsolute = Convert.ToInt32(attr.Value, CultureInfo.InvariantCulture);
                }
                if (string.Equals(@"framerate", attr.Name, StringComparison.OrdinalIgnoreCase))
                {
                    switch (attr.Value)
                    {
                        case @"full":
                            frameRateRelative = 1;
                            break;

                        case @"medium":
                            frameRateRelative = 4;
                            break;

                        case @"low":
                            frameRateRelative = 20;
                            break;
                    }
                }
            }
            // Zero or negative explicit values are ignored. The explicit values are applied after
            // the loop, so attribute order does not change the outcome.
            if (tempFrameRateRelative > 0)
            {
                frameRateRelative = tempFrameRateRelative;
            }
            if (tempFrameRateAbsolute > 0)
            {
                frameRateAbsolute = tempFrameRateAbsolute;
                frameRateRelative = 0;      // This should always override
            }
        }

        // Closing the connection is the only signal here. No method reply is written for a missing
        // or stopped device.
        if ((_device == null) || !_device.IsStarted)
        {
            _connection.SignalClose();
            return;
        }

        // An adaptive selection applies only when no specific stream was requested. The call
        // itself does nothing unless adaptive streaming was licensed in the connect reply.
        if (_requestedStreamId == Guid.Empty)
        {
            ReadAndSetLiveAdaptiveStreaming(methodcall);
        }

        IMediaFeedHandler feedHandler = null;
        try
        {
            // A pending adaptive selection is consumed and cleared here, so it serves only this
            // one feed handler.
            if (_adaptiveStreamingSelection != null)
            {
                feedHandler = _device.GetAdaptiveMediaFeedHandler(_adaptiveStreamingSelection);
                _adaptiveStreamingSelection = null;
            }
            else
            {
                // If this times out after two seconds, the TimeoutException is swallowed below,
                // feedHandler stays null and the connection is closed.
                feedHandler = _device.GetMediaFeedHandler(_requestedStreamId, TimeSpan.FromSeconds(2));
            }
        }
        catch (TimeoutException)
        {
            // Nothing can be done
        }

        if (feedHandler == null)
        {
            _connection.SignalClose();
            return;
        }

        // Audio and metadata devices get no initial image, no transcoding, no motion flags and no
        // frame-rate reduction. _alwaysStdJpeg and _includeMotionFlags are fields, so clearing
        // them also affects later requests on this connection.
        bool isVumAudio = RegisteredDeviceType.IsAudioInput(_device.DeviceType) ||
                          RegisteredDeviceType.IsAudioOutput(_device.DeviceType) ||
                          RegisteredDeviceType.IsMetadata(_device.DeviceType);

        if (isVumAudio)
        {
            sendInitialImage = false;
            _alwaysStdJpeg = false;
            _includeMotionFlags = false;
            frameRateRelative = 1;
            frameRateAbsolute = 0;
            motionOnly = false;
        }

        // Handle transcoding
        LiveFeedHandler.Transcoding liveTranscoding = LiveFeedHandler.Transcoding.None;
        // Transcoding is None unless standard JPEG was requested. In that case it is AllFrames or
        // KeyFramesOnly, depending on _transcodeAllFrames.
        if (_alwaysStdJpeg)
        {
            liveTranscoding = _transcodeAllFrames ? LiveFeedHandler.Transcoding.AllFrames : LiveFeedHandler.Transcoding.KeyFramesOnly;
        }

        _liveFeedHandler = new LiveFeedHandler(this, _recorderEnvironment, _device, feedHandler, requestId, _requestedFeedId, sendInitialImage, frameRateRelative, frameRateAbsolute,
            liveTranscoding, _transcodeAllFrames, motionOnly, _mediaProcessingFactory);
        // The handler is kept in _liveFeedHandler so that a later live or stop request can stop
        // it.
        _liveFeedHandler.Start();
    }

    /// <summary>
    /// Stops the live feed if one is running, reports termination to the data security extension
    /// and acknowledges with an empty stop reply. The extension is notified even when no live feed
    /// was active.
    /// </summary>
    private void HandleStop(XmlElement methodcall)
    {
        Logger.LogDebug("HandleStop");
        string requestId = methodcall["requestid"].InnerText;
        if (_liveFeedHandler != null)
        {
            _liveFeedHandler.Stop(false);
            _liveFeedHandler = null;
        }
        _dataSecurityExtension.ConnectionTerminated();

        WriteMethodResponse(requestId, @"stop", null);
    }

    /// <summary>
    /// Sends no method reply, whether the change is applied or ignored.
    /// </summary>
    private void HandleChangeLiveAdaptiveStreaming(XmlElement methodcall)
    {
        ReadAndSetLiveAdaptiveStreaming(methodcall);
    }

    /// <summary>
    /// Ignored unless adaptive playback was licensed during connect and no explicit track was
    /// requested. An absent or unparseable selection is also ignored, and no reply is written in
    /// any case.
    /// </summary>
    private void HandleChangePlaybackAdaptiveStreaming(XmlElement methodcall)
    {
        if (!_adaptivePlaybackLicensed || _requestedTrackId != Guid.Empty)
        {
            return;
        }

        AdaptiveStreaming adaptiveStreamingSelection = ReadAdaptiveStreaming(methodcall);
        if (adaptiveStreamingSelection != null)
        {
            UpdateAdaptivePlayback(adaptiveStreamingSelection);
        }
    }

    /// <summary>
    /// Maps the selection to a track definition on the device and makes the storage reader prefer
    /// that track for later reads.
    /// </summary>
    private void UpdateAdaptivePlayback(AdaptiveStreaming adaptiveStreamingSelection)
    {
        Guid trackDefinitionId = _device.FindAdaptivePlaybackTrackDefinitionId(adaptiveStreamingSelection);
        MediaStorageReader.SetPreferredTrack(trackDefinitionId);
    }

    /// <summary>
    /// Live counterpart of the playback case: ignored unless adaptive streaming was licensed and no
    /// explicit stream was requested. HandleLive reads the stored selection when it obtains a feed
    /// handler.
    /// </summary>
    private void ReadAndSetLiveAdaptiveStreaming(XmlElement methodcall)
    {
        if (!_adaptiveStreamingLicensed || _requestedStreamId != Guid.Empty)
        {
            return;
        }

        AdaptiveStreaming adaptiveStreamingSelection = ReadAdaptiveStreaming(methodcall);
        if (adaptiveStreamingSelection != null)
        {
            AdaptiveStreamingSelection = adaptiveStreamingSelection;
        }
    }

    /// <summary>
    /// Parses the adaptivestreaming element for cameras only, so other device types always get
    /// null. The child elements are checked in the order resolution, maxresolution, disabled, and
    /// the first one present decides. Example: widthhint 1280 with heighthint 720 gives a
    /// Resolution selection of 1280 by 720. A resolution element with a missing, non-numeric or
    /// negative hint yields null and does not fall back to maxresolution or disabled.
    /// </summary>
    private AdaptiveStreaming ReadAdaptiveStreaming(XmlElement methodcall)
    {
        AdaptiveStreaming result = null;

        if (_deviceType == DeviceTypeEnum.Camera)   // Only cameras have this feature
        {
            XmlNode adaptiveStreaming = methodcall["adaptivestreaming"];
            if (adaptiveStreaming != null)
            {
                XmlNode resolution = adaptiveStreaming["resolution"];
                if (resolution != null)
                {
                    XmlNode widthNode = resolution["widthhint"];
                    XmlNode heightNode = resolution["heighthint"];

                    if (widthNode != null && heightNode != null)
                    {
                        int width = -1;
                        int height = -1;

                        // Both hints must parse as integers and be zero or more. Zero is accepted.
                        if (int.TryParse(widthNode.InnerText, out width) && int.TryParse(heightNode.InnerText, out height) &&
                            0 <= width && width <= int.MaxValue && 0 <= height && height <= int.MaxValue)
                        {
                            result = new AdaptiveStreaming(AdaptiveStreamingType.Resolution, width, height);
                        }
                    }
                }
                else
                {
                    XmlNode maxResolution = adaptiveStreaming["maxresolution"];
                    if (maxResolution != null)
                    {
                        result = new AdaptiveStreaming(AdaptiveStreamingType.MaxResolution);
                    }
                    else
                    {
                        XmlNode disabled = adaptiveStreaming["disabled"];
                        if (disabled != null)
                        {
                            result = new AdaptiveStreaming(AdaptiveStreamingType.Disabled);
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Updates the stored live compression rate and acknowledges. Both compressionrate and
    /// requestid are required: a missing element makes the indexer return null and the InnerText
    /// access throw. Nothing here passes the value to a running LiveFeedHandler.
    /// </summary>
    private void HandleChangeLiveCompressionRate(XmlElement methodcall)
    {
        string liveCompressionRate = methodcall["compressionrate"].InnerText;
        _liveCompressionRate = Convert.ToInt32(liveCompressionRate, CultureInfo.InvariantCulture);

        string requestId = methodcall["requestid"].InnerText;
        WriteMethodResponse(requestId, @"changelivecompressionrate", null);
    }

    /// <summary>
    /// Lists the data kinds a storage read should return: video GOPs always, plus motion level,
    /// record sequence numbers and signatures as negotiated. Example: motion flags and signatures
    /// requested on a device without edge storage playback give VideoGops, MotionLevel and
    /// Signature.
    /// </summary>
    private RequestMediaDataType[] FindMediaDataTypesFromParams()
    {
        // Look up meta data types to include
        List<RequestMediaDataType> mediaDataTypeArray = new List<RequestMediaDataType>
        {
            RequestMediaDataType.VideoGops
        };

        if (_includeMotionFlags)
        {
            mediaDataTypeArray.Add(RequestMediaDataType.MotionLevel);
        }
        if (_includeRecordSeqNo)
        {
            mediaDataTypeArray.Add(RequestMediaDataType.RecordSeqNo);
        }
        // Signatures are not requested in Edge playback
        if (_includeSignature && !_device.EdgeStoragePlayback)
        {
            mediaDataTypeArray.Add(RequestMediaDataType.Signature);
        }

        return mediaDataTypeArray.ToArray();
    }

    /// <summary>
    /// Positions browsing at a given epoch time. The whole call, including denials and storage
    /// errors, is timed into the goto counters in the outer finally block.
    /// </summary>
    private void HandleGoto(XmlElement methodcall)
    {
        Logger.LogDebug("HandleGoto");

        long startTime = PerformanceCounterCategoryBase.QueryPerformanceCounter();

        try
        {
            string requestId = methodcall[@"requestid"].InnerText;

            // The result is true when browsing is allowed. A refusal goes to DoBrowseDenied
            // together with the time-limit flag.
            bool denyByRestrictedMedia =
                _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(_activeSTI, _deviceSecurityBrowse, _requestedFeedId, out var timeDenied);

            if (!denyByRestrictedMedia)
            {
                DoBrowseDenied(requestId, timeDenied);
                return;
            }

            // A per-request compression rate can force JPEG re-encoding even when the connection
            // did not ask for the browse layer.
            int compressionRate = ReadRequestCompressionRate(methodcall);
            bool reencodeToJpeg = ReencodeToJpeg(compressionRate);

            string timeparam = methodcall[@"time"].InnerText;
            long epochTime = Convert.ToInt64(timeparam, CultureInfo.InvariantCulture);
            DateTime time = ConvertEpochTime.EpochTime2DateTime(epochTime);

            if (_connection.IsTraceEnabled)
            {
                string trace = string.Format(CultureInfo.InvariantCulture,
                    @"Goto: {0:yyyy-MM-dd HH:mm:ss.fff} ({1})", time, epochTime);
                _connection.TraceWriteDebug(trace);
            }

            try
            {
                // The non-short-circuit | evaluates two plain locals, so it gives the same result
                // as ||. When the browse layer can answer from the time alone, that frame is sent
                // and storage is not read.
                if (_useBrowseLayer | reencodeToJpeg)
                {
                    FrameBrowseLayer.FrameInfo browseInfo = FrameBrowseLayer.HandleGoto(time);
                    if (browseInfo != null)
                    {
                        WriteBrowseFrameOnlyResponse(requestId, compressionRate, browseInfo);
                        return;
                    }
                }

                IMediaResponse goto_GenericResponse = null;
                try
                {
                    // Finds the GOP beginning at or before the time. If there is none, for example
                    // when the time lies before the first recording, the first GOP is used
                    // instead. With empty storage the response stays null and
                    // WriteBrowseGopResponse receives null.
                    bool moveToOk = MediaStorageReader.MoveTo(time, RequestMediaSearchCriteria.BeginningBeforeEqual);
                    if (moveToOk)
                    {
                        goto_GenericResponse = MediaStorageReader.ReadMediaData();
                    }

                    if (goto_GenericResponse == null)
                    {
                        moveToOk = MediaStorageReader.MoveFirst();
                        if (moveToOk)
                        {
                            goto_GenericResponse = MediaStorageReader.ReadMediaData();
                        }
                    }

                    // Browse mode sends one frame that the browse layer picks from the GOP.
                    // Otherwise the whole GOP, or null, is written.
                    if (goto_GenericResponse != null && (_useBrowseLayer | reencodeToJpeg))
                    {
                        FrameBrowseLayer.FrameInfo browseInfo = FrameBrowseLayer.HandleGoto(
                            time, goto_GenericResponse.Gop, goto_GenericResponse.DtPrev, goto_GenericResponse.DtNext, goto_GenericResponse.RecordSeqNo, goto_GenericResponse.MotionLevel);

                        WriteBrowseFrameOnlyResponse(requestId, compressionRate, browseInfo);
                    }
                    else
                    {
                        WriteBrowseGopResponse(requestId, goto_GenericResponse);
                    }
                }
                finally
                {
                    // The storage response is disposed after whichever reply was sent, and also
                    // when an exception is thrown.
                    goto_GenericResponse?.Dispose();
                }
            }
            catch (MediaStorageReaderException storageException)
            {
                HandleMediaStorageReaderException("GotoCommand error", storageException);
            }
        }
        finally
        {
            // The raw counter difference is multiplied by 1000 before it is added. Each base
            // counter grows by one per call, so the averages are per goto.
            long endTime = 1000 * (PerformanceCounterCategoryBase.QueryPerformanceCounter() - startTime);
            _pcLiveFeedHandleGoto?.IncrementBy(endTime);
            _pcLiveFeedHandleGotoBase?.Increment();
            _webServerPerformanceCounters.LiveFeedHandleGoto?.IncrementBy(endTime);
            _webServerPerformanceCounters.LiveFeedHandleGotoBase?.Increment();
        }
    }

    /// <summary>
    /// Read data for the next GOP
    /// </summary>
    /// <param name="methodcall">Request information</param>
    private void HandleNext(XmlElement methodcall)
    {
        Logger.LogDebug("HandleNext");

        // Steps forward one GOP, or one frame in browse mode. Without a time element the step
        // starts from the storage reader's current position through MoveNext. With a time element
        // the step is made relative to that time.
        string requestId = methodcall[@"requestid"].InnerText;

        bool denyByRestrictedMedia =
            _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(_activeSTI, _deviceSecurityBrowse, _requestedFeedId, out var timeDenied);

        if (!denyByRestrictedMedia)
        {
            DoBrowseDenied(requestId, timeDenied);
            return;
        }

        int compressionRate = ReadRequestCompressionRate(methodcall);
        bool reencodeToJpeg = ReencodeToJpeg(compressionRate);

        // The zero defaults are never used in a search, because every time-based branch checks
        // timeparam first.
        DateTime time = new DateTime(0);
        long epochTime = 0;
        // Time parameter is optional and a fallback to MoveNext is made
        // in case the parameter is not given.
        XmlElement timeparam = methodcall["time"];
        if (timeparam != null)
        {
            string timeStr = timeparam.InnerText;
            epochTime = Convert.ToInt64(timeStr, CultureInfo.InvariantCulture);
            time = ConvertEpochTime.EpochTime2DateTime(epochTime);
        }

        if (_connection.IsTraceEnabled)
        {
            if (timeparam != null)
            {
                string trace = string.Format(CultureInfo.InvariantCulture,
                    @"Next: {0:yyyy-MM-dd HH:mm:ss.fff} ({1})", time, epochTime);
                _connection.TraceWriteDebug(trace);
            }
            else
            {
                _connection.TraceWriteDebug(@"Next: (no time)");
            }
        }
        
        try
        {
            bool moveToOk = false;
            IMediaResponse next = null;
            try
            {
                // In browse mode the browse layer is asked first, and storage is not touched when
                // it can answer.
                if (_useBrowseLayer | reencodeToJpeg)
                {
                    FrameBrowseLayer.FrameInfo browseInfo;
                    if (timeparam != null)
                    {
                        browseInfo = FrameBrowseLayer.HandleNext(time);
                        if (browseInfo != null)
                        {
                            WriteBrowseFrameOnlyResponse(requestId, compressionRate, browseInfo);
                            return;
                        }
                    }
                    else
                    {
                        browseInfo = FrameBrowseLayer.HandleNext();
                        if (browseInfo != null)
                        {
                            WriteBrowseFrameOnlyResponse(requestId, compressionRate, browseInfo);
                            return;
                        }
                    }

                    if (timeparam != null)
                    {
                        // Takes the GOP still covering the time, that is, one ending at or after
                        // it. If that GOP ends exactly at the time, it is disposed and the first
                        // GOP beginning after the time is read instead. Example: a GOP spanning
                        // 10:00:00–10:00:10, returned for time 10:00:10, ends at that time, so the
                        // reader moves on to the GOP that begins after it.
                        moveToOk = MediaStorageReader.MoveTo(time, RequestMediaSearchCriteria.EndEqualAfter);
                        if (moveToOk)
                        {
                            next = MediaStorageReader.ReadMediaData();
                            if (next != null && time == next.Gop.EndTimestamp)
                            {
                                next.Dispose();
                                next = null;

                                moveToOk = MediaStorageReader.MoveTo(time, RequestMediaSearchCriteria.BeginningAfter);
                                if (moveToOk)
                                {
                                    next = MediaStorageReader.ReadMediaData();
                                }
                            }
                        }
                    }
                    else
                    {
                        moveToOk = MediaStorageReader.MoveNext();
                        if (moveToOk)
                        {
                            next = MediaStorageReader.ReadMediaData();
                        }
                    }

                    // Past the end of storage the last GOP is read instead. reverseNextLogic,
                    // which only the overload without a time receives, records that this GOP came
                    // from MoveLast.
                    bool reverseNextLogic = false;
                    if (next == null)
                    {
                        moveToOk = MediaStorageReader.MoveLast();
                        if (moveToOk)
                        {
                            next = MediaStorageReader.ReadMediaData();
                            reverseNextLogic = true;
                        }
                    }

                    if (next != null)
                    {
                        if (timeparam != null)
                        {
                            browseInfo = FrameBrowseLayer.HandleNext(time, next.Gop, next.DtPrev, next.DtNext, next.RecordSeqNo, next.MotionLevel);
                        }
                        else
                        {
                            browseInfo = FrameBrowseLayer.HandleNext(next.Gop, next.DtPrev, next.DtNext, next.RecordSeqNo, next.MotionLevel, reverseNextLogic);
                        }
                    }
                    // If storage returned nothing, browseInfo still holds the null from the browse
                    // layer's first attempt, and that null is written.
                    WriteBrowseFrameOnlyResponse(requestId, compressionRate, browseInfo);
                }
                else
                {
                    if (timeparam != null)
                    {
                        // The GOP path goes straight to the first GOP beginning after the time,
                        // with no end-equality check, and falls back to the last GOP.
                        moveToOk = MediaStorageReader.MoveTo(time, RequestMediaSearchCriteria.BeginningAfter);
                        if (moveToOk)
                        {
                            next = MediaStorageReader.ReadMediaData();
                        }
                    }
                    else
                    {
                        moveToOk = MediaStorageReader.MoveNext();
                        if (moveToOk)
                        {
                            next = MediaStorageReader.ReadMediaData();
                        }
                    }
                    if (next == null)
                    {
                        moveToOk = MediaStorageReader.MoveLast();
                        if (moveToOk)
                        {
                            next = MediaStorageReader.ReadMediaData();
                        }
                    }
                    WriteBrowseGopResponse(requestId, next);
                }
            }
            finally
            {
                // Disposes the storage response whichever branch ran. After the early browse-layer
                // returns it is still null.
                next?.Dispose();
            }
        }
        catch (MediaStorageReaderException storageException)
        {
            HandleMediaStorageReaderException("NextCommand error", storageException);
        }
    }

    /// <summary>
    /// Read data for the previous GOP
    /// </summary>
    /// <param name="methodcall">Request information</param>
    private void HandlePrevious(XmlElement methodcall)
    {
        Logger.LogDebug("HandlePrevious");

        // Mirrors HandleNext going backward: MovePrevious is used without a time, and the fallback
        // is the first GOP instead of the last.
        string requestId = methodcall[@"requestid"].InnerText;

        bool denyByRestrictedMedia =
            _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(_activeSTI, _deviceSecurityBrowse, _requestedFeedId, out var timeDenied);

        if (!denyByRestrictedMedia)
        {
            DoBrowseDenied(requestId, timeDenied);
            return;
        }

        int compressionRate = ReadRequestCompressionRate(methodcall);
        bool reencodeToJpeg = ReencodeToJpeg(compressionRate);

        DateTime time = new DateTime(0);
        long epochTime = 0;
        // Time parameter is optional and a fallback to MovePrevious is made
        // in case the parameter is not given.
        XmlElement timeparam = methodcall["time"];
        if (timeparam != null)
        {
            string timeStr = timeparam.InnerText;
            epochTime = Convert.ToInt64(timeStr, CultureInfo.InvariantCulture);
            time = ConvertEpochTime.EpochTime2DateTime(epochTime);
        }

        if (_connection.IsTraceEnabled)
        {
            if (timeparam != null)
            {
                string trace = string.Format(CultureInfo.InvariantCulture,
                    @"Prev: {0:yyyy-MM-dd HH:mm:ss.fff} ({1})", time, epochTime);
                _connection.TraceWriteDebug(trace);
            }
            else
            {
                _connection.TraceWriteDebug(@"Prev: (no time)");
            }
        }

        try
        {
            bool moveToOk = false;
            IMediaResponse previous = null;
            try
            {
                if (_useBrowseLayer | reencodeToJpeg)
                {
                    FrameBrowseLayer.FrameInfo browseInfo;
                    if (timeparam != null)
                    {
                        browseInfo = FrameBrowseLayer.HandlePrevious(time);
                        if (browseInfo != null)
                        {
                            WriteBrowseFrameOnlyResponse(requestId, compressionRate, browseInfo);
                            return;
                        }
                    }
                    else
                    {
                        browseInfo = FrameBrowseLayer.HandlePrevious();
                        if (browseInfo != null)
                        {
                            WriteBrowseFrameOnlyResponse(requestId, compressionRate, browseInfo);
                            return;
                        }
                    }

                    if (timeparam != null)
                    {
                        // Takes the GOP beginning at or before the time. If it begins exactly at
                        // the time, it is dropped and the GOP beginning before the time is read,
                        // so a request at a GOP's first instant steps to the preceding GOP.
                        moveToOk = MediaStorageReader.MoveTo(time, RequestMediaSearchCriteria.BeginningBeforeEqual);
                        if (moveToOk)
                        {
                            previous = MediaStorageReader.ReadMediaData();
                            if (previous != null && time == previous.Gop.BeginTimestamp)
                            {
                                previous.Dispose();
                                previous = null;

                                moveToOk = MediaStorageReader.MoveTo(time, RequestMediaSearchCriteria.BeginningBefore);
                                if (moveToOk)
                                {
                                    previous = MediaStorageReader.ReadMediaData();
                                }
                            }
                        }
                    }
                    else
                    {
                        moveToOk = MediaStorageReader.MovePrevious();
                        if (moveToOk)
                        {
                            previous = MediaStorageReader.ReadMediaData();
                        }
                    }

                    // Before the start of storage the first GOP is used. reversePreviousLogic
                    // marks this for the overload without a time.
                    bool reversePreviousLogic = false;
                    if (previous == null)
                    {
                        moveToOk = MediaStorageReader.MoveFirst();
                        if (moveToOk)
                        {
                            previous = MediaStorageReader.ReadMediaData();
                            reversePreviousLogic = true;
                        }
                    }

                    if (previous != null)
                    {
                        if (timeparam != null)
                        {
                            browseInfo = FrameBrowseLayer.HandlePrevious(time, previous.Gop, previous.DtPrev, previous.DtNext, previous.RecordSeqNo, previous.MotionLevel);
                        }
                        else
                        {
                            browseInfo = FrameBrowseLayer.HandlePrevious(previous.Gop, previous.DtPrev, previous.DtNext, previous.RecordSeqNo, previous.MotionLevel, reversePreviousLogic);
                        }
                    }
                    // When storage returned nothing, browseInfo is still the null from the first
                    // browse-layer attempt.
                    WriteBrowseFrameOnlyResponse(requestId, compressionRate, browseInfo);
                }
                else
                {
                    if (timeparam != null)
                    {
                        // The GOP path takes the first GOP beginning strictly before the time and
                        // falls back to the first GOP.
                        moveToOk = MediaStorageReader.MoveTo(time, RequestMediaSearchCriteria.BeginningBefore);
                        if (moveToOk)
                        {
                            previous = MediaStorageReader.ReadMediaData();
                        }
                    }
                    else
                    {
                        moveToOk = MediaStorageReader.MovePrevious();
                        if (moveToOk)
                        {
                            previous = MediaStorageReader.ReadMediaData();
                        }
                    }
                    if (previous == null)
                    {
                        moveToOk = MediaStorageReader.MoveFirst();
                        if (moveToOk)
                        {
                            previous = MediaStorageReader.ReadMediaData();
                        }
                    }
                    WriteBrowseGopResponse(requestId, previous);
                }
            }
            finally
            {
                previous?.Dispose();
            }
        }
        catch (MediaStorageReaderException storageException)
        {
            HandleMediaStorageReaderException("PreviousCommand error", storageException);
        }
    }

    /// <summary>
    /// Jumps to the first recorded GOP. In browse mode the browse layer picks a frame from it.
    /// Otherwise, or when storage is empty, the GOP or null is written.
    /// </summary>
    private void HandleBegin(XmlElement methodcall)
    {
        Logger.LogDebug("HandleBegin");

        string requestId = methodcall[@"requestid"].InnerText;

        bool denyByRestrictedMedia =
            _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(_activeSTI, _deviceSecurityBrowse, _requestedFeedId, out var timeDenied);

        if (!denyByRestrictedMedia)
        {
            DoBrowseDenied(requestId, timeDenied);
            return;
        }

        int compressionRate = ReadRequestCompressionRate(methodcall);
        bool reencodeToJpeg = ReencodeToJpeg(compressionRate);

        if (_connection.IsTraceEnabled)
        {
            _connection.TraceWriteDebug(@"Goto First");
        }

        try
        {
            // Unlike goto, next and previous, this method tries no browse-layer shortcut before
            // storage is read.
            bool moveToOk = MediaStorageReader.MoveFirst();
            IMediaResponse response = null;
            if (moveToOk)
            {
                response = MediaStorageReader.ReadMediaData();
            }

            try
            {
                // && binds more loosely than |, so this reads response != null && (_useBrowseLayer
                // | reencodeToJpeg). A null response therefore always goes to
                // WriteBrowseGopResponse.
                if (response != null && _useBrowseLayer | reencodeToJpeg)
                {
                    FrameBrowseLayer.FrameInfo browseInfo = FrameBrowseLayer.HandleBegin(response.Gop, response.DtPrev, response.DtNext, response.RecordSeqNo, response.MotionLevel);
                    WriteBrowseFrameOnlyResponse(requestId, compressionRate, browseInfo);
                }
                else
                {
                    WriteBrowseGopResponse(requestId, response);
                }
            }
            finally
            {
                response?.Dispose();
            }
        }
        catch (MediaStorageReaderException storageException)
        {
            // Storage failures during the move, the read or the reply go to
            // HandleMediaStorageReaderException, and the response is disposed first by the inner
            // finally block.
            HandleMediaStorageReaderException("BeginCommand error", storageException);
        }
    }
}
