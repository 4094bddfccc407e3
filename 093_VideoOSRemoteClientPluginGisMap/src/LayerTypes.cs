namespace VideoOS.RemoteClient.Plugin.GisMap
{
    /// <summary>
    /// The kinds of the devices that a legacy map import carries over (their names are written to and read from the
    /// migration's device list).
    /// </summary>
    internal static class LayerTypes
    {
        public enum DeviceType
        {
            Camera,
            Microphone,
            Output,
            AcUnit,
            Plugin
        }
    }
}
