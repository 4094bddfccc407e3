namespace VideoOS.Recorder
{
    /// <summary>
    /// A rectangle specifying an area with detected motion.
    /// </summary>
    public class MotionArea
    {
        /// <summary>
        /// The left edge of the area.
        /// </summary>
        public int XPos { get; private set; }

        /// <summary>
        /// The top edge of the area.
        /// </summary>
        public int YPos { get; private set; }

        /// <summary>
        /// The width of the area.
        /// </summary>
        public int Width { get; private set; }

        /// <summary>
        /// The height of the area.
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// Creates a new instance of the MotionArea
        /// </summary>
        /// <param name="xPos">The left edge of the area</param>
        /// <param name="yPos">The top edge of the area</param>
        /// <param name="width">The width of the area</param>
        /// <param name="height">The height of the area</param>
        public MotionArea(int xPos, int yPos, int width, int height)
        {
            // Values are in grid cells, not pixels, and are stored without checking; a zero or
            // negative size is kept as given.
            XPos = xPos;
            YPos = yPos;
            Width = width;
            Height = height;
        }
    }
}
