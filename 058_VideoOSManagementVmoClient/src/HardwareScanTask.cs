using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can carry out a detailed scan of a hardware.
    /// </summary>
    [EntityName("TaskHardwareScan")]
    public class HardwareScanTask : AsyncTask
    {
        /// <summary>
        /// Instatiate a AsyncTask
        /// </summary>
        internal HardwareScanTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskHardwareScan;

        /// <summary>Get the hardware address that is being used for the scan.</summary>
        public Uri Address => new Uri(GetNestedPropertyValue<string>("InputParameters", "address"));

        /// <summary>Get the specified driver ids that is being used for the scan.</summary>
        public IEnumerable<int> Drivers
        {
            get
            {
                // This returns null when no drivers were given, not an empty sequence, so callers
                // must handle null.
                IEnumerable<int> drivers = null;

                var drv = GetNestedPropertyValue<string>("InputParameters", "drivers");

                // A null or empty string means all drivers are used. The parse below is skipped.
                if (!string.IsNullOrEmpty(drv))
                {
                    // The value is split on ';' and parsed with the invariant culture. For
                    // example, "12;40" gives [12, 40]. A trailing ';' or an entry that is not a
                    // number makes int.Parse throw.
                    drivers = drv.Trim().Split(';').Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                }

                return drivers;
            }
        }

        /// <summary>Get the username for the default credentials that is being used for the scan.</summary>
        public string UserName => GetNestedPropertyValue<string>("InputParameters", "userName");

        /// <summary>Get the password for the default redentials that is being used for the scan.</summary>
        public string Password => GetNestedPropertyValue<string>("InputParameters", "password");

        /// <summary>Specifies whether default credentials should be used or not for the scan.</summary>
        public bool UseDefaultCredentials => GetNestedPropertyValue<int>("InputParameters", "useDefaultCredentials") != 0;

        /// <summary>Get the recording server's Id.</summary>
        public Guid RecordingServerId => GetNestedPropertyValue<Guid>("InputParameters", "idRecorder");

        /// <summary>Get the recording server name.</summary>
        public string RecordingServerName => GetNestedPropertyValue<string>("InputParameters", "recordingServerName");

        /// <inheritdoc/>
        public override string EntityName => RecordingServerName;

        /// <summary>The task error if this task has been completed and no success result is available.</summary>
        public TaskError ErrorResult => ErrorResultInstance;

        /// <summary>The task result if the task completed succsessfully, otherwise null.</summary>
        public HardwareScanTaskResult SuccessResult
        {
            get
            {
                // There is no result unless Status is Succeeded. Any other state throws.
                if (Status != AsyncTaskStatus.Succeeded)
                {
                    throw new InvalidOperationException("Not possible to get success result if task status is not 'Succeeded'");
                }

                try
                {
                    // StatusDetails is parsed on each access. A parse failure gives null.
                    return HardwareScanTaskResult.FromXml(StatusDetails);
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }

        internal static HardwareScanTask StartNew(IVmoRepositories repositories, Guid recordingServerId, Uri address, int[] drivers, string userName, string password, bool useDefaultCredentials)
        {
            // A detailed scan needs a server that passes the v10_1 check. Otherwise this throws
            // before any task is built.
            if (!repositories.CheckVersion(ServerVersions.v10_1))
            {
                // Not supported on this server version
                throw new NotSupportedException();
            }

            // A null drivers array stays null so that no driver list is sent. An empty array gives
            // an empty string, which Drivers also reads back as null.
            string drvs = null;
            if (drivers != null)
            {
                // Invariant formatting and ';' joining match the parsing in Drivers. For example,
                // {12, 40} becomes "12;40".
                drvs = string.Join(";", drivers.Select(i => i.ToString(CultureInfo.InvariantCulture)).ToArray());
            }

            // An empty internal id marks a new task that CreateObject has not yet sent.
            var task = new HardwareScanTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Specify recording server and address
            task.SetNestedPropertyValue<string>("InputParameters", "idRecorder", recordingServerId.ToString().ToUpperInvariant());
            // AbsoluteUri needs an absolute address. A relative Uri throws here.
            task.SetNestedPropertyValue<string>("InputParameters", "address", address.AbsoluteUri);
            task.SetNestedPropertyValue<string>("InputParameters", "drivers", drvs);
            task.SetNestedPropertyValue<string>("InputParameters", "userName", userName);
            task.SetNestedPropertyValue<string>("InputParameters", "password", password);
            // The user name and password are stored as plain input parameters and can be read back
            // from the task.
            task.SetNestedPropertyValue<bool>("InputParameters", "useDefaultCredentials", useDefaultCredentials);

            // Create will also send ScanHardware task create command to server
            task.CreateObject();

            return task;
        }
    }
}
