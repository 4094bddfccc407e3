/// <summary>
/// The different Filter Types
/// </summary>
namespace VideoOS.IM.Common.GlobalDefinitions.Enums.Filtering
{
    /// <summary>
    /// Illustrates the different possible filtering types.
    /// </summary>
    public enum EFilterTypes
    {
        /// <summary>
        /// Equals
        /// Used to create a filter which checks that two values are equal.
        /// </summary>
        eq,

        /// <summary>
        /// Starts with
        /// Used to create a filter which checks if a string starts with another string.
        /// </summary>
        sw,

        /// <summary>
        /// Contains
        /// Used to create a filter which checks if a string contains another string.
        /// </summary>
        co,

        /// <summary>
        /// Ends with
        /// Used to create a filter which checks if a string ends with another string.
        /// </summary>
        ew,

        /// <summary>
        /// Not equal
        /// Used to create a filter which checks that two values are NOT equal.
        /// </summary>
        neq,

        /// <summary>
        /// Greater than or equal
        /// Used to create a filter which checks that a value is GT or equal to another value.
        /// </summary>
        gtoe,

        /// <summary>
        /// Less than or equal
        /// Used to create a filter which checks that a value is LT or equal to another value.
        /// </summary>
        ltoe
    }
}
