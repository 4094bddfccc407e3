/*
 * Declares tooltip text constants for device, hardware and recording server properties as public
 * const strings in one internal class, so they are visible only inside this assembly.
 */
using System.Resources;
using System.Runtime.CompilerServices;

namespace VideoOS.Management.Server.Properties;

internal class ConfigurationApiMissingResources
{
    public const string PropertyDevicePathToolTip = "";
    public const string PropertyDeviceNameToolTip = "";
    public const string PropertyDeviceTypeToolTip = "";
    public const string PropertyDeviceChangeToolTip = "";
    public const string PropertyRecordingServerIdToolTip = "";
    public const string PropertyHardwareIdToolTip = "";
    public const string PropertyHardwareEventsChangedToolTip = "";
}
