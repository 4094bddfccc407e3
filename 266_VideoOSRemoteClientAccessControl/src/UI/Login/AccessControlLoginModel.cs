using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using AccessControlSystemData = VideoOS.Platform.AccessControl.Internal.Data.AccessControlSystem;

namespace VideoOS.RemoteClient.AccessControl.UI.Login
{
    /// <summary>
    /// One access control system at login, with the user name and password of its personalized login.
    /// </summary>
    public class AccessControlSystemLoginModel : ViewModelBase
    {
        private string _errorMessage;

        internal AccessControlSystemLoginModel(ServerId eventServerId, AccessControlSystemData accessControlSystem, string username)
        {
            EventServerId = eventServerId;
            AccessControlSystem = accessControlSystem;
            Username = username;
        }

        internal ServerId EventServerId { get; }

        public AccessControlSystemData AccessControlSystem { get; }

        public string Name => AccessControlSystem.Name;

        public bool PersonalizedLoginEnabled => AccessControlSystem.PersonalizedLoginEnabled;

        public string Username { get; set; }

        public string Password { get; set; }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }
    }

    /// <summary>
    /// The access control login: gets each configured system's configuration from its event server,
    /// with the user's own credentials where the system has personalized login, puts it in the login
    /// info, and then completes. Without personalized login it runs at once, unless the same user
    /// logs in again; skipping completes without access control systems.
    /// </summary>
    public class AccessControlLoginModel : ViewModelBase
    {
        private readonly AccessControlLoginInfo _accessControlLoginInfo;
        private readonly bool _preventAutoLogin;
        private bool _isBusy;

        public event EventHandler Complete = delegate { };

        internal AccessControlLoginModel(AccessControlLoginInfo accessControlLoginInfo, string surveillanceUsername, bool preventAutoLogin)
        {
            _accessControlLoginInfo = accessControlLoginInfo;
            _preventAutoLogin = preventAutoLogin;
            Systems = accessControlLoginInfo.ServerConfiguredAccessControlSystemsDictionary
                .SelectMany(server => server.Value.Select(system => new AccessControlSystemLoginModel(server.Key, system, surveillanceUsername)))
                .ToList();
            LoginCommand = new DelegateCommand(async _ => await LoginAsync(), _ => !IsBusy);
            SkipCommand = new DelegateCommand(_ => Skip(), _ => !IsBusy);
        }

        public List<AccessControlSystemLoginModel> Systems { get; }

        public bool AutoLogin => !_preventAutoLogin && Systems.All(system => !system.PersonalizedLoginEnabled);

        public bool IsBusy
        {
            get => _isBusy;
            private set => SetProperty(ref _isBusy, value);
        }

        public ICommand LoginCommand { get; }

        public ICommand SkipCommand { get; }

        /// <summary>
        /// Completes when every system's configuration came; a system that failed keeps its error
        /// and the login waits for the user.
        /// </summary>
        public async Task LoginAsync()
        {
            IsBusy = true;
            var aggregator = NotRecommendedIoCUtils.ResolveDependency<AccessControlAggregator>(true);
            foreach (var system in Systems.Where(system => !_accessControlLoginInfo.SerializedAccessControlSystemConfigurationsDictionary.ContainsKey(system.AccessControlSystem)))
            {
                var credential = system.PersonalizedLoginEnabled
                    ? new AccessControlUserCredential { AccessControlSystemId = system.AccessControlSystem.Id, Username = system.Username, Password = system.Password }
                    : null;
                var result = await aggregator.AggregateGetAccessControlSystemConfigurationAsync(new[] { system.EventServerId },
                    new GetAccessControlSystemConfigurationParams { AccessControlSystemId = system.AccessControlSystem.Id, accessControlUserCredential = credential });
                if (result.HasResult(system.EventServerId))
                {
                    _accessControlLoginInfo.SerializedAccessControlSystemConfigurationsDictionary[system.AccessControlSystem] = result.GetResult(system.EventServerId).SerializedConfiguration;
                    _accessControlLoginInfo.PersonalizedLoginUsernameDictionary[system.AccessControlSystem.Id] = credential?.Username ?? string.Empty;
                    system.ErrorMessage = null;
                }
                else
                {
                    system.ErrorMessage = result.HasException(system.EventServerId) ? result.GetException(system.EventServerId).Message : Resources.Strings.ACCESS_CONTROL_COMMUNICATION_FAILED;
                }
            }
            IsBusy = false;

            if (Systems.All(system => system.ErrorMessage == null))
            {
                Complete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Goes on without the systems not logged in to.
        /// </summary>
        public void Skip()
        {
            Complete(this, EventArgs.Empty);
        }
    }
}
