/*
 * Unit choices for a retention period; Unused, value zero, is what an unset field holds.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public enum RetentionOptionType
    {
        /// <summary>
        /// Not set.
        /// </summary>
        Unused = 0,
        Days = 1,
        Weeks = 2,
        Months = 3,
        Years = 4,
        UserDefined = 5,
        Indefinite = 6,
    }
}
