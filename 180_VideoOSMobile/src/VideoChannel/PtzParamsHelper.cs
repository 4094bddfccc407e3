using System;
using System.ComponentModel;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;
using Math = VideoOS.Mobile.Portable.Utilities.Math;

namespace VideoOS.Mobile.VideoChannel
{
    /// <summary>
    /// Holds values regarding Ptz move params
    /// </summary>
    public class PtzParamsHelper
    {
        /// <summary>
        /// Used as a bit mask to specify what is set in this data
        /// </summary>
        public enum ParamMask : uint
        {
            /// <summary>
            /// No Parameter
            /// </summary>
            Nothing = 0x00,
            /// <summary>
            /// direction of camera movement
            /// </summary>
            PtzMove = 0x01,
            /// <summary>
            /// specify Name or Number cameras PTZ Presets
            /// </summary>
            PtzPreset = 0x02,
            /// <summary>
            /// A wildcard that represent all the bits in use
            /// </summary>
            All = PtzMove | PtzPreset
        };

        /// <summary>
        /// enumeration for describes the possible move direction of PTZ camera
        /// </summary>
        public enum PtzMoves
        {
            /// <summary>
            /// default value
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// tilt up
            /// </summary>
            [Description("Up")]
            Up,
            /// <summary>
            /// tilt down
            /// </summary>
            [Description("Down")]
            Down,
            /// <summary>
            /// pan left
            /// </summary>
            [Description("Left")]
            Left,
            /// <summary>
            /// pan right
            /// </summary>
            [Description("Right")]
            Right,
            /// <summary>
            /// tilt up pan left combine
            /// </summary>
            [Description("UpLeft")]
            UpLeft,
            /// <summary>
            /// tilt up pan right combine
            /// </summary>
            [Description("UpRight")]
            UpRight,
            /// <summary>
            /// tilt down pan left combine
            /// </summary>
            [Description("DownLeft")]
            DownLeft,
            /// <summary>
            /// tilt down pan right combine
            /// </summary>
            [Description("DownRight")]
            DownRight,
            /// <summary>
            /// zoom in
            /// </summary>
            [Description("ZoomIn")]
            ZoomIn,
            /// <summary>
            /// zoom out
            /// </summary>
            [Description("ZoomOut")]
            ZoomOut,
            /// <summary>
            /// move back to known starting position
            /// </summary>
            [Description("Home")]
            Home,
        }
    }
}
