using Infragistics.Win;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The device groups that the hardware detection wizard offers for one kind of device. This version of the
    /// wizard creates one for each kind but neither fills nor reads them.
    /// </summary>
    internal class DeviceGroupValueList : ValueList
    {
    }
}
