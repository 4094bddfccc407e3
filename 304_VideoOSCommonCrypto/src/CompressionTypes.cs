/*
 * Enumerates compression types; None is zero and marks no change.
 */
namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// The enum with supported compression types.
    /// </summary>
    public enum CompressionTypes
    {
        None = 0, // NONE NO CHANGE
        Deflate = 1,
    }
}
