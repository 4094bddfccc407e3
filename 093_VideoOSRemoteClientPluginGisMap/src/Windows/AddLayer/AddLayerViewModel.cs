/*
 * Builds the list of layer types a user can add to a GIS map, and tracks whether the active
 * building is ready to take them. Initialize disables the map UI, finds the layer types once by
 * reflection, and creates one IAddLayerData per type, keyed by its NameOfMapType. It then checks
 * the active building, whose level load state drives IsDataReady. Close must be called to unhook
 * the building event and dispose the created layer data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Platform;

using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer
{
	public class AddLayerViewModel : ViewModelBase
	{
		/// <summary>
		/// A SortedList makes LayerInstances come out ordered by NameOfMapType. Two types with the
		/// same name make Add throw.
		/// </summary>
		private SortedList<string, IAddLayerData> _layerInstances = new SortedList<string, IAddLayerData>();
		private IAddLayerData _selectedLayerData = null;
		private bool _isDataReady = false;
		/// <summary>
		/// Static, so the reflection scan and its license check run once per process. An empty
		/// result is scanned again on the next Initialize.
		/// </summary>
		private static IList<Type> _availableLayerTypes = new List<Type>();

		public IGisMapViewModel GisMapViewModel { get; }

		public IList<IAddLayerData> LayerInstances
		{
			get { return _layerInstances.Values; }
		}

		public String HeadlineText => IsInBuilding ? Strings.AddLayerBuildingWindowTitle : Strings.AddLayerWindowTitle;

		public AddLayerViewModel(IGisMapViewModel gisMapViewModel)
		{
			GisMapViewModel = gisMapViewModel;
		}

		internal async Task Initialize(AddLayerRequestEventArgs addLayerRequest)
		{
			GisMapViewModel.IsUiEnabled = false;
			if (_availableLayerTypes.Count == 0)
			{
				_availableLayerTypes = FindAllLayerTypesThatCanBeAdded();
			}
			// Replaced on each call without disposing the previous instances, so Close only
			// disposes the latest set.
			_layerInstances = new SortedList<string, IAddLayerData>();
			foreach (Type type in _availableLayerTypes)
			{
				IAddLayerData newMapData = Activator.CreateInstance(type) as IAddLayerData;
				if (newMapData == null) throw new InvalidOperationException("Cannot create instance of " + type.Name);
				newMapData.Init(this, addLayerRequest);
				_layerInstances.Add(newMapData.NameOfMapType, newMapData);
			}

			await InitBuilding();
		}

		private IList<Type> FindAllLayerTypesThatCanBeAdded()
		{
			IList<Type> types = new List<Type>();
			string iMapLayer = typeof(IAddLayerData).FullName;
			// FindInterfaces passes the IAddLayerData full name to InterfaceFilter for each
			// interface a type implements.
			TypeFilter myFilter = InterfaceFilter;
			Assembly pluginAssembly = Assembly.GetAssembly(typeof(AddLayerWindow));
			Type[] pluginTypes = pluginAssembly.GetTypes();
			bool isSmartMapUpdateActive = MapUpdateVersionHelper.IsServerNewerThan24R1();
			// hideCAD is true when the license lacks the SmartMapOtherProviders feature flag.
			bool hideCAD = EnvironmentManager.Instance.SystemLicense.FeatureFlags.Contains("SmartMapOtherProviders")
				              ? false
				              : true;
			foreach (Type type in pluginTypes.Where(x => x.IsAbstract == false))
			{
				Type[] interfaces = type.FindInterfaces(myFilter, iMapLayer);
				if (interfaces.Length != 0)
				{
					// AddCadLayerData is dropped only when hideCAD and a server newer than 24R1
					// are both true. With the flag present or an older server, it is listed.
					if (!(hideCAD & isSmartMapUpdateActive) || type != typeof(AddCadLayerData))
					{
						types.Add(type);
					}
				}
			}
			return types;
		}

		private static bool InterfaceFilter(Type currentTypeObj, object interfaceObj)
		{
			// Matches an interface whose ToString equals the requested full name.
			return currentTypeObj.ToString() == interfaceObj.ToString();
		}

		public bool IsDataReady
		{
			get { return _isDataReady; }
			protected set { SetProperty(ref _isDataReady, value); }
		}

		private async Task InitBuilding()
		{
			// Ready by default. It goes false only when an active building's levels are not yet
			// loaded, and Building_PropertyChanged sets it again later.
			IsDataReady = true;
			IMapBuildingsController buildingsController = GisMapViewModel.GisMapModel.BuildingsController;

			if (buildingsController.IsBuildingsEnabled && buildingsController.HasActiveBuilding)
			{
				Building = buildingsController.ActiveBuilding;
				Building.PropertyChanged += Building_PropertyChanged;

				switch (Building.LevelsLoadState)
				{
					case LoadStates.Loaded:
						// A loaded building with no levels gets one empty level before layers are
						// added.
						if (!Building.Levels.Any())
						{
							await AddFirstLevelTo(Building, buildingsController);
						}
						break;

					default:
						IsDataReady = false;
						break;
				}
			}
		}

		private async Task AddFirstLevelTo(IMapBuilding building, IMapBuildingsController buildingController)
		{
			var newLevel = new MapLevel(building);
			await buildingController.AddLevelToBuildingAsync(building, newLevel, buildingController.Model.UiContext);
		}

		/// <summary>
		/// The setter raises no change notification, so Building_PropertyChanged raises
		/// IsInBuilding and HeadlineText itself.
		/// </summary>
		public IMapBuilding Building { get; set; }

		public bool IsInBuilding => Building != null;

		private void Building_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(IMapBuilding.LevelsLoadState))
			{
				IsDataReady = Building.LevelsLoadState == LoadStates.Loaded;

				if (IsDataReady && !Building.Levels.Any())
				{
					var level = new MapLevel(Building);
					// Unlike InitBuilding, this level add is not awaited, because an event handler
					// cannot await it.
					var unused = Building.Host.AddLevelToBuildingAsync(Building, level, Building.Host.Model.UiContext);
				}

				OnPropertyChanged(nameof(HeadlineText));
				OnPropertyChanged(nameof(IsInBuilding));
			}
		}

		public void Close()
		{
			if (Building != null)
			{
				Building.PropertyChanged -= Building_PropertyChanged;
			}
			foreach (IAddLayerData data in this._layerInstances.Values)
			{
				data?.Dispose();
			}
		}

		public IAddLayerData SelectedLayerData
		{
			set { SetProperty(ref _selectedLayerData, value); }
			get { return _selectedLayerData; }
		}
	}
}
