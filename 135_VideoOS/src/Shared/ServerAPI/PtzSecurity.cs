/*
 * Exposes PTZ permissions for a camera: manual, preset and reserve control. A missing record
 * denies all three, so CameraSecurity.PtzSecurity is usable even when no PTZ permissions came with
 * the camera.
 */
namespace VideoOS.Shared.ServerAPI;

public sealed class PtzSecurity : ConfigurationItem
{
	private VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPtzSecurityInfo _ptzSecurityInfo;

	public bool ManualControl
	{
		get
		{
			if (_ptzSecurityInfo == null)
			{
				return false;
			}
			return _ptzSecurityInfo.ManualControl;
		}
	}

	public bool PresetControl
	{
		get
		{
			if (_ptzSecurityInfo == null)
			{
				return false;
			}
			return _ptzSecurityInfo.PresetControl;
		}
	}

	public bool ReserveControl
	{
		get
		{
			if (_ptzSecurityInfo == null)
			{
				return false;
			}
			return _ptzSecurityInfo.ReserveControl;
		}
	}

	internal PtzSecurity(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPtzSecurityInfo ptzSecurityInfo)
		: base(serverConfiguration)
	{
		_ptzSecurityInfo = ptzSecurityInfo;
	}
}
