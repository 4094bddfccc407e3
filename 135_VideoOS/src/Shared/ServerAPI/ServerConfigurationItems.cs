namespace VideoOS.Shared.ServerAPI
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

	/// <summary>
	/// Application security. Read only.
	/// </summary>
	public sealed class ApplicationSecurity : ConfigurationItem
	{
		/// <summary>
		/// Field contains instance of Smart Client specific properties
		/// </summary>
		IApplicationSecurityInfo _applicationSecurityInfo;

		/// <summary>
		/// Gets the Smart Client security.
		/// </summary>
		/// <value>The smart client security.</value>
		public SmartClientSecurity SmartClientSecurity
		{
			// A new SmartClientSecurity wrapper is built on every read, so two reads never return
			// the same instance. It wraps whatever object the info currently holds, and that
			// object must be non-null.
			get { return new SmartClientSecurity(ServerConfig, _applicationSecurityInfo.SmartClientSecurity); }
		}

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">
		/// Main object to use filling in parent ServerConfiguration object.
		/// </param>
		/// <param name="applicationSecurityInfo">
		/// Application security information object received from the configuration server
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal ApplicationSecurity(IServerConfiguration serverConfiguration, IApplicationSecurityInfo applicationSecurityInfo)
			: base(serverConfiguration)
		{
			// The info object is kept by reference and every getter reads through it, so values
			// reflect that object at the time of each read.
			_applicationSecurityInfo = applicationSecurityInfo;
		}
	}

	/// <summary>
	/// Smart Client specific security properties. Read only.
	/// </summary>
	public sealed class SmartClientSecurity : ConfigurationItem
	{
		/// <summary>
		/// Field contains instance of Smart Client specific properties
		/// </summary>
		ISmartClientSecurityInfo _smartClientSecurityInfo;

		/// <summary>
		/// Gets a boolean telling whether live in Smart Client is allowed or not.
		/// </summary>
		/// <value>The smart client live.</value>
		public bool SmartClientLive
		{
			// This is a pass-through to the server-supplied info, with no caching and no default.
			// A null info object makes every getter on this class throw.
			get { return _smartClientSecurityInfo.SmartClientLive; }
		}

		/// <summary>
		/// Gets a boolean telling whether browse mode in Smart Client is allowed or not.
		/// </summary>
		/// <value>The smart client browse.</value>
		public bool SmartClientBrowse
		{
			get { return _smartClientSecurityInfo.SmartClientBrowse; }
		}

		/// <summary>
		/// Gets a boolean telling whether setup mode in Smart Client is allowed or not.
		/// </summary>
		/// <value>The smart client setup.</value>
		public bool SmartClientSetup
		{
			get { return _smartClientSecurityInfo.SmartClientSetup; }
		}

		/// <summary>
		/// Gets a boolean telling whether report in Smart Client is allowed or not.
		/// </summary>
		/// <value>The smart client report.</value>
		public bool SmartClientReport
		{
			get { return _smartClientSecurityInfo.SmartClientReport; }
		}

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">
		/// Main object to use filling in parent ServerConfiguration object.
		/// </param>
		/// <param name="smartClientSecurityInfo">
		/// Smart Client security information object received from the configuration server
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal SmartClientSecurity(IServerConfiguration serverConfiguration, ISmartClientSecurityInfo smartClientSecurityInfo)
			: base(serverConfiguration)
		{
			// The info object is stored as given and the constructor does not check it for null.
			_smartClientSecurityInfo = smartClientSecurityInfo;
		}
	}

	/// <summary>
	/// License data. Read only.
	/// </summary>
	public sealed class License : ConfigurationItem
	{
		/// <summary>
		/// Field contains instance of license specific properties
		/// </summary>
		ILicenseInfo _licenseInfo;

		/// <summary>
		/// Gets the license id.
		/// </summary>
		/// <value>The license id.</value>
		public System.Guid LicenseId
		{
			// This and Data read straight from the server-supplied licence info. Nothing in this
			// class checks or parses the data string.
			get { return _licenseInfo.LicenseId; }
		}

		/// <summary>
		/// Gets the license data.
		/// </summary>
		/// <value>The license data.</value>
		public string Data
		{
			get { return _licenseInfo.Data; }
		}

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">
		/// Main object to use filling in parent ServerConfiguration object.
		/// </param>
		/// <param name="licenseInfo">
		/// License information object received from the configuration server
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal License(IServerConfiguration serverConfiguration, ILicenseInfo licenseInfo)
			: base(serverConfiguration)
		{
			// The licence info is held by reference and is not validated here.
			_licenseInfo = licenseInfo;
		}
	}

	/// <summary>
	/// Device Mapping - Maps together to Devices (one input and one output). Only one way is relevant. Read only.
	/// It is assumed that input and output are not allowed to map to each other - only unidirectional.
	/// </summary>
	public sealed class DeviceMapping : ConfigurationItem
	{
		/// <summary>
		/// Field contains instance of device mapping specific properties
		/// </summary>
		IDeviceMappingInfo _deviceMappingInfo;

		/// <summary>
		/// Gets the raw instance of device mapping info. This is used internally and should not be touched by the developer.
		/// </summary>
		/// <remarks>Developer should never use this.</remarks>
		internal IDeviceMappingInfo DeviceMappingInfo
		{
			// This exposes the same info object the constructor received, so changes made through
			// it show up in DeviceA and DeviceB.
			get { return _deviceMappingInfo; }
		}

		/// <summary>
		/// Gets the device A.
		/// </summary>
		/// <value>Device A.</value>
		public Device DeviceA
		{
			// The id is resolved through the owning configuration on each read, not stored.
			// Whatever GetDevice returns for an unknown id is what callers receive.
			get { return ServerConfig.GetDevice(_deviceMappingInfo.DeviceA); }
		}

		/// <summary>
		/// Gets the device B.
		/// </summary>
		/// <value>Device B.</value>
		public Device DeviceB
		{
			// This resolves the same way as DeviceA. Nothing here enforces the one-way rule stated
			// in the class summary.
			get { return ServerConfig.GetDevice(_deviceMappingInfo.DeviceB); }
		}

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">
		/// Main object to use filling in parent ServerConfiguration object.
		/// </param>
		/// <param name="deviceMappingInfo">
		/// Device mapping information object received from the configuration server
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal DeviceMapping(IServerConfiguration serverConfiguration, IDeviceMappingInfo deviceMappingInfo)
			: base(serverConfiguration)
		{
			// The mapping info is held by reference and not validated.
			_deviceMappingInfo = deviceMappingInfo;
		}
	}
	/// <summary>
	/// VideoOS.Platform.ConfigurationItems.MatrixMonitor objects holds information about a MeltaLio Matrix Monitor object. Read only.
	/// </summary>
	public sealed class MatrixMonitor : ConfigurationItem
	{
		/// <summary>
		/// Field contains instance of matrix monitor specific properties
		/// </summary>
		IMatrixMonitorInfo _matrixMonitorInfo;

		/// <summary>
		/// Gets the matrix monitor id.
		/// </summary>
		/// <value>The matrix monitor id.</value>
		public System.Guid MatrixMonitorId
		{
			// This and Name read through to the server-supplied info on every access.
			get { return _matrixMonitorInfo.MatrixMonitorId; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			// Name is taken from the info's DisplayName, not from a field called Name.
			get { return _matrixMonitorInfo.DisplayName; }
		}

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">
		/// Main object to use filling in parent ServerConfiguration object.
		/// </param>
		/// <param name="matrixMonitorInfo">
		/// matrixMonitor information object received from the configuration server
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal MatrixMonitor(IServerConfiguration serverConfiguration, IMatrixMonitorInfo matrixMonitorInfo)
			: base(serverConfiguration)
		{
			// The matrix monitor info is held by reference and not validated.
			_matrixMonitorInfo = matrixMonitorInfo;
		}
	}

	/// <summary>
	/// RetentionSetting objects have information about the various retentions on the system.
	/// </summary>
	public sealed class RetentionSetting : ConfigurationItem
	{
		/// <summary>
		/// Field contains instance of Retention Setting-specific properties.
		/// </summary>
		IRetentionSettingInfo _retentionSettingInfo;

		/// <summary>
		/// Gets all available RetentionOptions.
		/// </summary>
		public ReadOnlyCollection<RetentionOption> RetentionOptions
		{
			get
			{
				// A fresh list and fresh RetentionOption wrappers are built on every read, so
				// callers caching this property hold a snapshot. The wrappers are not shared
				// between reads.
				List<RetentionOption> retentionOptionList = new List<RetentionOption>();

				// Source order is kept. If the info's RetentionOptions is null, the foreach
				// throws.
				foreach (IRetentionOption retentionOption in _retentionSettingInfo.RetentionOptions)
				{
					retentionOptionList.Add(new RetentionOption(retentionOption));
				}

				// Wrapping the list keeps callers from adding or removing options. The option
				// objects themselves are whatever RetentionOption exposes.
				return new ReadOnlyCollection<RetentionOption>(retentionOptionList);
			}
		}

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">
		/// Main object to use filling in parent ServerConfiguration object.
		/// </param>
		/// <param name="retentionSettingInfo">
		/// Retentionsetting information object received from the configuration server.
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal RetentionSetting(IServerConfiguration serverConfiguration, IRetentionSettingInfo retentionSettingInfo)
			: base(serverConfiguration)
		{
			// The retention info is held by reference and not validated.
			_retentionSettingInfo = retentionSettingInfo;
		}
	}

	/// <summary>
	/// BookmarkSetting object has information about pre- and post bookmark times on the recorder.
	/// </summary>
	public sealed class BookmarkSetting : ConfigurationItem
	{
		/// <summary>
		/// Field contains instance of Bookmark Setting-specific properties.
		/// </summary>
		IBookmarkSettingInfo _bookmarkSettingInfo;

		/// <summary>
		/// How much time back from current time should play times be set when creating a bookmark.
		/// </summary>
		public int DefaultPreTimeSec
		{
			// The value is in seconds as supplied by the server. This class does not check its
			// sign or range.
			get { return _bookmarkSettingInfo.DefaultPreTimeSec; }
		}

		/// <summary>
		/// How much time after current time should playtime be set,
		/// when telling the system to turn on bookmarklight.
		/// Only useful for MeltaLio Matrix.
		/// </summary>
		public int DefaultPostTimeSec
		{
			// The value is in seconds and passed through unchecked. It is not combined with
			// DefaultPreTimeSec here.
			get { return _bookmarkSettingInfo.DefaultPostTimeSec; }
		}

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">
		/// Main object to use filling in parent ServerConfiguration object.
		/// </param>
		/// <param name="bookmarkSettingInfo">
		/// Bookmark information object received from the configuration server.
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal BookmarkSetting(IServerConfiguration serverConfiguration, IBookmarkSettingInfo bookmarkSettingInfo)
			: base(serverConfiguration)
		{
			// The bookmark info is held by reference and not validated.
			_bookmarkSettingInfo = bookmarkSettingInfo;
		}
	}
}
