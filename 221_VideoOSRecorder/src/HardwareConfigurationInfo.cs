/*
 * Read-only id, name and address of a hardware unit, set once through the constructor; there is no
 * row converter or placeholder.
 */
using System;

namespace VideoOS.Recorder
{
    internal sealed class HardwareConfigurationInfo
    {
        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public string Address { get; private set; }

        public HardwareConfigurationInfo(Guid id, string name, string address)
        {
            this.Id = id;
            this.Name = name;
            this.Address = address;
        }
    }
}
