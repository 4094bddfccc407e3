namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary> RetentionOptionType </summary>
    public enum RetentionOptionType
    {
        /// <summary>
        /// Placeholder at value zero, so a default or unset field never reads as a real unit such
        /// as Days; keep it first so the later values keep their numbers.
        /// </summary>
        Unused,

        /// <summary> RetentionOptionType Days</summary>
        Days,

        /// <summary>RetentionOptionType Weeks</summary>
        Weeks,

        /// <summary> RetentionOptionType Months </summary>
        Months,

        /// <summary> RetentionOptionType Years</summary>
        Years,

        /// <summary> RetentionOptionType UserDefined</summary>
        UserDefined,

        /// <summary> RetentionOptionType Indefinite</summary>
        Indefinite
    }
}
