using System;
using System.Globalization;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'framemediadbconsumer' node type.
    /// </summary>
    internal sealed class FrameMediaDbConsumerConfig : IFrameMediaDbConsumerConfig
    {
        /// <inheritdoc />
        public double FramerateConstant { get; private set; }

        /// <inheritdoc />
        public FrameMediaDbConsumerConfig()
        {
            // The framerateconstant value defines how frames per second is calculated when the recorder
            // is checking the distance between frames and comparing it to the data rate of the camera.
            // The framerateconstant is set so that the recorder uses a predefined framerate then the camera
            // is in startup or the framerate xml element is missing. A good setting for most recorders is about 9 FPS.
            FramerateConstant = 9;
        }

        /// <inheritdoc />
        public void Initialize(XmlElement frameMediaDbConsumerNode)
        {
            if (frameMediaDbConsumerNode == null)
                throw new ArgumentNullException(nameof(frameMediaDbConsumerNode));

            // Invariant culture makes "9.5" parse the same on every system locale; a missing or
            // malformed value overrides the constructor default only by failing or by what the
            // helper returns.
            FramerateConstant = Convert.ToDouble(frameMediaDbConsumerNode.ReadChildElementValueAsString("framerateconstant"), CultureInfo.InvariantCulture);
        }
    }
}
