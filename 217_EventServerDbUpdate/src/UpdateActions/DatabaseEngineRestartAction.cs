using EventServerDbUpdate.SqlHelpers;
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.ServiceProcess;
using System.Threading;

namespace EventServerDbUpdate.UpdateActions
{
    /// <summary>
    /// Update action class for restarting the database engine services
    /// </summary>
    public class DatabaseEngineRestartAction : IUpdateAction
    {
        /// <summary>
        /// The timeout applies separately to stop and start, so a restart can take up to ten
        /// minutes.
        /// </summary>
        private readonly TimeSpan DEFAULT_SERVICE_START_STOP_TIMEOUT = TimeSpan.FromMinutes(5);

        private SKU _sku;
        private bool _singleUserMode;
        private string _connectionString;
        private ISqlExecuteHelper _sqlHelper;

        /// <summary>
        /// Gets the event which gets fired during the update operations for reporting progress notifications
        /// </summary>
        public event UpdateEventHandler UpdateNotification = delegate { };

        /// <summary>
        /// Constructor for the DatabaseEngineRestartAction class, receiving a helper class for SQL operations, the connection string (without initial catalog), the database name (initial catalog), and the source / named instance in the data source.
        /// </summary>
        /// <param name="connectionString"> The connection string for the SQL connection which contains all needed data for a successfull connection</param>
        /// <param name="databaseSource"> The source = part of the connection string which contains the server name and an additional named instance determining an Express installation</param>
        /// <param name="sku"> Determines the operation of the DatabaseEngineRestartAction class. Only allowes the **SKU.XPE** value to begin the update process, otherwise no operation is performed. This is due to the existing behavior</param>
        /// <param name="singleUserMode"> Determines if the database engine service (and all sub engines) is to be started in single user mode, which is required for upgrading the **EventServer** database</param>
        /// <param name="helper"> The helper class for performing SQL Server queries</param>
        public DatabaseEngineRestartAction(string connectionString, string databaseSource, SKU sku, bool singleUserMode, ISqlExecuteHelper helper)
        {
            _sku = sku;
            _singleUserMode = singleUserMode;
            _connectionString = helper.GetSqlConnectionStringSourceOnly(connectionString, databaseSource);
            _sqlHelper = helper;
        }

        private void OnNotification(string message)
        {
            UpdateNotification(this, new UpdateEventArgs(message));
        }

        private void StartService(string serviceName, bool singleUserMode)
        {
            try
            {
                if (singleUserMode)
                {
                    OnNotification(String.Format(CultureInfo.InvariantCulture, "DatabaseEngineRestart(): Starting service: {0} in single-user mode.", serviceName));
                }
                else
                {
                    OnNotification(String.Format(CultureInfo.InvariantCulture, "DatabaseEngineRestart(): Starting service: {0}.", serviceName));
                }

                var sc = new ServiceController(serviceName);
                // Start is skipped while the service is running or already starting. A service
                // that is already running therefore stays in its current mode even when
                // single-user mode is requested.
                if (sc.Status != ServiceControllerStatus.Running && sc.Status != ServiceControllerStatus.StartPending)
                {
                    if (singleUserMode)
                    {
                        // The /m startup parameter starts SQL Server in single-user mode.
                        string[] args = new string[] { "/m" };
                        sc.Start(args);
                    }
                    else
                    {
                        sc.Start();
                    }
                }

                sc.Refresh();            

                var startTime = DateTime.UtcNow;

                while (sc.Status != ServiceControllerStatus.Running)
                {
                    // Service timed out
                    if (startTime + DEFAULT_SERVICE_START_STOP_TIMEOUT < DateTime.UtcNow)
                    {
                        // TimeSpan.Minutes is the minutes component only, which gives 5 for this
                        // value.
                        throw new Exception(String.Format(CultureInfo.InvariantCulture, "Timed-out starting service: {0} the service did not start within: {1} minutes", serviceName, DEFAULT_SERVICE_START_STOP_TIMEOUT.Minutes));
                    }

                    System.Threading.Thread.Sleep(100);

                    sc.Refresh();
                }

                OnNotification(String.Format(CultureInfo.InvariantCulture, "DatabaseEngineRestart(): Service: {0} successfully started.", serviceName));
            }
            catch (Exception exception)
            {
                if (singleUserMode)
                {
                    throw new Exception(String.Format(CultureInfo.InvariantCulture, "DatabaseEngineRestart(): Failed to start service: {0} in single-user mode with error message: {1}", serviceName, exception.Message), exception);
                }
                else
                {
                    throw new Exception(String.Format(CultureInfo.InvariantCulture, "DatabaseEngineRestart(): Failed to start service: {0} with error message: {1}", serviceName, exception.Message), exception);
                }
            }
        }

        private void StopService(string serviceName)
        {
            try
            {
                OnNotification(String.Format(CultureInfo.InvariantCulture, "DatabaseEngineRestart(): Stopping service: {0}.", serviceName));

                var sc = new ServiceController(serviceName);
                // Stop is skipped while the service is stopped or stopping, so the loop below only
                // waits for it to finish.
                if (sc.Status != ServiceControllerStatus.Stopped && sc.Status != ServiceControllerStatus.StopPending)
                {
                   sc.Stop();
                }

                sc.Refresh();

                var startTime = DateTime.UtcNow;

                while (sc.Status != ServiceControllerStatus.Stopped)
                {
                    // Service timed out
                    if (startTime + DEFAULT_SERVICE_START_STOP_TIMEOUT < DateTime.UtcNow)
                    {
                        throw new Exception(String.Format(CultureInfo.InvariantCulture, "Timed-out stopping service: {0} the service did not stop within: {1} minutes", serviceName, DEFAULT_SERVICE_START_STOP_TIMEOUT.Minutes));
                    }

                    System.Threading.Thread.Sleep(100);

                    sc.Refresh();
                }

                OnNotification(String.Format(CultureInfo.InvariantCulture, "DatabaseEngineRestart(): Service: {0} successfully stopped.", serviceName));
            }
            catch (Exception exception)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, "DatabaseEngineRestart(): Failed to stop service: {0} with error message: {1}", serviceName, exception.Message), exception);
            }
        }

        /// <summary>
        /// Updates the EventServer database by restarting the database engine services
        /// </summary>
        public void Update()
        {
            // For any SKU other than XPE, Update does nothing and sends no notification.
            if (_sku == SKU.XPE)
            {
                string dataSource = _sqlHelper.GetDatabaseServer(_connectionString);
                string databaseInstance = _sqlHelper.GetDatabaseEngine(_connectionString);

                // Only do service shutdown if database server is the local machine
                if (IsLocalIpAddress(dataSource))
                {
                    // Determine service name from database instance in connection string
                    string serviceName;
                    if (!String.IsNullOrWhiteSpace(databaseInstance))
                    {
                        // Named instances run as MSSQL$NAME. For example, instance sqlexpress
                        // becomes MSSQL$SQLEXPRESS, and no instance maps to the default service
                        // MSSQLSERVER.
                        serviceName = String.Format(CultureInfo.InvariantCulture, @"MSSQL${0}", databaseInstance.ToUpperInvariant());
                    }
                    else
                    {
                        serviceName = @"MSSQLSERVER";
                    }
                
                    // Perform service restart
                    StopService(serviceName);
                    StartService(serviceName, _singleUserMode);
                }
                else
                {
                    if (_singleUserMode)
                    {
                        OnNotification(String.Format(CultureInfo.InvariantCulture, "DatabaseEngineRestart(): Skipping service restart into single-user mode, it seems the database server is located on another server: {0}", dataSource));
                    }
                    else
                    {
                        OnNotification(String.Format(CultureInfo.InvariantCulture, "DatabaseEngineRestart(): Skipping service restart, it seems the database server is located on another server: {0}", dataSource));
                    }
                }
            }
        }

        /// <summary>
        /// Simple name property returning the name of the update action.
        /// This should be used when performing notifications for easier debugging.
        /// </summary>
        public string Name
        {
            get { return "DatabaseEngineRestartAction"; }
        }

        private static bool IsLocalIpAddress(string host)
        {
            // DNS failures throw from here and are not caught, so Update fails instead of skipping
            // the restart.
            IPAddress[] hostIPs = Dns.GetHostAddresses(host);
            IPAddress[] localIPs = Dns.GetHostAddresses(Dns.GetHostName());

            foreach (IPAddress hostIP in hostIPs)
            {
                // If server is provided as loopback address, it is local by default.
                // This has to be checked before looking at any other network interface addresses,
                // since the service name needs to be found before accessing the IP address on any local NIC!
                // Example: "127.0.0.1" will not be found among any NIC IP
                if (IPAddress.IsLoopback(hostIP)) return true;

                // Check for address from local NIC
                // Example: a host address equal to an address assigned to a local NIC
                foreach (IPAddress localIP in localIPs)
                {
                    if (hostIP.Equals(localIP)) return true;
                }
            }
            return false;
        }
    }
}
