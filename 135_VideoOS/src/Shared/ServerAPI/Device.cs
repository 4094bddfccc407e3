/*
 * Base for configured devices. Identity, naming, map position and coverage are read from a device
 * record, and the Update methods write new values back into that same record. Recorder, hardware
 * and related devices are looked up through the server configuration on each read. Equality rests
 * on DeviceId alone, except that Equals(object) also requires the same runtime type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI;

public abstract class Device : ConfigurationItem
{
	/// <summary>
	/// Coverage changes smaller than this are ignored. For example, 90.0 to 90.000000001 (a
	/// difference of 1e-9) writes nothing, while 90.0 to 90.5 writes the new value.
	/// </summary>
	private const double DoubleCompareTolerance = 1E-08;

	private VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceInfo _deviceInfo;

	internal VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceInfo DeviceInfo
	{
		get
		{
			return _deviceInfo;
		}
		set
		{
			_deviceInfo = value;
		}
	}

	public virtual Guid DeviceId => _deviceInfo.DeviceId;

	public int DeviceIndex => _deviceInfo.DeviceIndex;

	public virtual string Name => _deviceInfo.Name;

	public string Description => _deviceInfo.Description;

	public string Shortcut => _deviceInfo.Shortcut;

	public virtual bool IsRetrievalAllowed => false;

	public virtual bool IsGetSequencesAllowed => true;

	public virtual Recorder Recorder => ServerConfig.GetRecorder(_deviceInfo.RecorderId);

	public virtual Hardware Hardware => ServerConfig.GetHardware(_deviceInfo.HardwareId);

	/// <summary>
	/// Reads the cached GisPoint rather than the record, so it reflects UpdateGisPoint immediately.
	/// </summary>
	public bool HasGisPoint => !GisPoint.IsPointEmpty;

	public virtual VideoOS.Shared.Gis.GisPoint GisPoint { get; private set; }

	public virtual string ShortName => _deviceInfo.ShortName;

	public virtual int Icon => _deviceInfo.Icon;

	public virtual double CoverageDirection => _deviceInfo.CoverageDirection;

	public virtual double CoverageDepth => _deviceInfo.CoverageDepth;

	public virtual double CoverageFieldOfView => _deviceInfo.CoverageFieldOfView;

	/// <summary>
	/// Scans every mapping and takes the other side whenever this device is on either side. A
	/// device mapped twice to the same partner, or mapped to itself, appears more than once.
	/// </summary>
	public virtual ReadOnlyCollection<Device> RelatedDevices
	{
		get
		{
			List<Device> list = new List<Device>();
			foreach (DeviceMapping allDeviceMapping in ServerConfig.AllDeviceMappings)
			{
				if (allDeviceMapping.DeviceA.DeviceId == DeviceId)
				{
					list.Add(allDeviceMapping.DeviceB);
				}
				if (allDeviceMapping.DeviceB.DeviceId == DeviceId)
				{
					list.Add(allDeviceMapping.DeviceA);
				}
			}
			return new ReadOnlyCollection<Device>(list);
		}
	}

	/// <summary>
	/// Starts with an empty handler, so Invoke in UpdateGisPoint never meets null.
	/// </summary>
	public event EventHandler GisPointChanged = delegate
	{
	};

	public override bool Equals(object obj)
	{
		// Because of the type check, a Camera and another device type with the same DeviceId are
		// unequal here, even though == and Equals(Device) would call them equal.
		if (obj == null || GetType() != obj.GetType())
		{
			return false;
		}
		Device device = (Device)obj;
		return DeviceId == device.DeviceId;
	}

	public bool Equals(Device device)
	{
		if ((object)device == null)
		{
			return false;
		}
		return DeviceId == device.DeviceId;
	}

	public override int GetHashCode()
	{
		return DeviceId.GetHashCode();
	}

	public static bool operator ==(Device objA, Device objB)
	{
		if ((object)objA == objB)
		{
			return true;
		}
		if ((object)objA == null || (object)objB == null)
		{
			return false;
		}
		return objA.DeviceId == objB.DeviceId;
	}

	public static bool operator !=(Device objA, Device objB)
	{
		return !(objA == objB);
	}

	internal Device(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceInfo deviceInfo)
		: base(serverConfiguration)
	{
		_deviceInfo = deviceInfo;
		GisPoint = new VideoOS.Shared.Gis.GisPoint(_deviceInfo.GisPoint);
	}

	internal Device(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceInfo deviceInfo, Guid serverId)
		: base(serverConfiguration, serverId)
	{
		_deviceInfo = deviceInfo;
		GisPoint = new VideoOS.Shared.Gis.GisPoint(_deviceInfo.GisPoint);
	}

	public void UpdateGisPoint(VideoOS.Shared.Gis.GisPoint gisPoint)
	{
		// Stores the string form in the record, then replaces the cached point, then raises
		// GisPointChanged so listeners see the new value.
		_deviceInfo.GisPoint = gisPoint.ToString();
		GisPoint = gisPoint;
		this.GisPointChanged.Invoke(this, EventArgs.Empty);
	}

	public void UpdateShortName(string shortName)
	{
		_deviceInfo.ShortName = shortName;
	}

	public void UpdateIcon(int icon)
	{
		_deviceInfo.Icon = icon;
	}

	public void UpdateViewZoneCoverage(double? coverageDirection, double? coverageDepth, double? coverageFieldOfView)
	{
		// A null argument leaves that value unchanged. Each of the three values is checked and
		// written separately.
		if (coverageDirection.HasValue && Math.Abs(CoverageDirection - coverageDirection.Value) > DoubleCompareTolerance)
		{
			_deviceInfo.CoverageDirection = coverageDirection.Value;
		}
		if (coverageDepth.HasValue && Math.Abs(CoverageDepth - coverageDepth.Value) > DoubleCompareTolerance)
		{
			_deviceInfo.CoverageDepth = coverageDepth.Value;
		}
		if (coverageFieldOfView.HasValue && Math.Abs(CoverageFieldOfView - coverageFieldOfView.Value) > DoubleCompareTolerance)
		{
			_deviceInfo.CoverageFieldOfView = coverageFieldOfView.Value;
		}
	}
}
