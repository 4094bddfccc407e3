/*
 * Wraps a camera's Ipix lens settings. The hemisphere and home-position objects are rebuilt on
 * each read and come back null when the record lacks them.
 */
using System;

namespace VideoOS.Shared.ServerAPI;

public class Ipix : ConfigurationItem
{
	private VideoOS.Shared.ServerAPI.Interface.ServerAPI.IIpixInfo _ipixInfo;

	/// <summary>
	/// Returns false when there is no record or when the process runs as 64-bit, whatever the
	/// record says. Only a 32-bit process reports the stored flag.
	/// </summary>
	public virtual bool IpixEnabled
	{
		get
		{
			if (_ipixInfo == null)
			{
				return false;
			}
			if (Environment.Is64BitProcess)
			{
				return false;
			}
			return _ipixInfo.IpixEnabled;
		}
	}

	public Hemisphere Hemisphere
	{
		get
		{
			if (_ipixInfo.Hemisphere == null)
			{
				return null;
			}
			return new Hemisphere(ServerConfig, _ipixInfo.Hemisphere);
		}
	}

	public Position Homeposition
	{
		get
		{
			if (_ipixInfo.Homeposition == null)
			{
				return null;
			}
			return new Position(ServerConfig, _ipixInfo.Homeposition);
		}
	}

	public bool CeilingMounted => _ipixInfo.CeilingMounted;

	internal Ipix(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IIpixInfo ipixInfo)
		: base(serverConfiguration)
	{
		_ipixInfo = ipixInfo;
	}

	public Ipix(Ipix ipix)
		: this(ipix.ServerConfig, ipix._ipixInfo)
	{
	}
}
