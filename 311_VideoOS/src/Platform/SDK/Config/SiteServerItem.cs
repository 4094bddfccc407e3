using System;
using System.Collections.Generic;
namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// An item representing a Site Server item created from a SiteInfo object
	/// </summary>
	internal class SiteServerItem : Item
	{
		private SiteInfo _siteInfo;
		private SiteInfoManager _siteInfoManager;

		/// <summary>
		/// Construtor for a SiteServerItem
		/// </summary>
		/// <param name="serverId">Identifies the server information</param>
		/// <param name="siteInfo">SiteInfo object to construct the SiteServerItem</param>
		/// <param name="siteInfoManager">SiteInfoManager object for accessing all sites in hierarchy</param>
		public SiteServerItem(ServerId serverId, SiteInfo siteInfo, SiteInfoManager siteInfoManager) : base(serverId, siteInfo.Parent, siteInfo.Id, siteInfo.Name, FolderType.SystemDefined, Kind.Server)
		{
			_siteInfo = siteInfo;
			_siteInfoManager = siteInfoManager;
			// Numbering restarts at 0 for each new item, so the first address always lands in
			// "Address0", the next in "Address1", and so on.
			int parm = 0;

			// Properties Url, Address, Address0...
			foreach (Address address in siteInfo.AddressCollection)
			{
				if (address.Type == @"Server")
				{
					// Only addresses of type "Server" set "URL" and "URL_Server". If none has that
					// type, neither key is set. If several do, the last one wins.
					Properties[@"URL_Server"] = address.Url.ToString();
					Properties[@"URL"] = address.Url.ToString();
				}
				// "Address" is overwritten on every pass, so it ends up holding the last address
				// in the collection. "Address<n>" keeps all of them in collection order.
				Properties[@"Address"] = address.Url.ToString();
				Properties[@"Address" + parm.ToString()] = address.Url.ToString();
				parm++;
			}
			// Children is read here without a null check, but GetChildren checks it for null. A
			// site with null Children would throw here before GetChildren is ever reached.
			HasChildren = siteInfo.Children.Count == 0 ? HasChildren.No : HasChildren.Yes;
			HasRelated = HasRelated.No;
			Properties[@"ServerType"] = siteInfo.ServerSubType;
			Properties[@"Description"] = siteInfo.Description;
			Properties[@"ProductName"] = siteInfo.ProductName;
			Properties[@"LastModified"] = ToDateTimeString(siteInfo.LastModified);
			Properties[@"ConnectionState"] = siteInfo.ConnectionState;
			Properties[@"ServerVersion"] = siteInfo.ServerVersion;
			Properties[@"ServiceAccount"] = siteInfo.ServiceAccount;
			Properties[@"SyncStatus"] = siteInfo.SyncStatus.ToString();
			Properties[@"ProductCode"] = siteInfo.ProductCode.ToString();
		}

		/// <summary>
		/// Get the children of this SiteServerItem
		/// </summary>
		/// <returns>A List of child SiteServerItems</returns>
		public override List<Item> GetChildren()
		{
			List<Item> children = new List<Item>();
			if (_siteInfo.Children != null)
			{
				foreach (Guid guid in _siteInfo.Children)
				{
					SiteInfo info = _siteInfoManager.GetSite(guid);
					// Child ids that the manager can't resolve are skipped silently, so the
					// returned list may be shorter than Children.
					if (info != null)
					{
						// Each child gets its own ServerId built from its ServerUri. A child
						// therefore identifies its own host, not the host of this parent item.
						ServerId serverId = new ServerId(info.ServerType, info.ServerUri.Scheme, info.ServerUri.DnsSafeHost, info.ServerUri.Port, info.Id);
						children.Add(new SiteServerItem(serverId, info, _siteInfoManager));
					}
				}
			}
			return children;
		}

		private static string ToDateTimeString(DateTime dateTime)
		{
			// MinValue stands for "no date" and is shown as an empty string rather than as a
			// year-one date.
			if (dateTime == DateTime.MinValue)
				return ""; // clear MinValue

			try
			{
				return dateTime.ToShortDateString() + @" " + dateTime.ToShortTimeString();
			}
			catch (ArgumentOutOfRangeException)
			{
                // This exception can happen when the time is adjusted to a different timezone. the data is out of range then.
			}
			// A conversion that falls out of range also ends as an empty string, so callers can't
			// tell it apart from the MinValue case.
			return string.Empty;
		}
	}
}
