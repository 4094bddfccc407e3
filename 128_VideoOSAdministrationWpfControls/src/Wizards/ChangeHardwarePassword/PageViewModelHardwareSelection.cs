using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword.View;
using VOls = VideoOS.Administration.WpfControls;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
	/// <summary>
	/// View model class for the Select Hardware Page of the Change Hardware Password Wizard.
	/// </summary>
	public sealed class PageViewModelHardwareSelection : WizardPageBaseMultipleSelection<ObjectDetailsViewModel>,
		VOls.Mvvm.IMultipleSelectionHandler
	{
		#region Fields

		/// <summary>
		/// Name of the AllItemsSelectedWithFilter property.
		/// </summary>
		public static readonly string AllItemsSelectedWithFilterProperty = "AllItemsSelectedWithFilter";

		/// <summary>
		/// Data shared between the pages of the wizard.
		/// </summary>
		private readonly WizardData m_data;

		/// <summary>
		/// List of all recorders the user can filter the list of managed hardware.
		/// </summary>
		private IEnumerable<RecorderDetailsViewModel> m_recorders;

		/// <summary>
		/// The selected recorder to filter the list of hardware.
		/// </summary>
		private RecorderDetailsViewModel m_selectedRecorder;

		/// <summary>
		/// Contains the hardware grouped by recording servers
		/// </summary>
		private IList<RecordingServerTreeNode> m_hardwareByRecordingServers;
		
		/// <summary>
		/// Determines whether unsupported hardware are included in the wizard or not.
		/// </summary>
		private bool m_hideUnsupportedHardware;

		/// <summary>
		/// Command object to expose command for unhiding unsupported hardware.
		/// </summary>
		private VOls.Mvvm.CommandDetails m_showUnsupportedHardwareCommand;

		/// <summary>
		/// Command object to expose command for hiding unsupported hardware.
		/// </summary>
		private VOls.Mvvm.CommandDetails m_hideUnsupportedHardwareCommand;

		/// <summary>
		/// Command object to expose command for unselecting hardware.
		/// </summary>
		private VOls.Mvvm.CommandDetails m_unselectHardwareCommand;
		#endregion

		#region Properties

		/// <summary>
		/// Gets all recorder, including an <see cref="RecorderDetailsViewModel.AllRecorders"/> which
		/// denotes no filtering by recorders.
		/// </summary>
		public IEnumerable<RecorderDetailsViewModel> Recorders
		{
			get { return m_recorders; }
		}

		/// <summary>
		/// Gets the visible, supported and selected hardware.
		/// </summary>
		private IEnumerable<ObjectDetailsViewModel> VisibleSupportedSelectedItems
		{
			// Only visible and supported items count here, so the select-all tri-state ignores
			// selected hardware that is filtered away or cannot change password.
			get { return SelectedItems.Where(i => i.IncludedInFilter && i.PasswordChangeSupported); }
		}

		/// <summary>
		/// Rebuilding this property pushes the current selection into each node's IsSelected flag
		/// before the tree is returned, so every read resynchronises the tree with SelectedItems.
		/// </summary>
		public ICollection<RecordingServerTreeNode> SelectedTreeItems
		{
			get
			{
				// Update internal view model selection
				foreach (var hardware in SupportedItems)
				{
					hardware.IsSelected = false;
				}
				foreach (var hardware in SelectedItems)
				{
					hardware.IsSelected = true;
				}

				foreach (var server in m_hardwareByRecordingServers)
				{
					//Call property changed to update filter
					server.RaisePropertyChanged("IsVisible");
					server.RaisePropertyChanged("SelectedRecordingServerHardwareItems");
				}
				return m_hardwareByRecordingServers;
			}
		}

		/// <summary>
		/// Gets the visible, supported items.
		/// </summary>
		private IEnumerable<ObjectDetailsViewModel> VisibleSupportedItems
		{
			get { return Items.Where(i => i.IncludedInFilter && i.PasswordChangeSupported); }
		}

		/// <summary>
		/// Gets the supported items.
		/// </summary>
		private IEnumerable<ObjectDetailsViewModel> SupportedItems
		{
			get { return Items.Where(i => i.PasswordChangeSupported); }
		}

		/// <summary>
		/// Gets or sets the selected recorder with which to filter the list of managed hardware.
		/// </summary>
		public RecorderDetailsViewModel SelectedRecorder
		{
			get { return m_selectedRecorder; }
			set
			{
				m_selectedRecorder = value;
				// Filtering runs before the notifications so that AllItemsSelectedWithFilter is
				// recomputed against the new IncludedInFilter flags.
				PerformHardwareFiltering(Items);
				OnPropertyChanged("SelectedRecorder");
				OnPropertyChanged("AllItemsSelectedWithFilter");
				OnSelectionChanged();
			}
		}

		/// <summary>
		/// Gets command details object for accessing the command to hide unsupported hardware.
		/// </summary>
		public VOls.Mvvm.CommandDetails HideUnsupportedCommand
		{
			get { return m_hideUnsupportedHardwareCommand; }
		}

		/// <summary>
		/// Gets command details object for accessing the command to show unsupported hardware.
		/// </summary>
		public VOls.Mvvm.CommandDetails ShowUnsupportedCommand
		{
			get { return m_showUnsupportedHardwareCommand; }
		}

		/// <summary>
		/// Gets command details object for accessing the command to unselect hardware.
		/// </summary>
		public VOls.Mvvm.CommandDetails UnselectHardwareCommand
		{
			get { return m_unselectHardwareCommand; }
		}

		/// <summary>
		/// Gets or sets whether unsupported hardware are hidden or not.
		/// </summary>
		public bool HideUnsupported
		{
			get { return m_hideUnsupportedHardware; }
			set
			{
				m_hideUnsupportedHardware = value;
				OnPropertyChanged("HideUnsupported");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if all items are selected based on the filtered list.
		/// </summary>
		public bool? AllItemsSelectedWithFilter
		{
			get
			{
				// An empty filtered list or an empty filtered selection both yield false, never
				// null, so the checkbox shows unchecked rather than indeterminate.
				if (!VisibleSupportedSelectedItems.Any() || !VisibleSupportedItems.Any())
					return false;

				// Example: 3 of 5 visible supported items selected gives null (indeterminate); 5
				// of 5 gives true.
				return VisibleSupportedSelectedItems.Count() == VisibleSupportedItems.Count()
					? (bool?)true
					: null;
			}

			set
			{
				// Comparing with the computed value avoids re-selecting when the binding writes
				// back the state it just read.
				if (AllItemsSelectedWithFilter == value)
					return;
				// An indeterminate value coming from the view is treated as a request to clear the
				// filtered selection.
				if (value == null)
					value = false;
				if ((bool)value)
					SelectAllHardware();
				else
					DeselectAllHardware();
				OnPropertyChanged("AllItemsSelectedWithFilter");
			}
		}

		/// <summary>
		/// Gets the accessibility message as to how many items have been selected.
		/// </summary>
		public string SelectedHardwareDevices
		{
			get
			{
				return string.Format(CultureInfo.InvariantCulture,
					Resources.Page_SelectHardware_SelectedCameras_Count, SelectedItems.Count());
			}
		}

		#endregion

		#region Private enumerations

		private enum SelectionChange
		{
			Selected,
			Unselected
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PageViewModelHardwareSelection"/> class.
		/// </summary>
		internal PageViewModelHardwareSelection(WizardData data) : base(WizardPageBaseMultipleSelection.Behaviors.None)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			m_data = data;
			m_hideUnsupportedHardwareCommand = new VOls.Mvvm.CommandDetails(new VOls.Mvvm.DelegateCommand(HideUnsupportedHardware));
			m_showUnsupportedHardwareCommand = new VOls.Mvvm.CommandDetails(new VOls.Mvvm.DelegateCommand(ShowUnsupportedHardware));
			m_unselectHardwareCommand = new VOls.Mvvm.CommandDetails(new VOls.Mvvm.DelegateCommand(UnselectHardware));
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Selects all items within the filter.
		/// </summary>
		private void SelectAllHardware()
		{
			// Existing selection is kept so that hardware on other recording servers stays
			// selected when select-all applies to one server only.
			var selectedItems = new HashSet<ObjectDetailsViewModel>(SelectedItems);
			selectedItems.UnionWith(Items.Where(
				it => (m_selectedRecorder.AllRecorders || m_selectedRecorder.Id == it.RecorderId)));
			UpdateSelectionWithFilter(selectedItems.ToArray());
		}

		/// <summary>
		/// Deselects all items within the filter.
		/// </summary>
		private void DeselectAllHardware()
		{
			var selectedItems = new HashSet<ObjectDetailsViewModel>(SelectedItems);
			// Only hardware matching the current recorder filter is removed; selection on other
			// servers survives.
			selectedItems.ExceptWith(
				Items.Where(it => (m_selectedRecorder.AllRecorders || m_selectedRecorder.Id == it.RecorderId)));
			UpdateSelectionWithFilter(selectedItems.ToArray());
		}

		/// <summary>
		/// Unhides all unsupported hardware.
		/// </summary>
		/// <param name="obj">Not used.</param>
		private void ShowUnsupportedHardware(object obj)
		{
			HideUnsupported = false;
		}

		/// <summary>
		/// Hides all unsupported hardware.
		/// </summary>
		/// <param name="obj">Not used.</param>
		private void HideUnsupportedHardware(object obj)
		{
			HideUnsupported = true;
		}

		/// <summary>
		/// Gets a list of all servers including an artificial <see cref="RecorderDetailsViewModel.AllRecorders"/>
		/// which denotes a filter that includes all hardware.
		/// </summary>
		private IEnumerable<RecorderDetailsViewModel> GetRecorderFilters()
		{
			return
				m_data.Handler.FindRecorders().Select(rec => new RecorderDetailsViewModel(rec, false)).Concat(
					new RecorderDetailsViewModel[] { new RecorderDetailsViewModel(true) });
		}

		/// <summary>
		/// Processes the selection of items by looking up the underlying details for each item and updating the
		/// control with hardware selection.
		/// </summary>
		/// <param name="selectedItems">Selected items; might be <c>null</c>.</param>
		protected override void ProcessSelection(ObjectDetailsViewModel[] selectedItems)
		{
			lock (m_data.SynchronizationObject)
			{
				// The shared list is cleared under the lock even for a null or empty selection, so
				// other pages never see stale hardware.
				m_data.SelectedHardware.Clear();
				if (selectedItems == null || selectedItems.Length == 0)
				{
					return;
				}
				foreach (ObjectDetailsViewModel itemDetails in selectedItems)
				{
					m_data.SelectedHardware.Add(itemDetails.Details);
				}
			}
		}

		/// <summary>
		/// This method returns a dictionary with all hardware and a flag denoting whether they should be initially
		/// selected (depending on if they're a part of an encrypted migration or not).
		/// </summary>
		/// <returns>All hardware and a flag denoting whether they should be initially selected or not.</returns>
		protected override IDictionary<ObjectDetailsViewModel, bool> InitializeContents()
		{
			var contents = new Dictionary<ObjectDetailsViewModel, bool>();
			try
			{
				lock (m_data.SynchronizationObject)
				{
					HashSet<Guid> selectedHardwareIds = null;
					m_recorders = GetRecorderFilters();
					// Single throws unless exactly one filter entry matches the preselected
					// recorder id, so the handler must supply an id present in the list.
					m_selectedRecorder = m_recorders.Single(
						rec => (rec.Id == m_data.Handler.PreselectedRecorder));

					// When returning to this page, only hardware whose password change has not yet
					// succeeded and is supported is reselected; otherwise the handler's
					// preselection is used.
					if (m_data.SelectedHardware != null && m_data.SelectedHardware.Count > 0)
					{
						selectedHardwareIds =
							new HashSet<Guid>(m_data.SelectedHardware.Where(hardware => !hardware.PasswordChangeSucceeded && hardware.PasswordChangeSupported)
								.Select(hardware => hardware.Id));
					}
					else
					{
						// An empty preselection leaves selectedHardwareIds null, which later means
						// nothing is initially selected.
						var selectedHardware = new HashSet<Guid>(m_data.Handler.PreselectedHardware);
						if (selectedHardware.Count > 0)
						{
							selectedHardwareIds = selectedHardware;
						}
					}

					IEnumerable<HardwareObjectDetails> hardware =
						m_data.Handler.FindRecorders().SelectMany(r => m_data.Handler.FindHardware(r.Id));

					if (selectedHardwareIds != null)
					{
						/*
 						 * The selectedHardwareIds list might point to a list of hardware which are in an encrypted migration and
 						 * have prefetched credentials. This hardware might have "sibling" hardware, i.e. other hardware,
 						 * typically cameras, that have the same physical device name.
 						 * In this case, those hardware objects must also be selected in order to perform a proper password
 						 * change procedure.
 						 * The following code looks up this "sibling" hardware
 						 */
						var itemsWithSamePhysicalCredentials = new HashSet<Guid>();
						var itemsThatDontSupportPasswordChange = new HashSet<Guid>();

						foreach (var hardwareId in selectedHardwareIds)
						{
							// Ids that no longer match any hardware are skipped without error.
							var hw = hardware.FirstOrDefault(i => i.Id == hardwareId);
							if (hw == null)
							{
								continue;
							}

							FindItemsWithTheSamePhysicalDeviceCredentials(hardware, hw).
								ForEach(i => itemsWithSamePhysicalCredentials.Add(i));

							if (!hw.PasswordChangeSupported)
							{
								/*
								 * In case an hardware object in the list of items to preselect does not support password
								 * change, remove it from the list of preselected items, to avoid including items whose
								 * password can't be changed in the set of hardware to preselect.
								 */
								itemsThatDontSupportPasswordChange.Add(hw.Id);
							}
						}

						// Siblings are added before the unsupported ids are removed, so an
						// unsupported device never ends up preselected, while its supported
						// siblings still do.
						selectedHardwareIds.UnionWith(itemsWithSamePhysicalCredentials);
						selectedHardwareIds.ExceptWith(itemsThatDontSupportPasswordChange);
					}


					foreach (var hw in hardware)
					{
						var hardwareVM = new ObjectDetailsViewModel(hw, ObjectDetailsViewModel.ObjectType.Hardware);
						// Duplicate view models (equal by the view model's equality) are added
						// only once, keeping the first occurrence.
						if (!contents.ContainsKey(hardwareVM))
						{
							contents.Add(hardwareVM, selectedHardwareIds != null && selectedHardwareIds.Contains(hardwareVM.Id));
						}
					}
				}
			}
			catch (ChangeHardwarePasswordException e)
			{
				throw new ChangeHardwarePasswordPageLoadException(ChangeHardwarePasswordWizardPage.SelectHardware, m_data,
					e.Message, e);
			}

			// Filtering must run before the tree is built and before the base class uses the
			// contents, so IncludedInFilter is already correct on first display.
			PerformHardwareFiltering(contents.Keys);
			InitializeTreeData(contents.Keys);
			return contents;
		}

		private void InitializeTreeData(IEnumerable<ObjectDetailsViewModel> contents)
		{
			var v = contents          //Only objects that support password change really get added, then group based on recorder
				.Where(x => x.PasswordChangeUnsupportedReason == null)
				.GroupBy(x => new { x.RecorderId, x.RecorderName })        //create compound key to allow for non unique recording server names.
				.Select(x => new { x.Key.RecorderName, Items = x.ToList() })       //Store item grouped by name
				.OrderBy(x => x.RecorderName);     //order by name
			
			m_hardwareByRecordingServers = new List<RecordingServerTreeNode>();
			foreach (var group in v)
			{
				var serverNameWithItems = new RecordingServerTreeNode(group.RecorderName, group.Items.OrderBy(x => x.Name).ToList());
				m_hardwareByRecordingServers.Add(serverNameWithItems);
			}
		}

		/// <summary>
		/// Performs hardware filtering based on supplied arguments.
		/// </summary>
		/// <param name="items">Items to filter.</param>
		private void PerformHardwareFiltering(IEnumerable<ObjectDetailsViewModel> items)
		{
			Action filter = () =>
			{
				foreach (ObjectDetailsViewModel item in items)
				{
					bool inFilter =
						(m_selectedRecorder.AllRecorders
						 || item.Details.RecorderId == m_selectedRecorder.Id);
					item.IncludedInFilter = inFilter;
				}
			};
			if (m_data.Dispatcher != null)
			{
				m_data.Dispatcher.Invoke(filter);
			}
			else
			{ //perform the filtering on current thread if Dispatcher is not supplied from exterior.
				filter.Invoke();
			}
		}

		/// <summary>
		/// Determines which items in a sourceCollection claims the same physical device credentials as the
		/// supplied sourceHardware.
		/// </summary>
		/// <param name="sourceCollection">Collection from which to find any item with the same
		/// physical device credentials.</param>
		/// <param name="sourceHardware">Item for which to find other items with the same physical device credentials.</param>
		/// <returns>IDs of items with the same physical device credentials; never <c>null</c>.</returns>
		private static IEnumerable<Guid> FindItemsWithTheSamePhysicalDeviceCredentials(
			IEnumerable<HardwareObjectDetails> sourceCollection, HardwareObjectDetails sourceHardware)
		{
			// The source item itself and unsupported items are excluded, so the result holds only
			// supported siblings.
			return sourceCollection.Where(
				i => (i.Id != sourceHardware.Id) && (i.PasswordChangeSupported) && (i.UsesTheSamePhysicalDeviceCredentialAs(sourceHardware)))
							.Select(i => i.Id);
		}

		/// <summary>
		/// This method updates the hardware selection taking filtering into account.
		/// </summary>
		/// <param name="newSelection">Current selection for supported hardware.</param>
		/// <returns>
		/// <c>true</c> if the selection is affected by some items not within the filter; otherwise,
		/// <c>false</c>.</returns>
		private bool UpdateSelectionWithFilter(IList newSelection)
		{
			bool inFilterAffected = false;

			// Excludes any value that does not support password change.
			var supportedNewSelections =
				newSelection.Cast<ObjectDetailsViewModel>().Where(i => i.PasswordChangeSupported).ToList();
			var supportedSelectionIds = new HashSet<Guid>(supportedNewSelections.Select(hw => hw.Id));

			// Hardware sharing the same physical device credentials is selected or unselected together.

			var checkedCredentials = new HashSet<PhysicalDeviceCredentialIdentifier>();
			// Changes are found against the current selection over all items, including those
			// hidden by the filter.
			foreach (Tuple<ObjectDetailsViewModel, SelectionChange> changes in FindChangedItems(supportedNewSelections, SelectedItems))
			{
				// The item HAS been changed!
				ObjectDetailsViewModel selectedItem = changes.Item1;
				if (!checkedCredentials.Contains(selectedItem.Details.PhysicalDeviceCredentialId))
				{
					// The entire physical device should be selected, not only one of its hardware objects.
					IEnumerable<Guid> itemsWithTheSameCredentialIds = FindItemsWithTheSamePhysicalDeviceCredentials(SupportedItems.Select(i => i.Details), selectedItem.Details);
					if (changes.Item2 == SelectionChange.Selected)
					{
						// Selecting one hardware object pulls in every supported sibling sharing
						// its credentials; unselecting removes them all.
						supportedSelectionIds.UnionWith(itemsWithTheSameCredentialIds);
					}
					else if (changes.Item2 == SelectionChange.Unselected)
					{
						supportedSelectionIds.ExceptWith(itemsWithTheSameCredentialIds);
					}

					// The return value reports whether any sibling was involved, meaning the
					// control's selection differs from what it sent.
					if (itemsWithTheSameCredentialIds.Any())
					{
						inFilterAffected = true;
					}

					checkedCredentials.Add(selectedItem.Details.PhysicalDeviceCredentialId);
				}
			}

			var supportedSelection =
				supportedSelectionIds.Join(SupportedItems, guid => guid, hardware => hardware.Id, (guid, hw) => hw).ToList();

			UpdateSelection(supportedSelection);
			OnPropertyChanged("AllItemsSelectedWithFilter");
			OnPropertyChanged("SelectedHardwareDevices");
			OnPropertyChanged("SelectedTreeItems");
			return inFilterAffected;
		}

		/// <summary>
		/// Find hardware changes in selection.
		/// </summary>
		/// <param name="newSelection">New selection.</param>
		/// <param name="oldSelection">Old selection.</param>
		/// <returns>List of changes; never <c>null</c>.</returns>
		private IList<Tuple<ObjectDetailsViewModel, SelectionChange>> FindChangedItems(
			IEnumerable<ObjectDetailsViewModel> newSelection, IEnumerable<ObjectDetailsViewModel> oldSelection)
		{
			var changedItems = new List<Tuple<ObjectDetailsViewModel, SelectionChange>>();

			Dictionary<Guid, ObjectDetailsViewModel> oldSelectionDict =
				oldSelection.ToDictionary(odvm => odvm.Id, odvm => odvm);

			Dictionary<Guid, ObjectDetailsViewModel> newSelectionDict =
				newSelection.ToDictionary(odvm => odvm.Id, odvm => odvm);

			// This loop includes hardware items that are filtered away.
			foreach (ObjectDetailsViewModel item in Items)
			{
				bool itemWasSelected = oldSelectionDict.ContainsKey(item.Id);
				bool itemIsSelected = newSelectionDict.ContainsKey(item.Id);
				if (itemIsSelected && !itemWasSelected)
				{
					changedItems.Add(Tuple.Create(item, SelectionChange.Selected));
				}
				else if (!itemIsSelected && itemWasSelected)
				{
					changedItems.Add(Tuple.Create(item, SelectionChange.Unselected));
				}
			}

			return changedItems;
		}

		#endregion    
		
		#region Interface implementations

		/// <summary>
		/// This method updates the hardware selection taking filtering into account.
		/// </summary>
		/// <param name="newSelection">Current selection for hardware.</param>
		/// <returns>
		/// <c>true</c> if the selection is affected by some items not within the filter; otherwise,
		/// <c>false</c>.</returns>
		bool VOls.Mvvm.IMultipleSelectionHandler.UpdateSelection(IList newSelection)
		{
			return UpdateSelectionWithFilter(newSelection);
		}

		/// <summary>
		/// Unselect hardware in the list control.
		/// </summary>
		/// <param name="obj">The hardware to unselect..</param>
		private void UnselectHardware(object obj)
		{
			if (obj == null) { throw new ArgumentNullException("obj"); }
			var hardware = obj as ObjectDetailsViewModel;

			// Every selected item sharing the clicked item's credential is removed, including the
			// item itself, keeping the group consistent. A non-view-model argument makes hardware
			// null and this line throws.
			List<ObjectDetailsViewModel> tobeRemoved = SelectedItems.Where(o => o.Details.PhysicalDeviceCredentialId == hardware.Details.PhysicalDeviceCredentialId).ToList();
			List<ObjectDetailsViewModel> newSelection = SelectedItems.ToList();
			foreach (ObjectDetailsViewModel remove in tobeRemoved)
			{
				newSelection.Remove(remove);
			}

			UpdateSelection(newSelection);
			OnPropertyChanged("SelectedTreeItems");
			OnPropertyChanged("SelectedHardwareDevices");
			OnPropertyChanged("AllItemsSelectedWithFilter");
		}
		#endregion
	}
}
