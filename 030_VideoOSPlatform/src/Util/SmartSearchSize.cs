namespace VideoOS.Platform.Util
{
    /// <summary>
    /// 
    /// </summary>
    public class SmartSearchSize
    {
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
