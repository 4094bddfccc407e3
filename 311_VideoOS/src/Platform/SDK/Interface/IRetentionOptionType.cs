namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Specifies the retention time type.
    /// </summary>
    public enum IRetentionOptionType
    {
        /// <summary>
        /// Unused type.
        /// </summary>
        Unused = 0,
        /// <summary>
        /// Set in number of days.
        /// </summary>
        Days = 1,
        /// <summary>
        /// Set in number of weeks.
        /// </summary>
        Weeks = 2,
        /// <summary>
        /// Set in number of months.
        /// </summary>
        Months = 3,
        /// <summary>
        /// Set in number of years.
        /// </summary>
        Years = 4,
        /// <summary>
        /// Set in a user defined timespan which can be none etc.
        /// </summary>
        UserDefined = 5,
        /// <summary>
        /// Unlimited retention.
        /// </summary>
        Indefinite = 6
    }
}
