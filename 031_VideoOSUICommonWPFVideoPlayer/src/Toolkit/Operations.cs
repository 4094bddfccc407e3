using System;
using System.Xml;
using VideoOS.Toolkit;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit
{
    /// <summary>
    /// This is a message asking for a source to be added. SourceId identifies the source that all
    /// later per-source operations refer to. The values are fixed at construction and are not
    /// validated here.
    /// </summary>
    public class AddSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddSourceOperation"/> class.
        /// </summary>
        public AddSourceOperation(Guid sourceId, XmlDocument sourceConfigurationXml, XmlDocument digitalZoomConfigurationXml, IRenderingParameters renderingParameters)
        {
            SourceId = sourceId;
            SourceConfigurationXml = sourceConfigurationXml;
            DigitalZoomConfigurationXml = digitalZoomConfigurationXml;
            RenderingParameters = renderingParameters;
        }

        public Guid SourceId { get; private set; }

        public XmlDocument SourceConfigurationXml { get; private set; }

        public XmlDocument DigitalZoomConfigurationXml { get; private set; }

        public IRenderingParameters RenderingParameters { get; private set; }
    }

    /// <summary>
    /// Each operation class below carries only the data needed for one command on one source.
    /// Instances are immutable once built, because all setters are private.
    /// </summary>
    public class RemoveSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveSourceOperation"/> class.
        /// </summary>
        public RemoveSourceOperation(Guid sourceId)
        {
            SourceId = sourceId;
        }

        public Guid SourceId { get; private set; }
    }

    public class ConnectSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectSourceOperation"/> class.
        /// </summary>
        public ConnectSourceOperation(Guid sourceId)
        {
            SourceId = sourceId;
        }

        public Guid SourceId { get; private set; }
    }

    /// <summary>
    /// This carries a single configuration key and its value for one source. Neither string is
    /// checked for null or emptiness.
    /// </summary>
    public class UpdateSourceConfigurationOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateSourceConfigurationOperation"/> class.
        /// </summary>
        public UpdateSourceConfigurationOperation(Guid sourceId, string key, string value)
        {
            SourceId = sourceId;
            Key = key;
            Value = value;
        }

        public Guid SourceId { get; private set; }

        public string Key { get; private set; }

        public string Value { get; private set; }
    }

    public class DisconnectSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisconnectSourceOperation"/> class.
        /// </summary>
        public DisconnectSourceOperation(Guid sourceId)
        {
            SourceId = sourceId;
        }

        public Guid SourceId { get; private set; }
    }

    /// <summary>
    /// Unlike the other operations, this one covers many sources in one message, keyed by source
    /// id. The dictionary is stored by reference, not copied, so later changes to it are visible
    /// through this object.
    /// </summary>
    public class UpdateRenderingParametersSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateRenderingParametersSourceOperation"/> class.
        /// </summary>
        public UpdateRenderingParametersSourceOperation(System.Collections.Generic.Dictionary<Guid, IRenderingParameters> renderingParameters)
        {
            RenderingParameters = renderingParameters;
        }

        public System.Collections.Generic.Dictionary<Guid, IRenderingParameters> RenderingParameters { get; private set; }
    }

    /// <summary>
    /// The tag is passed through unchanged. Rendered images report it back as
    /// ImageRenderInformation.ImageSynchronizationTag.
    /// </summary>
    public class SetImageSynchronizationTagSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetImageSynchronizationTagSourceOperation"/> class.
        /// </summary>
        public SetImageSynchronizationTagSourceOperation(Guid sourceId, int imageSynchronizationTag)
        {
            SourceId = sourceId;
            ImageSynchronizationTag = imageSynchronizationTag;
        }

        public Guid SourceId { get; private set; }

        public int ImageSynchronizationTag { get; private set; }
    }

    public class DoLiveSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoLiveSourceOperation"/> class.
        /// </summary>
        public DoLiveSourceOperation(Guid sourceId, int maxFrameRate)
        {
            SourceId = sourceId;
            MaxFrameRate = maxFrameRate;
        }

        public Guid SourceId { get; private set; }

        public int MaxFrameRate { get; private set; }
    }

    /// <summary>
    /// This holds the start time and speed for a playback request. No range is enforced on speed.
    /// </summary>
    public class DoPlaybackSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoPlaybackSourceOperation"/> class.
        /// </summary>
        public DoPlaybackSourceOperation(Guid sourceId, DateTime timeStamp, double speed)
        {
            SourceId = sourceId;
            TimeStamp = timeStamp;
            Speed = speed;
        }

        public Guid SourceId { get; private set; }

        public DateTime TimeStamp { get; private set; }

        public double Speed { get; private set; }
    }

    public class MoveFirstSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MoveFirstSourceOperation"/> class.
        /// </summary>
        public MoveFirstSourceOperation(Guid sourceId)
        {
            SourceId = sourceId;
        }

        public Guid SourceId { get; private set; }
    }

    public class MoveLastSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MoveLastSourceOperation"/> class.
        /// </summary>
        public MoveLastSourceOperation(Guid sourceId)
        {
            SourceId = sourceId;
        }

        public Guid SourceId { get; private set; }
    }

    public class MoveNextSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MoveNextSourceOperation"/> class.
        /// </summary>
        public MoveNextSourceOperation(Guid sourceId)
        {
            SourceId = sourceId;
        }

        public Guid SourceId { get; private set; }
    }

    public class MoveNextSequenceSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MoveNextSequenceSourceOperation"/> class.
        /// </summary>
        public MoveNextSequenceSourceOperation(Guid sourceId)
        {
            SourceId = sourceId;
        }

        public Guid SourceId { get; private set; }
    }

    public class MovePreviousSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MovePreviousSourceOperation"/> class.
        /// </summary>
        public MovePreviousSourceOperation(Guid sourceId)
        {
            SourceId = sourceId;
        }

        public Guid SourceId { get; private set; }
    }

    public class MovePreviousSequenceSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MovePreviousSequenceSourceOperation"/> class.
        /// </summary>
        public MovePreviousSequenceSourceOperation(Guid sourceId)
        {
            SourceId = sourceId;
        }

        public Guid SourceId { get; private set; }
    }

    public class MoveToSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MoveToSourceOperation"/> class.
        /// </summary>
        public MoveToSourceOperation(Guid sourceId, DateTime timeStamp)
        {
            SourceId = sourceId;
            TimeStamp = timeStamp;
        }

        public Guid SourceId { get; private set; }

        public DateTime TimeStamp { get; private set; }
    }

    /// <summary>
    /// This carries the time range of the cache to clear. The constructor does not check that
    /// fromTime comes before toTime.
    /// </summary>
    public class ClearCacheSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClearCacheSourceOperation"/> class.
        /// </summary>
        public ClearCacheSourceOperation(Guid sourceId, DateTime fromTime, DateTime toTime)
        {
            SourceId = sourceId;
            FromTime = fromTime;
            ToTime = toTime;
        }

        public Guid SourceId { get; private set; }

        public DateTime FromTime { get; private set; }

        public DateTime ToTime { get; private set; }
    }

    public class DigitalZoomMoveSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalZoomMoveSourceOperation"/> class.
        /// </summary>
        public DigitalZoomMoveSourceOperation(Guid sourceId, IDigitalZoomController.MoveCommand command)
        {
            SourceId = sourceId;
            Command = command;
        }

        public Guid SourceId { get; private set; }

        public IDigitalZoomController.MoveCommand Command { get; private set; }
    }

    /// <summary>
    /// This holds a relative point as an x and y pair. No range is checked here.
    /// </summary>
    public class DigitalZoomMoveRelativePointSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalZoomMoveRelativePointSourceOperation"/> class.
        /// </summary>
        public DigitalZoomMoveRelativePointSourceOperation(Guid sourceId, double x, double y)
        {
            SourceId = sourceId;
            X = x;
            Y = y;
        }

        public Guid SourceId { get; private set; }

        public double X { get; private set; }

        public double Y { get; private set; }
    }

    /// <summary>
    /// This holds the edges of a relative rectangle. The constructor does not check that left is
    /// less than right or that top is less than bottom.
    /// </summary>
    public class DigitalZoomMoveRelativeRectangleSourceOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalZoomMoveRelativeRectangleSourceOperation"/> class.
        /// </summary>
        public DigitalZoomMoveRelativeRectangleSourceOperation(Guid sourceId, double left, double top, double right, double bottom)
        {
            SourceId = sourceId;
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public Guid SourceId { get; private set; }

        public double Left { get; private set; }

        public double Top { get; private set; }

        public double Right { get; private set; }

        public double Bottom { get; private set; }
    }

    /// <summary>
    /// This carries rendering information for a D3D9 surface. ToolkitSourceId is an int separate
    /// from the Guid SourceId.
    /// </summary>
    public class D3D9SurfaceRenderingInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="D3D9SurfaceRenderingInformation"/> class.
        /// </summary>
        public D3D9SurfaceRenderingInformation(Guid sourceId, int toolkitSourceId, IRendererToolkit.ID3D9SurfaceRenderingInformation renderingInformation)
        {
            SourceId = sourceId;
            ToolkitSourceId = toolkitSourceId;
            // The surface pointer is read once at construction and is not refreshed afterwards. A
            // null renderingInformation throws here.
            SurfacePointer = renderingInformation.GetSurface();
            RenderingInformation = renderingInformation;
        }

        public Guid SourceId { get; private set; }

        public int ToolkitSourceId { get; private set; }

        public IntPtr SurfacePointer { get; private set; }

        public IRendererToolkit.ID3D9SurfaceRenderingInformation RenderingInformation { get; private set; }
    }

    public class BGR32ImageRenderingInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BGR32ImageRenderingInformation"/> class.
        /// </summary>
        public BGR32ImageRenderingInformation(Guid sourceId, IRendererToolkit.IBGR32ImageRenderingInformation renderingInformation)
        {
            SourceId = sourceId;
            RenderingInformation = renderingInformation;
        }

        public Guid SourceId { get; private set; }

        public IRendererToolkit.IBGR32ImageRenderingInformation RenderingInformation { get; private set; }
    }

    /// <summary>
    /// This event data pairs a source id with the out-of-band data received for that source.
    /// </summary>
    public class OutOfBandDataEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutOfBandDataEventArgs"/> class.
        /// </summary>
        public OutOfBandDataEventArgs(Guid sourceId, IOutOfBandData outOfBandData)
        {
            SourceId = sourceId;
            OutOfBandData = outOfBandData;
        }

        public Guid SourceId { get; private set; }

        public IOutOfBandData OutOfBandData { get; private set; }
    }

    /// <summary>
    /// The diagnostics sequence is stored as given. If it is lazy, it may be evaluated each time it
    /// is enumerated.
    /// </summary>
    public class DiagnosticsDataEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosticsDataEventArgs"/> class.
        /// </summary>
        public DiagnosticsDataEventArgs(Guid sourceId, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> diagnosticsData)
        {
            SourceId = sourceId;
            DiagnosticsData = diagnosticsData;
        }

        public Guid SourceId { get; private set; }

        public System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> DiagnosticsData { get; private set; }
    }

    /// <summary>
    /// This event data holds rendering information for several sources in one event.
    /// </summary>
    public class RenderInformationEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderInformationEventArgs"/> class.
        /// </summary>
        public RenderInformationEventArgs()
        {
            // Both lists start empty rather than null, so handlers can iterate them without a null
            // check.
            D3D9SurfaceRenderingInformations = new System.Collections.Generic.List<D3D9SurfaceRenderingInformation>();
            BGR32ImageRenderingInformations = new System.Collections.Generic.List<BGR32ImageRenderingInformation>();
        }

        public System.Collections.Generic.List<D3D9SurfaceRenderingInformation> D3D9SurfaceRenderingInformations { get; private set; }

        public System.Collections.Generic.List<BGR32ImageRenderingInformation> BGR32ImageRenderingInformations { get; private set; }
    }

    public class SourceStateEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SourceStateEventArgs"/> class.
        /// </summary>
        public SourceStateEventArgs(Guid sourceId, ConnectionState state)
        {
            SourceId = sourceId;
            ConnectionState = state;
        }

        public Guid SourceId { get; private set; }

        public ConnectionState ConnectionState { get; private set; }
    }

    /// <summary>
    /// The Bitmap is passed by reference, and disposing it is left to whoever ends up holding it.
    /// </summary>
    public class ImageEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageEventArgs"/> class.
        /// </summary>
        public ImageEventArgs(Guid sourceId, System.Drawing.Bitmap image)
        {
            SourceId = sourceId;
            Image = image;
        }

        public Guid SourceId { get; private set; }

        public System.Drawing.Bitmap Image { get; private set; }
    }
}
