/*
 * Creates, recycles, deletes and queries IIS application pools through
 * Microsoft.Web.Administration. Each instance owns one ServerManager, which the constructor chain
 * creates and Dispose releases. Instance methods stage changes on that manager and commit them.
 * The static recycle and state methods open and dispose their own ServerManager.
 * CreateApplicationPool is the main path: it validates its arguments, removes any pool with the
 * same name, adds a fresh one, applies identity, start mode, runtime and pipeline settings, and
 * then commits once. Instance methods log through LogComponent, so it must be set before they run.
 */
namespace VideoOS.Server.Admin.Utilities {
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.ServiceProcess;
    using Microsoft.Web.Administration;

    public class AppPoolHelper : IDisposable
    {
        /// <summary>
        /// Shared by every instance method, so changes staged by one call, such as the new pool
        /// added by FindOrCreateAppPool, are written by the next CommitChanges on it.
        /// </summary>
        private readonly ServerManager _serverManager;

        /// <summary>
        /// Set by the first Dispose call, so the ServerManager is disposed only once.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Specifies how worker processes in an application pool are maintained in memory after the application pool is started.
        /// </summary>
        public enum StartMode
        {
            /// <summary>
            /// Worker processes that serve the application pool start only when the first request is received by the application pool.
            /// </summary>
            OnDemand = 0,

            /// <summary>
            /// Worker processes that serve the application pool start automatically. The ASP.NET and Windows Communication Foundation (WCF) services start the processes. 
            /// </summary>
            AlwaysRunning = 1,
        }

        /// <summary>
        /// Gets the log component.
        /// </summary>
        /// <value>The log component.</value>
        public IServerAdminLog LogComponent { get; internal set; }

        /// <summary>
        /// Leaves LogComponent null; callers using this constructor must assign it through the
        /// internal setter before calling any method that logs.
        /// </summary>
        internal AppPoolHelper()
        {
            _serverManager = new ServerManager();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the ServerManager exists before the log
        /// component is stored.
        /// </summary>
        public AppPoolHelper(IServerAdminLog logComponent) : this()
        {
            LogComponent = logComponent;
        }

        /// <summary>
        /// Adapts a Microsoft.Extensions.Logging logger to the IServerAdminLog interface that the
        /// rest of the class logs through.
        /// </summary>
        public AppPoolHelper(Microsoft.Extensions.Logging.ILogger logger) : this(new LoggerLogComponent(logger))
        {
        }

        /// <summary>
        /// During installation we delete and re-add the website
        /// and related application pool.
        /// </summary>
        /// <param name="appPoolToDelete">The app pool to delete.</param>
        public void DeleteApplicationPool(ApplicationPool appPoolToDelete)
        {
            // A null pool is reported as ArgumentException rather than ArgumentNullException.
            if (appPoolToDelete == null)
            {
                throw new ArgumentException(AppPoolHelper_Resources.Application_pool_to_delete_is_null, nameof(appPoolToDelete));
            }

            LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, AppPoolHelper_Resources.Deleting_application_pool_Name, appPoolToDelete.Name));
            // The removal is committed at once, so the pool is gone from IIS configuration even if
            // a later step in CreateApplicationPool fails before its own commit.
            _serverManager.ApplicationPools.Remove(appPoolToDelete);
            _serverManager.CommitChanges();
        }

        /// <summary>
        /// Creates the application pool.
        /// </summary>
        /// <param name="newApplicationPoolName">Name of the new application pool.</param>
        /// <param name="account">The account.</param>
        /// <param name="classicManagedPipelineMode">if set to <c>true</c> [classic managed pipeline mode].</param>
        /// <param name="startMode">The start mode.</param>
        /// <param name="managedRuntimeVersion">The managed runtime version.</param>
        /// <param name="rapidFailProtection"><c>true</c> = Application Pool is to be stopped if fails within a time limit.<c>False</c> = Application pool will not stop if fails.</param>
        public void CreateApplicationPool(string newApplicationPoolName, AccountInfo account, bool classicManagedPipelineMode, StartMode startMode, string managedRuntimeVersion, bool rapidFailProtection)
        {
            // All three checks run before anything is logged or changed, so invalid input leaves
            // IIS configuration untouched. An empty pool name is rejected, but an empty runtime
            // version is not.
            if (account == null)
            {
                throw new ArgumentException("Account is null", nameof(account));
            }

            if (managedRuntimeVersion == null)
            {
                throw new ArgumentException("Managed Runtime Version is null", nameof(managedRuntimeVersion));
            }

            if (string.IsNullOrEmpty(newApplicationPoolName))
            {
                throw new ArgumentException(AppPoolHelper_Resources.AppPool_name_is_null, nameof(newApplicationPoolName));
            }

            LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, AppPoolHelper_Resources.Creating_new_application_pool_Named, newApplicationPoolName));

            // Any existing pool with this name, matched ignoring case, is deleted and committed
            // here, so settings are never merged into an old pool.
            ApplicationPool appPool = FindOrCreateAppPool(newApplicationPoolName);

            // These settings are applied in memory on the new pool and written together by the
            // single CommitChanges below.
            SetAppPoolSecurity(appPool, account);
            SetAppPooolStartMode(appPool, startMode);
            SetManagedRuntimeVersionForApplicationPool(appPool, classicManagedPipelineMode, managedRuntimeVersion);

            // Only a false value is written; for true the pool keeps whatever rapid-fail setting
            // IIS gives a new pool.
            if (!rapidFailProtection)
            {
                appPool.Failure.RapidFailProtection = false;
            }

            _serverManager.CommitChanges();

            LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, AppPoolHelper_Resources.Application_pool_created_Name, newApplicationPoolName));
        }

        /// <summary>
        /// Creates the application pool.
        /// </summary>
        /// <param name="newApplicationPoolName">Name of the new application pool.</param>
        /// <param name="account">The account.</param>
        /// <param name="classicManagedPipelineMode">if set to <c>true</c> [classic managed pipeline mode].</param>
        /// <param name="startMode">The start mode.</param>
        /// <param name="managedRuntimeVersion">The managed runtime version.</param>
        public void CreateApplicationPool(string newApplicationPoolName, AccountInfo account, bool classicManagedPipelineMode, StartMode startMode, string managedRuntimeVersion)
        {
            // Passes true for rapidFailProtection, so this overload leaves that setting at its IIS
            // default.
            CreateApplicationPool(newApplicationPoolName, account, classicManagedPipelineMode, startMode, managedRuntimeVersion, true);
        }

        /// <summary>
        /// Recycles the application pool.
        /// </summary>
        /// <param name="appPoolName">The name of the app pool.</param>
        /// <returns></returns>
        public static ObjectState RecycleApplicationPool(string appPoolName)
        {
            if (appPoolName == null)
            {
                throw new ArgumentNullException(nameof(appPoolName));
            }

            // Uses its own ServerManager, separate from any instance, so it can be called without
            // constructing the helper.
            using (var serverManager = new ServerManager())
            {
                // The name match here is ordinal and case-sensitive: "DefaultAppPool" does not
                // find a pool named "defaultapppool".
                ApplicationPool appPool = serverManager.ApplicationPools.FirstOrDefault(a => appPoolName.Equals(a.Name, StringComparison.Ordinal));
                if (appPool == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, AppPoolHelper_Resources.Application_pool_not_found, appPoolName));
                }

                // Keeps the state reported by Recycle; CommitChanges then flushes the
                // configuration session before that state is returned.
                ObjectState ret = appPool.Recycle();
                serverManager.CommitChanges();

                return ret;
            }
        }

        public static ObjectState GetAppPoolState(string appPoolName)
        {
            using(var serverManager = new ServerManager())
            {
                // This match ignores case, and a null appPoolName matches no pool, so it reaches
                // the exception below.
                var appPool = serverManager.ApplicationPools.FirstOrDefault(x => x.Name.Equals(appPoolName, StringComparison.OrdinalIgnoreCase));

                if(appPool == null)
                {
                    throw new ArgumentException(FormattableString.Invariant($"Apppool with the name {appPoolName} was not found"));
                }
                return appPool.State;
            }
        }

        internal static void SetAppPoolSecurity(ApplicationPool pool, AccountInfo account)
        {
            // For example, an AccountInfo for NetworkService yields
            // ProcessModelIdentityType.NetworkService, while any account that is not built in
            // yields SpecificUser and goes through the user name branch below.
            pool.ProcessModel.IdentityType = ConvertIdentity(account.ServiceAccountType);
            if (pool.ProcessModel.IdentityType == ProcessModelIdentityType.SpecificUser)
            {
                // With Domain "CORP" and UserName "svc", the pool identity becomes "CORP\svc";
                // without a domain, only the user name part is written.
                if (!string.IsNullOrEmpty(account.Domain))
                {
                    pool.ProcessModel.UserName = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", account.Domain, account.UserName);
                }
                else
                {
                    pool.ProcessModel.UserName = account.UserName;
                }
            }

            // The password is copied whenever it is non-null, including for built-in identities,
            // where the caller may pass an empty string.
            if (account.Password != null)
            {
                pool.ProcessModel.Password = account.Password;
            }
        }

        private static ProcessModelIdentityType ConvertIdentity(ServiceAccount serviceAccountType)
        {
            // Maps each of the four values that AccountInfo.ServiceAccountType can return; any
            // other value throws ArgumentOutOfRangeException.
            switch (serviceAccountType)
            {
                case ServiceAccount.LocalService:
                    return ProcessModelIdentityType.LocalService;
                case ServiceAccount.NetworkService:
                    return ProcessModelIdentityType.NetworkService;
                case ServiceAccount.LocalSystem:
                    return ProcessModelIdentityType.LocalSystem;
                case ServiceAccount.User:
                    return ProcessModelIdentityType.SpecificUser;

                default:
                    throw new ArgumentOutOfRangeException(FormattableString.Invariant($"Unexcpected value of {nameof(serviceAccountType)} : {serviceAccountType}"));
            }
        }

        internal static ApplicationPool GetAppPool(string appPoolName, ServerManager serverManager)
        {
            // Returns null when no pool matches; names are compared ignoring case.
            return serverManager.ApplicationPools.FirstOrDefault(x => x.Name.Equals(appPoolName, StringComparison.OrdinalIgnoreCase));
        }

        public ApplicationPool GetAppPool(string appPoolName)
        {
            // The returned pool belongs to this instance's ServerManager, so edits to it are saved
            // only by a commit on that manager.
            return GetAppPool(appPoolName, _serverManager);
        }

        internal ApplicationPool FindOrCreateAppPool(string appPoolName)
        {
            ApplicationPool appPool = GetAppPool(appPoolName, _serverManager);
            if (appPool != null)
            {
                DeleteApplicationPool(appPool);
                LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, AppPoolHelper_Resources.Deleting_existing_application_pool));
            }

            // Add only stages the new pool; it reaches IIS configuration when the caller commits,
            // as CreateApplicationPool does after applying its settings.
            appPool = _serverManager.ApplicationPools.Add(appPoolName);
            return appPool;
        }

        private void SetManagedRuntimeVersionForApplicationPool(ApplicationPool appPool, bool classicManagedPipelineMode, string managedRuntimeVersion)
        {
            // Throws ArgumentException for a null pool before anything is logged.
            if (appPool == null)
            {
                throw new ArgumentException(AppPoolHelper_Resources.AppPool_name_is_null, nameof(appPool));
            }

            LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, AppPoolHelper_Resources.Setting_the_managed_runtime_version_for_the_application_pool));

            if (appPool != null)
            {
                appPool.ManagedRuntimeVersion = managedRuntimeVersion;
                // The user profile is loaded for every pool configured here, whatever the other
                // arguments are.
                appPool.ProcessModel.LoadUserProfile = true;
                // true selects the Classic pipeline mode and false selects Integrated.
                if (classicManagedPipelineMode)
                {
                    appPool.ManagedPipelineMode = ManagedPipelineMode.Classic;
                }
                else
                {
                    appPool.ManagedPipelineMode = ManagedPipelineMode.Integrated;
                }
            }
        }

        private void SetAppPooolStartMode(ApplicationPool appPool, StartMode startMode)
        {
            // The StartMode property is looked up by reflection, so this code still runs against
            // ServerManager assemblies that do not define it.
            PropertyInfo propInfo = typeof(ApplicationPool).GetProperty("StartMode");

            // Setting the start mode is best effort only, it isn't supported under IIS 6.
            if (propInfo == null)
            {
                return;
            }

            LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, AppPoolHelper_Resources.Setting_start_mode_on_the_application_pool, appPool.Name));
            // The helper's enum value, 0 for OnDemand or 1 for AlwaysRunning, is passed to the IIS
            // property through reflection.
            propInfo.SetValue(appPool, startMode);
        }

        #region IDisposable

        /// <summary>
        /// Managed resources are released only when this is called from Dispose with disposing set
        /// to true, not from a finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this._serverManager.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Keeps the standard dispose pattern intact for derived types, even though this class
            // declares no finalizer.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
