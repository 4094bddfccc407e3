using System.Runtime.Serialization;

/// <summary>
/// The different Sort Types
/// </summary>
namespace VideoOS.IM.Common.GlobalDefinitions.Enums.Sorting
{
    /// <summary>
    /// The possible sorting types.
    /// </summary>
    public enum ESortTypes
    {
        /// <summary>
        /// Ascending
        /// Used to setup ascending sorting (a-z or 1-2 or aug-mar).
        /// </summary>
        [EnumMember(Value = "as")]
        Ascending,

        /// <summary>
        /// Descending
        /// Used to setup descending sorting (z-a or 2-1 or mar-aug).
        /// </summary>
        [EnumMember(Value = "de")]
        Descending
    }
}
