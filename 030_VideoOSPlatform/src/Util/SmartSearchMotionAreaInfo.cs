using System.Collections.Generic;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// 
    /// </summary>
    public class SmartSearchMotionAreaInfos
    {
        /// <summary>
        /// Gets or sets the resolution this motion search area info has. Usually 64x48.
        /// </summary>
        /// <value>The resolution.</value>
        public SmartSearchSize Resolution { get; set; }

        /// <summary>
        /// Gets or sets the motion search area infos.
        /// </summary>
        /// <value>The motion area info.</value>
        public IEnumerable<SmartSearchMotionAreaInfo> MotionAreaInfo { get; set; }
    }

    /// <summary>
    /// 
    /// </summary>
    public class SmartSearchMotionAreaInfo
    {
        /// <summary>
        /// Gets or sets the x.
        /// </summary>
        /// <value>The x.</value>
        public int X { get; set; }

        /// <summary>
        /// Gets or sets the y.
        /// </summary>
        /// <value>The y.</value>
        public int Y { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public int Height { get; set; }
    }
}
