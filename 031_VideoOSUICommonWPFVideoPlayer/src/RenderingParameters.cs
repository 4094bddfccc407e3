using System;
using System.Windows;

namespace VideoOS.UI.Common.WPF.VideoPlayer
{
    /// <summary>
    /// One rendering setting handed to Connect or UpdateRenderingParameters.
    /// </summary>
    public interface IRenderingParameter
    {
    }

    /// <summary>
    /// A rendering setting with its value.
    /// </summary>
    public abstract class RenderingParameter<T> : IRenderingParameter
    {
        protected RenderingParameter(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    public class RenderingParameterBufferTime : RenderingParameter<TimeSpan>
    {
        public RenderingParameterBufferTime(TimeSpan value) : base(value)
        {
        }
    }

    public class RenderingParameterPreferredDeinterlaceMode : RenderingParameter<DeinterlaceMode>
    {
        public RenderingParameterPreferredDeinterlaceMode(DeinterlaceMode value) : base(value)
        {
        }
    }

    /// <summary>
    /// 0 software, 1 Intel, 2 NVIDIA, 3 AMD.
    /// </summary>
    public class RenderingParameterHardwareAcceleration : RenderingParameter<int>
    {
        public RenderingParameterHardwareAcceleration(int value) : base(value)
        {
        }
    }

    public class RenderingParameterAdaptiveStreaming : RenderingParameter<bool>
    {
        public RenderingParameterAdaptiveStreaming(bool value) : base(value)
        {
        }
    }

    public class RenderingParameterAdaptivePlayback : RenderingParameter<bool>
    {
        public RenderingParameterAdaptivePlayback(bool value) : base(value)
        {
        }
    }

    public class RenderingParameterRemovableMasksLifted : RenderingParameter<bool>
    {
        public RenderingParameterRemovableMasksLifted(bool value) : base(value)
        {
        }
    }

    public class RenderingParameterNumberOfDecodingThreads : RenderingParameter<int>
    {
        public RenderingParameterNumberOfDecodingThreads(int value) : base(value)
        {
        }
    }

    public enum DeinterlaceMode
    {
        Default,
        BobTop,
        BobBottom,
        ContentAdaptiveVerticalTemporal
    }

    /// <summary>
    /// Where an overlay is laid out: over the image (following digital zoom or not) or over the whole window.
    /// </summary>
    public enum OverlayPlacement
    {
        FollowDigitalZoom,
        FollowImage,
        FollowWindow
    }

    public enum ImageOverlayScaleMode
    {
        /// <summary>The overlay image's own size.</summary>
        OverlayImage,
        /// <summary>The rendered image's size.</summary>
        RenderedImage,
        /// <summary>The rendered image's size, keeping the overlay's aspect ratio.</summary>
        RenderedImageUniform,
        /// <summary>Scaled with the source image, as if drawn on it.</summary>
        SourceImage
    }

    public class ImageOverlayRenderParameters
    {
        public OverlayPlacement Placement { get; set; } = OverlayPlacement.FollowDigitalZoom;

        public int ZOrder { get; set; }

        public double Opacity { get; set; } = 1;

        public ImageOverlayScaleMode ScaleMode { get; set; } = ImageOverlayScaleMode.OverlayImage;

        public double ScaleX { get; set; } = 1;

        public double ScaleY { get; set; } = 1;

        /// <summary>The position in the image, relative (0..1).</summary>
        public Point PositionRelative { get; set; }

        /// <summary>The point of the overlay that sits at the position, relative to its size (0..1).</summary>
        public Point PositionOriginRelative { get; set; }

        /// <summary>An offset in pixels added to the position.</summary>
        public Point PositionOffsetAbsolute { get; set; }
    }

    public class ShapesOverlayRenderParameters
    {
        public OverlayPlacement Placement { get; set; } = OverlayPlacement.FollowDigitalZoom;

        /// <summary>Whether the shapes follow digital zoom (the client's older name for the placement).</summary>
        public bool FollowDigitalZoom
        {
            get { return Placement == OverlayPlacement.FollowDigitalZoom; }
            set { Placement = value ? OverlayPlacement.FollowDigitalZoom : OverlayPlacement.FollowImage; }
        }

        public int ZOrder { get; set; }
    }

    public class FrameworkElementsOverlayRenderParameters
    {
        public OverlayPlacement Placement { get; set; } = OverlayPlacement.FollowDigitalZoom;

        public int ZOrder { get; set; }

        /// <summary>False shows the elements only while the mouse is over the player.</summary>
        public bool ShowAlways { get; set; } = true;
    }

    public enum VideoPlayerVideoRenderPriorities
    {
        Low,
        Normal,
        High
    }

    public enum VideoPlayerVideoRenderMode
    {
        Default,
        SoftwareOnly
    }

    /// <summary>
    /// How the client (240) asks a player to present its video.
    /// </summary>
    public enum RenderingMethod
    {
        SoftwareRendering,
        DigitalZoom,
        Composite,
        Direct
    }

    /// <summary>
    /// The outcome of VideoPlayer.ValidateVideoPlayer.
    /// </summary>
    public class VideoPlayerValidationResult
    {
        public enum ResultType
        {
            Success,
            NotSupportedError,
            UnknownError
        }

        public ResultType Type { get; set; }

        public Exception Exception { get; set; }
    }
}
