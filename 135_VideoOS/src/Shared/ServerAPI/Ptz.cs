/*
 * Holds a camera's PTZ settings. Presets are filled from the record at construction and can be
 * replaced wholesale, while capabilities are built on first read; both are keyed by name. One lock
 * object guards building and replacing these collections. Feature flags such as home or diagonal
 * support are read straight from the record.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI;

public sealed class Ptz : ConfigurationItem
{
	/// <summary>
	/// Uses the default string comparer as the key, so names that differ only in case are separate
	/// keys.
	/// </summary>
	private class PresetCollection : KeyedCollection<string, Preset>
	{
		protected override string GetKeyForItem(Preset preset)
		{
			return preset.Name;
		}
	}

	private class CapabilityCollection : KeyedCollection<string, Capability>
	{
		protected override string GetKeyForItem(Capability capability)
		{
			return capability.Name;
		}
	}

	private VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPtzInfo _ptzInfo;

	private PresetCollection _presetList;

	private CapabilityCollection _capabilityList;

	private object _lock = new object();

	public bool PtzEnabled
	{
		get
		{
			if (_ptzInfo == null)
			{
				return false;
			}
			return _ptzInfo.PtzEnabled;
		}
	}

	private PresetCollection PresetList => _presetList;

	/// <summary>
	/// Wraps whichever collection is current at the time of reading. A later SetPresets swaps in a
	/// new collection and does not change an earlier wrapper.
	/// </summary>
	public ReadOnlyCollection<Preset> Presets => new ReadOnlyCollection<Preset>(PresetList);

	/// <summary>
	/// Built once on first read. A repeated name keeps the first one seen, as presets do.
	/// </summary>
	private CapabilityCollection CapabilityList
	{
		get
		{
			lock (_lock)
			{
				if (_capabilityList == null)
				{
					CapabilityCollection capabilityList = new CapabilityCollection();
					if (_ptzInfo != null && _ptzInfo.Capabilities != null)
					{
						VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICapabilityInfo[] capabilities = _ptzInfo.Capabilities;
						foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICapabilityInfo capabilityInfo in capabilities)
						{
							if (!capabilityList.Contains(capabilityInfo.Name))
							{
								capabilityList.Add(new Capability(ServerConfig, capabilityInfo));
							}
						}
					}
					_capabilityList = capabilityList;
				}
			}
			return _capabilityList;
		}
	}

	public ReadOnlyCollection<Capability> Capabilities => new ReadOnlyCollection<Capability>(CapabilityList);

	/// <summary>
	/// Builds a fresh collection, dropping the old presets. A repeated Name makes Add throw
	/// ArgumentException partway through, leaving _presetList with the presets added before it.
	/// </summary>
	public void SetPresets(IEnumerable<Preset> presets)
	{
		lock (_lock)
		{
			_presetList = new PresetCollection();
			foreach (Preset preset in presets)
			{
				_presetList.Add(preset);
			}
		}
	}

	public Capability GetCapability(string capabilityName)
	{
		lock (_lock)
		{
			// Monitor locks are re-entrant, so reading CapabilityList inside this lock does not
			// deadlock. Matching ignores case and returns the first match in record order; for
			// example, with "Zoom" stored before "zoom", asking for "ZOOM" returns "Zoom".
			foreach (Capability capability in CapabilityList)
			{
				if (capability.Name.Equals(capabilityName, StringComparison.InvariantCultureIgnoreCase))
				{
					return capability;
				}
			}
		}
		return null;
	}

	public bool IsCenterOnPositionInViewSupported => _ptzInfo.IsCenterOnPositionInViewSupported;

	public bool IsPtzCenterAndZoomToRectangleSupported => _ptzInfo.IsPtzCenterAndZoomToRectangleSupported;

	public bool IsPtzHomeSupported => _ptzInfo.IsPtzHomeSupported;

	public bool IsPtzDiagonalSupported => _ptzInfo.IsPtzDiagonalSupported;

	public bool EditPreset => _ptzInfo.EditPreset;

	public Ptz(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPtzInfo ptzInfo)
		: base(serverConfiguration)
	{
		_ptzInfo = ptzInfo;
		_presetList = new PresetCollection();
		// Without a record or a preset array, the list stays empty, so Presets is empty rather
		// than null.
		if (_ptzInfo != null && _ptzInfo.Presets != null)
		{
			VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPresetInfo[] presets = _ptzInfo.Presets;
			foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPresetInfo info in presets)
			{
				if (!_presetList.Contains(info.Name))
				{
					_presetList.Add(new Preset(ServerConfig, info));
				}
			}
		}
	}
}
