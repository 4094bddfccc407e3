/*
 * Declares the contracts between the dashboard UI and its host. The data providers supply server
 * types, servers, camera groups and cameras with their current states. The extended provider adds
 * the performance-state rules and the rule ids valid for cameras and servers, which the device
 * setup filters its tick list by. The tile providers return tiles and raise OnRefresh, and the
 * extended one also adds, updates and deletes tiles and requests a refresh for an UpdateCategory.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Common.State;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;

namespace VideoOS.UI.Common.WPF.Dashboard
{
	/// <summary>
	/// The interface between Mainstream and GUI specific implementation
	/// </summary>
	public interface IDashboardDataProviderCommon
	{
		string SecurityToken { get; }
		string ReportServerBaseUrl { get; }
		bool LegacyReportServer { get; }
		bool IsFailoverServerReportAvailable { get; }
        string CultureName { get; }
        string ThemeType { get; }
		IEnumerable<ServerType> GetServerTypes();
		IEnumerable<Server> GetServers(ServerType type, IEnumerable<IState> currentStates);
		Server GetServer(ServerType type, IEnumerable<IState> currentStates);
		IEnumerable<CameraGroup> GetCameraGroups(Guid[] cameraGroupIds);
		IEnumerable<Camera> GetCameras(CameraGroup group, IEnumerable<IState> currentStates);
		/// <summary>
		/// includeDisabled lets the caller ask for a camera even when it is disabled.
		/// </summary>
		Camera GetCamera(Guid id, IEnumerable<IState> currentStates, bool includeDisabled);
	}

	public interface IDashboardDataProviderExtended : IDashboardDataProviderCommon
	{
		IEnumerable<IPerformanceStateRule> PerformanceStateRules { get; }
		/// <summary>
		/// Integer rule ids matched against IPerformanceStateRule.Id when the tick list is built.
		/// </summary>
		IEnumerable<int> CameraConfigTypes { get; }
		IEnumerable<int> ServerConfigTypes { get; }
		IDashboardSettings DashboardSettings { get; set; }
	}

	/// <summary>
	/// Add is set to 1 explicitly; the entries after it follow as 2, 3, 4 and 5 (All: everything is reloaded).
	/// </summary>
	public enum UpdateCategory
	{
		Undefined = 0,
		Add = 1,
		Edit,
		Delete,
		Ordering,
		All,
	}

	public interface IDashboardTilesProviderCommon
	{
		bool CustomizeTileAvailable { get; }
		IEnumerable<DashboardTile> GetServerTiles();
		IEnumerable<DashboardTile> GetCamerasTiles();
        event EventHandler<RefreshEventArgs> OnRefresh;
	}

	public interface IDashboardTilesProviderExtended : IDashboardTilesProviderCommon
	{
		void AddNewTile(DashboardTile newTile, IConfigurableEntity selection);
		/// <summary>
		/// Takes the picked entity alongside the tile, so the selection made in the device setup
		/// can travel with the update.
		/// </summary>
		void UpdateTile(DashboardTile updatedTile, IConfigurableEntity selection, bool update = true);
		void DeleteTile(DashboardTile deletedTile);
		void Refresh(UpdateCategory category);
	}

    public interface IDashboardSettings
    {
        bool HistoryEnabled { get; set; }
        /// <summary>
        /// Interval in seconds, the same unit SamplingInterval formats into its labels.
        /// </summary>
        int SampleIntervalSec { get; set;}
    }
}
