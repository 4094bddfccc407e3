using System;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a server side task to add a new piece of hardware to an existing recording server
    /// </summary>
    [EntityName("TaskAddHardware")]
    public class AddHardwareTask : AsyncTask
    {
        internal AddHardwareTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>
        /// Gets the server id of the recording server which the device was added to.
        /// </summary>
        public Guid RecordingServerId => GetNestedPropertyValue<Guid>("InputParameters", "idRecorder");

        /// <summary>
        /// Gets the name of the recording server which the device was added to.
        /// </summary>
        public string RecordingServerName => GetNestedPropertyValue<string>("InputParameters", "recordingServerName");

        /// <summary>
        /// Gets the IP address or host name.
        /// </summary>
        public Uri Address => new Uri(GetNestedPropertyValue<string>("InputParameters", "address"));

        /// <summary>
        /// Gets the user name.
        /// </summary>
        public string UserName => GetNestedPropertyValue<string>("InputParameters", "userName");

        /// <summary>
        /// Gets the driver number.
        /// </summary>
        public int DriverNumber => GetNestedPropertyValue<int>("InputParameters", "driverNumber");

        /// <summary>
        /// Gets the definition xml.
        /// </summary>
        public string DefinitionXml => GetNestedPropertyValue<string>("InputParameters", "definitionXml");

        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        public override string Name
        {
            get { return BusinessObjects.ServerTask.TaskResources.TaskAddHardware; }
        }

        /// <summary>
        /// Gets the name of the entity (in this case the recording server) the task is operating on.
        /// </summary>
        public override string EntityName
        {
            get { return RecordingServerName; }
        }

        /// <summary>
        /// Gets the task error. Only available when the task <see cref="AsyncTask.Status"/>
        /// equals <see cref="AsyncTaskStatus.Failed"/>.
        /// </summary>
        public Common.Tasks.TaskError ErrorResult => ErrorResultInstance;

        /// <summary>
        /// Gets the task success result. Only available when the task <see cref="AsyncTask.Status"/>
        /// equals <see cref="AsyncTaskStatus.Succeeded"/>. Returns null if result data from task was not found.
        /// </summary>
        public Common.Tasks.AddHardwareTaskResult SuccessResult
        {
            get
            {
                // Asking for the result before the task has succeeded is treated as a caller error
                // and throws, while result XML that cannot be read simply gives null.
                if (Status != AsyncTaskStatus.Succeeded)
                    throw new InvalidOperationException("Not possible to get success result if task status is not 'Succeeded'");

                try
                {
                    return Common.Tasks.AddHardwareTaskResult.FromXml(StatusDetails);
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The driver-number path only needs a v7.0 server; definitionXml is sent as an empty
        /// string so that the server uses the driver number.
        /// </summary>
        internal static AddHardwareTask StartNew(IVmoRepositories repositories, Guid recordingServerId, Uri address, string userName, string password, int driverNumber)
        {
            if (!repositories.CheckVersion(ServerVersions.v7_0))
                throw new NotSupportedException();

            // It's confusing to have a property like this in our API as it's a lower case guid.
            // But we just adhere to what happens in MC.
            string recordingServerIdAsXml = recordingServerId.ToString().ToUpperInvariant();

            AddHardwareTask task = new AddHardwareTask(string.Empty, new VmoPropertyCollection(), repositories);

            task.SetNestedPropertyValue("InputParameters", "idRecorder", recordingServerIdAsXml);
            // AbsoluteUri makes the address canonical, so a relative Uri throws
            // InvalidOperationException here before the task is created.
            task.SetNestedPropertyValue("InputParameters", "address", address.AbsoluteUri);
            task.SetNestedPropertyValue("InputParameters", "userName", userName);
            task.SetNestedPropertyValue("InputParameters", "password", password);
            task.SetNestedPropertyValue("InputParameters", "driverNumber", driverNumber);
            task.SetNestedPropertyValue("InputParameters", "definitionXml", string.Empty);

            task.CreateObject();
            return task;
        }
        internal static AddHardwareTask StartNew(IVmoRepositories repositories, Guid recordingServerId, Uri address, string userName, string password, string definitionXml)
        {
            // The definition-XML path needs a v10.0 server; driverNumber -1 tells the server to
            // use the definition XML in its place.
            if (!repositories.CheckVersion(ServerVersions.v10_0))
                throw new NotSupportedException();

            // It's confusing to have a property like this in our API as it's a lower case guid.
            // But we just adhere to what happens in MC.
            string recordingServerIdAsXml = recordingServerId.ToString().ToUpperInvariant();

            AddHardwareTask task = new AddHardwareTask(string.Empty, new VmoPropertyCollection(), repositories);

            task.SetNestedPropertyValue("InputParameters", "idRecorder", recordingServerIdAsXml);
            task.SetNestedPropertyValue("InputParameters", "address", address.AbsoluteUri);
            task.SetNestedPropertyValue("InputParameters", "userName", userName);
            task.SetNestedPropertyValue("InputParameters", "password", password);
            task.SetNestedPropertyValue("InputParameters", "driverNumber", -1);
            task.SetNestedPropertyValue("InputParameters", "definitionXml", definitionXml);

            task.CreateObject();
            return task;
        }
    }
}
