/*
 * A named, sealed list type for CheckCredentialsTask items that adds nothing to Collection's own
 * behaviour.
 */
using System.Collections.ObjectModel;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.IO.Drivers;

namespace VideoOS.Recorder.HardwareScanning
{
	internal sealed class CheckCredentialsTaskCollection : Collection<CheckCredentialsTask>
	{
	}
}
