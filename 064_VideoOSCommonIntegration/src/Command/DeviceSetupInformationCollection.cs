namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Holds devices.
    /// </summary>
    [System.Serializable]
    public class DeviceSetupInformationCollection : System.Collections.Generic.List<DeviceSetupInformation>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DeviceSetupInformationCollection()
        {
        }
    }
}
