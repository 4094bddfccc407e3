using System;
using VideoOS.Management.Client.Core;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Class holds information about a server task
    /// </summary>
    public class ServerTask : SimpleVmoObject
    {
        /// <summary>
        /// Null when the data contract is not a TaskInfo, so the getters below then throw a
        /// NullReferenceException instead of a cast error.
        /// </summary>
        private TaskInfo TaskInfoContract { get { return DataContract as TaskInfo; } }

        public ManagementServer Parent
        {
            get
            {
                CheckObjectState();
                // Null when the collection's parent instance is not a ManagementServer.
                return ParentCollection.ParentInstance as ManagementServer;
            }
            set { SetParent(value); }
        }

        /// <summary>
        /// Gets unique identifier of the server task
        /// </summary>
        public long Id
        {
            get
            {
                // The key id is held as a string and converted on each read, so a key that is not
                // numeric throws here.
                return Convert.ToInt64((((SimpleObjectKey)Key).Id));
            }
        }

        /// <summary>
        /// Gets percentage of the server task completion
        /// </summary>
        public int PercentCompleted
        {
            get { return TaskInfoContract.PercentCompleted; }
        }

        /// <summary>
        /// Gets the time when the server task was started
        /// </summary>
        public DateTime StartTime
        {
            get { return TaskInfoContract.StartTime; }
        }

        /// <summary>
        /// Gets the time when the server task was finished
        /// </summary>
        public DateTime EndTime
        {
            get { return TaskInfoContract.EndTime; }
        }

        /// <summary>
        /// Gets/sets the server taks schedule
        /// </summary>
        public Schedule TaskSchedule { get; set; }

        /// <summary>
        /// Initiate the server task for a known management server
        /// </summary>
        /// <param name="managementServer">The management server this server task should relate to</param>
        public ServerTask(ManagementServer managementServer)
        {
            // Placeholder key for a task created on the client; every task made with this
            // constructor gets the same key until the server assigns one.
            Key = new SimpleObjectKey(new Guid("00000000-0000-0000-0000-000000000001").ToString().ToUpper());
            SetParent(managementServer);
        }

        internal ServerTask(GenericCollectionBase parentCollection, ObjectKeyBase key,
                                                  VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Return a new instance of a data contract for the item
        /// </summary>
        protected override ISimpleDataContract GetDataContractInstance()
        {
            return new TaskInfo();
        }

        /// <summary>
        /// Delete all server tasks for a particular device which have end time stamp less or equal to the specified time stamp 
        /// </summary>
        /// <param name="deviceId">For which device the server tasks to be deleted</param>
        /// <param name="time">The time stamp up to which server tasks are deleted</param>
        public void DeleteServerTasksByDeviceBeforeTime(Guid deviceId, DateTime time)
        {
            // The device id is sent as a string; which tasks are removed is decided by the server
            // from their end time.
            GetProxy<DeviceClient>().DeleteServerTasksByDeviceBeforeTime(deviceId.ToString(), time);
        }

        protected override bool LoadVmoObject()
        {
            return SetDataContract(GetProxy<ManagementServerClient>().QueryTask(((SimpleObjectKey)Key).Id));
        }

        protected override void CreateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void UpdateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void DeleteVmoObject()
        {
            throw new NotSupportedException();
        }
    }

}
