using System.Runtime.InteropServices;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// Specifies the elevation level of the token for a user account. 
    /// </summary>
    public enum TOKEN_ELEVATION_TYPE
    {
        /// <summary>
        /// The token does not have a linked token. 
        /// This value is returned if User Account Control is turned off, 
        /// or if the user is the built-in Administrator account or a service account. 
        /// </summary>
        TokenElevationTypeDefault = 1,

        /// <summary>
        /// The token is an elevated token that has the user's full administrator access token. 
        /// </summary>
        TokenElevationTypeFull,

        /// <summary>
        /// The token is a limited token. 
        /// </summary>
        TokenElevationTypeLimited
    }

    /// <summary>
    /// Specifies the elevation level of the token for a user account. 
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TOKEN_ELEVATION
    {
        /// <summary>
        /// Nonzero if the token is elevated, or zero if the token is not elevated.
        /// </summary>
        public uint TokenIsElevated;
    }
}
