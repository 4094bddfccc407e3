namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Matrix device information
    /// </summary>
    [System.Serializable]
    public struct MatrixDeviceInfo
    {
        /// <summary>
        /// Old driver number
        /// </summary>
        public string OldDriverNo;

        /// <summary>
        /// Driver IP address
        /// </summary>
        public string DriverIPAdress;

        /// <summary>
        /// Driver password
        /// </summary>
        public string DriverPassword;

        /// <summary>
        /// Device index
        /// </summary>
        public string DeviceIdx;

        /// <summary>
        /// Display name
        /// </summary>
        public string DisplayName;
    }
}
