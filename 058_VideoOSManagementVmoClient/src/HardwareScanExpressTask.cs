using System;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can carry out a quick autodetection of a hardware.
    /// </summary>
    [EntityName("TaskHardwareScanExpress")]
    public class HardwareScanExpressTask : AsyncTask
    {
        /// <summary>
        /// This is built lazily from the credentials XML. Edits to it are written back through
        /// CredentialsChanged.
        /// </summary>
        private CameraCredentialCollection _cameraCredentials;

        /// <summary>
        /// Instatiate a AsyncTask
        /// </summary>
        internal HardwareScanExpressTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskHardwareScanExpress;

        /// <summary>Specifies whether this task will still attempt to connect with hardware even though the credentials does not match even one camera.</summary>
        public bool UseDefaultCredentials => GetNestedPropertyValue<int>("InputParameters", "useDefaultCredentials") != 0;

        /// <summary>Specifies whether the recording server is configured to use a secure port, not encrypted as default.</summary>
        public bool UseSecurePort => GetNestedPropertyValue<int>("InputParameters", "useSecurePort") != 0;

        /// <summary>Get the recording server's Id.</summary>
        public Guid RecordingServerId => GetNestedPropertyValue<Guid>("InputParameters", "idRecorder");

        /// <summary>Get the recording server name.</summary>
        public string RecordingServerName => GetNestedPropertyValue<string>("InputParameters", "recordingServerName");

        /// <summary>The credentials used for autodetection.</summary>
        public CameraCredentialCollection CameraCredentials
        {
            get
            {
                // The collection is built once and reused until PropertiesLoaded clears it, so new
                // server data is picked up on the next read.
                if (_cameraCredentials == null)
                {
                    _cameraCredentials = new CameraCredentialCollection();

                    // An empty or missing XML value leaves an empty collection. It is not null.
                    var xmlValue = GetNestedPropertyValue<string>("InputParameters", "credentialsListXml");

                    // Fill up the result list from xml.
                    if (!string.IsNullOrEmpty(xmlValue))
                    {
                        var list = VideoOS.Management.Common.ServerCameraCredentials.GetFromXml(xmlValue);

                        // Convert to the correct object type
                        foreach (var vmoCredentials in list)
                        {
                            // This copies each server credential into a client CameraCredential,
                            // keeping only the user name and password.
                            var credentials = new CameraCredential(vmoCredentials.UserName, vmoCredentials.Password);
                            _cameraCredentials.Add(credentials);
                        }
                    }

                    // The handler is attached after filling the collection, so the initial Adds do
                    // not write the XML back.
                    _cameraCredentials.CollectionChangedEvent += CredentialsChanged;
                }

                return _cameraCredentials;
            }
        }

        /// <inheritdoc/>
        protected override void PropertiesLoaded()
        {
            // Freshly loaded properties make the cached collection stale. Detaching the handler
            // stops it from overwriting the new XML.
            if (_cameraCredentials != null)
            {
                // Stop listening for changes....
                _cameraCredentials.CollectionChangedEvent -= CredentialsChanged;
                _cameraCredentials = null;
            }
        }

        private void CredentialsChanged(object sender, EventArgs e)
        {
            // This writes "credentialsListXml" through the nested "InputParameters" setter,
            // the same one that StartNew uses.
            SetNestedPropertyValue<string>("InputParameters", "credentialsListXml", _cameraCredentials.ToServerCameraCredentialXml());
        }

        /// <inheritdoc/>
        public override string EntityName => RecordingServerName;

        /// <summary>The task error if this task has been completed and no success result is available.</summary>
        public TaskError ErrorResult => ErrorResultInstance;

        /// <summary>The task result if the task completed succsessfully, otherwise null.</summary>
        public HardwareScanExpressTaskResult SuccessResult
        {
            get
            {
                // Reading the result before the task succeeds throws instead of returning null.
                if (Status != AsyncTaskStatus.Succeeded)
                {
                    throw new InvalidOperationException("Not possible to get success result if task status is not 'Succeeded'");
                }

                try
                {
                    // A null result here means StatusDetails held no parsable result.
                    return HardwareScanExpressTaskResult.FromXml(StatusDetails);
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }

        internal static HardwareScanExpressTask StartNew(IVmoRepositories repositories, Guid recordingServerId, CameraCredentialCollection cameraCredentials, bool useDefaultCredentials, bool useSecurePort)
        {
            // Express scan requires a server that CheckVersion accepts for v11_1. Older servers
            // throw NotSupportedException before any task is created.
            if (!repositories.CheckVersion(ServerVersions.v11_1))
            {
                // Not supported on this server version
                throw new NotSupportedException();
            }
            // Secure port scanning needs v20_2 as well. This check is skipped when useSecurePort
            // is false.
            if (useSecurePort && !repositories.CheckVersion(ServerVersions.v20_2))
            {
                // Not supported on this server version
                throw new NotSupportedException();
            }

            // A new, not yet created task with empty properties.
            var task = new HardwareScanExpressTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Specify recording server and address
            task.SetNestedPropertyValue<string>("InputParameters", "idRecorder", recordingServerId.ToString().ToUpperInvariant());
            // cameraCredentials must not be null, because it is serialized directly to XML.
            task.SetNestedPropertyValue<string>("InputParameters", "credentialsListXml", cameraCredentials.ToServerCameraCredentialXml());
            // The flags are written as bool but read back as int compared with 0, so any nonzero
            // stored value means true.
            task.SetNestedPropertyValue<bool>("InputParameters", "useDefaultCredentials", useDefaultCredentials);
            task.SetNestedPropertyValue<bool>("InputParameters", "useSecurePort", useSecurePort);

            // Create will also send ScanHardware task create command to server
            task.CreateObject();

            // The scan is submitted. Results arrive through SuccessResult after it succeeds.
            return task;
        }
    }
}
