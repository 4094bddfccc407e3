/*
 * Wraps a SmartSearchRegionSelection for binding. Mask, Size and Threshold read and write through
 * to it, and setters skip equal values and raise PropertyChanged when a value changes. Enabled is
 * fixed at construction.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using VideoOS.SearchAgents.Shared;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
	/// <summary>
	/// Because the RegionSelection class (here SmartSearchRegionSelection)
	/// does not implement INotifyPropertyChanged (or other relevant interfaces),
	/// data binding was not possible.
	/// This is a workaround.
	/// </summary>
	internal class SmartSearchRegionSelectionAdapter : IRegionSelection
	{
		private readonly SmartSearchRegionSelection _adaptee;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// This is true when the mask contains a '0' character. Bindings see it change through the
		/// extra notification in the Mask setter.
		/// </summary>
		public bool HasSelectedRegion => _adaptee.Mask.Contains("0");

		public string Mask
		{
			get => _adaptee.Mask;
			set
			{
				if (Equals(_adaptee.Mask, value))
				{
					return;
				}
				_adaptee.Mask = value;
				OnPropertyChanged();
				OnPropertyChanged(nameof(HasSelectedRegion));
			}
		}

		public Size Size
		{
			get => _adaptee.Size;
			set
			{
				if (Equals(_adaptee.Size, value))
				{
					return;
				}
				_adaptee.Size = value;
				OnPropertyChanged();
			}
		}

		public int Threshold
		{
			get => _adaptee.Threshold;
			set
			{
				if (Equals(_adaptee.Threshold, value))
				{
					return;
				}
				_adaptee.Threshold = value;
				// The new threshold is always stored, but PropertyChanged is raised only while the
				// mask has a '0'. Bindings therefore miss threshold changes made while no region
				// is selected.
				if (HasSelectedRegion)
				{
					OnPropertyChanged();
				}
			}
		}

		public bool Enabled { get; }

		public SmartSearchRegionSelectionAdapter(SmartSearchRegionSelection adaptee, bool enabled)
		{
			_adaptee = adaptee;
			Enabled = enabled;
		}

		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
