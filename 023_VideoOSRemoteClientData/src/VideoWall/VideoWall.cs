using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    /// <summary>
    /// Maps & Defines VideoWallItem of the configuration, combining a collection of monitors for output and the presets for those monitors.
    /// </summary>
    public class VideoWall
    {
        /// <summary>
        /// Sentinel with an empty Id and no permission. It is shared and mutable, so callers must
        /// not change it.
        /// </summary>
        public static VideoWall NotAnObject = new VideoWall(Guid.Empty, "Not a VideoWall object.", Permission.None);

        private Guid _id;
        private string _name;
        /// <summary>
        /// Never null from outside the class, because the setters are private. Callers change the
        /// contents rather than replacing the list.
        /// </summary>
        private List<Monitor> _monitors = new List<Monitor>();
        private List<Preset> _presets = new List<Preset>();
        private double _width;
        private double _height;
        private object _viewGroup;
        private bool _showTitleBar;
        private bool _showStatusText;
        private string _createdDate;
        private string _description;
        private string _lastModified;

        /// <summary>
        /// Rights assigned to the current user.
        /// </summary>
        public Permission Permission { get; internal set; }

        /// <summary>
        /// Default constructor not allowed, no blank videowalls that we add or remove monitors.
        /// </summary>
        public VideoWall( Guid id, string name, Permission permission )
        {
            _id = id;
            _name = name;
            Permission = permission;
        }

        /// <summary>
        /// Create a deep copy of a VideoWall (including Monitors.)
        /// </summary>
        /// <param name="src">VideoWall to be copied, Can't be NULL.</param>
        public VideoWall( VideoWall src )
        {
            Id = src.Id;
            Name = src.Name;
            Width = src.Width;
            Height = src.Height;
            ViewGroup = src.ViewGroup;
            ShowStatusText = src.ShowStatusText;
            ShowTitleBar = src.ShowTitleBar;
            Permission = src.Permission;
            // Throws if any monitor's RuntimeState is null, because the Monitor copy constructor
            // serializes it.
            foreach ( Monitor m in src.Monitors )
            {
                var clone = new Monitor( m );
                Monitors.Add( clone );
            }
            foreach ( Preset p in src.Presets )
            {
                var clone = new Preset( p );
                Presets.Add( clone );
            }
        }

        /// <summary>
        /// A uniqe id given to the VideoWallItem 
        /// </summary>
        public Guid Id
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// User friendly identifier of the videowall.
        /// </summary>
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Collection of Monitor that are part of this videowall's configuration
        /// </summary>
        public List<Monitor> Monitors
        {
            get => _monitors;
            private set => _monitors = value;
        }

        /// <summary>
        /// Collection of Preset that are part of this videowall's configuration
        /// </summary>
        public List<Preset> Presets
        {
            get => _presets;
            private set => _presets = value;
        }

        public double Width
        {
            get => _width;
            set => _width = value;
        }

        public double Height
        {
            get => _height;
            set => _height = value;
        }

        public object ViewGroup
        {
            get => _viewGroup;
            set => _viewGroup = value;
        }

        public bool ShowTitleBar
        {
            get => _showTitleBar;
            set => _showTitleBar = value;
        }

        public bool ShowStatusText
        {
            get => _showStatusText;
            set => _showStatusText = value;
        }

        public string CreatedDate
        {
            get => _createdDate;
            set => _createdDate = value;
        }

        public string Description
        {
            get => _description;
            set => _description = value;
        }

        public string LastModified
        {
            get => _lastModified;
            set => _lastModified = value;
        }

        /// <summary>
        /// Give a descriptive name of the videowall.
        /// </summary>
        public override string ToString()
        {
            // Can return null if the wall was given a null name.
            return _name;
        }
    }
}
