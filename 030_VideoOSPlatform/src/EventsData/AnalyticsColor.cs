namespace VideoOS.Platform.EventsData
{
    /// <summary>
    /// Defines a color parameter
    /// </summary>
    public class AnalyticsColor
    {
        /// <summary>
        /// A parameter
        /// </summary>
        public virtual byte A { get; set; }

        /// <summary>
        /// R parameter
        /// </summary>
        public virtual byte R { get; set; }

        /// <summary>
        /// G parameter
        /// </summary>
        public virtual byte G { get; set; }


        /// <summary>
        /// B parameter
        /// </summary>
        public virtual byte B { get; set; }
    }
}
