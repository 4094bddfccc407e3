/*
 * Edits the device detection settings in the client and reports whether they differ from what the
 * server holds. The view model copies the server's credentials into its own observable list, so
 * edits never touch the configuration object kept for comparison. It listens to each credential's
 * property changes and to changes in the list, and calls the page's callback on every edit.
 * IsDirty then compares the current switch and list against the stored configuration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace VideoOS.Administration.WpfControls.Devices.AutomaticallyDetectedDevices
{
    /// <summary>
    /// A user name and password that the recording servers try on the devices they detect. A row
    /// added in the list gets an id of its own; the server's rows keep theirs.
    /// </summary>
    public class DetectedDevicesCredential : ViewModelBase
    {
        private string _userName;
        private string _password;

        public DetectedDevicesCredential()
        {
            // An object initializer runs after this constructor, so copies made from the server's
            // rows replace the new id with the original one.
            Id = Guid.NewGuid().ToString();
        }

        public string Id { get; set; }

        public string UserName
        {
            get => _userName;
            set { _userName = value; OnPropertyChanged(nameof(UserName)); }
        }

        public string Password
        {
            get => _password;
            set { _password = value; OnPropertyChanged(nameof(Password)); }
        }
    }

    /// <summary>
    /// The detection settings as the server holds them.
    /// </summary>
    public class DetectedDevicesConfiguration
    {
        public DetectedDevicesConfiguration(Guid id, bool enabled, IList<DetectedDevicesCredential> credentials)
        {
            Id = id;
            Enabled = enabled;
            // The list is held as given, without copying.
            Credentials = credentials;
        }

        public Guid Id { get; }
        public bool Enabled { get; }
        public IList<DetectedDevicesCredential> Credentials { get; }
    }

    /// <summary>
    /// The detection settings pane: detection on or off and the credentials to try. Every change
    /// calls the page back, which asks IsDirty.
    /// </summary>
    public class DetectedDevicesSettingsViewModel : ViewModelBase
    {
        private readonly DetectedDevicesConfiguration _configuration;
        private readonly Action _configurationChanged;
        private bool _featureEnabled;

        public DetectedDevicesSettingsViewModel(DetectedDevicesConfiguration configuration, Action configurationChanged)
        {
            _configuration = configuration;
            _configurationChanged = configurationChanged;
            _featureEnabled = configuration.Enabled;
            // Copies each credential with its id, so IsDirty can match edited rows to the server's
            // rows by id.
            Credentials = new ObservableCollection<DetectedDevicesCredential>(configuration.Credentials.Select(c =>
                new DetectedDevicesCredential { Id = c.Id, UserName = c.UserName, Password = c.Password }));
            foreach (var credential in Credentials)
            {
                // Copied rows are hooked here; rows added later are hooked in CredentialsChanged.
                credential.PropertyChanged += CredentialChanged;
            }
            Credentials.CollectionChanged += CredentialsChanged;
        }

        public ObservableCollection<DetectedDevicesCredential> Credentials { get; }

        public bool FeatureEnabled
        {
            get => _featureEnabled;
            set
            {
                _featureEnabled = value;
                OnPropertyChanged(nameof(FeatureEnabled));
                // Called even when the value did not change.
                _configurationChanged?.Invoke();
            }
        }

        public bool IsDirty()
        {
            // Example: turning detection off while the server has it on, or adding or removing a
            // row, makes the flag or the counts differ and returns true at once.
            if (_featureEnabled != _configuration.Enabled || Credentials.Count != _configuration.Credentials.Count)
            {
                return true;
            }
            // Each current row must match a server row in id, user name and password, so a changed
            // password or a re-added row with a new id gives true. Undoing the edits gives false
            // again, since nothing is recorded.
            return Credentials.Any(c => !_configuration.Credentials.Any(o => o.Id == c.Id && o.UserName == c.UserName && o.Password == c.Password));
        }

        private void CredentialsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // NewItems is null for removals and resets, so only added rows are hooked.
            if (e.NewItems != null)
            {
                foreach (DetectedDevicesCredential credential in e.NewItems)
                {
                    credential.PropertyChanged += CredentialChanged;
                }
            }
            _configurationChanged?.Invoke();
        }

        private void CredentialChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change of any credential counts as an edit.
            _configurationChanged?.Invoke();
        }
    }
}
