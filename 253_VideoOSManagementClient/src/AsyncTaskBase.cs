/*
 * Shared base for server-side asynchronous tasks, exposing the common TaskInfo fields and helpers
 * that concrete tasks use to read their key/value properties. Loading goes from LoadVmoObject to
 * QueryTask on the management server proxy and then to SetDataContract, which stores the contract
 * and derives Key from its Id. Subclasses override SetDataContract, call this version first, and
 * then read properties with TryGetProperty or GetPropertyValue. Creating and deleting a task
 * through this object throws NotSupportedException.
 */
using System;
using System.Linq;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public abstract class AsyncTaskBase : SimpleVmoObject, IAsyncTask
    {
        internal TaskInfo TaskInfoContract
        {
            // Uses 'as', so this is null when DataContract is not a TaskInfo.
            get { return DataContract as TaskInfo; }
        }

        /// <summary>
        /// Parent of this collection. The parent is the object you need as a starting point when you 
        /// navigate through the configuration object tree structure. 
        /// </summary>
        public VmoObject Parent
        {
            get
            {
                CheckObjectState();
                return ParentCollection.ParentInstance;
            }
            set { SetParent(value); }
        }

        /// <summary>
        /// Base object for internal use.
        /// </summary>
        public object BaseObject
        {
            get { throw new NotImplementedException(); }
        }

        public Int64 Id
        {
            // Key is a SimpleObjectKey built from DataContract.Id in SetDataContract, so this is
            // only meaningful after a contract has been set.
            get { return Convert.ToInt64(((SimpleObjectKey)Key).Id); }
        }

        public abstract string Name { get; }

        public abstract string EntityName { get; }

        public Guid Target
        {
            // Target is parsed from the contract's text on each read; a value that is not a GUID
            // string makes the Guid constructor throw.
            get { return new Guid(TaskInfoContract.Target); }
        }

        public Int32 PercentCompleted
        {
            get { return TaskInfoContract.PercentCompleted; }
        }

        public DateTime StartTime
        {
            get { return TaskInfoContract.StartTime; }
        }

        public DateTime EndTime
        {
            get { return TaskInfoContract.EndTime; }
        }

        public AsyncStatusInfo Status
        {
            get { return TaskInfoContract.AsyncStatus; }
        }

        internal AsyncTaskBase()
        {
        }

        internal AsyncTaskBase(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        protected bool TryGetProperty(string name, out string value)
        {
            // Cleared up front so callers see null whenever false is returned.
            value = null;

            if (name == null)
                throw new ArgumentNullException("name");

            KeyValueInfo keyValuePair;

            try
            {
                // SingleOrDefault returns null for a missing name and throws for duplicates; the
                // duplicate case is turned into an InternalVmoException naming the property and
                // task type.
                keyValuePair = ((TaskInfo)DataContract).TaskProperties.SingleOrDefault(t => t.Key.Equals(name));
            }
            catch (InvalidOperationException)
            {
                throw new InternalVmoException(String.Format("More than one property with the name '{0}' found on {1} object", name, GetType().Name));
            }

            if (keyValuePair == null)
                return false;

            value = keyValuePair.Value;

            return true;
        }

        protected string GetPropertyValue(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            string propertyValue;

            // Wraps TryGetProperty for properties a task cannot do without: a missing property
            // becomes an exception instead of false.
            bool success = TryGetProperty(name, out propertyValue);
            if (!success)
                throw new InternalVmoException(String.Format("Property '{0}' not found on {1} object", name, GetType().Name));

            return propertyValue;
        }

        protected RecordingServer GetRecordingServerObject(Guid recordingServerId)
        {
            // Under a RecordingServer parent, that server is returned and recordingServerId is not
            // consulted; under a ManagementServer parent, the id selects one of its recording
            // servers; any other parent throws.
            var recorderServer = Parent as RecordingServer;

            if (recorderServer == null)
            {
                var managementServer = Parent as ManagementServer;
                if (managementServer == null)
                    throw new InternalVmoException();

                recorderServer = managementServer.RecordingServers[recordingServerId];
            }

            return recorderServer;
        }

        protected override bool LoadVmoObject()
        {
            // Fetches the task afresh by its Id and reapplies it through the overridable
            // SetDataContract, so subclass fields are refreshed too.
            var dataContract = this.GetProxy<ManagementServerClient>().QueryTask(Id.ToString().ToUpper());

            return SetDataContract(dataContract);
        }

        protected override void CreateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void UpdateVmoObject()
        {
            throw new NotImplementedException();
        }

        protected override void DeleteVmoObject()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Left empty because the key is only known once a contract arrives; SetDataContract
        /// assigns it.
        /// </summary>
        internal override void InitializeObjectKey()
        {
        }

        internal override bool SetDataContract(IDataContract dataContract)
        {
            if (base.SetDataContract(dataContract) == false) return false;

            // Must follow the base call, which is what makes DataContract available here.
            Key = new SimpleObjectKey(DataContract.Id);
            return true;
        }

        protected override ISimpleDataContract GetDataContractInstance()
        {
            return new TaskInfo();
        }
    }
}
