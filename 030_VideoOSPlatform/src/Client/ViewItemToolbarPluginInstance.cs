/*
 * Abstract base for the live state of one toolbar button: title, tooltip, image icon, icon source,
 * and the visible, enabled, checked and held flags. Each value sits in a backing field, and its
 * setter raises ToolbarPropertyChanged with that property's name constant only when the value
 * actually changes. For IsChecked and IsHeld, the overridable hook runs before listeners are
 * notified, so a subclass can react to the new value first. Most setters are protected, so only
 * subclasses change the state.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace VideoOS.Platform.Client
{
    public abstract class ViewItemToolbarPluginInstance
    {
        /// <summary>
        /// Title and tooltip start as empty strings rather than null, so readers get a string even
        /// before a subclass sets anything.
        /// </summary>
        private string _title = String.Empty;
        private string _tooltip = String.Empty;
        private Image _icon;
        private VideoOS.Platform.UI.Controls.VideoOSIconSourceBase _iconSource;
        /// <summary>
        /// A new instance starts visible and enabled, and neither checked nor held.
        /// </summary>
        private bool _visible = true;
        private bool _enabled = true;
        private bool _isChecked;
        private bool _isHeld;

        public abstract void Init(Item viewItemInstance, Item window);

        /// <summary>
        /// gets called no more than once from GenerateWpfUserControl
        /// </summary>
        public virtual ToolbarPluginWpfUserControl GenerateWpfUserControl()
        {
            return null;
        }

        public virtual void Activate()
        {
        }

        public abstract void Close();

        /// <summary>
        /// Indicates that toolbar changed, on of the properties has changed
        /// External code should listen to this event (Title, Tooltip, Icon, Visible, Enabled, IsChecked, IsHeld), if these fields are changed a call
        /// will be made to this event.
        /// </summary>
        public event PropertyChangedEventHandler ToolbarPropertyChanged;

        /// <summary>
        /// Each setter passes exactly one of these names to the event, so listeners can compare
        /// PropertyChangedEventArgs.PropertyName against them instead of literals; Icon and
        /// IconSource report separate names.
        /// </summary>
        public static readonly String PropertyNameTitle = "Title";
        public static readonly String PropertyNameTooltip = "Tooltip";
        public static readonly String PropertyNameIcon = "Icon";
        public static readonly String PropertyNameIconSource = "IconSource";
        public static readonly String PropertyNameVisible = "Visible";
        public static readonly String PropertyNameEnabled = "Enabled";
        public static readonly String PropertyNameIsChecked = "IsChecked";
        public static readonly String PropertyNameIsHeld = "IsHeld";

        public string Title
        {
            get { return _title; }
            protected set
            {
                if (_title != value)
                {
                    _title = value;
                    FireToolbarPropertyChanged(PropertyNameTitle);
                }
            }
        }

        public string Tooltip
        {
            get { return _tooltip; }
            protected set
            {
                if (_tooltip != value)
                {
                    _tooltip = value;
                    FireToolbarPropertyChanged(PropertyNameTooltip);
                }
            }
        }

        public System.Drawing.Image Icon
        {
            get { return _icon; }
            protected set
            {
                // This compares by reference: assigning a different Image object with identical
                // pixels still raises the event, while assigning the same object again does not.
                if (!ReferenceEquals(_icon, value))
                {
                    _icon = value;
                    FireToolbarPropertyChanged(PropertyNameIcon);
                }
            }
        }

        /// <summary>
        /// The icon as an icon source (the WPF toolbars show it; null: the toolbar's default icon).
        /// </summary>
        public VideoOS.Platform.UI.Controls.VideoOSIconSourceBase IconSource
        {
            get { return _iconSource; }
            protected set
            {
                if (_iconSource != value)
                {
                    _iconSource = value;
                    FireToolbarPropertyChanged(PropertyNameIconSource);
                }
            }
        }

        public bool Visible
        {
            get { return _visible; }
            protected set
            {
                if (_visible != value)
                {
                    _visible = value;
                    FireToolbarPropertyChanged(PropertyNameVisible);
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            protected set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    FireToolbarPropertyChanged(PropertyNameEnabled);
                }
            }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            // Unlike the other setters, this one is public. For example, changing false to true
            // calls OnIsCheckedChanged and then fires "IsChecked", and setting true a second time
            // does nothing.
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnIsCheckedChanged();
                    FireToolbarPropertyChanged(PropertyNameIsChecked);
                }
            }
        }

        public bool IsHeld
        {
            get
            {
                return _isHeld;
            }
            // The internal setter means only code in this assembly can change the held state;
            // subclasses observe it through OnIsHeldChanged.
            internal set
            {
                if (_isHeld != value)
                {
                    _isHeld = value;
                    OnIsHeldChanged();
                    FireToolbarPropertyChanged(PropertyNameIsHeld);
                }
            }
        }

        public virtual void OnIsCheckedChanged()
        {
        }

        public virtual void OnIsHeldChanged()
        {
        }

        private void FireToolbarPropertyChanged(string propertyName)
        {
            // With no subscribers, the new value is stored and no notification is sent.
            if (ToolbarPropertyChanged != null)
                ToolbarPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
