namespace VideoOS.Platform.EventsData
{
    /// <summary>
    /// Events are primarily used to initiate an action or alert in the defined rule engines. This action or alert can be defined in the
    /// ManagementClient or the MeltaLio Smart Client. There can, for example, be created a rule where a siren is started when a door is forced open.
    /// </summary>
    public class AnalyticsBoundingBox
    {
        /// <summary>
        /// No rule is enforced between the edges; Top may exceed Bottom and Left may exceed Right,
        /// and no unit or range is set.
        /// </summary>
        public virtual double Top { get; set; }
        public virtual double Left { get; set; }
        public virtual double Bottom { get; set; }
        public virtual double Right { get; set; }

        /// <summary>
        /// Color may be null, since no default is assigned.
        /// </summary>
        public virtual AnalyticsColor Color { get; set; }
    }
}
