/*
 * A video wall with its monitors and presets, its width and height, a view group, title-bar and
 * status-text flags, a permission and metadata strings. The monitor and preset lists are created
 * empty and cannot be replaced from outside, so callers change their contents with Add or Remove.
 * The copy constructor copies the scalar settings and builds a new Monitor and Preset for each
 * item through their own copy constructors. This gives independent lists and monitor runtime
 * states, but the items' Parent references are copied as they were.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    public class VideoWall
    {
        private Guid _id;
        private string _name;
        /// <summary>
        /// The private setters keep these list instances fixed, so references held by callers stay
        /// valid for the life of the wall.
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
        /// Width and Height start at 0, the flags start false, and ViewGroup stays null.
        /// </summary>
        public VideoWall(Guid id, string name, Permission permission)
        {
            _id = id;
            _name = name;
            Permission = permission;
        }

        /// <summary>
        /// CreatedDate, Description and LastModified are not copied and stay null in the new wall.
        /// ViewGroup is shared by reference.
        /// </summary>
        public VideoWall(VideoWall src)
        {
            Id = src.Id;
            Name = src.Name;
            Width = src.Width;
            Height = src.Height;
            ViewGroup = src.ViewGroup;
            ShowStatusText = src.ShowStatusText;
            ShowTitleBar = src.ShowTitleBar;
            Permission = src.Permission;

            // Each Monitor copy deep-copies its runtime state, but its Parent still points where
            // the source monitor's Parent pointed, not at this new wall.
            foreach (Monitor srcMon in src.Monitors)
            {
                Monitor m = new Monitor(srcMon);
                Monitors.Add(m);
            }

            foreach (Preset srcPre in src.Presets)
            {
                Preset p = new Preset(srcPre);
                Presets.Add(p);
            }

        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<Monitor> Monitors
        {
            get { return _monitors; }
            private set { _monitors = value; }
        }

        public List<Preset> Presets
        {
            get { return _presets; }
            private set { _presets = value; }
        }

        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public double Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public object ViewGroup
        {
            get { return _viewGroup; }
            set { _viewGroup = value; }
        }

        public bool ShowTitleBar
        {
            get { return _showTitleBar; }
            set { _showTitleBar = value; }
        }

        public bool ShowStatusText
        {
            get { return _showStatusText; }
            set { _showStatusText = value; }
        }

        /// <summary>
        /// Only code in this assembly can change the permission after construction.
        /// </summary>
        public Permission Permission { get; internal set; }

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
        /// Returns the name given at construction or set later; it can be null.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Can be used instead of null.
        /// </summary>
        public static VideoWall NotAnObject = new VideoWall(Guid.Empty, "Not a VideoWall object.", Permission.None);
    }
}
