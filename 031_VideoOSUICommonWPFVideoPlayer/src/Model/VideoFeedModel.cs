/*
 * Holds the state of one video feed as properties, each backed by a field with a default and
 * paired with its own change event. Every setter goes through one generic helper that stores the
 * value and raises the matching event only when the value differs, so listeners see each change
 * once and nothing for a repeated assignment. Events start with an empty delegate, so raising them
 * needs no null check. IVideoElement is the contract for whatever displays the connected video and
 * can create a secondary view of it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Effects;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Model
{
    /// <summary>
    /// The video: what the source reports (connection, mode, image, live status, diagnostics) and
    /// the settings the player passes down to it.
    /// </summary>
    public class VideoFeedModel
    {
        /// <summary>
        /// Defaults describe a feed that has not started: disconnected, stopped, no image,
        /// diagnostics off and aspect ratio kept.
        /// </summary>
        private ConnectionState _connectionState = ConnectionState.Disconnected;
        private ImageInfo _imageInfo = ImageInfo.Empty;
        private LiveStatusData _liveStatusData;
        private Mode _mode = Mode.Stopped;
        private string _videoDiagnosticInfo;
        private VideoDiagnosticInfoLevel _videoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.None;
        private Effect _videoEffect;
        private IVideoElement _videoElement;
        private bool _videoKeepAspectRatio = true;

        /// <summary>
        /// Each event is raised synchronously on the thread that ran the setter, after the field
        /// already holds the new value, so a handler reading the property sees that value.
        /// </summary>
        public event EventHandler ConnectionStateChanged = delegate { };
        public event EventHandler ImageInfoChanged = delegate { };
        public event EventHandler LiveStatusDataChanged = delegate { };
        public event EventHandler ModeChanged = delegate { };
        public event EventHandler VideoDiagnosticInfoChanged = delegate { };
        public event EventHandler VideoDiagnosticInfoLevelChanged = delegate { };
        public event EventHandler VideoEffectChanged = delegate { };
        public event EventHandler VideoElementChanged = delegate { };
        public event EventHandler VideoKeepAspectRatioChanged = delegate { };

        /// <summary>
        /// Shown in the state texts and logged; informational only.
        /// </summary>
        public string CameraName { get; set; }

        /// <summary>
        /// CameraAddress and Multicast are plain auto-properties with no change event, so setting
        /// them notifies nobody.
        /// </summary>
        public string CameraAddress { get; set; }

        public bool Multicast { get; set; }

        public ConnectionState ConnectionState
        {
            get => _connectionState;
            set => Set(ref _connectionState, value, ConnectionStateChanged);
        }

        public ImageInfo ImageInfo
        {
            get => _imageInfo;
            // A null assignment is stored as ImageInfo.Empty, so the getter never returns null,
            // and assigning null while the field already holds Empty raises nothing.
            set => Set(ref _imageInfo, value ?? ImageInfo.Empty, ImageInfoChanged);
        }

        /// <summary>
        /// Null while no live status has come.
        /// </summary>
        public LiveStatusData LiveStatusData
        {
            get => _liveStatusData;
            set => Set(ref _liveStatusData, value, LiveStatusDataChanged);
        }

        public Mode Mode
        {
            get => _mode;
            set => Set(ref _mode, value, ModeChanged);
        }

        public string VideoDiagnosticInfo
        {
            get => _videoDiagnosticInfo;
            set => Set(ref _videoDiagnosticInfo, value, VideoDiagnosticInfoChanged);
        }

        public VideoDiagnosticInfoLevel VideoDiagnosticInfoLevel
        {
            get => _videoDiagnosticInfoLevel;
            set => Set(ref _videoDiagnosticInfoLevel, value, VideoDiagnosticInfoLevelChanged);
        }

        public Effect VideoEffect
        {
            get => _videoEffect;
            set => Set(ref _videoEffect, value, VideoEffectChanged);
        }

        /// <summary>
        /// The element that shows the video; null while not connected.
        /// </summary>
        public IVideoElement VideoElement
        {
            get => _videoElement;
            set => Set(ref _videoElement, value, VideoElementChanged);
        }

        public bool VideoKeepAspectRatio
        {
            get => _videoKeepAspectRatio;
            set => Set(ref _videoKeepAspectRatio, value, VideoKeepAspectRatioChanged);
        }

        /// <summary>
        /// Compares with EqualityComparer&lt;T&gt;.Default, so enums and bools compare by value and
        /// reference types by their Equals; for example, assigning Mode.Stopped while already
        /// stopped leaves the field alone and raises no ModeChanged.
        /// </summary>
        private void Set<T>(ref T field, T value, EventHandler changed)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                changed(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The element that shows a connected source's video.
    /// </summary>
    public interface IVideoElement
    {
        System.Windows.UIElement Control { get; }

        SecondaryVideoPlayerView CreateSecondaryVideoPlayerView();
    }
}
