using System;
using System.Collections.ObjectModel;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Proxy.Status2;

namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// Class holdning information about sites
	/// </summary>
	internal class SiteInfo
	{
		string _productName = "";
		string _serverVersion = "";
		internal SiteInfo()
		{
			Name = "";
			ServerSubType = "";
			ServerType = "XP";
			Description = "";
			// New sites start as attached, of server type "XP", with empty strings and collections
			// rather than null, so getters can be read before any setter runs.
			ConnectionState = "Attached";
			AddressCollection = new System.Collections.ObjectModel.Collection<Address>();
			ServerVersion = "";
			ServiceAccount = "";
			Children = new Collection<Guid>();
			SyncStatus = 0;
			ProductCode = 0;
		}
		
		/// <summary>
		/// Returns or sets the site Name
		/// </summary>
		internal string Name { get; set; }

		/// <summary>
		/// Returns or sets the site id
		/// </summary>
		internal Guid Id { get; set; }

		/// <summary>
		/// Returns or sets the sub server type
		/// </summary>
		internal string ServerSubType { get; set; }

		/// <summary>
		/// Returns or sets the server type
		/// </summary>
		internal string ServerType { get; set; }

		/// <summary>
		/// Returns or sets the site description
		/// </summary>
		internal string Description { get; set; }

		/// <summary>
		/// Returns or sets the product code
		/// </summary>
		internal int ProductCode { get; set; }

		/// <summary>
		/// Returns or sets the product name
		/// </summary>
		internal string ProductName
		{
			get
			{
				// An empty name is filled once with the default, then overwritten by the system's
				// "ProductName" property when present; if TryGetValue fails the default is kept.
				if (_productName == "")
				{
					_productName = "Fabrikam MeltaLio Corporate";
					var si = FindSystemInfo();
					if (si != null && si.Properties.TryGetValue("ProductName", out var productName))
						_productName = productName;
				}
				return _productName;
			}
			set { _productName = value; }
		}

		/// <summary>
		/// Returns or sets the Last modified time
		/// </summary>
		internal DateTime LastModified { get; set; }

		/// <summary>
		/// Returns or sets the ConnectionState of the site
		/// </summary>
		internal string ConnectionState { get; set; }

		/// <summary>
		/// Returns or sets the address (List of Addresses) of the site
		/// </summary>
		internal Collection<Address> AddressCollection { get; set; }

		/// <summary>
		/// Returns or sets the server version of the site
		/// </summary>
		internal string ServerVersion
		{
			get
			{
				// The version is looked up only while empty; TryGetValue failing sets the field to
				// null, which stops later retries and returns null.
				if (_serverVersion == "")
				{
					var si = FindSystemInfo();
					if (si != null)
						si.Properties.TryGetValue("ProductVersion", out _serverVersion);
				}

				return _serverVersion;
			}
			set { _serverVersion = value; }
		}

		/// <summary>
		/// Returns or sets the service account that the site server runs under
		/// </summary>
		internal string ServiceAccount { get; set; }

		/// <summary>
		/// Returns or sets the status of the sync process between the site and the master site
		/// </summary>
		internal int SyncStatus { get; set; }

		/// <summary>
		/// Returns or sets whether this site supports individual area loading
		/// </summary>
		internal bool IndividualLoadSupport { get; set; }
	
		/// <summary>
		/// Parent site
		/// </summary>
		internal Guid Parent { get; set; }

		/// <summary>
		/// Indicates whether the parent site is encrypted when connecting to this site
		/// </summary>
		internal bool ParentEncrypted { get; set; }
				
		// Supplementary data
		/// <summary>
		/// Child sites
		/// </summary>
		internal Collection<Guid> Children { get; set; }

		internal Uri ServerUri
		{
			get
			{
				// An encrypted parent connects through the "Internal" address, otherwise through
				// the "Server" one; the first matching entry wins.
				var urlType = ParentEncrypted ? "Internal" : "Server";
				foreach (var address in AddressCollection)
				{
					if (address.Type == urlType)
					{
						// A malformed or null Url throws here instead of falling back.
						return new Uri(address.Url);
					}
				}

				// With no matching address, localhost on port 80 is returned instead of null.
				return new Uri("http://localhost:80");
			}
		}

		private ISystemInfo FindSystemInfo()
		{
			// Only an SDKConfiguration can resolve the site; any other configuration type yields
			// null, which both lazy getters tolerate.
			if (!(Configuration.Instance is SDKConfiguration sdkConfiguration))
				return null;
			// The lookup key uses this site's type and Id with an empty host and port 80.
			var serverId = new ServerId(ServerType, "", 80, Id);
			return sdkConfiguration.FindSystemInfo(serverId, true);
		}
	}

	/// <summary>
	/// Address represent a site address
	/// </summary>
	internal class Address
	{
		internal string Url { get; set; }
		internal string Type { get; set; }

		internal Address()
		{
		}

		/// <summary>
		/// Type defaults to "Server", the type ServerUri picks when the parent is not encrypted.
		/// </summary>
		internal Address(string url, string type = "Server")
		{
			Url = url;
			Type = type;
		}
	}
}
