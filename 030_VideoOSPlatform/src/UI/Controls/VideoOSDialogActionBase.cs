using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VideoOS.Platform.UI.Controls {
	/// <summary>
	/// Abstract base class for Action descriptions used on VideoOSDialog
	/// </summary>
	public abstract class VideoOSDialogActionBase : INotifyPropertyChanged {
		/// <summary>
		/// Indicator if a specific Dialog could decide the width of the window based on 
		/// Content and other Action elements
		/// </summary>
		internal abstract bool CanResize { get; }

		/// <summary>
		/// Internal notification for PropertyChanged
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Actions start enabled and visible, so a new action is usable without setup.
		/// </summary>
		private bool __isEnabled = true;
		/// <summary>
		/// Indicator of enabled/disable action - if false, not reachable by either mouse or keyboard
		/// </summary>
		public bool IsEnabled {
			get { return __isEnabled; }
			set {
				// Assigning the current value raises no PropertyChanged, so bindings are not
				// refreshed for a no-op change.
				if (__isEnabled != value) {
					__isEnabled = value;
					// The name is a literal, so renaming the property means updating this string
					// or bound views stop updating. The field is set first so handlers reading
					// IsEnabled see the new value.
					OnPropertyChanged("IsEnabled");
				}
			}
		}

		private bool __isVisible = true;
		/// <summary>
		/// Indicator of visible action
		/// </summary>
		public bool IsVisible {
			get { return __isVisible; }
			set {
				if (__isVisible != value) {
					__isVisible = value;
					// Same literal-name rule as IsEnabled.
					OnPropertyChanged("IsVisible");
				}
			}
		}

		/// <summary>
		/// Define horizontal placement of element - default: Right
		/// </summary>
		public enum Placements { Left, Right }

		/// <summary>
		/// New actions sit on the right unless set to Left.
		/// </summary>
		private Placements __placement = Placements.Right;
		/// <summary>
		/// Definition of horizontal placement - default: Right
		/// </summary>
		public Placements Placement {
			get { return __placement; }
			set {
				if (__placement != value) {
					__placement = value;
					OnPropertyChanged("Placement");
				}
			}
		}

		/// <summary>
		/// Automation identifier of the action - default: empty
		/// </summary>
		public string AutomationId { get; set; } = string.Empty;

		/// <summary>
		/// Internal constructor - no external specialization of this class allowed
		/// </summary>
		internal VideoOSDialogActionBase() { }

		/// <summary>
		/// Internal notification required for interface INotifyPropertyChanged
		/// </summary>
		/// <param name="propertyName">Name of relevant property</param>
		internal virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
			=> PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

		/// <summary>
		/// Internal notification required for specific added space 
		/// requirements in width calculations, if the element
		/// requires extra width - default: 0
		/// </summary>
		internal virtual double DesiredWidthPadding => 0;
	}
}
