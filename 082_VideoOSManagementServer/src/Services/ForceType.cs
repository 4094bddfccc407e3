namespace VideoOS.Management.Server.Services
{
    /// <summary>
    /// Specifies the user rights forcing mode
    /// </summary>
    internal enum ForceType
    {
        /// <summary>
        /// User rights are forced to specific permission level.
        /// </summary>
        Below = 0,
        /// <summary>
        /// User rights are forced to be specific permission exactly.
        /// </summary>
        Specific = 1,
    }
}
