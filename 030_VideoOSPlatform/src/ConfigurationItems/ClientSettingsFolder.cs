using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// ClientSettingsFolder specific configuration item.
    /// Inherits from general ConfigurationItem class.
    /// Categories included are General, Advanced.
    /// </summary>
	[ExcludeFromCodeCoverage]
	public class ClientSettingsFolder : IConfigurationItem
	{
		/// <summary>
		/// Create a ClientSettingsFolder item based on sub Item info.
		/// </summary>
		/// <param name="serverId"></param>
		/// <param name="clientSettingsFolder">sub Item holding necessary Type and Configuration apiaccess info</param>
		public ClientSettingsFolder(ServerId serverId, ConfigurationItem clientSettingsFolder)
		  : base(serverId, clientSettingsFolder)
		{
		}

		/// <summary>
		/// Create a ClientSettingsFolder item based on a path
		/// </summary>
		/// <param name="serverId">server id</param>
		/// <param name="path">path of ClientSettingsFolder</param>
		public ClientSettingsFolder(ServerId serverId, string path)
		  : base(serverId, path)
		{
		}

		/// <summary>
		/// Create a ClientSettingsFolder item based on a FQID
		/// </summary>
		/// <param name="fqid">FQID of ClientSettingsFolder</param>
		public ClientSettingsFolder(FQID fqid)
		  : base(fqid)
		{
		}

		/// <summary>
		/// VideoOSClientSettings
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly", MessageId = "ClientSettings")]
		public ICollection<ClientSettings> ClientSettings
		{
			get
			{
				// Only direct children are scanned; each call builds a new list from the current
				// children.
				ConfigurationItem[] subItems = Wrapper.Children();
				List<ClientSettings> list = new List<ClientSettings>();
                foreach (ConfigurationItem subItem in subItems)
				{
					// Children of any other item type are skipped, so the list may be empty.
					if (subItem.ItemType == "ClientSettings")
					{
						// Each wrapper shares this folder's ServerId.
						list.Add(new ClientSettings(ServerId, subItem));
					}
				}
				return list;
			}
		}
	}
}
