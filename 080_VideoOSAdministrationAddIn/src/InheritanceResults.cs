/*
 * Holds a new device definition and the old device paired with it, both set once in the
 * constructor and read-only afterwards.
 */
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    internal class InheritanceResults
    {
        public IDeviceHwid NewDeviceDefinition { get; }

        public IDeviceHwid OldDevice { get; }

        public InheritanceResults(IDeviceHwid newRHDeviceDefinition, IDeviceHwid oldDevice)
        {
            NewDeviceDefinition = newRHDeviceDefinition;
            OldDevice = oldDevice;
        }
    }
}
