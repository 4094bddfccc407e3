using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Asks whether a rule's devices are the triggering device, the devices named in the event's
    /// metadata, no device, or devices that the device picker then selects.
    /// </summary>
    public class DialogTriggerAndDevices : DialogChoice<DialogTriggerAndDevices.Choice>
    {
        public enum Choice
        {
            TriggeringDevice,
            DevicesFromMetadata,
            NoneDevices,
            SelectDevices,
        }

        public DialogTriggerAndDevices(bool useTriggerDevice, bool useNoneDevice, bool useDevicesFromMetadata)
        {
            AddOption(Choice.TriggeringDevice, Pickers.TriggeringDevice, useTriggerDevice);
            AddOption(Choice.DevicesFromMetadata, Pickers.DevicesFromMetaData, useDevicesFromMetadata);
            AddOption(Choice.NoneDevices, Pickers.NoneDevices, useNoneDevice);
            AddOption(Choice.SelectDevices, "Select devices...", true);
        }

        public Choice Selection
        {
            get { return Selected; }
            set { Selected = value; }
        }
    }
}
