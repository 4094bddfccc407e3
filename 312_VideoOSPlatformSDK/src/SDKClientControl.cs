/*
 * Acts as the client control for the standalone SDK, supplying a fixed theme, a switchable flow
 * direction and factories that build image viewer, audio player and recorder objects on top of the
 * base class's playback controllers. The view group methods and Print throw
 * NotImplementedException instead of doing any work. Flow direction starts from the current
 * culture and changes only through SetFlowDirection, which also notifies listeners.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;
using VideoOS.Platform.Client;
using VideoOS.Platform.Common.Audio;
using VideoOS.Platform.Common.Telemetry;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Audio;
using VideoOS.Platform.SDK.UI;
using VideoOS.Telemetry;
using AudioRecorder = VideoOS.Platform.SDK.UI.Speaker.AudioRecorder;
using VideoOS.Platform.Common.Invoke;

namespace VideoOS.Platform.SDK
{
    internal class SDKClientControl : TelemetryClientControl
	{
        private readonly Theme _theme = new SDKTheme();
        /// <summary>
        /// Starts right-to-left only when the current culture's text reads right to left; otherwise
        /// it is left-to-right.
        /// </summary>
        private FlowDirection _flowDirection = CultureInfo.CurrentCulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

		public SDKClientControl(string environment, ITelemetryManager telemetryManager) : base(environment, telemetryManager)
		{
			
		}

		/// <summary>
		/// One SDKTheme is created per control and the same instance is returned on every read.
		/// </summary>
		public override Theme Theme => _theme;

		/// <summary>
		/// Gets a value indicating whether this <see cref="T:VideoOS.Platform.SDK.SDKClientControl"/> is initialized.
		/// </summary>
		/// <value>
		/// <c>true</c> if initialized; otherwise, <c>false</c>.
		/// </value>
		public override bool Initialized => true;

        public override FlowDirection FlowDirection => _flowDirection;

        internal void SetFlowDirection(FlowDirection flowDirection)
        {
            _flowDirection = flowDirection;
            // Raised after the field is stored, so handlers that read FlowDirection see the new
            // value; it is raised even when the value did not change.
            RaiseFlowDirectionChanged();
        }

		public override ImageViewerControl GenerateImageViewerControl()
		{
            // The cast selects the FQID overload of GetPlaybackController, and each viewer gets
            // its own new digital zoom controller.
            return new PlatformImageViewerControl(GetPlaybackController((FQID)null), new SDKDigitalZoomController());
        }

        public override ImageViewerControl GenerateImageViewerControl(WindowInformation windowInformation)
        {
            // The window information is ignored, so this gives the same result as the
            // parameterless overload.
            return GenerateImageViewerControl();
        }

        public override ImageViewerWpfControlInternal CreateImageViewerWpfControlInternal(WindowInformation windowInformation)
        {
            return new PlatformImageViewerWpfControl(windowInformation);
        }

        public override AudioPlayerControl GenerateAudioPlayerControl()
		{
            // The Forms control is given a 0×0 size, so it takes up no area when placed on a form.
            return new SDKAudioControl(GetPlaybackController((FQID)null)) { Size = new System.Drawing.Size(0, 0) };
		}

        public override IAudioRecorder GeneratePcAudioRecorder()
        {
            return new AudioRecorder();
        }

        public override List<Item> GetViewGroupItems()
        {
            // All three of these members throw instead of doing any work, so callers must not use
            // them with this control.
            throw new System.NotImplementedException("Cannot work with View Groups in standalone SDK");
        }

        public override Item CreateTemporaryGroupItem(string name)
        {
            throw new System.NotImplementedException("Cannot work with View Groups in standalone SDK");
        }

        public override void Print(Bitmap bitmap, string name, string extraInformation)
        {
            throw new System.NotImplementedException("Cannot work with View Groups in standalone SDK");
        }

        public override IAudioPlayerInternal CreateAudioPlayerInternal(FQID playbackControllerFQID)
        {
            // Unlike the audio control above, this uses the playback controller for the given
            // FQID.
            return new AudioPlayerInternal(GetPlaybackController(playbackControllerFQID));
        }
    }


}
