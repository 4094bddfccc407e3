/*
 * Holds the bindable state of the preset list: the preset collection plus five flags for edit mode
 * and the add, delete and move commands. Each setter raises PropertyChanged only when the value
 * really changes. PresetsList commits edits when it sees the Editable notification, so setting
 * Editable to its current value does nothing there.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
	/// <summary>
	/// A class that maually controls the view (OnPropertyChanged(string)).
	/// </summary>
	public class PtzPresetsListViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// The collection is readonly and never replaced, so bindings to PtzPresets stay valid.
		/// Adding, removing and moving items raises collection-change notifications instead.
		/// </summary>
		private readonly ObservableCollection<PtzPreset> _ptzPresets = new ObservableCollection<PtzPreset>();
		private bool _editable;
		/// <summary>
		/// Adding starts enabled, while delete and both moves start disabled until EnableButtons
		/// evaluates a selection.
		/// </summary>
		private bool _canAddPreset = true;
		private bool _canDeletePreset;
		private bool _canMoveUp;
		private bool _canMoveDown;

		public event PropertyChangedEventHandler PropertyChanged;

		public ObservableCollection<PtzPreset> PtzPresets
		{
			get
			{
				return _ptzPresets;
			}
		}

		public bool Editable
		{
			get
			{
				return _editable;
			}
			set
			{
				if (_editable != value)
				{
					_editable = value;
					FirePropertyChanged("Editable");
				}
			}
		}

		public bool CanAddPreset
		{
			get
			{
				return _canAddPreset;
			}
			set
			{
				if (_canAddPreset != value)
				{
					_canAddPreset = value;
					FirePropertyChanged("CanAddPreset");
				}
			}
		}

		public bool CanDeletePreset
		{
			get
			{
				return _canDeletePreset;
			}
			set
			{
				if (_canDeletePreset != value)
				{
					_canDeletePreset = value;
					FirePropertyChanged("CanDeletePreset");
				}
			}
		}

		public bool CanMoveUp
		{
			get
			{
				return _canMoveUp;
			}
			set
			{
				if (_canMoveUp != value)
				{
					_canMoveUp = value;
					FirePropertyChanged("CanMoveUp");
				}
			}
		}

		public bool CanMoveDown
		{
			get
			{
				return _canMoveDown;
			}
			set
			{
				if (_canMoveDown != value)
				{
					_canMoveDown = value;
					FirePropertyChanged("CanMoveDown");
				}
			}
		}

		private void FirePropertyChanged(string propertyName)
		{
			// The property name passed in must match the property's name exactly, because
			// PresetsList compares it as a string.
			var propertyChanged = PropertyChanged;
			propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
