/*
 * Declares reading a hardware unit's MAC address and sending its actual MAC address to the server.
 */
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    interface IUpdateHardwareDefinitionHelper
    {
        string GetHardwareMacAddress(IHardware hardware);
        bool SendUpdateHardwareReadOnlySettingsCommandToServer(IHardware hardware, string actualMacAddress);
    }
}
