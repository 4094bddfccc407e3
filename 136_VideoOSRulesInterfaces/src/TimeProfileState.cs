namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// The state a time profile has gone into (see <see cref="TimeProfileChangeInfo"/>).
    /// </summary>
    public enum TimeProfileState
    {
        /// <summary>
        /// The transition cannot be determined, e.g. no time information is available.
        /// </summary>
        None,

        /// <summary>
        /// Going active: a new time span window starts.
        /// </summary>
        Active,

        /// <summary>
        /// Going inactive: a window outside the time spans starts.
        /// </summary>
        Inactive,
    }
}
