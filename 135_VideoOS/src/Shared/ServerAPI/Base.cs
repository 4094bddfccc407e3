/*
 * Wraps low-level server API objects (change records, recorder and service descriptions,
 * endpoints, edge retrieval tasks) in classes whose getters forward to the wrapped object on every
 * read. Values therefore follow that object's current state instead of a snapshot taken at
 * construction. A few members add logic. RecorderFailoverInfo defines equality by RecorderId
 * alone. ServiceEndpoint matches an endpoint to a ServerAuthentication mode by authentication name
 * and URI scheme, and EdgeRetrievalTask translates AsyncTaskStatus into EdgeRetrievalTaskStates.
 * The view classes at the end are plain holders for a tree: a ViewGroupDataInfo holds
 * GroupDataInfo nodes, which nest further groups and carry ViewData lists.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace VideoOS.Shared.ServerAPI
{
    #region Configuration data items
    /// <summary>
    /// Base class for ConfigChange objects
    /// </summary>
    public class Change
    {
        /// <summary>
        /// Wrapped object that every getter reads from. The constructor stores it without a null
        /// check, so a null argument only surfaces as a NullReferenceException on the first
        /// property read.
        /// </summary>
        private WCF.Interface.IChange _change;
        /// <summary>
        /// Access to a change object
        /// </summary>
        public ChangeType ChangeType { get { return new ChangeType(_change.ChangeType); } }
        /// <summary>
        /// Access to a change object
        /// </summary>
        public string Id { get { return _change.Id; } }
        /// <summary>
        /// Access to a change object
        /// </summary>
        public DateTime Time { get { return _change.Time; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="Change"/> class.
        /// </summary>
        /// <param name="change">The change.</param>
        public Change(WCF.Interface.IChange change)
        {
            _change = change;
        }
    }

    /// <summary>
    /// Base class for ChangeType objects
    /// </summary>
    public class ChangeType
    {
        /// <summary>
        /// The wrapped change-type object, held in a public field so callers can reach it directly.
        /// Recorder reads through it on each access.
        /// </summary>
        public WCF.Interface.IChangeType _changeType;

        /// <summary>
        /// Access to change type information
        /// </summary>
        public bool Recorder
        {
            get
            {
                return _changeType.Recorder;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeType"/> class.
        /// </summary>
        /// <param name="changeType">The change type.</param>
        public ChangeType(WCF.Interface.IChangeType changeType)
        {
            _changeType = changeType;
        }
    }

    /// <summary>
    /// FailoverServerInfo receives and holds the failover server information
    /// </summary>
    public class FailoverServerInfo : WCF.Interface.IFailoverServerInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverServerInfo"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public FailoverServerInfo(Guid id, string name, bool enabled)
        {
            // The three values are copied once, and the private setters keep them fixed, so
            // callers cannot change an instance after construction.
            Id = id;
            Name = name;
            Enabled = enabled;
        }

        /// <summary>
        /// Id of failover server
        /// </summary>
        public Guid Id { get; private set; }
        /// <summary>
        /// Name of failover server
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Whether the failover server is enabled or disabled
        /// </summary>
        public bool Enabled { get; private set; }
    }

    /// <summary>
    /// Recording Server information used for failover
    /// </summary>
    public class RecorderFailoverInfo
    {
        /// <summary>
        /// Wrapped recorder description. Every property below forwards to it, and equality uses
        /// only its RecorderId.
        /// </summary>
        private Interface.ServerAPI.IRecorderInfo _recorderInfo;

        /// <summary>
        /// Access to Recorder type information
        /// </summary>
        public Guid RecorderId
        {
            get { return _recorderInfo.RecorderId; }
        }

        /// <summary>
        /// Access to Recorder type information
        /// </summary>
        public string Name
        {
            get { return _recorderInfo.Name; }
        }

        /// <summary>
        /// Access to Recorder type information
        /// </summary>
        public string Description
        {
            get { return _recorderInfo.Description; }
        }

        /// <summary>
        /// Access to Recorder type information
        /// </summary>
        public string HostName
        {
            get { return _recorderInfo.HostName; }
        }

        /// <summary>
        /// Access to Recorder type information
        /// </summary>
        public String WebServerUri
        {
            get { return _recorderInfo.WebServerUri; }
        }

        /// <summary>
        /// Access to Recorder type information
        /// </summary>
        public DateTime LastModified
        {
            get { return _recorderInfo.LastModified; }
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(Object obj)
        {
            // Requires the exact same runtime type, so an instance of a derived type never equals
            // a base instance even with the same RecorderId. After that only RecorderId is
            // compared; Name, HostName and the other fields are ignored.
            if (obj == null || GetType() != obj.GetType())
                return false;
            RecorderFailoverInfo recorder = (RecorderFailoverInfo)obj;
            return RecorderId == recorder.RecorderId;
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="recorder"></param>
        /// <returns></returns>
        public bool Equals(Recorder recorder)
        {
            // Overload that compares against a Recorder by id. A null recorder gives false instead
            // of throwing.
            if (recorder == null)
                return false;
            return RecorderId == recorder.RecorderId;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the same single field that Equals compares, so instances equal by RecorderId
            // get equal hash codes and behave consistently as dictionary keys or set members.
            return RecorderId.GetHashCode();
        }

        /// <summary>
        /// Value equality by RecorderId, consistent with Equals. Two nulls are equal; one null and
        /// one instance are not.
        /// </summary>
        public static bool operator ==(RecorderFailoverInfo objA, RecorderFailoverInfo objB)
        {
            // Handles the same instance and the both-null case before any member is accessed.
            if (ReferenceEquals(objA, objB))
                return true;
            // Casts to object so the null test is a reference comparison and does not recurse into
            // this operator.
            if ((object)objA == null || (object)objB == null)
                return false;
            return objA.RecorderId == objB.RecorderId;
        }

        public static bool operator !=(RecorderFailoverInfo objA, RecorderFailoverInfo objB)
        {
            // Defined as the negation of ==, so the two operators can never disagree.
            return !(objA == objB);
        }

        /// <summary>
        /// Internal, so only code in this assembly can create instances from an IRecorderInfo.
        /// </summary>
        internal RecorderFailoverInfo(VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recorderInfo)
        {
            _recorderInfo = recorderInfo;
        }
    }

    /// <summary>
    /// ServiceInfo defines status and location for services on a VMS system.
    /// </summary>
    public class ServiceInfo
    {
        /// <summary>
        /// Wrapped service description. The properties below read its lower-case fields directly.
        /// </summary>
        private Interface.ServerAPI.IServiceInfo _serviceInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serviceInfo">Underlying low level object</param>
        public ServiceInfo(Interface.ServerAPI.IServiceInfo serviceInfo)
        {
            _serviceInfo = serviceInfo;
        }

        /// <summary>
        /// User readable description
        /// </summary>
        public string Description
        {
            get { return _serviceInfo.description; }
        }

        /// <summary>
        /// Indicates if the service is enabled or disabled
        /// </summary>
        public bool Enabled
        {
            get { return _serviceInfo.enabled; }
        }

        /// <summary>
        /// The instance identifier for this service instance
        /// </summary>
        public Guid Instance
        {
            get { return _serviceInfo.instance; }
        }

        /// <summary>
        /// The user readable name of the service
        /// </summary>
        public string Name
        {
            get { return _serviceInfo.name; }
        }

        /// <summary>
        /// Indicates if a service is 'trusted'.
        /// </summary>
        public bool Trusted
        {
            get { return _serviceInfo.trusted; }
        }

        /// <summary>
        /// The TypeID for the service. 
        /// This ID is the same for all instances of a certain type.
        /// </summary>
        public Guid TypeId
        {
            get { return _serviceInfo.type; }
        }

        /// <summary>
        /// Uri:s where requests to this service should be sent.
        /// </summary>
        public string[] Uris
        {
            get { return _serviceInfo.uri; }
        }

        /// <summary>
        /// Endpoints for service communication
        /// </summary>
        public Collection<ServiceEndpoint> Endpoints
        {
            get
            {
                // Builds a fresh Collection on every access and wraps each raw endpoint in a new
                // ServiceEndpoint, so changes a caller makes to the returned collection are not
                // kept. An empty endpoint array yields an empty collection, while a missing array
                // yields null, so callers must check for null.
                if (_serviceInfo.endpoints != null)
                {
                    Collection<ServiceEndpoint> serviceEndpoints = new Collection<ServiceEndpoint>();
                    for (int i = 0; i < _serviceInfo.endpoints.Length; i++)
                    {
                        serviceEndpoints.Add(new ServiceEndpoint(_serviceInfo.endpoints[i]));
                    }
                    return serviceEndpoints;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// An endpoint for communication with a service.
    /// </summary>
    public class ServiceEndpoint
    {
        /// <summary>
        /// Wrapped endpoint description, read by the properties and by AcceptsServerAuthentication.
        /// </summary>
        private Interface.ServerAPI.IServiceEndpoint _serviceEndpoint;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serviceEndpoint">Underlying low level object</param>
        public ServiceEndpoint(Interface.ServerAPI.IServiceEndpoint serviceEndpoint)
        {
            _serviceEndpoint = serviceEndpoint;
        }

        /// <summary>
        /// The kind of authentication supported for calling it, one of Basic, Windows, OAuth
        /// </summary>
        public string Authentication
        {
            get { return _serviceEndpoint.authentication; }
        }

        /// <summary>
        /// User readable description of the endpoint
        /// </summary>
        public string Description
        {
            get { return _serviceEndpoint.description; }
        }

        /// <summary>
        /// An endpoint identifier
        /// </summary>
        public string Name
        {
            get { return _serviceEndpoint.name; }
        }

        /// <summary>
        /// Endpoint uri, there is one uri for each endpoint.
        /// </summary>
        public string Uri
        {
            get { return _serviceEndpoint.uri; }
        }

        /// <summary>
        /// Determines if this endpoint is applicable for the given ServerAuthentication.
        /// </summary>
        /// <param name="serverAuthentication">The enum value indicating which authenticationper type is used.</param>
        /// <returns>True if the authentication type and Uri Scheme matches that of the ServerAuthentication enum parameter.</returns>
        public bool AcceptsServerAuthentication(VideoOS.WebService.Common.ServerAuthentication serverAuthentication)
        {
            // The UriFormatException catch covers every case below, since each one parses Uri. A
            // value that is not an absolute URI makes the method return false instead of throwing.
            // ServerAuthentication values with no case also fall through to false.
            try
            {
                switch (serverAuthentication)
                {
                    case VideoOS.WebService.Common.ServerAuthentication.OAuthSecure:
                        // Authentication names are compared ignoring case. The Scheme that
                        // System.Uri reports is lower-case, so comparing it to UriSchemeHttps is
                        // exact. Example: Authentication "oauth" with an https Uri matches
                        // OAuthSecure but not OAuthUnsecure.
                        return (Authentication.Equals("OAuth", StringComparison.OrdinalIgnoreCase) && new System.Uri(Uri).Scheme == System.Uri.UriSchemeHttps);
                    case VideoOS.WebService.Common.ServerAuthentication.OAuthUnsecure:
                        return (Authentication.Equals("OAuth", StringComparison.OrdinalIgnoreCase) && new System.Uri(Uri).Scheme == System.Uri.UriSchemeHttp);
                    case VideoOS.WebService.Common.ServerAuthentication.LegacyBasic:
                        // Basic endpoints are accepted only over https, so a Basic endpoint on
                        // http returns false for every mode.
                        return (Authentication.Equals("Basic", StringComparison.OrdinalIgnoreCase) && new System.Uri(Uri).Scheme == System.Uri.UriSchemeHttps);
                    case VideoOS.WebService.Common.ServerAuthentication.LegacyWindows:
                    // Both Windows modes share this case, so they accept exactly the same
                    // endpoints.
                    case VideoOS.WebService.Common.ServerAuthentication.LegacyWindowsCurrentUser:
                        // This is intentional, Windows authentication is over http.
                        return (Authentication.Equals("Windows", StringComparison.OrdinalIgnoreCase) && new System.Uri(Uri).Scheme == System.Uri.UriSchemeHttp);
                }
            }
            catch (UriFormatException)
            { /* just return false if the Uri is not valid */ }
            return false;
        }
    }

    /// <summary>
    /// EdgeRetrievalTask rapresents a reference to an Edge Retrieval Task moving mediadata from edgedevice to VMS.
    /// </summary>
    public class EdgeRetrievalTask : Interface.IEdgeRetrievalTask
    {
        /// <summary>
        /// Task record this wrapper reads through. The constructor guarantees it is never null.
        /// </summary>
        private Management.VmoClient.RequestEdgeStorageTask _task;

        /// <summary>
        /// Constructor that creates an EdgeRetrievalTask from the given RequestEdgeStorageTask
        /// </summary>
        /// <param name="task">The RequestEdgeStorageTask to create an Retrieval Task from.</param>
        public EdgeRetrievalTask(Management.VmoClient.RequestEdgeStorageTask task){
            // Rejecting null here lets every getter dereference _task without further checks.
            if(task == null)
                throw new ArgumentNullException("task");

            _task = task;
        }

        /// <summary>
        /// Returns task id.
        /// </summary>
        public long TaskId {
            get{
                return _task.Id;
            }
        }

        /// <summary>
        /// Returns deviceId
        /// </summary>
        public Guid DeviceId{
            get{
                return _task.DeviceId;
            }
        }

        /// <summary>
        /// Returns tasks Metadata.
        /// </summary>
        public string Metadata {
            get{
                return _task.Metadata;
            }
        }

        /// <summary>
        /// Returns EdgeRetrievalTaskStates.
        /// </summary>
        public EdgeRetrievalTaskStates State {
            get{
                // Maps each listed status to the state of the same name; any other status value
                // maps to None. This getter only ever yields None through Failed, never NoAccess,
                // Expired or the flag values.
                switch (_task.Status)
                {
                    case VideoOS.Management.VmoClient.AsyncTaskStatus.Failed: return EdgeRetrievalTaskStates.Failed;
                    case VideoOS.Management.VmoClient.AsyncTaskStatus.Inactive: return EdgeRetrievalTaskStates.Inactive;
                    case VideoOS.Management.VmoClient.AsyncTaskStatus.InProgress: return EdgeRetrievalTaskStates.InProgress;
                    case VideoOS.Management.VmoClient.AsyncTaskStatus.Succeeded: return EdgeRetrievalTaskStates.Succeeded;
                    case VideoOS.Management.VmoClient.AsyncTaskStatus.Stopped: return EdgeRetrievalTaskStates.Stopped;
                    case VideoOS.Management.VmoClient.AsyncTaskStatus.Stopping: return EdgeRetrievalTaskStates.Stopping;
                    default:
                        return EdgeRetrievalTaskStates.None;
                }
            }
        }

        /// <summary>
        /// Gets progress in percent
        /// </summary>
        public int Progress {
            get{
                // Passed through as the task reports it; this getter does not clamp it.
                return _task.PercentCompleted;
            }
        }
        
        /// <summary>
        /// Returns the edge start time of the task.
        /// </summary>
        public DateTime StartTime{
            get{
                return _task.EdgeStartTime;
            }
        }

        /// <summary>
        /// Returns the edge end time of the task.
        /// </summary>
        public DateTime EndTime {
            get {
                return _task.EdgeEndTime;
            }
        }
    }

    /// <summary>
    /// Defines the states an Edge Retrieval task can be in
    /// </summary>  
    public enum EdgeRetrievalTaskStates
    {
        /// <summary>
        /// None.
        /// </summary>
        None,
        /// <summary>
        /// Task is initiated but not started yet
        /// </summary>
        Inactive,
        /// <summary>
        /// Task is in progress.
        /// </summary>
        InProgress,
        /// <summary>
        /// Task is stopping.
        /// </summary>
        Stopping,
        /// <summary>
        /// Task has been stopped.
        /// </summary>
        Stopped,
        /// <summary>
        /// Task succeeded.
        /// </summary>
        Succeeded,
        /// <summary>
        /// Task failed.
        /// </summary>
        Failed,

        // Values the client's (240) edge retrieval task manager reads
        NoAccess,

        /// <summary>
        /// NoAccess and Expired continue the implicit numbering. With None at 0 and Failed at 6,
        /// they take 7 and 8.
        /// </summary>
        Expired,

        // States of the client's (240) retrieval aggregation (Data/Retrievals/StateResolver), which ORs the task
        // states together: own values, each a bit of its own.
        Waiting = 0x100,

        /// <summary>
        /// The flag values 0x100, 0x200, 0x400 and 0x800 (256, 512, 1024, 2048) all lie above the
        /// 0–8 range of the sequential members, so ORing them never touches those low bits. For
        /// example, Waiting | Canceled gives 0x500, and each flag can be tested with a bitwise AND.
        /// </summary>
        Queued = 0x200,

        Canceled = 0x400,

        SucceededWithDeleteError = 0x800
    }

    /// <summary>
    /// View configuration data, as originally returned by the service
    /// </summary>   
    public class ViewGroupDataInfo
    {
        /// <summary>
        /// Root group record. The constructor assigns nothing, so it stays null until whoever
        /// builds the tree sets it.
        /// </summary>
        public ViewGroupData Data
        {
            get;
            set;
        }

        /// <summary>
        /// Top-level child groups; null until assigned.
        /// </summary>
        public IList<GroupDataInfo> Groups
        {
            get;
            set;
        }

        public ViewGroupDataInfo()
        {
        }
    }

    /// <summary>
    /// View configuration data, as originally returned by the service
    /// </summary>   
    public class GroupDataInfo
    {
        /// <summary>
        /// Group record for this node of the tree.
        /// </summary>
        public GroupData Data
        {
            get;
            set;
        }

        /// <summary>
        /// Nested child groups, which makes the structure recursive to any depth; null until
        /// assigned.
        /// </summary>
        public IList<GroupDataInfo> Groups
        {
            get;
            set;
        }

        /// <summary>
        /// Views held directly by this group, separate from those in nested groups; null until
        /// assigned.
        /// </summary>
        public IList<ViewData> Views
        {
            get;
            set;
        }

        public GroupDataInfo()
        {
        }
    }

    /// <summary>
    /// A grouping of views (like Screens, or User-defined)
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{DisplayName}:{Id} r/o:{ReadOnly}")]
    public class ViewGroupData
    {
        /// <summary>
        /// Unique identifier for the view group
        /// (as configured by user)
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// User visible name for the view group
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// User description of the view group (optional)
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// true if user cannot modify the view group (target:device)
        /// </summary>
        public bool ReadOnly { get; }

        /// <summary>
        /// Time of latest modification (of this ViewGroup without children)
        /// </summary>
        public DateTime LastModified { get; }

        /// <summary>
        /// Creating the object
        /// </summary>
        /// <param name="id">Unique identifier</param>
        /// <param name="displayName">Name usable for user navigation</param>
        /// <param name="description">Optional description</param>
        /// <param name="readOnly">True if user is not allowed to modify</param>
        /// <param name="lastModified">Timestamp for latest modification</param>
        public ViewGroupData(Guid id, string displayName, string description, bool readOnly, DateTime lastModified)
        {
            // All five values are fixed here. The properties are get-only, so an instance cannot
            // change after construction.
            Id = id;
            DisplayName = displayName;
            Description = description;
            ReadOnly = readOnly;
            LastModified = lastModified;
        }
    }
    #endregion
}
