using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsArea.Controls
{
    /// <summary>
    /// Bindable enabled flag for the secondary navigation buttons.
    /// </summary>
    public class SecondaryNavigationControlModel : INotifyPropertyChanged
    {
        private bool _navigationControlsEnabled;

        public bool NavigationControlsEnabled
        {
            set
            {
                // Setting the same value again raises no PropertyChanged, so bound views are not
                // refreshed needlessly.
                if (_navigationControlsEnabled != value)
                {
                    _navigationControlsEnabled = value;
                    // Must match the property name exactly for bindings to update.
                    FirePropChanged("NavigationControlsEnabled");
                }
            }

            get
            {
                return _navigationControlsEnabled;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
