/*
 * Event data holding a new HardwareUser and a new hardware Uri; either may stay null.
 */
using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Administration.AddIn.RecorderAddIn.EditHardware
{
    class HardwareSettingsChangedEventArgs : EventArgs
    {
        public HardwareUser NewUser { get; set; }
        public Uri NewHardwareUri { get; set; }
    }
}
