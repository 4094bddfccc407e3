/*
 * A write-only property hands a device its internal driver device reference, and the value cannot
 * be read back through this interface.
 */
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IPrivateDeviceUpdater
    {
        IDriverDevice InternalIDeviceReference { set; }
    }
}
