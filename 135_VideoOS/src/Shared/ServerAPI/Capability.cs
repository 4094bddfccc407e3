/*
 * Presents one PTZ capability, its name and which kinds of move it accepts, read live from its
 * record. Ptz builds these objects and looks them up by Name.
 */
using System;

namespace VideoOS.Shared.ServerAPI;

public sealed class Capability : ConfigurationItem
{
	private VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICapabilityInfo _capabilityInfo;

	public Guid CapabilityId => _capabilityInfo.CapabilityId;

	public string Name => _capabilityInfo.Name;

	public bool Absolute => _capabilityInfo.Absolute;

	public bool Relative => _capabilityInfo.Relative;

	public bool Start => _capabilityInfo.Start;

	public bool Stop => _capabilityInfo.Stop;

	public bool Speed => _capabilityInfo.Speed;

	public bool Automatic => _capabilityInfo.Automatic;

	/// <summary>
	/// Keeps a reference to the record, so later changes to that record show through.
	/// </summary>
	internal Capability(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICapabilityInfo capabilityInfo)
		: base(serverConfiguration)
	{
		_capabilityInfo = capabilityInfo;
	}
}
