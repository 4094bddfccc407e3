using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;

using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Services;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.WPF.Dashboard;

using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.Utilities.Validation;
using Camera = VideoOS.UI.Common.WPF.Dashboard.Camera;
using Server = VideoOS.UI.Common.WPF.Dashboard.Server;
using PerformanceStateRuleConfigType = VideoOS.UI.Common.WPF.Dashboard.PerformanceStateRuleConfigType;


namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Data Provider for Dashboard. This class will provide data from VMSMonitoring services for the Dashboard.
	/// </summary>
	public class DashboardDataProvider : DashboardDataProviderBase, IDashboardDataProviderExtended
	{
		#region ---------------------- private class variables -----------------------
		// Data source for VMS Monitoring
		private readonly IDashboardDataSourceWrapper _wrapper;

		private List<PerformanceStateRule> _performanceStateRules;

		private readonly IPerformanceStateRuleConfigurationHelper _configurationHelper;

		private readonly IConfigurableEntitySet _entitySet;
		#endregion

		#region ---------------------- constructors ----------------------------------
		/// <summary>
		/// Initializes a new instance of <see cref="DashboardDataProvider"/> 
		/// using the supplied <see cref="IDashboardDataSourceWrapper"/> and the default <see cref="PerformanceStateRuleConfigurationHelper"/>
		/// </summary>
		public DashboardDataProvider(IDashboardDataSourceWrapper wrapper) : this(wrapper, new PerformanceStateRuleConfigurationHelper(), null)
		{
			// The entity set built here replaces the null that the chained constructor assigned,
			// and it passes this provider to the entity set.
			_entitySet = new ConfigurableEntitySet(this, new SystemsDashboardExtensionsWrapper());
		}

		private Object _lockDevice = new Object();
		private Object _lockDeviceGroup = new Object();

		// this is used to cache the list of available monitor state sources for server/failoverservers
		private readonly List<SystemMonitorStateSource> _systemMonitorStateSources = new List<SystemMonitorStateSource>();
		private readonly Dictionary<String, List<SystemMonitorStateSource>> _systemMonitorStateSourcesByType = new Dictionary<string, List<SystemMonitorStateSource>>();

		/// <summary>
		/// Initializes a new instance of <see cref="DashboardDataProvider"/> 
		/// using the supplied <see cref="IDashboardDataSourceWrapper"/>
		/// </summary>
		public DashboardDataProvider(IDashboardDataSourceWrapper wrapper, IPerformanceStateRuleConfigurationHelper ruleHelper, IConfigurableEntitySet entitySet)
		{
			_wrapper = wrapper;
			_configurationHelper = ruleHelper;
			_entitySet = entitySet;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="DashboardDataProvider"/> using the default <see cref="DashboardDataSourceWrapper"/>
		/// </summary>
		public DashboardDataProvider() : this(new DashboardDataSourceWrapper())
		{
		}
		#endregion

		/// <summary>
		/// Gets the current culture name.
		/// </summary>
		/// <value>
		/// The current culture name.
		/// </value>
		public string CultureName
		{
			get { return SystemsDashboardExtensions.CurrentCultureName; }
		}

		/// <summary>
		/// Looks in the shared cache first and queries the server only on a miss. A successful
		/// query is appended to the cache. A failed query returns an empty array, so callers get no
		/// source rather than an exception.
		/// </summary>
		private SystemMonitorStateSource[] GetSystemMonitorStateSourcesById(Guid id)
		{
			var sources = _systemMonitorStateSources.Where(i => i.Id.Equals(id)).ToArray();
			if (sources.Length == 0)
			{
				VideoOS.UI.Common.WPF.ICheckResult<SystemMonitorStateSource[]> queryResult = HandledVmoAccess.Instance.VmoAccess(
					() => _wrapper.QuerySystemMonitorStateSourcesByIds(new string[] {id.ToString()}));

				if (queryResult.Success)
				{
					// add these to the overall cache
					_systemMonitorStateSources.AddRange(queryResult.Result);
					sources = queryResult.Result;
				}
			}

			return sources;
		}

		/// <summary>
		/// Each type is cached on its own key, so a later request for the same type does not query
		/// again. A null query result is cached as an empty list, so types with no sources are not
		/// queried again either.
		/// </summary>
		private IEnumerable<SystemMonitorStateSource> GetSystemMonitorStateSourcesByType(List<String> types)
		{
			var sources = new List<SystemMonitorStateSource>();

			foreach (var type in types)
			{
				List<SystemMonitorStateSource> tmpSources;

				// update cache if needed
				if (!_systemMonitorStateSourcesByType.TryGetValue(type, out tmpSources))
				{
					var queryTypes = new[] {type};

					var queryResult = HandledVmoAccess.Instance.VmoAccess(
						() => _wrapper.QuerySystemMonitorStateSourcesByTypes(queryTypes));

					if (queryResult.Success)
					{
						tmpSources = queryResult.Result != null ? new List<SystemMonitorStateSource>(queryResult.Result) : new List<SystemMonitorStateSource>();
						_systemMonitorStateSourcesByType[type] = tmpSources;
					}
				}

				// add these to the result
				if (tmpSources == null) continue;
				tmpSources.NullCheck();
				sources.AddRange(tmpSources);
			}

			// convert to array
			return sources.ToArray();
		}

		/// <summary>
		/// Gets the <see cref="Camera"/> that matches the supplied and current states.
		/// </summary>
		/// <param name="id">The id of the camera.</param>
		/// <param name="currentStates">The currents states.</param>
		/// <param name="includeDisabled">Will disabled cameras be discoverable wit this method.</param>
		/// <returns>
		/// The <see cref="Camera" /> that matches the supplied and current states.
		/// </returns>
		public Camera GetCamera(Guid id, IEnumerable<VideoOS.Common.State.IState> currentStates, Boolean includeDisabled)
		{
			try
			{
				// Serializes camera lookups on this provider. Group lookups use a separate lock,
				// so a camera lookup and a group lookup can run at the same time.
				lock (_lockDevice)
				{
					Boolean isEnabled;
					var cameraDevice = _wrapper.GetCameraDevice(id, out isEnabled);

					if (cameraDevice == null)
						return null;

					// Disabled cameras are hidden unless the caller asks for them. A missing
					// camera and a hidden one both give null.
					if (!includeDisabled && !isEnabled)
						return null;

					return NewCamera(cameraDevice.Id, cameraDevice.Name, currentStates);
				}
			}
			catch (ConfigurationItemNotFoundException)
			{
				return null;
			}
			catch (GetServerConfigurationException)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets camera groups by id.
		/// </summary>
		/// <param name="cameraGroupIds">The camera group ids.</param>
		/// <returns>The <see cref="CameraGroup" /> that matches the supplied and current states.</returns>
		public IEnumerable<CameraGroup> GetCameraGroups(Guid[] cameraGroupIds)
		{
			var groups = new List<CameraGroup>();
			// Stays null when no ids are supplied, and AddCameraGroupToList then treats null as
			// "return all groups".
			var queryGuids = default(List<Guid>);

			if (cameraGroupIds != null && cameraGroupIds.Length > 0)
			{
				queryGuids = new List<Guid>(cameraGroupIds);
			}

			lock (_lockDeviceGroup)
			{
				foreach (var cameraGroup in _wrapper.GetCameraDeviceGroups())
				{
					AddCameraGroupToList(cameraGroup, groups, queryGuids, _wrapper);
				}
			}

			return groups;
		}

		/// <summary>
		/// Walks the group tree depth first, parents before children. Matched ids are removed from
		/// the lookup list so a group reached twice is added only once. A null id list means every
		/// group in the tree is added.
		/// </summary>
		private static void AddCameraGroupToList(CameraGroup cameraGroup, List<CameraGroup> cameraGroups, List<Guid> cameraGroupIds, IDashboardDataSourceWrapper wrapper)
		{
			var id = (Guid) cameraGroup.Id;
			if (cameraGroupIds == null || cameraGroupIds.Contains(id))
			{
				cameraGroups.Add(cameraGroup);
				if (cameraGroupIds != null)
				{
					cameraGroupIds.Remove(id);
				}
			}

			// Subgroups are fetched from the wrapper twice, once for the null test and once to
			// iterate, so both calls must give the same result.
			if (wrapper.GetCameraDeviceGroupsByDeviceGroup(cameraGroup) != null)
			{
				foreach (var group in wrapper.GetCameraDeviceGroupsByDeviceGroup(cameraGroup))
				{
					AddCameraGroupToList(group, cameraGroups, cameraGroupIds, wrapper);
				}
			}
		}


		/// <summary>
		/// Gets a collection of <see cref="Camera"/>s according to the supplied <see cref="CameraGroup"/>
		/// </summary>
		/// <param name="group">The desired camera group</param>
		/// <param name="currentStates">The current states.</param>
		/// <returns>An <see cref="Camera"/>s in the supplied <see cref="CameraGroup"/>.</returns>
		public IEnumerable<Camera> GetCameras(CameraGroup group, IEnumerable<VideoOS.Common.State.IState> currentStates)
		{
			group.NullCheck();
			string homeGroupId = group.Id.ToString();
			// The all-cameras group is refused outright rather than expanded through the tree.
			if (homeGroupId.Equals(WellKnownDevicesGroupIds.AllCameras.ToString(), StringComparison.OrdinalIgnoreCase))
			{
				throw new NotSupportedException("This call does not support request for all cameras");
			}
			Guid homeGroupGuid;
			if (!Guid.TryParse(group.Id.ToString(), out homeGroupGuid))
			{
				throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "Could not parse input '{0}' to Guid", group.Id));
			}

			// An empty group id gives null, not an empty sequence, so callers must handle both.
			if (homeGroupGuid == Guid.Empty)
			{
				return null;
			}

			lock (_lockDeviceGroup)
			{
				try
				{
					var thisGroup = _wrapper.GetCameraDeviceGroup(homeGroupGuid);

					var cameraDictionary = new Dictionary<Guid, Camera>();

					// An explicit stack walks nested groups of any depth without recursion. The
					// dictionary keyed by camera id keeps a camera that sits in several groups to
					// a single entry.
					var groupsToProcess = new Stack<CameraGroup>();
					groupsToProcess.Push(thisGroup);

					while (groupsToProcess.Count > 0)
					{
						// Find all cameras in the current group and any subgroups
						var currentDeviceGroup = groupsToProcess.Pop();

						var cameras = _wrapper.GetCamerasByDeviceGroups(currentDeviceGroup, true);
						foreach (var cameraDevice in cameras)
						{
							if (cameraDictionary.ContainsKey(cameraDevice.Id)) continue;

							var camera = NewCamera(cameraDevice.Id, cameraDevice.Name, currentStates);
							cameraDictionary.Add(cameraDevice.Id, camera);
						}

						var subgroups = _wrapper.GetCameraDeviceGroupsByDeviceGroup(currentDeviceGroup);
						if (subgroups != null)
						{
							// Add subgroups to stack so their cameras get processed on next loop iteration
							foreach (var subgroup in subgroups)
							{
								groupsToProcess.Push(subgroup);
							}
						}
					}

					// Return cameras contained in group and all subgroups (in any level)
					return cameraDictionary.Values.AsEnumerable();

				}
				catch (VmoException)
				{
					// Return empty list when user not authorized to read cameras from group
					return Enumerable.Empty<Camera>();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="Server"/> of the supplied <see cref="ServerType"/> that matches the supplied and current states.
		/// </summary>
		/// <param name="type">The server type to retrieve servers for</param>
		/// <param name="currentStates">The current states.</param>
		/// <returns>The <see cref="Server" /> that matches the supplied and current states.</returns>
		public Server GetServer(ServerType type, IEnumerable<VideoOS.Common.State.IState> currentStates)
		{
			// Only one of the two ids must be present to pass this check, but both Value reads
			// below throw when the other one is missing.
			if (type == null || (!type.ServerInstanceId.HasValue && !type.ServerTypeId.HasValue))
			{
				throw new InvalidDataException("type was invalid");
			}

			
			// need to find the source (want to know if the current user have permissions on this object)
			var source = GetSingleSource(type.ServerInstanceId.Value);
			if (source == null) return null;

			var coreEntityRequest = new ConfigurableEntityRequest(ConfigurableEntityCategory.ServerType);
			var entities = _entitySet.GetConfigurableEntities(coreEntityRequest);
			LocalizedFullEntityInformation info = _entitySet.GetLocalizedText(entities, type.ServerTypeId.Value, type.ServerInstanceId.Value);

			return NewServer(source.Id, source.Name, new ServerType {Name = info.ServerTypeName, PluralName = info.CategoryName, ServerInstanceId = source.Id, ServerTypeId = type.ServerTypeId}, currentStates);
		}

		/// <summary>
		/// Gets a <see cref="IEnumerable{ServerType}"/>
		/// </summary>
		/// <returns>
		/// The <see cref="IEnumerable{ServerType}"/>
		/// </returns>
		public IEnumerable<ServerType> GetServerTypes()
		{
			// The list is copied so the failover service type can be removed without touching the
			// supported set.
			var service = SystemsDashboardExtensions.SupportedServiceTypes().ToList();
			// Check feature licence 
			if (!(HandledVmoAccess.Instance.VmoAccess(
				() => StaticApp.App.FeatureManager.IsFeatureLicensed("RecordingServerFailover")).Result))
			{
				service.Remove(ServiceTypes.ServiceType_FailoverService);
			}
			var coreEntityRequest = new ConfigurableEntityRequest(ConfigurableEntityCategory.ServerType);
			var entities = _entitySet.GetConfigurableEntities(coreEntityRequest);
			// The all-servers grouping is always offered as an extra entry, with an empty instance
			// id.
			return service.Union(new[] {ServerGroupings.AllServers})
				.Select(ts => new { ts, info = _entitySet.GetLocalizedText(entities, ts, Guid.Empty) })
				.Select(a => new ServerType{ Name = a.info.ServerTypeName, PluralName = a.info.CategoryName, ServerInstanceId = Guid.Empty, ServerTypeId = a.ts});
		}

		/// <summary>
		/// Gets a collection of <see cref="Server"/> that matches the supplied and current states.
		/// </summary>
		/// <param name="type">The type of server</param>
		/// <param name="currentStates">The current states.</param>
		/// <returns>
		/// The <see cref="Server" /> that matches the supplied and current states.
		/// </returns>
		public IEnumerable<Server> GetServers(ServerType type, IEnumerable<VideoOS.Common.State.IState> currentStates)
		{
			type.NullCheck();

			// The ServerType instances are used as dictionary keys, so every entry added here is a
			// fresh object.
			var sources = new Dictionary<ServerType, List<SystemMonitorStateSource>>();

			// default(Guid) and Guid.Empty are the same value, so this tests one condition: a
			// non-empty instance id selects a single server.
			if (type.ServerInstanceId != null && !type.ServerInstanceId.Value.Equals(default(Guid)) && !type.ServerInstanceId.Value.Equals(Guid.Empty))
			{
				// If instance id specified -> return sources for a special server
				sources[type] = GetSystemMonitorStateSourcesById(type.ServerInstanceId.Value).ToList();
			}
			else
			{
				var types = new List<ServerType>();
				// The all-servers type is expanded into one entry per supported service type. This
				// expansion does not apply the failover licence filter that GetServerTypes uses.
				if (type.ServerTypeId.Equals(SystemsDashboardExtensions.AllServersType))
				{
					var allTypes = SystemsDashboardExtensions
						.SupportedServiceTypes()
						.Select(s => new ServerType()
						{
							Name = string.Empty,
							ServerInstanceId = default(Guid),
							ServerTypeId = s
						});
					types.AddRange(allTypes);
				}
				else
				{
					types.Add(type);
				}

				// Get sources from all type ids: either one or all available different services
				foreach (var t in types)
				{
					sources[t] = GetSystemMonitorStateSourcesByType(new List<String> {t.ServerTypeId.ToString()}).ToList();
				}
			}


			var coreEntityRequest = new ConfigurableEntityRequest(ConfigurableEntityCategory.ServerType);
			var entities = _entitySet.GetConfigurableEntities(coreEntityRequest);
			// The result is evaluated lazily, so localized text lookups and server creation happen
			// again each time the sequence is enumerated.
			return
				sources.SelectMany(ts => ts.Value, (ts, sm) => new { ts, sm })
				.Select(a => new { a, info = _entitySet.GetLocalizedText(entities, a.ts.Key.ServerTypeId.Value, a.sm.Id) })
				.Select(a => NewServer(a.a.sm.Id, a.a.sm.Name, new ServerType {Name = a.info.ServerTypeName, PluralName = a.info.CategoryName, ServerInstanceId = a.a.sm.Id, ServerTypeId = a.a.ts.Key.ServerTypeId}, currentStates));
		}


		/// <summary>
		/// Gets the reporting services url.
		/// </summary>
		/// <value>
		/// The report server url.
		/// </value>
		public string ReportServerBaseUrl
		{
			get
			{
				return SystemsDashboardExtensions.GetReportServerUrl();
			}
		}


		/// <summary>
		/// Gets a flag that indicates the report server type ( legacy or new reporting).
		/// </summary>
		public bool LegacyReportServer
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a bool indicating if a failover server report is available.
		/// </summary>
		public bool IsFailoverServerReportAvailable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets the security token.
		/// </summary>
		/// <value>
		/// The security token.
		/// </value>
		public string SecurityToken
		{
			get
			{
				return SystemsDashboardExtensions.SecurityToken;
			}
		}

		/// <summary>
		/// Gets the theme type for dashboard.
		/// </summary>
		/// <value>
		/// The theme type.
		/// </value>
		/// <remarks>
		/// Either "Dark" or "Light"
		/// </remarks>
		public string ThemeType
		{
			get { return SystemsDashboardExtensions.ThemeType; }
		}

		/// <summary>
		/// Gets the supported performance state rule types
		/// </summary>
		public IEnumerable<int> CameraConfigTypes { get { return PerformanceStateRuleConfigType.CameraTypes; } }

        /// <summary>
        /// Gets the supported performance state rule types
        /// </summary>
        public IEnumerable<int> ServerConfigTypes { get { return PerformanceStateRuleConfigType.ServerTypes; } }

		/// <summary>
		/// Gets the available performance state rule types
		/// </summary>
		public IEnumerable<IPerformanceStateRule> PerformanceStateRules
		{
			get
			{
				// Built once on first access and then reused. Changes to the helper's rule names
				// after that point are not seen.
				if (_performanceStateRules == null)
				{
					_performanceStateRules = new List<PerformanceStateRule>();

					// Only positive int constants of the config type class become rules. Constants
					// whose name lookup returns null or empty are left out.
					var configTypeFields = typeof(PerformanceStateRuleConfigType).GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(Int32) && (int)f.GetValue(null) > 0);
					foreach (var @field in configTypeFields)
					{
						var id = (int)@field.GetValue(null);
						var name = _configurationHelper.LookupRuleTypeName((int)@field.GetValue(null));
						if (!string.IsNullOrEmpty(name))
						{
							_performanceStateRules.Add(new PerformanceStateRule {Id = id, Name = name});
						}
					}
				}

				return _performanceStateRules;
			}
		}

		private SystemMonitorStateSource GetSingleSource(Guid id)
		{
			// An empty array from a failed or empty query gives null through FirstOrDefault.
			var sources = GetSystemMonitorStateSourcesById(id);
			sources.NullCheck();

			return sources.FirstOrDefault();
		}

		private bool? _dashboardHistoryEnabled;
		private int? _dashboardHistorySamplingIntervalSeconds;

		/// <summary>
		/// Gets or sets the DashboardSettings<see cref="IDashboardSettings"/>.
		/// </summary>
		public IDashboardSettings DashboardSettings
		{
			get
			{
				// Each setting is read once and then cached. A missing or badly formed stored
				// value makes Parse throw here on every access until it succeeds.
				if (!_dashboardHistoryEnabled.HasValue)
				{
					_dashboardHistoryEnabled = Boolean.Parse(_wrapper.GetSystemSetting("DashboardHistoryEnabled"));
				}
				if (!_dashboardHistorySamplingIntervalSeconds.HasValue)
				{
					// Parsed with the invariant culture to match how the setter writes the value.
					_dashboardHistorySamplingIntervalSeconds = Int32.Parse(_wrapper.GetSystemSetting("DashboardHistorySamplingIntervalSeconds"), CultureInfo.InvariantCulture);
				}
				return new DashboardSettings(_dashboardHistoryEnabled.Value, _dashboardHistorySamplingIntervalSeconds.Value);
			}
			set
			{
				// A null value is ignored. The cached fields are cleared, so the getter reads the
				// stored values again after this write.
				if (value != null)
				{
					// Boolean.ToString writes "True" or "False", which Boolean.Parse reads back.
					_wrapper.SetSystemSetting("DashboardHistoryEnabled", value.HistoryEnabled.ToString());
					_wrapper.SetSystemSetting("DashboardHistorySamplingIntervalSeconds", value.SampleIntervalSec.ToString(CultureInfo.InvariantCulture));
					_dashboardHistoryEnabled = null;
					_dashboardHistorySamplingIntervalSeconds = null;
				}
			}
		}
	}
}
