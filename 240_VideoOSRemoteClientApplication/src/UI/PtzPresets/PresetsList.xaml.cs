/*
 * Drives an editable, reorderable list of PTZ presets backed by a PtzPresetsListViewModel, which
 * is also its DataContext. Adding and renaming share one path: a handler stores the preset's id
 * and old name in _editId and _editName and sets ViewModel.Editable to true. Leaving edit mode
 * sets it false, and viewModel_PropertyChanged then reads the row's TextBox and raises
 * PtzPresetAdded or PtzPresetUpdated. Deletion is only reported to the host through an event,
 * while moves reorder the collection here and then raise PtzPresetOrdered. EnableButtons
 * recomputes the command flags after each action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.UI.PtzPresets.resources;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
	/// <summary>
	/// Interaction logic for PresetsList.xaml
	/// </summary>
	public partial class PresetsList : UserControl
	{
		internal event EventHandler<PtzPresetEventArgs> PtzPresetAdded;
		internal event EventHandler<PtzPresetEventArgs> PtzPresetUpdated;
		internal event EventHandler<PtzPresetEventArgs> PtzPresetDeleted;
		internal event EventHandler<PtzPresetEventArgs> PtzPresetSelected;
		internal event EventHandler<EventArgs> PtzPresetOrdered;

		/// <summary>
		/// Old name of the preset being edited. It is compared with the committed text to skip
		/// no-op renames, and UndoSelectedNameChange uses it to restore the name.
		/// </summary>
		private string _editName = string.Empty;
		/// <summary>
		/// Null until an edit starts. Guid.Empty marks a preset that was just added and has not
		/// been stored yet.
		/// </summary>
		private Guid? _editId;
		/// <summary>
		/// True only while ItemContainerGenerator_StatusChanged runs, so that the focus moves it
		/// causes do not end edit mode in _presetTextBox_LostKeyboardFocus.
		/// </summary>
		private bool _itemFocusChangeProgrammatically;

		public PresetsList()
		{
			Application.ControllerManager.ThemeController.AddWpfControl(this, false);
			InitializeComponent();
            // Once row containers exist, the handler can find the selected row's TextBox and focus
            // it, for example right after a new preset is added.
            _presetList.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;

			ViewModel = new PtzPresetsListViewModel();
			DataContext = ViewModel;
			ViewModel.PropertyChanged += viewModel_PropertyChanged;
		}

		public PtzPresetsListViewModel ViewModel { get; private set; }
		public Guid CameraId { get; set; }

		/// <summary>
		/// Preset list selection changed.
		/// </summary>
		private void _presetList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Leaving edit mode first commits any pending edit through viewModel_PropertyChanged.
			// That handler finds the row by _editId, not by the new selection.
			ViewModel.Editable = false;

			var list = sender as ListView;
			if (list != null)
			{
				if (list.SelectedItem != null)
				{
					var selectedPreset = list.SelectedItem as PtzPreset;
					// A row counts as chosen only when its IsSelected flag is true. Otherwise the
					// host receives a null id and an empty name.
					if (selectedPreset.IsSelected)
					{
						EnableButtons(true);
						FirePtzPresetSelected(selectedPreset.Id, selectedPreset.Name);
					}
					else
					{
						EnableButtons(true);
						FirePtzPresetSelected(null, String.Empty);
					}
				}
				else
				{
					EnableButtons(true);
					FirePtzPresetSelected(null, String.Empty);
				}
			}
		}

		/// <summary>
		/// Key pressed in the preset list view.
		/// </summary>
		private void _presetList_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Escape:
					if (ViewModel.Editable)
					{
						var editPreset = (PtzPreset)_presetList.SelectedItem;
						if (editPreset != null
							&& editPreset.Id == Guid.Empty)
						{
							// Cancel add
							ViewModel.PtzPresets.Remove(editPreset);
						}

						// The cancelled new row is removed before Editable is cleared, so it is
						// gone from Items when viewModel_PropertyChanged looks for the Guid.Empty
						// row, and no PtzPresetAdded is raised.
						ViewModel.Editable = false;
						e.Handled = true;
					}
					break;
				case Key.Return:
					if (ViewModel.Editable)
					{
						ViewModel.Editable = false;
						e.Handled = true;
					}
					break;
			}

		}

		/// <summary>
		/// User clicked on a texblock. Switch to edit mode and show the textBox instead.
		/// </summary>
		private void _presetTextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var textBlock = (TextBlock)sender;
			var preset = (PtzPreset)_presetList.SelectedItem;
			// Renaming needs a selected, unlocked, non-home preset, and the click must land on the
			// text block showing that preset's name.
			if (preset != null
				&& preset.IsSelected
				&& !preset.IsLocked
				&& preset.Id != PtzPresetIds.HomePtzPresetId
				&& textBlock.Text == preset.Name)
			{
				_editId = preset.Id;
				_editName = preset.Name;
				ViewModel.Editable = true;
			}
		}

		private void _presetTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			var textBox = sender as TextBox;
			switch (e.Key)
			{
				case Key.Escape:
					// Cancel edit ->  Undo is ok here because this is a brand new textbox.
					if (textBox != null)
					{
						while (textBox.Undo())
						{
						}
					}
					break;
				case Key.Return:
					// New name ->  consolidate TextBox history for sure
					if (textBox != null)
					{
						// After undoing a blank name, the text is back to what it was when editing
						// began. For an existing preset the commit then matches _editName, so no
						// update is raised.
						if (string.IsNullOrWhiteSpace(textBox.Text))
						{
							// Empty name is not allowed, ignore the change.
							while (textBox.Undo())
							{
							}
						}

						//Set the undolimit to 0 once. This, along with setting it
						//back to its original value will flatten the undo stack
						//and allow the ListView to set the undo mark at the right location.
						textBox.UndoLimit = 0;
						// -1 is the TextBox value for an unlimited undo stack.
						textBox.UndoLimit = -1;
					}
					break;
			}
			// e.Handled stays false, so Return and Escape can still bubble to _presetList_KeyDown,
			// which ends edit mode.
			EnableButtons(true);
		}

		private void _presetTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Ignoring these focus losses keeps the edit that ItemContainerGenerator_StatusChanged
			// has just focused from being ended at once.
			if (_itemFocusChangeProgrammatically) return;

			var textBox = sender as TextBox;
			if (textBox != null)
			{
			    // Empty name is not allowed, ignore the change.
				if (string.IsNullOrWhiteSpace(textBox.Text))
				{
					while (textBox.Undo())
					{
					}
				}

                //Set the undolimit to 0 once. This, along with setting it
                //back to its original value will flatten the undo stack
                //and allow the ListView to set the undo mark at the right location.
                textBox.UndoLimit = 0;
				textBox.UndoLimit = -1;
			}

			ViewModel.Editable = false;
		}

		private void _presetTextBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Always place cursor in the textbox when mouse is clicked on it.
			var textbox = sender as TextBox;
			if(textbox != null)
			{
				textbox.Focus();
				textbox.SelectAll();
			}
		}

		/// <summary>
		/// Add Preset button clicked.
		/// </summary>
		private void _addPtzPreset_Click(object sender, RoutedEventArgs e)
		{
			// The new preset goes last, with Position equal to the old count (three presets at
			// 0..2 give it 3). Its Id of Guid.Empty makes the commit raise PtzPresetAdded rather
			// than PtzPresetUpdated.
			var count = ViewModel.PtzPresets.Count;
			var newPtzPreset = new PtzPreset
			{
				Id = Guid.Empty,
				Name = NextAvailableDefaultName(),
				Position = count,
				IsSelected = true
			};

			ViewModel.PtzPresets.Add(newPtzPreset);

			_presetList.Focus();
			_presetList.SelectedItem = newPtzPreset; 
			// With Guid.Empty and an empty old name, UndoSelectedNameChange leaves this row alone.
			_editId = Guid.Empty;
			_editName = string.Empty;
			ViewModel.Editable = true;
			EnableButtons(true);

			_presetList.ScrollIntoView(_presetList.SelectedItem);
		}

		/// <summary>
		/// Delete Preset button clicked.
		/// </summary>
		private void _deletePtzPreset_Click(object sender, RoutedEventArgs e)
		{
			// The preset stays in the collection. Removing it is left to the handler of
			// PtzPresetDeleted.
			var selected = (PtzPreset)_presetList.SelectedItem;
			if (selected != null)
			{
				var index = ViewModel.PtzPresets.IndexOf(selected);
				if (index >=0)
				{
					FirePtzPresetDeleted(selected.Id, selected.Name);
				}
			}
		}

		/// <summary>
		/// MoveUp Preset button clicked.
		/// </summary>
		private void _moveUp_Click(object sender, RoutedEventArgs e)
		{
			var selected = (PtzPreset)_presetList.SelectedItem;
			if (selected != null)
			{
				var selectedIndex = ViewModel.PtzPresets.IndexOf(selected);
				if (selectedIndex > 0)
				{
                    // Swapping Position values with the neighbour keeps Position equal to the list
                    // index. Example: index 3 with Position 3 becomes 2, and the neighbour goes
                    // from 2 to 3.
                    ViewModel.PtzPresets.ElementAt(selectedIndex).Position -= 1;
                    ViewModel.PtzPresets.ElementAt(selectedIndex - 1).Position += 1;
                    ViewModel.PtzPresets.Move(selectedIndex, selectedIndex - 1);
					_presetList.ScrollIntoView(_presetList.SelectedItem);
				}
			}
			EnableButtons(true);
            // PtzPresetOrdered is raised even when nothing moved, such as when the top row or no
            // row is selected.
            FirePtzPresetOrdered();
		}

		/// <summary>
		/// MoveDown Preset button clicked.
		/// </summary>
		private void _moveDown_Click(object sender, RoutedEventArgs e)
		{
			var selected = (PtzPreset)_presetList.SelectedItem;
			if (selected != null)
			{
				var selectedIndex = ViewModel.PtzPresets.IndexOf(selected);
                if (selectedIndex < ViewModel.PtzPresets.Count - 1)
				{
                    ViewModel.PtzPresets.ElementAt(selectedIndex).Position += 1;
                    ViewModel.PtzPresets.ElementAt(selectedIndex + 1).Position -= 1;
                    ViewModel.PtzPresets.Move(selectedIndex, selectedIndex + 1);
					_presetList.ScrollIntoView(_presetList.SelectedItem);
				}
			}

			EnableButtons(true);
            FirePtzPresetOrdered();
		}

		private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
		{
			// The flag is set across the whole handler so that the focus calls in SelectedTextBox
			// and below are seen as programmatic.
			_itemFocusChangeProgrammatically = true;
		    if (_presetList.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                var tb = SelectedTextBox();
                if (tb != null)
                {
                    tb.Focus();
                    tb.SelectAll();
                    // Whenever containers finish generating and the selected row has a text box,
                    // that box gets focus with its text selected, and adding stays disabled until
                    // EnableButtons runs again.
                    ViewModel.CanAddPreset = false;
                }
		    }
			_itemFocusChangeProgrammatically = false;
		}

		private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Editable")
			{
				TextBox name = null;
				TextBlock presetTextBlock = null;
				for (var i = 0; i < _presetList.Items.Count; i++)
				{
					// Rows without a generated container return null and are skipped, so a row
					// that is not realized cannot be committed here.
					var container = (ListViewItem)_presetList.ItemContainerGenerator.ContainerFromIndex(i);
					if (container != null)
					{
						var containerId = ((PtzPreset)container.Content).Id;
						if (_editId.HasValue && containerId == _editId.Value)
						{
							// This is the textblock <-> textboxes that are edited.
							name = FindByName("_presetTextBox", container) as TextBox;
							presetTextBlock = FindByName("_presetTextBlock", container) as TextBlock;
							break;
						}
					}
				}

				// Commits happen only when leaving edit mode and only if the edited row's TextBox
				// was found.
				if (!ViewModel.Editable && name != null)
				{
					// Edit mode was is turned off. Update name and update ptz.
					if (presetTextBlock != null)
					{
						// The text block is updated at once, so the row shows the trimmed name
						// before the host reacts to the event.
						presetTextBlock.Text = name.Text.Trim();
					}

					if (_editId == Guid.Empty)
					{
						FirePtzPresetAdded(_editId, name.Text.Trim());
					}
					else
					{
						// The names are compared after trimming. Example: "Door " edited from
						// "Door" raises no update.
						if (name.Text.Trim() != _editName)
						{
							FirePtzPresetUpdated(_editId, name.Text.Trim());
						}
					}

					EnableButtons(true);
				}
			}
		}

        /// <summary>
        /// This and the next two queries return null, empty or false unless the selected row's
        /// IsSelected flag is true.
        /// </summary>
        public Guid? SelectedPtzPresetId()
		{
			Guid? ret = null;
			var selected = (PtzPreset)_presetList.SelectedItem;
			if (selected != null && selected.IsSelected)
			{
				ret = selected.Id;
			}
			return ret;
		}

		public string SelectedPtzPresetName()
		{
			var ret = string.Empty;
			var selected = (PtzPreset)_presetList.SelectedItem;
			if (selected != null && selected.IsSelected)
			{
				ret = selected.Name;
			}
			return ret;
		}

		public bool SelectedPtzPresetIsLocked()
		{
			var ret = false;
			var selected = (PtzPreset)_presetList.SelectedItem;
			if (selected != null && selected.IsSelected)
			{
				ret = selected.IsLocked;
			}
			return ret;
		}		

		/// <summary>
		/// Delete needs a selected, non-home, unlocked preset, no edit in progress and enable set
		/// to true. Move Up needs the same minus the lock check and is offered only from index 2
		/// on. Move Down is offered for every row but the last. Example with four rows: index 1
		/// allows down only, and index 3 allows up only.
		/// </summary>
		public void EnableButtons(bool enable)
		{
			ViewModel.CanAddPreset = enable;

			var enableWhenItemSelected = false;
			if (_presetList != null
				&& _presetList.SelectedItem != null
				&& enable
				&& !ViewModel.Editable				
				&& ((PtzPreset)_presetList.SelectedItem).Id != PtzPresetIds.HomePtzPresetId)
			{
				enableWhenItemSelected = true;
			}

			if (enableWhenItemSelected && !SelectedPtzPresetIsLocked())
			{
				ViewModel.CanDeletePreset = true;
			}
			else
			{
				ViewModel.CanDeletePreset = false;
			}

			if (_presetList.SelectedIndex > 1)
			{
				ViewModel.CanMoveUp = enableWhenItemSelected;
			}
			else
			{
				ViewModel.CanMoveUp = false;
			}

			if (_presetList.SelectedIndex < (_presetList.Items.Count - 1))
			{
				ViewModel.CanMoveDown = enableWhenItemSelected;
			}
			else
			{
				ViewModel.CanMoveDown = false;
			}
		}

		public void UndoSelectedNameChange()
		{
			// Only a rename of an existing preset is restored, and only while that preset is still
			// selected. The list is refreshed in every case.
			if (_editId != Guid.Empty && !string.IsNullOrEmpty(_editName))
			{
				var selected =
				   (PtzPreset)_presetList.SelectedItem;
				if (selected != null)
				{
					var myId = selected.Id;
					if (myId == _editId)
					{
						// undo the text change.
						selected.Name = _editName;
					}
				}
			}
			// Update the list
			_presetList.Items.Refresh();
		}

		/// <summary>
		/// Finds a FrameworkElement with the given name
		/// </summary>
		/// <param name="name">Name to search for</param>
		/// <param name="root">The FrameworkElement where the search begins</param>
		/// <returns>Element with the name set to the variable name or null</returns>
		private static FrameworkElement FindByName(string name, FrameworkElement root)
		{
			// Searches the visual tree depth-first with an explicit stack, starting at root
			// itself, and returns the first element whose Name matches. Children that are not
			// FrameworkElements are skipped together with their subtrees.
			var stack = new Stack<FrameworkElement>();
			stack.Push(root);

			while (stack.Count > 0)
			{
				var element = stack.Pop();
				if (element.Name == name)
				{
					return element;
				}

				var childrenCount = VisualTreeHelper.GetChildrenCount(element);
				for (var i = 0; i < childrenCount; i++)
				{
					if (VisualTreeHelper.GetChild(element, i) is FrameworkElement frameworkElement)
					{
						stack.Push(frameworkElement);
					}
				}
			}

			return null;
		}

		private TextBox SelectedTextBox()
		{
			TextBox ret = null;
			if (_presetList.SelectedIndex >= 0)
			{
			    if (_presetList.ItemContainerGenerator.ContainerFromIndex(_presetList.SelectedIndex) is ListViewItem container)
			    {
			        // Focusing the container is a side effect of this lookup.
			        container.Focus();
			        ret = FindByName("_presetTextBox", container) as TextBox;
			    }
			}
			return ret;
		}

		private void FirePtzPresetSelected(Guid? id, string name)
		{
			PtzPresetSelected?.Invoke(this, new PtzPresetEventArgs(id, name));
		}

		private void FirePtzPresetAdded(Guid? id, string name)
		{
			PtzPresetAdded?.Invoke(this, new PtzPresetEventArgs(id, name));
		}

		private void FirePtzPresetUpdated(Guid? id, string name)
		{
			PtzPresetUpdated?.Invoke(this, new PtzPresetEventArgs(id, name));
		}

		private void FirePtzPresetDeleted(Guid? id, string name)
		{
			PtzPresetDeleted?.Invoke(this, new PtzPresetEventArgs(id, name));
		}

		private void FirePtzPresetOrdered()
		{
			PtzPresetOrdered?.Invoke(this, new EventArgs());
		}

		private string NextAvailableDefaultName()
		{
			string name;
			var defaultNbr = 0;
			while (true)
			{
				var found = false;
				// Tries the base name, then the base name followed by " (1)", " (2)" and so on,
				// matched case-insensitively. If the list holds the base name and the base name
				// followed by " (1)", the result is the base name followed by " (2)". The loop
				// ends because the list is finite.
				name = Strings.ManagePtzPresetNewPresetName + (defaultNbr == 0 ? string.Empty : " (" + defaultNbr.ToString(CultureInfo.InvariantCulture) + ")");
				foreach (var preset in ViewModel.PtzPresets)
				{
					if (string.Compare(preset.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					break;
				}
				defaultNbr++;
			}
			return name;
		}

		/// <summary>
		/// The id is nullable. In PtzPresetSelected, a null id means no preset is chosen.
		/// </summary>
		internal class PtzPresetEventArgs : EventArgs
		{
			public Guid? PtzPresetId { get; private set; }
			public string PtzPresetName { get; private set; }

			public PtzPresetEventArgs(Guid? id, string name)
			{
				PtzPresetId = id;
				PtzPresetName = name;
			}
        }
    }
}
