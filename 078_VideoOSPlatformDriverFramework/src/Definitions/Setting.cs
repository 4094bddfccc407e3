namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Standard setting values.
    /// <para>All strings used will be a "Value" strings to a <c>Setting</c> with a type of "String".</para>
    /// </summary>
    public static class Setting
    {
        /// <summary>
        /// Indicate that firmware upgrade operation is possible on this device.
        /// </summary>
        public const string FirmwareUpgradeSupported = "FirmwareUpgradeSupported";

        /// <summary>
        /// Indicate how many milliseconds a trigger is on.
        /// </summary>
        public const string OutputTriggerTime = "TriggerTime";

        /// <summary>
        /// Typically used as a "Value" string to a <c>Setting</c> to parameters that have "true" or "yes" values.
        /// </summary>
        public const string SettingValueYes = "Yes";
    }
}
