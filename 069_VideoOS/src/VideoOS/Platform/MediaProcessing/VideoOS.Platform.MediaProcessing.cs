using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace VideoOS.Platform.MediaProcessing
{
    /// <summary>
    /// Delegate notification of a change to the decoding parameters.
    /// </summary>
    public delegate void DecodingParametersChanged();

    /// <summary>
    /// Delegate notification of a change to the motion detection parameters.
    /// </summary>
    public delegate void DetectionParametersChanged();

    /// <summary>
    /// A motion area.
    /// </summary>
    public struct MotionArea
    {
        /// <summary>
        /// UpperLeftColumn is the x coordinate and UpperLeftRow the y coordinate of the area's
        /// upper-left corner, in the same column and row units as Width and Height.
        /// </summary>
        public int UpperLeftColumn; //x
        public int UpperLeftRow; //y
        /// <summary>
        /// Fields are listed as Height before Width, so code that fills this struct by position
        /// must keep that order, not the usual x, y, width, height.
        /// </summary>
        public int Height;
        /// <summary>
        /// The far edge is UpperLeftColumn + Width; an area at column 10 with width 5 covers
        /// columns 10 through 14.
        /// </summary>
        public int Width;
    }


    /// <summary>
    /// Interface of the image consumer.
    /// </summary>
    public interface IImageConsumer
    {
        /// <summary>
        /// Called when there is a new image.
        /// </summary>
        /// <param name="image">The decoded image.</param>
        void OnImage(Image image);

        /// <summary>
        /// Called when there was an error decoding an image.
        /// </summary>
        void OnError();

        /// <summary>
        /// Called when an exception was encountered while decoding an image.
        /// </summary>
        /// <param name="ex">Exception.</param>
        void OnException(Exception ex);
    }

    /// <summary>
    /// Types of packets in metadata stream
    /// </summary>
    public enum GenericMetaDataStreamPacketTypes
    {
        /// <summary>
        /// Unknown packet type.
        /// </summary>
        unknown = 0,

        /// <summary>
        /// Vendor packet.
        /// </summary>
        vendor = 1,


        /// <summary>
        /// Location packet.
        /// </summary>
        location = 2,

        /// <summary>
        /// ONVIF packet.
        /// </summary>
        onvif = 3,
		
        /// <summary>
        /// Unified event data packet.
        /// </summary>
        @event = 4,
    }
}
