namespace VideoOS.Platform.Util
{
    /// <summary>
    /// 
    /// </summary>
    public class SmartSearchMask
    {
        /// <summary>
        /// Gets or sets the size of the mask.
        /// </summary>
        /// <value>The size.</value>
        public SmartSearchSize Size { get; set; }

        /// <summary>
        /// Gets or sets the mask represented as a base64 encoded string.
        /// </summary>
        /// <value>The mask.</value>
        public string Mask { get; set; }
    }
}
