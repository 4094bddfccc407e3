namespace VideoOS.Common.Media
{
    /// <summary>
    /// Describes a rectangular area that has motion.
    /// </summary>
    public class MotionArea
    {
        /// <summary>
        /// X position in the motion grid (not pixels)
        /// </summary>
        public int XPos { get; private set; }
        /// <summary>
        /// Y position in the motion grid (not pixels)
        /// </summary>
        public int YPos { get; private set; }
        /// <summary>
        /// Width of area (in cells of the motion grid)
        /// </summary>
        public int Width { get; private set; }
        /// <summary>
        /// Height of area (in cells of the motion grid)
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="xPos">X position in the grid (not pixels).</param>
        /// <param name="yPos">Y position in the grid (not pixels).</param>
        /// <param name="width">Width of area (in cells of the motion grid).</param>
        /// <param name="height">Height of area (in cells of the motion grid).</param>
        public MotionArea(int xPos, int yPos, int width, int height)
        {
            // Positions and sizes are grid cells and are stored without validation.
            XPos = xPos;
            YPos = yPos;
            Width = width;
            Height = height;
        }
    }
}
