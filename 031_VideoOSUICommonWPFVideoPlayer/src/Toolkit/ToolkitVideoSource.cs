/*
 * Connects a VideoImage control to the shared MainModel in both directions. Settings changes in
 * the model (aspect ratio, diagnostic level, video effect, zoom rectangle, panoramic lens moves)
 * are pushed into the control. Events from the control (render information, connection state,
 * mode, diagnostics, live status) are copied back into VideoFeedModel. The constructor subscribes
 * to the model and creates the control. Connect always runs Disconnect first, pushes the current
 * settings, subscribes to the control, registers itself as the model's VideoElement, and then
 * starts the control. Close tears everything down and nulls the control, after which every
 * null-guarded member does nothing or returns null or an empty string.
 */
namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Xml;
    using VideoOS.UI.Common.WPF.VideoPlayer.Model;
    using VideoOS.UI.Common.WPF.VideoPlayer.Resources;
    using VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage;

    /// <summary>
    /// Serves as both the video source and the element the model holds in
    /// VideoFeedModel.VideoElement while connected; whether it counts as connected is read from
    /// that model property, not from any field here.
    /// </summary>
    internal class ToolkitVideoSource : IVideoSource, IVideoElement
    {
        /// <summary>
        /// Shared model that this class reads settings from and writes video state into; it is set
        /// once and never replaced.
        /// </summary>
        private MainModel _mainModel;
        /// <summary>
        /// Created in the constructor and set to null in Close. Every handler and forwarding method
        /// checks it for null because the model handlers stay subscribed until the end of Close.
        /// </summary>
        private VideoImage.VideoImage _videoImage;

        /// <summary>
        /// Returns null after Close, so a host that queries it late gets no element.
        /// </summary>
        public System.Windows.UIElement Control
        {
            get { return _videoImage; }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolkitVideoSource"/> class.
        /// </summary>
        public ToolkitVideoSource(MainModel mainModel)
        {
            // Model handlers are attached before the control exists. Each of them checks
            // _videoImage for null, and Close removes all seven of these subscriptions.
            _mainModel = mainModel;

            _mainModel.VideoFeedModel.VideoDiagnosticInfoLevelChanged += VideoFeedModel_VideoDiagnosticInfoLevelChanged;
            _mainModel.VideoFeedModel.VideoKeepAspectRatioChanged += VideoFeedModel_VideoKeepAspectRatioChanged;
            // This handler listens to the model's VideoEffectChanged despite its prefix, and Close
            // removes it under the same name.
            _mainModel.VideoFeedModel.VideoEffectChanged += _videoImage_VideoEffectChanged;
            _mainModel.DigitalZoomModel.ZoomRectangleChanged += DigitalZoomModel_ZoomRectangleChanged;
            _mainModel.PanoramicLensModel.MoveRelativeActionOperationPerformed += PanoramicLensModel_MoveRelativeActionOperationPerformed;
            _mainModel.PanoramicLensModel.MoveRelativePointOperationPerformed += PanoramicLensModel_MoveRelativePointOperationPerformed;
            _mainModel.PanoramicLensModel.MoveRelativeRectangleOperationPerformed += PanoramicLensModel_MoveRelativeRectangleOperationPerformed;

            // VideoImage
            _videoImage = new VideoImage.VideoImage();
        }

        /// <summary>
        /// Connect dataflow.
        /// </summary>
        public void Connect(XmlDocument configurationXml, XmlDocument digitalZoomConfigurationXml, List<IRenderingParameter> renderingParameters, bool multicast)
        {
            // Disconnect
            this.Disconnect();

            // Full resolution is forced whenever any zoom rectangle is set. For example,
            // Rect.Empty gives false and a rectangle of 0.25,0.25,0.5,0.5 gives true.
            // DigitalZoomModel_ZoomRectangleChanged uses the same test so the flag stays in step
            // after connecting.
            var forceFullImageResolution = _mainModel.DigitalZoomModel.ZoomRectangle != System.Windows.Rect.Empty;

            // Current settings are copied here because the model change handlers only react to
            // later changes and would leave a fresh connection on defaults.
            _videoImage.KeepAspectRatio = _mainModel.VideoFeedModel.VideoKeepAspectRatio;
            _videoImage.VideoDiagnosticInfoLevel = _mainModel.VideoFeedModel.VideoDiagnosticInfoLevel;
            _videoImage.VideoEffect = _mainModel.VideoFeedModel.VideoEffect;

            // Register events
            // Generic
            _videoImage.ImageRenderInformationChanged += _videoImage_ImageRenderInformationChanged;
            // These five subscriptions match the five removals in Disconnect. Because Connect
            // leaves VideoElement set, the Disconnect call at the top of a repeated Connect
            // removes them before they are added again.
            _videoImage.ConnectionStateChanged += _videoImage_ConnectionStateChanged;
            _videoImage.ModeChanged += _videoImage_ModeChanged;
            _videoImage.VideoDiagnosticInfoChanged += _videoImage_VideoDiagnosticInfoChanged;
            _videoImage.LiveStatusDataChanged += _videoImage_LiveStatusDataChanged;

            // Hook
            _mainModel.VideoFeedModel.VideoElement = this;
            // Seeds the model with the control's current diagnostics; afterwards
            // _videoImage_VideoDiagnosticInfoChanged keeps it up to date.
            _mainModel.VideoFeedModel.VideoDiagnosticInfo = _videoImage.VideoDiagnosticInfo;

            // Start... go
            _videoImage.Connect(configurationXml, digitalZoomConfigurationXml, renderingParameters, multicast, forceFullImageResolution);
        }

        /// <summary>
        /// Disconnect dataflow.
        /// </summary>
        public void Disconnect()
        {
            // Only disconnect if we are connected
            if (_mainModel.VideoFeedModel.VideoElement != null)
            {
                // Unhook first, so no hookups are missed
                _mainModel.VideoFeedModel.VideoElement = null;
                // Resets image info and state so the model does not keep showing the last frame's
                // details or a connected state from the old stream.
                _mainModel.VideoFeedModel.ImageInfo = ImageInfo.Empty;
                _mainModel.VideoFeedModel.ConnectionState = ConnectionState.Disconnected;

                // Disconnect video image
                if (_videoImage != null)
                {
                    // Unregister events
                    // Generic
                    _videoImage.ImageRenderInformationChanged -= _videoImage_ImageRenderInformationChanged;
                    _videoImage.ConnectionStateChanged -= _videoImage_ConnectionStateChanged;
                    _videoImage.ModeChanged -= _videoImage_ModeChanged;
                    _videoImage.VideoDiagnosticInfoChanged -= _videoImage_VideoDiagnosticInfoChanged;
                    _videoImage.LiveStatusDataChanged -= _videoImage_LiveStatusDataChanged;

                    // Runs after the handlers are removed, so any event the control raises while
                    // disconnecting does not reach the model.
                    _videoImage.Disconnect();
                }
            }
        }

        /// <summary>
        /// Close.
        /// </summary>
        public void Close()
        {
            // Must come before nulling the control, because Disconnect needs the control to remove
            // its event handlers.
            this.Disconnect();

            // VideoImage
            _videoImage.Close();
            // From here on every guarded member is a no-op. Calling Close a second time would fail
            // on the Close call above, because the control is then null.
            _videoImage = null;

            // Mirrors the constructor's seven subscriptions, so the model no longer holds a
            // reference to this instance through its events.
            _mainModel.VideoFeedModel.VideoKeepAspectRatioChanged -= VideoFeedModel_VideoKeepAspectRatioChanged;
            _mainModel.VideoFeedModel.VideoEffectChanged -= _videoImage_VideoEffectChanged;
            _mainModel.VideoFeedModel.VideoDiagnosticInfoLevelChanged -= VideoFeedModel_VideoDiagnosticInfoLevelChanged;
            _mainModel.DigitalZoomModel.ZoomRectangleChanged -= DigitalZoomModel_ZoomRectangleChanged;
            _mainModel.PanoramicLensModel.MoveRelativeActionOperationPerformed -= PanoramicLensModel_MoveRelativeActionOperationPerformed;
            _mainModel.PanoramicLensModel.MoveRelativePointOperationPerformed -= PanoramicLensModel_MoveRelativePointOperationPerformed;
            _mainModel.PanoramicLensModel.MoveRelativeRectangleOperationPerformed -= PanoramicLensModel_MoveRelativeRectangleOperationPerformed;
        }

        /// <summary>
        /// Creates the secondary video player view.
        /// </summary>
        /// <returns></returns>
        public SecondaryVideoPlayerView CreateSecondaryVideoPlayerView()
        {
            // Returns null when closed, so callers must handle a missing secondary view.
            if (_videoImage != null)
            {
                return _videoImage.GetSecondaryVideoPlayerView();
            }

            // Same null result as GetCurrentImage after Close.
            return null;
        }

        /// <summary>
        /// Elements start resizing.
        /// </summary>
        public void ElementHostResizeStarted()
        {
            if (_videoImage != null)
            {
                _videoImage.ElementHostResizeStarted();
            }
        }

        /// <summary>
        /// Update connection configuration.
        /// </summary>
        public void UpdateConnectionConfiguration(List<KeyValuePair<string, string>> keyValuePairs)
        {
            if (_videoImage != null)
            {
                _videoImage.UpdateConnectionConfiguration(keyValuePairs);
            }
        }

        /// <summary>
        /// Update rendering parameters.
        /// </summary>
        public void UpdateRenderingParameters(List<IRenderingParameter> renderingParameters)
        {
            if (_videoImage != null)
            {
                _videoImage.UpdateRenderingParameters(renderingParameters);
            }
        }

        /// <summary>
        /// Sets the image synchronization tag.
        /// </summary>
        public void SetImageSynchronizationTag(int imageSynchronizationTag)
        {
            if (_videoImage != null)
            {
                _videoImage.SetImageSynchronizationTag(imageSynchronizationTag);
            }
        }

        #region IPlaybackController

        /// <summary>
        /// Do action.
        /// </summary>
        public void DoLive(int maxFrameRate)
        {
            // Playback commands are forwarded unchanged; validating frame rate, speed or time is
            // left to the control.
            if (_videoImage != null)
            {
                _videoImage.DoLive(maxFrameRate);
            }
        }

        /// <summary>
        /// Do action.
        /// </summary>
        public void DoPlayback(DateTime timeStamp, double speed)
        {
            if (_videoImage != null)
            {
                _videoImage.DoPlayback(timeStamp, speed);
            }
        }

        /// <summary>
        /// Do action.
        /// </summary>
        public void MoveFirst()
        {
            if (_videoImage != null)
            {
                _videoImage.MoveFirst();
            }
        }

        /// <summary>
        /// Do action.
        /// </summary>
        public void MoveLast()
        {
            if (_videoImage != null)
            {
                _videoImage.MoveLast();
            }
        }

        /// <summary>
        /// Do action.
        /// </summary>
        public void MoveNext()
        {
            if (_videoImage != null)
            {
                _videoImage.MoveNext();
            }
        }

        /// <summary>
        /// Do action (only for video sequence)
        /// </summary>
        public void MoveNextSequence()
        {
            if (_videoImage != null)
            {
                _videoImage.MoveNextSequence();
            }
        }

        /// <summary>
        /// Do action.
        /// </summary>
        public void MovePrevious()
        {
            if (_videoImage != null)
            {
                _videoImage.MovePrevious();
            }
        }

        /// <summary>
        /// Do action (only for available sequence)
        /// </summary>
        public void MovePreviousSequence()
        {
            if (_videoImage != null)
            {
                _videoImage.MovePreviousSequence();
            }
        }

        /// <summary>
        /// Do action.
        /// </summary>
        public void MoveTo(DateTime timeStamp)
        {
            if (_videoImage != null)
            {
                _videoImage.MoveTo(timeStamp);
            }
        }

        /// <summary>
        /// Do action.
        /// </summary>
        public void ClearCache(DateTime fromTime, DateTime toTime)
        {
            if (_videoImage != null)
            {
                _videoImage.ClearCache(fromTime, toTime);
            }
        }

        #endregion

        #region IPanoramicLensController

        /// <summary>
        /// Perform pan/tilt/zoom operation.
        /// </summary>
        public void PanoramicLensSetAbsolutePosition(string position)
        {
            if (_videoImage != null)
            {
                _videoImage.PanoramicLensSetAbsolutePosition(position);
            }
        }

        /// <summary>
        /// Get the current pan/tilt/zoom position.
        /// </summary>
        public string PanoramicLensGetAbsolutePosition()
        {
            if (_videoImage != null)
            {
                return _videoImage.PanoramicLensGetAbsolutePosition();
            }

            // Gives an empty string after Close, unlike the members that return objects, which
            // give null.
            return string.Empty;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Videos the feed model_ video diagnostic info level.
        /// </summary>
        private void VideoFeedModel_VideoDiagnosticInfoLevelChanged(object sender, EventArgs e)
        {
            if (_videoImage != null)
            {
                _videoImage.VideoDiagnosticInfoLevel = _mainModel.VideoFeedModel.VideoDiagnosticInfoLevel;
            }
        }

        /// <summary>
        /// Videos the feed model_ video keep aspect ratio changed.
        /// </summary>
        private void VideoFeedModel_VideoKeepAspectRatioChanged(object sender, EventArgs e)
        {
            if (_videoImage != null)
            {
                _videoImage.KeepAspectRatio = _mainModel.VideoFeedModel.VideoKeepAspectRatio;
            }
        }

        /// <summary>
        /// Digital zoom model_ zoom rectangle changed.
        /// </summary>
        private void DigitalZoomModel_ZoomRectangleChanged(object sender, EventArgs e)
        {
            if (_videoImage != null)
            {
                // Recomputed on every zoom change, so clearing the zoom back to Rect.Empty
                // releases full resolution again.
                _videoImage.ForceFullImageResolution = _mainModel.DigitalZoomModel.ZoomRectangle != System.Windows.Rect.Empty;
            }
        }

        /// <summary>
        /// Pan/tilt/zoom order (normalized) for MoveRelative.
        /// </summary>
        private void PanoramicLensModel_MoveRelativeRectangleOperationPerformed(object sender, PanoramicLensMoveRelativeRectangleEventArgs e)
        {
            if (_videoImage != null)
            {
                // The rectangle and point handlers both call PanoramicLensMoveRelative and differ
                // only in which event argument they pass.
                _videoImage.PanoramicLensMoveRelative(e.Rectangle);
            }
        }

        /// <summary>
        /// Pan/tilt/zoom order (normalized) for MoveRelative.
        /// </summary>
        private void PanoramicLensModel_MoveRelativePointOperationPerformed(object sender, PanoramicLensMoveRelativePointEventArgs e)
        {
            if (_videoImage != null)
            {
                _videoImage.PanoramicLensMoveRelative(e.Point);
            }
        }

        /// <summary>
        /// Pan/tilt/zoom order for Pan/Tilt/Zoom operations.
        /// </summary>
        private void PanoramicLensModel_MoveRelativeActionOperationPerformed(object sender, PanoramicLensMoveRelativeActionEventArgs e)
        {
            if (_videoImage != null)
            {
                // Action-based moves use PanoramicLensMove instead of the relative overloads.
                _videoImage.PanoramicLensMove(e.Action);
            }
        }

        private void _videoImage_ImageRenderInformationChanged(object sender, EventArgs e)
        {
            // Events may still arrive after Close has nulled the control; they are ignored here.
            if (_videoImage == null)
            {
                return;
            }

            // A null render information means there is no image to describe. All four diagnostic
            // entries are blanked and ImageInfo is reset so no stale values remain.
            if (_videoImage.ImageRenderInformation == null)
            {
                _videoImage.VideoImageDiagnosticInfoHandler.SetDiagnosticInfo(new List<KeyValuePair<object, string>>
                {
                    new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoVideoResolution, string.Empty),
                    new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoHardwareAcceleration, string.Empty),
                    new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoVideoCodec, string.Empty),
                    new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoImageAvailability, string.Empty),
                });
                _mainModel.VideoFeedModel.ImageInfo = ImageInfo.Empty;

                return;
            }

            // Off is the fallback, so any acceleration type other than NVIDIA or Intel is reported
            // as off.
            var hardwareAcceleration = Strings.DiagosticInfoHardwareAccelerationOff;

            if (_videoImage.ImageRenderInformation.HardwareAccelerationType == HardwareAcceleration.NVIDIA)
            {
                hardwareAcceleration = Strings.DiagosticInfoHardwareAccelerationNvidia;
            }
            else if (_videoImage.ImageRenderInformation.HardwareAccelerationType == HardwareAcceleration.Intel)
            {
                hardwareAcceleration = Strings.DiagosticInfoHardwareAccelerationIntel;
            }

            // Resolution is shown as width x height of the original image, for example 1920x1080,
            // formatted with the current culture.
            _videoImage.VideoImageDiagnosticInfoHandler.SetDiagnosticInfo(new List<KeyValuePair<object, string>>
            {
                new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoVideoResolution, string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}x{1}", _videoImage.ImageRenderInformation.OriginalImageSize.Width, _videoImage.ImageRenderInformation.OriginalImageSize.Height)),
                new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoHardwareAcceleration, hardwareAcceleration),
                new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoVideoCodec, _videoImage.ImageRenderInformation.VideoCodec),
                new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoImageAvailability, _videoImage.ImageRenderInformation.ImageAvailabilityStatus.ToString()),
            });
            // Copies each render field into a new ImageInfo, so the model gets a snapshot rather
            // than a live reference to the render information.
            _mainModel.VideoFeedModel.ImageInfo = new ImageInfo(
                _videoImage.ImageRenderInformation.ImageSynchronizationTag,
                _videoImage.ImageRenderInformation.IsLive,
                _videoImage.ImageRenderInformation.IsFlippedHorizontally,
                _videoImage.ImageRenderInformation.IsFlippedVertically,
                _videoImage.ImageRenderInformation.ImageTime,
                _videoImage.ImageRenderInformation.NextImageTime,
                _videoImage.ImageRenderInformation.PreviousImageTime,
                _videoImage.ImageRenderInformation.OriginalImageSize,
                _videoImage.ImageRenderInformation.WindowSize,
                _videoImage.ImageRenderInformation.ImageViewport,
                _videoImage.ImageRenderInformation.ImageAvailabilityStatus,
                _videoImage.ImageRenderInformation.HardwareAccelerationType,
                _videoImage.ImageRenderInformation.VideoCodec,
                _videoImage.ImageRenderInformation.VideoEffectArea);
        }

        private void _videoImage_ConnectionStateChanged(object sender, EventArgs e)
        {
            if (_videoImage == null)
            {
                return;
            }

            // A null connection state gives an empty diagnostic entry, while the model below still
            // receives the null as is.
            _videoImage.VideoImageDiagnosticInfoHandler.SetDiagnosticInfo(new List<KeyValuePair<object, string>>
            {
                new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoSourceState, _videoImage.ConnectionState != null ? _videoImage.ConnectionState.State.ToString() : string.Empty),
            });
            // Keeps the model's state in step with the control; Disconnect overrides it with
            // Disconnected.
            _mainModel.VideoFeedModel.ConnectionState = _videoImage.ConnectionState;
        }

        private void _videoImage_ModeChanged(object sender, EventArgs e)
        {
            if (_videoImage == null)
            {
                return;
            }

            // The mode is copied only when the control raises ModeChanged; Connect does not seed
            // it.
            _mainModel.VideoFeedModel.Mode = _videoImage.Mode;
        }

        private void _videoImage_VideoDiagnosticInfoChanged(object sender, EventArgs e)
        {
            if (_videoImage == null)
            {
                return;
            }

            // Replaces the value seeded in Connect with the control's latest diagnostics.
            _mainModel.VideoFeedModel.VideoDiagnosticInfo = _videoImage.VideoDiagnosticInfo;
        }

        private void _videoImage_LiveStatusDataChanged(object sender, EventArgs e)
        {
            if (_videoImage == null)
            {
                return;
            }

            // Live status is likewise only copied on change and is never reset by Disconnect.
            _mainModel.VideoFeedModel.LiveStatusData = _videoImage.LiveStatusData;
        }

        private void _videoImage_VideoEffectChanged(object sender, EventArgs e)
        {
            if (_videoImage == null)
            {
                // A model effect change during Close, after the control is gone, ends here.
                return;
            }

            // Set effect
            _videoImage.VideoEffect = _mainModel.VideoFeedModel.VideoEffect;
        }

        #endregion

        /// <summary>
        /// Returns null after Close; otherwise the control supplies the bitmap.
        /// </summary>
        public System.Drawing.Bitmap GetCurrentImage()
        {
            if (_videoImage != null)
            {
                return _videoImage.GetCurrentImage();
            }

            return null;
        }
    }
}
