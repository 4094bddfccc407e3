using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using VideoOS.Platform.Live;
using System;
using System.Xml.Schema;
using VideoOS.Platform.Log;
using VideoOS.Platform.Util;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// Enum indicating the kind of change
    /// </summary>
    [Serializable()]
    public enum ChangeType
    {
        /// <summary>Zoom level added</summary>
        Added,
        /// <summary> Zoom level updated</summary>
        Updated,
        /// <summary> Zoom level deleted</summary>
        Deleted
    }

    /// <summary>
    /// Playback skip mode definitions
    /// </summary>
    public enum PlaybackSkipModeData
    {
        /// <summary>
        /// Plays through gaps between recorded sequences without skipping them.
        /// </summary>
        Noskip, 
        /// <summary>
        /// Jumps over gaps and goes on to the next recorded sequence.
        /// </summary>
        Skip,   
        /// <summary>
        /// Stops playback at the end of the current sequence instead of going on.
        /// </summary>
        StopAtSequenceEnd
    }

    /// <summary>
    /// PTZ service PTZMoveStartCommand data
    /// </summary>
    [Serializable()]
    public struct PTZMoveStartCommandData
    {
        /// <summary> Pan value for the move command</summary>
        public Double Pan;
        /// <summary> Tilt value for the move command</summary>
        public Double Tilt;
        /// <summary> Zoom value for the move command</summary>
        public Double Zoom;
        /// <summary> Pan, Tilt and Zoom move speed value for the move command</summary>
        public Double Speed;
    }

    /// <summary>
    /// PTZ service PTZMoveStartCommand2 data
    /// </summary>
    [Serializable()]
    public struct PTZMoveStartCommandData2
    {
        /// <summary> Pan value for the move command</summary>
        public Double Pan;
        /// <summary> Tilt value for the move command</summary>
        public Double Tilt;
        /// <summary> Zoom value for the move command</summary>
        public Double Zoom;
        /// <summary> Pan move speed value for the move command</summary>
        public Double PanSpeed;
        /// <summary> Tilt move speed value for the move command</summary>
        public Double TiltSpeed;
        /// <summary> Zoom move speed value for the move command</summary>
        public Double ZoomSpeed;
    }

    /// <summary>
    /// PTZ service PTZMoveAbsoluteCommand data
    /// </summary>
    public struct PTZMoveAbsoluteCommandData
    {
        /// <summary> Pan value for the move command</summary>
        public Double Pan;
        /// <summary> Tilt value for the move command</summary>
        public Double Tilt;
        /// <summary> Zoom value for the move command</summary>
        public Double Zoom;
        /// <summary> Move speed/time value for the move command</summary>
        public Double Speed;
        /// <summary> Indicates whether it is allowed to repeat the move if outside the maximum movement area of PTZ device</summary>
        public bool AllowRepeats;
    }

    /// <summary>
    /// PTZ service PTZRectangleCommand data
    /// </summary>
    public struct PTZRectangleCommandData
    {
        /// <summary> The Reference width to use for coordinate calculation </summary>
        public Double RefWidth;
        /// <summary> The Reference height to use for coordinate calculation </summary>
        public Double RefHeight;
        ///<summary> The X-coordinate for the top-left corner of the marked rectangle </summary>
        public Double Left;
        ///<summary> The Y-coordinate for the top-left corner of the marked rectangle </summary>
        public Double Top;
        ///<summary> The X-coordinate for the bottom-right corner of the marked rectangle </summary>
        public Double Bottom;
        ///<summary> The Y-coordinate for the bottom-right corner of the marked rectangle </summary>
        public Double Right;
    }

    /// <summary>
    /// PTZ service PTZCenterCommand data
    /// </summary>
    public struct PTZCenterCommandData
    {
        /// <summary> The Reference width to use for coordinate calculation </summary>
        public Double RefWidth;
        /// <summary> The Reference height to use for coordinate calculation </summary>
        public Double RefHeight;
        /// <summary> Pixel coordinate of the centered location </summary>
        public Double CenterX;
        /// <summary> Pixel coordinate of the centered location </summary>
        public Double CenterY;
        /// <summary> Zoom level of the target camera </summary>
        public Double Zoom;
    }

    /// <summary>
    /// PTZ service PTZAUXCommand data
    /// </summary>
    public struct PTZAUXCommandData
    {
        /// <summary> The state of the AUX command (on/off) </summary>
        public bool On;
        /// <summary> The AUX number - defines which AUX command should be set on/off </summary>
        public int AuxNumber;
    }

    /// <summary>
    /// PTZ service PTZGetAbsoluteRequest data
    /// </summary>
    public struct PTZGetAbsoluteRequestData
    {
        /// <summary> The current Pan position of the device </summary>
        public double Pan;
        /// <summary> The current Tilt position of the device </summary>
        public double Tilt;
        /// <summary> The current Zoom level of the device </summary>
        public double Zoom;
    }

    /// <summary>
    /// MultiWindow requests
    /// </summary>
	public struct MultiWindowCommandData
	{
        /// <summary> Screen containing requested windows</summary>
        public FQID Screen;
        /// <summary> Window to show required content, DRARIVEL items and displaying the new window </summary>
        public FQID Window;
        /// <summary> Main view on window to alter shared status, maximize status and available layout </summary>
        public FQID View;
        /// <summary> The X-position of the window</summary>
        public Int32 X;
        /// <summary> The Y-position of the window</summary>
        public Int32 Y;
        /// <summary> The width of  the window</summary>
        public Int32 Width;
        /// <summary> The height of the window</summary>
        public Int32 Height; 
        ///<summary> Commands describing what action is expected </summary>
        public string MultiWindowCommand; 
        /// <summary> Playback mode may be supported in a floating window</summary>
        public bool PlaybackSupportedInFloatingWindow;
	}
}
