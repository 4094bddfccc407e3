using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    public abstract class SettingModelBase : INotifyPropertyChanged
    {
        private OptionBase _optionBase;
        /// <summary>
        /// Gets a boolean indicates whether the setting/combo box is enabled or not
        /// </summary>
        public bool SettingEnabled { get; set; }

        /// <summary>
        /// Gets a visibility indicates whether "Follow server" column shows up or not.
        /// </summary>
        public Visibility FollowServerVisibility { get; set; }

        /// <summary>
        /// Gets a boolean indicates whether to follow the server. This property is bound to the "Follow server" checkbox.
        /// </summary>
        private bool _follerServer;
        public bool FollowServer
        {
            get
            {
                return _follerServer;
            }
            set
            {
                // While the value is being reset to the server value, setting SelectedValue sets
                // FollowServer to false; this guard stops that from unchecking the box.
                if (_follerServer != value && !_updatingValue)
                {
                    _follerServer = value;
                    if (_follerServer)
                    {
                        // The value is reset before the option is marked to follow the server, so
                        // the server value is already shown.
                        _updatingValue = true;
                        ResetSelectedValue();
                        _updatingValue = false;
                        _optionBase.FollowServer = OptionBase.FollowServerType.Enabled;
                    }
                    else
                    {
                        _optionBase.FollowServer = OptionBase.FollowServerType.Disabled;
                    }
                    // Raised only when the value really changed; a blocked call during a reset
                    // raises nothing.
                    FirePropertyChanged("FollowServer");
                }
            }
        }
        private bool _updatingValue;

        /// <summary>
        /// Gets a boolean indicates whether the "Follewer Server" checkbox is enabled or not. If the option is forced, checkbox should be disabled.        
        /// </summary>
        private bool _followServerEnabled;
        public bool FollowServerEnabled
        {
            get
            {
                return _followServerEnabled;
            }
            set
            {
                _followServerEnabled = value;
                FirePropertyChanged("FollowServerEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the setting title 1.
        /// </summary>
        public string Title1 { get; set; }

        /// <summary>
        /// Gets or sets the setting title 2.
        /// </summary>
        public string Title2 { get; set; }

        /// <summary>
        /// The corresponding OptionBase.
        /// </summary>
        protected OptionBase OptionBase
        {
            get { return _optionBase; }
        }

        /// <summary>
        /// This abstract method is to let the settingModel reset the _selectedValue to the server value. 
        /// Implement based on what to display as the server value.
        /// </summary>
        protected abstract void ResetSelectedValue();

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="SettingModelBase" /> class.
        /// </summary>
        /// <param name="optionBase">The optionBase associated with the setting control.</param>
        protected SettingModelBase(OptionBase optionBase)
        {
            _optionBase = optionBase;

            if (optionBase.DisplayTitle != null)
            {
                if (optionBase.DisplayTitle.Length > 0)
                {
                    Title1 = optionBase.DisplayTitle[0];
                }

                if (optionBase.DisplayTitle.Length > 1)
                {
                    Title2 = optionBase.DisplayTitle[1];
                }
            }

            if (optionBase.ReadOnly)
            {
                // Read-only options get a disabled value cell.
                SettingEnabled = false;
            }
            else
            {
                // Forced options show disabled so the server value cannot be changed.
                SettingEnabled = !(optionBase.FollowServer == OptionBase.FollowServerType.Forced);
            }

            // "FollowServer" checkbox is available only when at least one option element in the Option Group is available on Server
            if (optionBase.AvailableOnServer)
            {
                // Both Enabled and Forced count as following the server; only Disabled leaves the
                // box unchecked.
                _follerServer = !(optionBase.FollowServer == OptionBase.FollowServerType.Disabled);
                _followServerEnabled = !(optionBase.FollowServer == OptionBase.FollowServerType.Forced);
                FollowServerVisibility = Visibility.Visible;
            }
            else
            {
                // When the option is not on the server, the follow state is left false and the
                // checkbox hidden.
                FollowServerVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Fires the property changed.
        /// </summary>
        protected void FirePropertyChanged(string propertyName)
        {
            //Collect the event in a local variable to be thread-safe.
            PropertyChangedEventHandler copy = PropertyChanged;

            if (copy != null)
            {
                copy(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
