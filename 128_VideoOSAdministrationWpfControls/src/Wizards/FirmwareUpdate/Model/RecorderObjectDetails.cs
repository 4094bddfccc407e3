using System;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model
{
    /// <summary>
    /// A recording server as the firmware update wizard lists it (this wizard's own copy).
    /// </summary>
    public class RecorderObjectDetails
    {
        public RecorderObjectDetails(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }

        public string Name { get; }
    }
}
