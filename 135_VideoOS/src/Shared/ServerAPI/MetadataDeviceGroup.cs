/*
 * Models one node of the metadata device tree. Child groups and member devices are resolved anew
 * on every read from the group record and the server configuration. A group made by
 * CreateMetadataDeviceGroup stands for a whole server: it holds no devices of its own and lists
 * that server's top-level groups. Slave servers appear as further server groups, so the tree spans
 * servers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI;

public sealed class MetadataDeviceGroup : Group
{
	private VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo _metadataDeviceGroupInfo;

	/// <summary>
	/// Slave-server groups come first in the list, followed by the record's own child groups. The
	/// server part is skipped when there is no server info, and the child part when the record has
	/// no child array.
	/// </summary>
	public ReadOnlyCollection<MetadataDeviceGroup> MetadataDeviceGroups
	{
		get
		{
			List<MetadataDeviceGroup> list = new List<MetadataDeviceGroup>();
			if (_serverInfo != null)
			{
				foreach (ServerInfo slave in _serverInfo.Slaves)
				{
					list.Add(CreateMetadataDeviceGroup(slave, ServerConfig));
				}
			}
			if (_metadataDeviceGroupInfo.MetadataDeviceGroups != null)
			{
				VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo[] metadataDeviceGroups = _metadataDeviceGroupInfo.MetadataDeviceGroups;
				foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo metadataDeviceGroupInfo in metadataDeviceGroups)
				{
					list.Add(new MetadataDeviceGroup(ServerConfig, metadataDeviceGroupInfo));
				}
			}
			return new ReadOnlyCollection<MetadataDeviceGroup>(list);
		}
	}

	public ReadOnlyCollection<MetadataDevice> Metadata
	{
		get
		{
			List<MetadataDevice> list = new List<MetadataDevice>();
			Guid[] metadataDevices = _metadataDeviceGroupInfo.MetadataDevices;
			// Ids the configuration cannot resolve are dropped rather than returned as null, so
			// the list can be shorter than the id array.
			foreach (Guid deviceId in metadataDevices)
			{
				MetadataDevice metadataDevice = ServerConfig.GetMetadataDevice(deviceId);
				if (metadataDevice != null)
				{
					list.Add(metadataDevice);
				}
			}
			return new ReadOnlyCollection<MetadataDevice>(list);
		}
	}

	internal MetadataDeviceGroup(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo metadataDeviceGroupInfo)
		: base(serverConfiguration, metadataDeviceGroupInfo)
	{
		_metadataDeviceGroupInfo = metadataDeviceGroupInfo;
	}

	internal MetadataDeviceGroup(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo metadataDeviceGroupInfo, bool isManagementServer, IServerInfo serverInfo)
		: base(serverConfiguration, metadataDeviceGroupInfo, isManagementServer, serverInfo)
	{
		_metadataDeviceGroupInfo = metadataDeviceGroupInfo;
	}

	/// <summary>
	/// Builds a group record from the server's id and name. Its top-level groups come from the
	/// server's configuration, or an empty array when that is missing. It gets no devices, so
	/// Metadata yields an empty list.
	/// </summary>
	internal static MetadataDeviceGroup CreateMetadataDeviceGroup(IServerInfo serverInfo, IServerConfiguration serverConfiguration)
	{
		VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo metadataDeviceGroupInfo = serverInfo.ConfigurationHelper.CreateMetadataDeviceGroupInfo();
		metadataDeviceGroupInfo.GroupId = serverInfo.Id;
		metadataDeviceGroupInfo.Name = serverInfo.Name;
		if (serverInfo.ConfigurationInfo != null)
		{
			metadataDeviceGroupInfo.MetadataDeviceGroups = serverInfo.ConfigurationInfo.MetadataDeviceGroups;
		}
		else
		{
			metadataDeviceGroupInfo.MetadataDeviceGroups = serverInfo.ConfigurationHelper.CreateMetadataDeviceGroupInfoArray(0);
		}
		metadataDeviceGroupInfo.MetadataDevices = new Guid[0];
		return new MetadataDeviceGroup(serverConfiguration, metadataDeviceGroupInfo, isManagementServer: true, serverInfo)
		{
			ServerId = serverInfo.Id
		};
	}
}
