using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing;          //used by MapInfo
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Holds an item's last reported state and combines its flags into the two-character StatusView
    /// code. Up and down transition times are kept for 24 hours.
    /// </summary>
    [Serializable]
    public class BaseItem
    {
        private string _name = "";
        private Guid _parentGuid;
        private Guid _guid;
        private string _id;
        private string _parentId;
        private ItemType _itemType;
        private int _subType;
        private string _relatedItemId;
        private List<string> _relatedItems;

        /// <summary>
        /// Starts as unknown, so StatusView reports not responding until a status arrives or
        /// Enabled or Operativ is set.
        /// </summary>
        private bool _unknown = true;
        private bool _enabled;
        private bool _operativ = false;
        private bool _systemFailure;
        /// <summary>
        /// Starts false, so even an enabled, operative item shows not responding until this is set.
        /// </summary>
        private bool _availableOnServer = false;
        private bool _warning;

        private bool _motionOn;

        private long _disableNewAlarmsUntil;
        private long _snoozeUntil;

        /// <summary>
        /// Second character of StatusView. ManagementAction casts it to and from ManagementStates,
        /// so that enum's values are character codes.
        /// </summary>
        private char _mgmtState = 'A';

        private int _iconIndex;

        public Hashtable _properties;     // Had to be public for serialization... Should be hidden since everything is in interface object anyway...
        private int _imageResolutionWidth = 0;
        private int _imageResolutionHeight = 0;
        private double _fps = 0;
        private double _requestedFPS = 0;
        private ulong _imageSizeInBytes = 0;
        private string _videoFormat;

        // Uptime-downtime related.
        private string _lastInfo = "";
        private string _lastCommand = "";
        /// <summary>
        /// Guards _uptimes and _downtimes, which Operativ writes while Uptimes and Downtimes copy
        /// them.
        /// </summary>
        private object _lock = new object[0];
        private List<DateTime> _uptimes;
        private List<DateTime> _downtimes;

        public BaseItem(Guid parentGuid, string parent, ItemType itemType, string id, string name, Guid guid)
        {
            _parentGuid = parentGuid;
            _guid = guid;
            _id = id;
            _itemType = itemType;
            _name = name;
            _parentId = parent;
            _relatedItems = new List<string>();
            _uptimes = new List<DateTime>();
            _downtimes = new List<DateTime>();
        }

        public Guid ParentGuid { get { return _parentGuid; } }
        public Guid Guid { get { return _guid; } set { _guid = value; } }
        public string Id { get { return _id; } }
        public ItemType Type { get { return _itemType; } }
        public int SubType { get { return _subType; } set { _subType = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string RelatedItemId { get { return _relatedItemId; } set { _relatedItemId = value; } }
        public virtual bool Enabled { get { return _enabled; } set { _enabled = value; _unknown = false; } }
        /// <summary>
        /// A change of value records the current time in the uptimes or downtimes,
        /// keeping only the entries of the last 24 hours.
        /// </summary>
        public virtual bool Operativ
        {
            get { return _operativ; }
            set
            {
                // Only a real change is recorded, so repeating the same value adds no entry.
                // Unknown is cleared either way.
                if (_operativ != value)
                {
                    DateTime last;
                    DateTime now = DateTime.Now;
                    // Entries are appended with the current time, so the oldest sit at the front
                    // and pruning stops at the first recent one. Only the list being appended is
                    // pruned; the other keeps older entries until its own next change.
                    lock (_lock)
                    {
                        if (value)
                        {
                            // Remove all entries which are older than 24 hours.
                            while (_uptimes.Count > 0)
                            {
                                last = _uptimes[0];
                                DateTime limit = now.Subtract(TimeSpan.FromHours(24));
                                // An entry exactly 24 hours old is kept; only strictly older ones
                                // are removed. These times are local, unlike the UTC ticks used
                                // for snoozing.
                                if (limit.CompareTo(last) > 0)
                                    _uptimes.RemoveAt(0);
                                else
                                    break;
                            }
                            _uptimes.Add(now);
                        }
                        else
                        {
                            // Remove all entries which are older than 24 hours.
                            while (_downtimes.Count > 0)
                            {
                                last = _downtimes[0];
                                if (now.Subtract(TimeSpan.FromHours(24)).CompareTo(last) > 0)
                                    _downtimes.RemoveAt(0);
                                else
                                    break;
                            }
                            _downtimes.Add(now);
                        }
                    }
                }
                _operativ = value;
                _unknown = false;
            }
        }
        public string LastInfo { get { return _lastInfo; } set { _lastInfo = value; } }
        public string LastCommand { get { return _lastCommand; } set { _lastCommand = value; } }
        public bool AvailableOnServer { get { return _availableOnServer; } set { _availableOnServer = value; } }
        public virtual bool Warning { get { return _warning; } set { _warning = value; } }
        public virtual List<string> RelatedItems { get { return _relatedItems; } }
        public Hashtable Properties { get { return _properties; } set { _properties = value; } }

        #region remote mgmt status variables
        public virtual bool Unknown { get { return _unknown; } set { _unknown = value; } }
        public bool Motion { get { return _motionOn; } set { _motionOn = value; } } //used for PIR only
        public int IconIndex {get { return _iconIndex; } set { _iconIndex = value; }} //used by serialize
        public long DisableNewAlarmsUntil { get { return _disableNewAlarmsUntil; } set { _disableNewAlarmsUntil = value; } }
        public long SnoozeUntil
        {
            get
            {
                return _snoozeUntil;
            }
            set
            {
                // Any write, whatever the value, clears the system failure flag.
                _systemFailure = false;
                // An unlimited snooze (-1) is not kept on an item that is enabled, operative and
                // known; it is stored as 0 instead.
                if (value == -1 && _enabled && _operativ && !_unknown)
                {
                    _snoozeUntil = 0;
                }
                else
                {
                    _snoozeUntil = value;
                }
            }
        }        

        public ManagementStates ManagementAction { get { return (ManagementStates)_mgmtState; } set { _mgmtState = (char)value; } }
        /// <summary>
        /// State priority runs: unknown, then disabled, then not operative or not on the server,
        /// then system failure, otherwise responding. Snoozing can only replace a non-responding
        /// state, while disabled new alarms replaces any state while it lasts.
        /// </summary>
        public string StatusView
        {
            get
            {
                char state;

                // check disable / enable first
                if (_unknown)
                {
                    state = (char)ItemStates.NotResponding; //not responding (red)
                }
                else if (!_enabled)
                {
                    state = (char)ItemStates.Disabled;        // black
                }
                else if (!_operativ || !_availableOnServer)
                {
                    state = (char)ItemStates.NotResponding;   //red
                }
                else if (_systemFailure)
                {
                    state = (char)ItemStates.NotResponding;   //red
                }
                else
                {
                    state = (char)ItemStates.Responding;      //green
                }

                //check snooze
                //(_snoozeUntil == -1) is unlimited snooze
                if (_snoozeUntil != 0 && state != (char)ItemStates.Responding)
                {
                    // Compared with UTC ticks, so a snooze value must be UTC ticks. A value in the
                    // past leaves the state unchanged.
                    if (_snoozeUntil > System.DateTime.Now.ToUniversalTime().Ticks
                        || _snoozeUntil == -1)
                    {
                        state = (char)ItemStates.Snoozing;   //yellow
                    }
                }

                //check DisableNewAlarm
                if (_disableNewAlarmsUntil != 0)
                {
                    // Checked last, so it wins over both snoozing and responding.
                    if (_disableNewAlarmsUntil > System.DateTime.Now.ToUniversalTime().Ticks)
                    {
                        state = (char)ItemStates.DisableNewEvents; // blue
                    }
                }

                // Example: a disabled item with unlimited snooze and the default management state
                // gives the Snoozing character followed by 'A'.
                return "" + state + _mgmtState;
            }
        }

        /// <summary>
        /// Called from a StatusRequest.
        /// Parms:
        /// status: what happened
        /// parm1:  convenient for some statusRequests to provide extra information....
        /// link:   which hyperlink to use
        /// </summary>
        /// <param name="status"></param>
        /// <param name="parm1"></param>
        /// <param name="link"></param>
        public void setStatus(string status, string parm1, string link)
        {
            _lastCommand = status;
            // Any status, even an unrecognised one, marks the item as known.
            Unknown = false;
            LastInfo = parm1;
            switch (status)
            {
                //FAILED:
                case "Failed":
                    // A failure means the item is enabled but not operative.
                    Enabled = true;
                    Operativ = false;
                    _motionOn = false;
                    break;
                case "Not Responding":
                case "Server Not Responding":
                    Operativ = false;
                    _motionOn = false;
                    break;
                //RESPONDING:
                case "Responding":
                case "Server Responding":
                    Operativ = true;
                    Enabled = true;
                    Warning = false;
                    break;
                case "Enabled":
                    Enabled = true;
                    Operativ = true;
                    Warning = false;
                    break;
                case "Disabled":
                    Enabled = false;
                    Operativ = false;
                    _motionOn = false;
                    break;
                case "Unknown":
                    Enabled = false;
                    Operativ = false;
                    // This must come after the two setters above, because they clear Unknown.
                    Unknown = true;
                    break;
                //Motion DETECTION is indication for live video
                case "Motion Detected":
                    _motionOn = true;
                    break;
                case "Motion End":
                    _motionOn = false;
                    break;
                //This is used when manual events have been received on CCO
                case "External Event":
                    Enabled = true;
                    Operativ = true;
                    break;
                //WARNING:
                case "Running Out of Disk Space":
                    Warning = true;
                    break;
                case "Archive Failure":
                case "Archive Move Failure":
                    Warning = true;
                    break;
                // no-ops:
                case "Database being repaired":
                case "Data Protection Activated":
                case "Data Protection Deactivated":
                case "Output Activated":
                case "Output Deactivated":
                case "Archive Available":
                case "Archive Unavailable":
                case "Archive Disk Available":
                case "Archive Failure: Disk Unavailable":
                case "Settings Changed":
                case "Settings Changed Error":
                // Unrecognised statuses only update LastCommand, LastInfo and Unknown.
                default:
                    break;
            }

            // if item has been enabled and operative it should not be snoozed (although could)
            if (SnoozeUntil == -1 && Operativ && Enabled)
            {
                // This assignment also clears the system failure flag.
                SnoozeUntil = 0;
            }
        }

        /// <summary>
        /// Values are stored as given, without checks.
        /// </summary>
        public void UpdateStatusDetails(int imageResolutionWidth, int imageResolutionHeight, double fps, double requestedFPS, ulong imageSizeInBytes, string videoFormat)
        {
            _imageResolutionWidth = imageResolutionWidth;
            _imageResolutionHeight = imageResolutionHeight;
            _fps = fps;
            _requestedFPS = requestedFPS;
            _imageSizeInBytes = imageSizeInBytes;
            _videoFormat = videoFormat;
        }

        public virtual int ImageResolutionWidth
        {
            get { return _imageResolutionWidth; }
        }

        public virtual int ImageResolutionHeight
        {
            get { return _imageResolutionHeight; }
        }

        public virtual double FPS
        {
            get { return _fps; }
        }

        public virtual double RequestedFPS
        {
            get { return _requestedFPS; }
        }

        public virtual ulong imageSizeInBytes
        {
            get { return _imageSizeInBytes; }
        }

        public virtual string VideoFormat
        {
            get 
            {
                // Null and empty both read as "".
                if (string.IsNullOrEmpty(_videoFormat))
                {
                    return "";
                }
                else
                {
                    return _videoFormat; 
                }
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while Operativ keeps
        /// adding entries.
        /// </summary>
        public virtual DateTime[] Uptimes
        {
            get
            {
                DateTime[] times;
                lock (_lock)
                {
                    times = _uptimes.ToArray();
                }
                return times;
            }
        }

        /// <summary>
        /// Same copy rule as Uptimes.
        /// </summary>
        public virtual DateTime[] Downtimes
        {
            get
            {
                DateTime[] times;
                lock (_lock)
                {
                    times = _downtimes.ToArray();
                }
                return times;
            }
        }
        #endregion
    }
    /// <summary>
    /// Adds nothing to BaseItem.
    /// </summary>
    [Serializable]
    public class Camera:BaseItem
    {
        public Camera(Guid serverGuid, string server, ItemType itemType, string id, string name, Guid guid):base(serverGuid, server, itemType, id, name, guid){
        }
    }
    [Serializable]
    public class MapInfo
    {
        public string name;
        public string parent;
        public string id;
        public Color color;
        public string backgroundFile;  // remote file name on server
        public long backgroundFileDate;  // ticks for modified date of file last copied from server (to be used to check if we already have this file locally)
        public string status;
        /// <summary>
        /// Null after construction, not an empty table, so it must be created before children are
        /// added.
        /// </summary>
        public Hashtable children = null; // Guid, MapInfo
        public string fontName = "";  //empty means system default font
        public string fontStyle = "";  //empty means regular, otherwise, It Bld, Any combination is allowed
        public float fontSize;

        public MapInfo(string name, string parent, string id, Color color, string backgroundFile, string status, long backgroundFileDate)
        {
            this.name = name;
            this.parent = parent;
            this.id = id;
            this.color = color;
            this.backgroundFile = backgroundFile;
            this.status = status;
            this.backgroundFileDate = backgroundFileDate;
            this.children = null;
        }
    }
}

namespace VideoOS.Central.Shared
{
    /// <summary>
    /// Represents an Exception that performs resource lookup through the use of the ResourceManager
    /// Derived from the .NET framework exception class and implements the functionality to specialized
    /// exceptions. This will be the default implemented, however we can create for more specialized tasks.
    /// </summary>
    [Serializable]
    public class ResourceBasedException : Exception
    {
        // Resource Manager object to perform the actual lookup of the resource string.
        [NonSerialized]
        public static System.Resources.ResourceManager resourceManager;
        private string _resourceid;     // Save the resource id here...
        private Object[] _args;         // Save the Arguments of Message here...

        // static initializer to configure the resource manager
        static ResourceBasedException()
        {
            // Strings are looked up in this assembly's Strings resources, so every resource ID
            // passed in must exist there.
            resourceManager = new System.Resources.ResourceManager("VideoOS.Central.ServerAPI.Resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Arguments used when generating the message.
        /// </summary>
        public Object[] Arguments
        {
            get { return _args; }
            set { _args = value; }
        }       

        /// <summary>
        /// The keys "resourceid" and "arguments" must match those written in GetObjectData. Every
        /// argument must itself be serializable for the exception to be serialized.
        /// </summary>
        protected ResourceBasedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _resourceid = (string)info.GetValue("resourceid", typeof(string));
            _args = (Object[])info.GetValue("arguments", typeof(Object[]));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("resourceid", _resourceid, typeof(string));
            info.AddValue("arguments", _args, typeof(Object[]));
        }
        /// <summary>
        /// Initializes a new instance of the ResourceBasedException class with reference
        /// to an inner exception and an identifier to the resource string.
        /// </summary>
        /// <param name="resourceid">The string identifier of the resource string to use</param>
        /// <param name="innerException">Exception to incapsulate</param>
        public ResourceBasedException(string resourceid, Exception innerException, params Object[] args) : base (resourceManager.GetString(resourceid),innerException)
        {
            // The base Message is the raw resource text; formatting with the arguments happens
            // only in ResolvedMessage.
            _resourceid = resourceid;
            _args = args;
        }

        /// <summary>
        /// Initializes a new instance of the ResourceBaseException class with reference
        /// to a resource identifier, which is a string id. No arguments are set.
        /// </summary>
        /// <param name="resourceid">A string that refers to a resource id inside the default
        ///                          resource file used by the current application/assembly/thread.</param>
        public ResourceBasedException(string resourceid) : base(resourceManager.GetString(resourceid))
        {
            _resourceid = resourceid;
            _args = null;
        }

        /// <summary>
        /// This is the message that should be shown to the user
        /// </summary>
        public String ResolvedMessage
        {
            get 
            {
                string s = "";
                // Null or empty arguments return the raw resource text. With arguments, text "{0}
                // of {1}" and arguments 3 and 5 gives "3 of 5". More than 8 arguments throws.
                if (_args != null)
                {
                    int nrOfParam = _args.Length;
                    switch (nrOfParam)
                    {
                        case 0: s = resourceManager.GetString(_resourceid); break;
                        case 1: s = String.Format(resourceManager.GetString(_resourceid),_args[0]); break;
                        case 2: s = String.Format(resourceManager.GetString(_resourceid),_args[0],_args[1]); break;
                        case 3: s = String.Format(resourceManager.GetString(_resourceid),_args[0],_args[1],_args[2]); break;
                        case 4: s = String.Format(resourceManager.GetString(_resourceid),_args[0],_args[1],_args[2],_args[3]); break;
                        case 5: s = String.Format(resourceManager.GetString(_resourceid),_args[0],_args[1],_args[2],_args[3],_args[4]); break;
                        case 6: s = String.Format(resourceManager.GetString(_resourceid),_args[0],_args[1],_args[2],_args[3],_args[4],_args[5]); break;
                        case 7: s = String.Format(resourceManager.GetString(_resourceid),_args[0],_args[1],_args[2],_args[3],_args[4],_args[5],_args[6]); break;
                        case 8: s = String.Format(resourceManager.GetString(_resourceid),_args[0],_args[1],_args[2],_args[3],_args[4],_args[5],_args[6],_args[7]); break;
                        default: throw new System.Exception("Resolved Message only support from 0 to 8 arguments");
                    }
                } 
                else 
                {
                    s = resourceManager.GetString(_resourceid);
                }
                return s;
            }
        }
    }
}
