namespace VideoOS.Management.Common.Tasks
{
    #region GetDevicePresetsTaskErrors

    /// <summary>
    /// Static class defining error codes used for getting device presets
    /// </summary>
    public static class GetDevicePresetsTaskErrors
    {
        /// <summary>
        /// The preset configuration for the device cannot be updated.
        /// Can happen if we are unable to potentially upade all profiles and devices technically, should also translate into just a logline
        /// </summary>
        public const int PresetCannotBeUpdated = 60197;
    }

    #endregion
}
