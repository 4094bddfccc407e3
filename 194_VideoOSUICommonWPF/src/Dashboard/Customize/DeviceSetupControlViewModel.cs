/*
 * Backs the control that picks a camera or server and ticks performance-state rules for a
 * dashboard tile. The constructor filters the provider's rules into tick items and subscribes to
 * each item's OnChecked. It fills the combo from GetConfigurableEntities and adds a placeholder;
 * for server categories it also adds a pickable single-server entry. It then calls
 * DoComboSelection to preselect from the edited tile, or from the placeholder for a new tile.
 * Assigning SelectedEntity opens a picker through the functor collection and stores the result in
 * SelectedConfiguration. ValidSelectionMade is recomputed on every tick change and selection, and
 * Dispose detaches the tick handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.Dashboard.resources;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using VideoOS.UI.Common.WPF.Utils.Validation;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize
{
	public class DeviceSetupControlViewModel : Utils.MvvmHelpers.ViewModelBase, IDisposable, IDeviceSetupControlViewModel
	{
		private readonly IDashboardDataProviderExtended _dashboardDataProvider;
		private readonly IFunctorCollectionExtended _functorCollectionExtended;

		private readonly string _monitoringParametersTitle;
		/// <summary>
		/// Order is the fetched entities, then the placeholder, then the single-server entry when
		/// the category is not a camera one.
		/// </summary>
		private ObservableCollection<IConfigurableEntity> _selectBoxItems;
		private readonly string _selectDropBoxTitle;
		/// <summary>
		/// Null when a new tile is being created rather than an existing one edited.
		/// </summary>
		private readonly DashboardTile _selectedTile;

		private string _comboBoxCollapsedText;
		private IConfigurableEntity _selectedEntity;
		/// <summary>
		/// Holds the effective choice; _selectedEntity is reset to null after each assignment
		/// through the setter.
		/// </summary>
		private IConfigurableEntity _selectedConfiguration;
		private Utils.MvvmHelpers.DelegateCommand _dropDownClosedCommand;

		/// <summary>
		/// Marks "nothing chosen"; SetSelectionMade compares against it by reference, so an
		/// equal-looking copy would still count as a real selection.
		/// </summary>
		private IConfigurableEntity _placeholderConfiguration;
		private bool _validSelectionMade ;

		private bool _disposed;
		public Utils.MvvmHelpers.DelegateCommand DropDownClosedCommand
		{
			get => _dropDownClosedCommand;
            set => _dropDownClosedCommand = value;
        }

		public DeviceSetupControlViewModel(IFunctorCollectionExtended functorCollectionExtended, IDashboardDataProviderExtended dashboardDataProvider,
			ConfigurableEntityCategory typesOfEntity, DashboardTile selectedTile)
		{
			TypesOfEntity = typesOfEntity;
			dashboardDataProvider.NullCheck();
			functorCollectionExtended.NullCheck();

			// Any one of the three camera flags makes this a camera setup; for example,
			// Camera|Server still uses camera titles and CameraConfigTypes.
			bool isCameraCategory = typesOfEntity.HasFlag(ConfigurableEntityCategory.Camera) ||
			                        typesOfEntity.HasFlag(ConfigurableEntityCategory.CameraGroup) ||
			                        typesOfEntity.HasFlag(ConfigurableEntityCategory.CameraGrouping);
			_placeholderConfiguration = new ConfigurableEntity(true)
			{
				Category = ConfigurableEntityCategory.Undefined,
				DisplayName = isCameraCategory ? Strings.SelectCamera : Strings.SelectServer,
				InstanceId = Guid.Empty,
				TypeId =  Guid.Empty,
				PickerChoice = null
			};

			_selectDropBoxTitle = isCameraCategory ? Strings.CameraNewEditTileComboTitle : Strings.ServerNewEditTileComboTitle;
			_dashboardDataProvider = dashboardDataProvider;

			_monitoringParametersTitle = Strings.NewTileTickBoxTitle;

			_selectedTile = selectedTile;
			_functorCollectionExtended = functorCollectionExtended;

			// Keeps only rules whose Id is in the matching config-type list; an item starts
			// checked when the edited tile already has an event source with that rule Id.
			TickBoxItems = new ObservableCollection<CheckedListItem>(dashboardDataProvider.PerformanceStateRules
				.Where(p => isCameraCategory ? dashboardDataProvider.CameraConfigTypes.Contains(p.Id) :
					dashboardDataProvider.ServerConfigTypes.Contains(p.Id))
				.Select(p => new CheckedListItem
				{
					IsChecked = selectedTile != null && selectedTile.EventSources.Any(e => e.Id.Equals(p.Id)),
					PerformanceStateRuleId = p.Id,
					PerformanceStateRuleName = p.Name
				}));

			// Subscribed after the items are built, so the initial IsChecked values set in the
			// initializers run no handler; Dispose removes these subscriptions.
			TickBoxItems.ForEach(ti=> ti.OnChecked += OnTickBoxItemChecked);
            
			var selectBoxItems = _functorCollectionExtended.GetConfigurableEntities.Do(new ConfigurableEntityRequest(typesOfEntity));
			// The collection initializer calls Add after the copy, so the placeholder ends up
			// after the fetched entities.
			_selectBoxItems = new ObservableCollection<IConfigurableEntity>(selectBoxItems)
			{
				_placeholderConfiguration
			};

			if (!isCameraCategory)
			{
				// RequiresPicking makes choosing this entry open the picker, which then fills in
				// the concrete instance and type ids.
				var singleServerPlaceholder = new ConfigurableEntity(false)
				{
					Category = ConfigurableEntityCategory.Server,
					DisplayName = Strings.SingleServer,
					InstanceId = Guid.NewGuid(),
					PickerChoice = new PickerChoice(),
					RequiresPicking = true,
					TypeId = Guid.Empty
				};
				_selectBoxItems.Add(singleServerPlaceholder);
			}

			// The parameter must be the ComboBox; for a selected item that requires picking, this
			// assigns SelectedEntity, which runs the setter's picker flow for that item.
			_dropDownClosedCommand = new Utils.MvvmHelpers.DelegateCommand(o =>
			{
				(o as ComboBox).NullCheck();

				if ((o as ComboBox).SelectedItem is IConfigurableEntity ce &&
				    ce.RequiresPicking == true)
				{
					SelectedEntity = ce;
				}
				
			});

			// Runs last because it reads _selectBoxItems and TickBoxItems, which must already
			// exist.
			DoComboSelection(_selectedTile);
		}

		/// <summary>
		/// With a tile, this finds the combo item whose TypeId equals the tile's server type Guid.
		/// If the tile has a non-empty instance id, it looks up that camera, camera group or
		/// server, copies its InstanceId onto the combo item and shows its name. Otherwise it shows
		/// the type's name. In both cases it sets ValidSelectionMade to true. Without a tile, it
		/// shows the placeholder text and ticks every rule. It ends by writing both selection
		/// fields directly, so no picker opens.
		/// </summary>
		internal void DoComboSelection(DashboardTile selectedTile)
		{
			bool isCameraCategory = TypesOfEntity.HasFlag(ConfigurableEntityCategory.Camera) ||
			                        TypesOfEntity.HasFlag(ConfigurableEntityCategory.CameraGroup) ||
			                        TypesOfEntity.HasFlag(ConfigurableEntityCategory.CameraGrouping);
			IConfigurableEntity entityToAssignTicks = _placeholderConfiguration;
			if (selectedTile != null)
			{
				Guid selectedTileTypeGuid = Guid.Empty;
				// A null id or a string that does not parse as a Guid stops the dialog setup with
				// InvalidOperationException.
				if (selectedTile.ServerType.ServerTypeId == null ||
				    !Guid.TryParse(selectedTile.ServerType.ServerTypeId.ToString(), out selectedTileTypeGuid))
				{
					throw new System.InvalidOperationException(
						$"The selected tile server type did not have a GUID parsable server type or server instance ID : tile header={selectedTile.DisplayHeader}");
				}

				entityToAssignTicks = _selectBoxItems.FirstOrDefault(e => e.TypeId.Equals(selectedTileTypeGuid));
				entityToAssignTicks.NullCheck();

				// An empty instance Guid means the tile refers to the whole type, so the else
				// branch shows the type entry's own name.
				if (Guid.TryParse(selectedTile.ServerType.ServerInstanceId.ToString(), out Guid selectedTileInstanceGuid) && !selectedTileInstanceGuid.Equals(Guid.Empty))
				{
					IEnumerable<IConfigurableEntity> entities;
					if (isCameraCategory)
					{
						ConfigurableEntityRequest request =
							new ConfigurableEntityRequest(ConfigurableEntityCategory.Camera |
							                              ConfigurableEntityCategory.CameraGroup);
						if (selectedTile.ServerType.ServerInstanceId != null)
						{
							if (!selectedTile.ServerType.ServerInstanceId.Equals(Guid.Empty))
							{
								// Both cameras and camera groups are filtered by the same instance
								// id string, so either kind can match.
								request.AddFilter(ConfigurableEntityCategory.CameraGroup,
									selectedTile.ServerType.ServerInstanceId.ToString());
								request.AddFilter(ConfigurableEntityCategory.Camera,
									selectedTile.ServerType.ServerInstanceId.ToString());
							}
						}

						entities = _functorCollectionExtended.GetConfigurableEntities.Do(request);
					}
					else
					{
						entities = _functorCollectionExtended.GetConfigurableEntities.Do(
							new ConfigurableEntityRequest(ConfigurableEntityCategory.Server));
					}

					var matchingEntity = entities.FirstOrDefault(e => e.InstanceId.Equals(selectedTileInstanceGuid));
					matchingEntity.NullCheck();
					ComboBoxCollapsedText = matchingEntity.DisplayName;
					// Mutates the shared item in _selectBoxItems in place, so the combo entry
					// itself carries the tile's instance id.
					entityToAssignTicks.InstanceId = matchingEntity.InstanceId;
				}
				else
				{	
					ComboBoxCollapsedText = entityToAssignTicks.DisplayName;
				}

				ValidSelectionMade = true;
			}
			else
			{
				ComboBoxCollapsedText = _placeholderConfiguration.DisplayName;
				// Each item that changes fires SetSelectionMade; during construction
				// _selectedConfiguration is still null there, so the result stays false.
				TickBoxItems.ForEach(t => t.IsChecked = true);
			}

			// SetProperty writes the backing fields directly; going through the SelectedEntity
			// setter would open the picker.
			SetProperty(ref _selectedConfiguration, entityToAssignTicks, () => SelectedConfiguration);
			SetProperty(ref _selectedEntity, entityToAssignTicks, () => SelectedEntity);
		}

		public bool ValidSelectionMade
		{
			get => _validSelectionMade;
			set => SetProperty(ref _validSelectionMade, value, () => ValidSelectionMade);
		}
		
		private void SetSelectionMade()
		{	
			// Example: two ticked rules with the placeholder selected gives false; one ticked rule
			// with a fetched server selected gives true.
			ValidSelectionMade = TickBoxItems.Any(ti => ti.IsChecked) && _selectedConfiguration != null &&
			                     !ReferenceEquals(_selectedConfiguration, _placeholderConfiguration);
		}

		private void OnTickBoxItemChecked()
		{
			SetSelectionMade();
		}

		#region IDeviceSetupControlViewModel implementation

		public string SelectDropBoxTitle => _selectDropBoxTitle;

		public ObservableCollection<IConfigurableEntity> SelectBoxItems
		{
			get => _selectBoxItems;
			internal set => _selectBoxItems = value;
		}


		public string MonitoringParametersTitle => _monitoringParametersTitle;

		public ObservableCollection<CheckedListItem> TickBoxItems { get; set; }

		public DashboardTile SelectedTile => _selectedTile;

		public IConfigurableEntity SelectedEntity
		{
			get => _selectedEntity;
			// Every assignment calls OpenPicker. A null result just shows the entity's name.
			// Otherwise ProcessPickerSelection supplies the text, and an empty or null result
			// keeps the previous configuration while leaving the collapsed text as it was.
			set
			{
				IPickerChoice pickerResult = OpenPicker(value);
				if (pickerResult != null)
				{
					var comboText = ProcessPickerSelection(pickerResult, value);
					if (!string.IsNullOrEmpty(comboText))
					{
						ComboBoxCollapsedText = comboText;
					}
					else
					{
						value = _selectedConfiguration;
					}
				}
				else
				{
					ComboBoxCollapsedText = value.DisplayName;
				}

				// SelectedEntity always reads back null after a set; callers read the choice from
				// SelectedConfiguration.
				SetProperty(ref _selectedEntity, null, () => SelectedEntity);
				SetProperty(ref _selectedConfiguration, value, () => SelectedConfiguration);
				SetSelectionMade();
			}
		}

		public IConfigurableEntity SelectedConfiguration
		{
			get => _selectedConfiguration;
			set
			{
				SetProperty(ref _selectedConfiguration, value, () => SelectedConfiguration);
			}
		}

		public ConfigurableEntityCategory TypesOfEntity { get; set; }

		public IDashboardDataProviderExtended DashboardDataProvider => _dashboardDataProvider;


		public string ComboBoxCollapsedText 
		{
			get => _comboBoxCollapsedText;
			set => SetProperty(ref _comboBoxCollapsedText, value, () => ComboBoxCollapsedText);
		}

		#endregion
		
		/// <summary>
		/// Without ChoiceXml the entity is left untouched and only the display text is returned.
		/// Otherwise exactly one device Guid wins, or else exactly one group Guid. For example,
		/// devices [a,b] with groups [g] sets InstanceId to g, while no single match in either
		/// throws.
		/// </summary>
		public string ProcessPickerSelection(IPickerChoice pickerChoice, IConfigurableEntity pickableEntity)
		{
			if (string.IsNullOrEmpty(pickerChoice.ChoiceXml))
			{
				return pickerChoice.DisplayString;
			}
			
			Guid[] deviceGuids;
			Guid[] groupGuids;
			try
			{
				deviceGuids = _functorCollectionExtended.GetDeviceGuids.Do(pickerChoice.ChoiceXml);
				groupGuids = _functorCollectionExtended.GetGroupGuids.Do(pickerChoice.ChoiceXml);
			}
			catch (Exception)
			{
				// Null makes the SelectedEntity setter fall back to the previous configuration.
				return null;	
			}

			deviceGuids.NullCheck();
			groupGuids.NullCheck();

			if (deviceGuids.Count() == 1)
			{
				pickableEntity.InstanceId = deviceGuids.FirstOrDefault();
			}
			else if (groupGuids.Count() == 1)
			{
				pickableEntity.InstanceId = groupGuids.FirstOrDefault();
			}
			else
			{
				throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, 
					"A selection was made using a picker dialog, but the selection returned an invalid number of devices or groups. The input selection string was : {0}", pickerChoice.ChoiceXml));
			}
			
			// TypeId is overwritten only after an InstanceId was set, so a failed or throwing pick
			// leaves the entity's ids unchanged.
			pickableEntity.TypeId = pickerChoice.SelectionType;

			return pickerChoice.DisplayString;
		}

		public IPickerChoice OpenPicker(IConfigurableEntity entity)
		{
			entity.NullCheck();

			// Returns whatever the host's ShowPicker produces; the setter treats null as no picker
			// result.
			return _functorCollectionExtended.ShowPicker.Do(entity);
		}


		#region Dispose

		protected virtual void Dispose(bool disposing)
		{
			// Guard makes repeated Dispose calls detach the handlers only once.
			if (_disposed)
			{
				return;
			}

			_disposed = true;
			foreach (var ti in TickBoxItems)
			{
				ti.OnChecked -= OnTickBoxItemChecked;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
