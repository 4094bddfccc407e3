/*
 * Models one monitor of a video wall: its identity, its placement on the wall, its aspect ratio
 * and diagonal size, the view it shows, the user's permission and a runtime MonitorState.
 * Rectangle derives the drawn area from Size, AspectRatio and the location. The copy constructor
 * gives the copy its own MonitorState through an XML round-trip, while Parent and View stay shared
 * with the source.
 */
using System;
using System.Diagnostics;
using System.Drawing;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    /// <summary>
    /// Maps & Defines Monitor element of the VideoWallItem in the configuration
    /// </summary>
    [DebuggerDisplay("Monitor:'{Name}' size:{Size} aspect:{AspectRatio} sync: {IsConnected}")]
    public class Monitor
    {
        /// <summary>
        /// Shared sentinel with an empty id. The initializer runs after the parameterless
        /// constructor, so IsConnected ends up false here. Being a mutable static instance, any
        /// change to it is seen by every user.
        /// </summary>
        public static Monitor NotAnObject = new Monitor { Id = Guid.Empty, Name = "{Not a Monitor object.}", IsConnected = false };

        /// <summary>
        /// New monitors start as 4:3, with no permission, connected, and in a live runtime state
        /// whose SourceId is the current process's LocalId.
        /// </summary>
        public Monitor()
        {
            AspectRatio = AspectRatio.Aspect4x3;
            Permission = Permission.None;
            RuntimeState = new MonitorLiveState();
            IsConnected = true;
        }

        /// <summary>
        /// A new monitor with the given id (see the parameterless constructor).
        /// </summary>
        public Monitor(Guid id) : this()
        {
            Id = id;
        }

        /// <summary>
        /// Members such as Parent and View are assigned by reference, not cloned. A null src or a
        /// null src.RuntimeState throws NullReferenceException.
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
            // Serialize followed by Deserialize returns a fresh object of the same runtime type;
            // for example, a MonitorPlaybackState keeps its seek time, speed and playback mode.
            RuntimeState = MonitorState.Deserialize(src.RuntimeState.Serialize());
            IsConnected = src.IsConnected;
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public float Size { get; set; }

        public double LocationX { get; set; }

        public double LocationY { get; set; }

        public AspectRatio AspectRatio { get; set; }

        private VideoWall _parent;

        public VideoWall Parent
        {
            get => _parent;
            set => _parent = value;
        }

        public string ViewData { get; set; }

        public object View { get; set; }

        /// <summary>
        /// User rights on the monitor.
        /// </summary>
        public Permission Permission { get; set; }

        /// <summary>
        /// Rectangle area of the given monitor
        /// </summary>
        public RectangleF Rectangle
        {
            // Size is the diagonal: each coefficient pair has a hypotenuse of 1 and keeps the
            // aspect ratio. For example, Size 10 at 4:3 gives 8 x 6, and at 16:9 about 8.72 x
            // 4.90. Any other AspectRatio value throws ArgumentOutOfRangeException.
            get
            {
                float width;
                float height;
                switch (AspectRatio)
                {
                    case AspectRatio.Aspect16x9:
                        {
                            width = 0.87157553f * Size;
                            height = 0.49026123f * Size;
                            break;
                        }
                    case AspectRatio.Aspect4x3:
                        {
                            width = 0.8f * Size;
                            height = 0.6f * Size;
                            break;
                        }
                    default: { throw new ArgumentOutOfRangeException(); }
                }

                // The location doubles are narrowed to float for RectangleF.
                return new RectangleF((float)LocationX, (float)LocationY, width, height);
            }
        }

        private MonitorState _runtimeState;
        public MonitorState RuntimeState
        {
            get => _runtimeState;

            set => _runtimeState = value;
        }

        public bool IsConnected { get; set; }

        public string CreatedDate { get; set; }

        public string Description { get; set; }

        public string LastModified { get; set; }
    }
}
