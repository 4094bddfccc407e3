/*
 * Shared base of the setting models that the option grid binds to. It copies up to three display
 * titles from the option and decides whether the value can be edited. It also keeps the
 * follow-server flag in step with the option's FollowServer type. When follow-server is switched
 * on, the subclass's ResetSelectedValue loads the server value.
 */
using System.ComponentModel;
using System.Windows;
using VideoOS.RemoteClient.Application.Data.Options;


namespace VideoOS.RemoteClient.Application.UI.Settings
{
    public abstract class SettingModelBase : INotifyPropertyChanged
    {
        private OptionBase _optionBase;
        /// <summary>
        /// Backing field for FollowServer; it is written directly in the constructor, without a
        /// notification.
        /// </summary>
        private bool _follerServer;
        /// <summary>
        /// Guard during ResetSelectedValue: the subclass setters set FollowServer to false, and
        /// this flag makes that write a no-op. So switching follow-server on puts back the server
        /// value and keeps the box checked.
        /// </summary>
        private bool _updatingValue;
        private bool _followServerEnabled;

        protected OptionBase OptionBase => _optionBase;

        /// <summary>
        /// Title1, Title2 and GroupTitle take DisplayTitle[0], [1] and [2] when present; otherwise
        /// they stay null.
        /// </summary>
        public string Title1 { get; set; }
        public string Title2 { get; set; }
        public string GroupTitle { get; set; }

        /// <summary>
        /// Set only in the constructor and raises no change notification.
        /// </summary>
        public bool SettingEnabled { get; set; }

        public Visibility FollowServerVisibility { get; set; }

        /// <summary>
        /// Value indicating that Setting should follow Server
        /// </summary>
        public bool FollowServer 
        { 
            get
            {
                return _follerServer;
            }
            set
            {
                if (_follerServer != value && !_updatingValue)
                {
                    _follerServer = value;
                    if (_follerServer)
                    {
                        _updatingValue = true;
                        ResetSelectedValue();
                        _updatingValue = false;
                        _optionBase.FollowServer = OptionBase.FollowServerType.Enabled;
                    }
                    else
                    {
                        _optionBase.FollowServer = OptionBase.FollowServerType.Disabled;
                    }
                    FirePropertyChanged(nameof(FollowServer));
                }
            }
            
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value does not change.
        /// </summary>
        public bool FollowServerEnabled
        {
            get
            {
                return _followServerEnabled;
            }
            set
            {
                _followServerEnabled = value;
                FirePropertyChanged(nameof(FollowServerEnabled));
            }

        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected SettingModelBase(OptionBase optionBase)
        {
            _optionBase = optionBase;
            // With a null DisplayTitle all three titles stay null.
            if (optionBase.DisplayTitle != null)
            {
                if (optionBase.DisplayTitle.Length > 0)
                    Title1 = optionBase.DisplayTitle[0];
                if (optionBase.DisplayTitle.Length > 1)
                    Title2 = optionBase.DisplayTitle[1];
                if (optionBase.DisplayTitle.Length > 2)
                    GroupTitle = optionBase.DisplayTitle[2];
            }

            // Read-only options are never editable; otherwise only a Forced follow-server setting
            // locks the value.
            if (optionBase.ReadOnly)
            {
                SettingEnabled = false;
            }
            else
            {
                SettingEnabled = optionBase.FollowServer != OptionBase.FollowServerType.Forced;
            }

            // Example: with Forced, FollowServer is true, its checkbox is disabled and the setting
            // is disabled; with Disabled, both are enabled and FollowServer is false. When the
            // option is not available on the server, both flags stay false.
            if (optionBase.AvailableOnServer)
            {
                _follerServer = optionBase.FollowServer != OptionBase.FollowServerType.Disabled;
                _followServerEnabled = optionBase.FollowServer != OptionBase.FollowServerType.Forced;
                FollowServerVisibility = Visibility.Visible;
            }
            else
            {
                FollowServerVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Must set the subclass's SelectedValue to the option's server value; FollowServer calls
        /// it while the _updatingValue guard is set.
        /// </summary>
        protected abstract void ResetSelectedValue();
        protected void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
