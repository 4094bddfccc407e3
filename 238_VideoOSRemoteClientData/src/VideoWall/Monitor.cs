/*
 * Models one monitor placed on a video wall: its size, location and aspect ratio, its owning wall,
 * the view it shows, a permission and a runtime state. The copy constructor shares most references
 * but deep-copies RuntimeState by writing it to XML through MonitorState and reading it back.
 * Rectangle works out the monitor's on-wall rectangle from Size and AspectRatio. Equality compares
 * every property, while the hash uses only Id and CreatedDate, so any two equal monitors still
 * hash alike.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    [DebuggerDisplay(@"Monitor:'{Name}' size:{Size} aspect:{AspectRatio} sync: {IsConnected}")]
    public class Monitor
    {
        private MonitorState _runtimeState;
        private string _createdDate;
        private VideoWall _parent;
        private string _description;
        private string _lastModified;

        public Monitor(Guid id)
        {
            Id = id;
            // Defaults for a new monitor: 4:3 aspect, no permission, live state stamped with this
            // process's LocalId, and connected.
            AspectRatio = AspectRatio.Aspect4x3;
            Permission = Permission.None;
            RuntimeState = new MonitorLiveState();
            IsConnected = true;
        }

        /// <summary>
        /// CreatedDate, Description and LastModified are not copied and stay null in the new
        /// monitor. Parent, ViewData and View are shared references.
        /// </summary>
        public Monitor(Monitor src)
        {
            Id = src.Id;
            Name = src.Name;
            Size = src.Size;
            LocationX = src.LocationX;
            LocationY = src.LocationY;
            AspectRatio = src.AspectRatio;
            Parent = src.Parent;
            ViewData = src.ViewData;
            View = src.View;
            Permission = src.Permission;

            // The XML round trip returns a separate instance of the same derived type, because
            // Deserialize picks the type from the root element name. SourceId and any playback
            // fields come across as well. A null RuntimeState on the source would throw here.
            RuntimeState = MonitorState.Deserialize(src.RuntimeState.Serialize());

            IsConnected = src.IsConnected;
        }

        public Guid Id { get; }
        public string Name { get; set; }
        public double Size { get; set; }
        public double LocationX { get; set; }
        public double LocationY { get; set; }
        public AspectRatio AspectRatio { get; set; }

        public VideoWall Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public string ViewData { get; set; }
        public object View { get; set; }
        public Permission Permission { get; set; }

        ///<summary>The monitor rectangle on the VideoWall.</summary>
        public Rect Rectangle
        {
            get
            {
                // Size scales fixed factors for each ratio. With Size 10, 4:3 gives 8 by 6 and
                // 16:9 gives about 8.72 by 4.90. In both cases width² + height² equals Size².
                double width, height;
                switch (AspectRatio)
                {
                    case AspectRatio.Aspect16x9:
                    {
                        width = 0.871575536 * Size;
                        height = 0.490261239 * Size;
                    }
                        break;
                    case AspectRatio.Aspect4x3:
                    {
                        width = 0.8 * Size;
                        height = 0.8 * 0.75 * Size;
                    }
                        break;
                    // Any other AspectRatio value makes the getter throw, so reading Rectangle
                    // needs one of the two ratios handled above.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return new Rect(LocationX, LocationY, width, height);
            }
        }

        public MonitorState RuntimeState
        {
            get { return _runtimeState; }
            set { _runtimeState = value; }
        }

        public bool IsConnected { get; set; }
        
        public string CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string LastModified
        {
            get { return _lastModified; }
            set { _lastModified = value; }
        }

        /// <summary>
        /// Size and the locations are compared with exact double equality. Parent is compared with
        /// VideoWall's own Equals, which it does not override, so that part is reference equality.
        /// RuntimeState uses MonitorState's value equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            Monitor other = obj as Monitor;

            if (other == null)
            {
                return false;
            }

            return Id == other.Id
                   && Name == other.Name
                   && Size == other.Size
                   && LocationX == other.LocationX
                   && LocationY == other.LocationY
                   && AspectRatio == other.AspectRatio
                   && Equals(Parent, other.Parent)
                   && ViewData == other.ViewData
                   && Equals(View, other.View)
                   && Permission == other.Permission
                   && Equals(RuntimeState, other.RuntimeState)
                   && IsConnected == other.IsConnected
                   && CreatedDate == other.CreatedDate  
                   && Description == other.Description
                   && LastModified == other.LastModified;
        }

        public override int GetHashCode()
        {
            // Shift binds tighter than XOR, so this is (Id hash << 1) XOR the CreatedDate hash, or
            // XOR 0 when CreatedDate is null.
            return Id.GetHashCode() << 1 ^ (CreatedDate != null ? CreatedDate.GetHashCode() : 0);
        }

        public static bool operator ==(Monitor left, Monitor right)
        {
            // The static object.Equals returns true when both sides are null and false when only
            // one is; otherwise it calls the Equals override above.
            return Equals(left, right);
        }

        public static bool operator !=(Monitor left, Monitor right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Can be used instead of null or using a nullable type.
        /// </summary>
        public static Monitor NotAnObject = new Monitor(Guid.Empty) {Name = "{Not a Monitor object.}", IsConnected = false};
    }
}
