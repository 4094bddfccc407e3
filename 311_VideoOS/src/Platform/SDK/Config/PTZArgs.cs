using System.Collections.Generic;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// Arguments of a PTZ move or position: values by axis name ("pan", "tilt", "zoom"), the speed of each
    /// axis, and the axes that move automatically.
    /// </summary>
    public class PTZArgs
    {
        public PTZArgs()
        {
            Movement = new Dictionary<string, double>();
            Speed = new Dictionary<string, double>();
            Automatic = new Dictionary<string, bool>();
        }

        /// <summary>
        /// The position or move of each axis.
        /// </summary>
        public Dictionary<string, double> Movement { get; private set; }

        /// <summary>
        /// The speed of each axis.
        /// </summary>
        public Dictionary<string, double> Speed { get; private set; }

        /// <summary>
        /// The axes that the camera moves by itself.
        /// </summary>
        public Dictionary<string, bool> Automatic { get; private set; }

        /// <summary>
        /// True when the values are normalized (-1 to 1, or 0 to 1 for zoom).
        /// </summary>
        public bool Normalized { get; set; }
    }
}
