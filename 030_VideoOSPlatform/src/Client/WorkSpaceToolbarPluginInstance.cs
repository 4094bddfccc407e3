using System;
using System.ComponentModel;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Base class for a plugin instance that is to be placed in the workspace toolbar.
    /// This instance can also control some property on its own "group" - button or drop down list.
    /// </summary>
    /// <remarks>
    /// A separate class to implement or refernece to the original plugin. That is if the plugin class is not inheriting from this class itself.
    /// </remarks>
    public abstract class WorkSpaceToolbarPluginInstance
    {
        #region Public properties

        /// <summary>
        /// Title for the toolbar item. Predefined properties, even if the implementing
        /// class has its own property named differently. 
        /// </summary>
        public string Title
        {
            get { return _title; }
            // Only derived classes may change the displayed properties; the toolbar observes them
            // through ToolbarPropertyChanged with the PropertyName constants as names.
            protected set 
            {
                if (_title != value)
                {
                    _title = value;
                    FireToolbarPropertyChanged(PropertyNameTitle);
                }
            }
        }

        /// <summary>
        /// Tooltip for the item. Predefined properties, even if the implementing
        /// class has its own property named differently. 
        /// </summary>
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

        /// <summary>
        /// IconSource for the plugin/plugin instance. Predefined properties, even if the implementing
        /// class has its own property with a differently name.
        /// </summary>
        public VideoOSIconSourceBase IconSource
        {
            get { return _iconSource; }
            protected set
            {
                // Compared by reference, so assigning a different but equivalent icon source
                // object still raises a change.
                if (_iconSource != value)
                {
                    _iconSource = value;
                    FireToolbarPropertyChanged(PropertyNameIconSource);
                }
            }
        }

        /// <summary>
        /// Visible state for the WorkSpaceToolbarPluginGroup.
        /// Useful to ensure that there is no width/space 
        /// reserved for the plugin in the toolbar if it should not be rendered.
        /// Should only be changed by the ToolbarPlugin itself.
        /// </summary>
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

        /// <summary>
        /// Enabled state for the WorkSpaceToolbarPluginGroup.
        /// Useful to ease the handling in the plugins.
        /// Should only be changed by the plugin itself - not the framework.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            protected set 
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    FireToolbarPropertyChanged(PropertyNameEnabled);
                }
            }
        }

        /// <summary>
        /// The IsChecked state of the button belonging to the instance.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            // Public because the toolbar sets it from the check button; OnIsCheckedChanged runs
            // before listeners are told, so a derived class can react before the UI updates.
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

        /// <summary>
        /// The IsHeld state of the button belonging to the instance.
        /// </summary>
        public bool IsHeld
        {
            get { return _isHeld; }
            // Only this assembly sets the held state; the hook again runs before the change event.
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
        #endregion

        #region Property names
        /// <summary>
        /// Property name used when Title changes.
        /// </summary>
        public static readonly string PropertyNameTitle = "Title";
        /// <summary>
        /// Property name used when Tooltip changes.
        /// </summary>
        public static readonly string PropertyNameTooltip = "Tooltip";
        /// <summary>
        /// Property name used when IconSource changes.
        /// </summary>
        public static readonly string PropertyNameIconSource = "IconSource";
        /// <summary>
        /// Property name used when Visible changes.
        /// </summary>
        public static readonly string PropertyNameVisible = "Visible";
        /// <summary>
        /// Property name used when Enabled changes.
        /// </summary>
        public static readonly string PropertyNameEnabled = "Enabled";
        /// <summary>
        /// Property name used when IsChecked changes.
        /// </summary>
        public static readonly string PropertyNameIsChecked = "IsChecked";
        /// <summary>
        /// Property name used when IsHeld changes.
        /// </summary>
        public static readonly string PropertyNameIsHeld = "IsHeld";
        #endregion

        #region Public and internal methods/events
        /// <summary>
        /// Initialization of the instance.
        /// </summary>
        /// <param name="window">Information about the surrounding window.</param>
        public abstract void Init(Item window);
        /// <summary>
        /// Close/cleanup of the instance
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Delegate for the ToolbarPropertyChanged event. The PropertyChangedEventHandler can not be used
        /// because the property change is not coming from the Toolbar itself for some properties.
        /// </summary>
        public event PropertyChangedEventHandler ToolbarPropertyChanged;

        /// <summary>
        /// Get a unique wpf UserControl for the toolbar item.
        /// </summary>
        /// <remarks>
        /// Return null to use a predefined Control (VideoOSButton or VideoOSCheckButton depending on IsCheckable has been set).
        /// </remarks>
        public virtual ToolbarPluginWpfUserControl GenerateWpfUserControl()
        {
            // Null selects the built-in button; a non-null control replaces it.
            return null;
        }

        /// <summary>
        /// Called when the user clicks on the toolbar item.
        /// </summary>
        /// <remarks>
        /// Only when the toolbar item is not a drop down list. In that case WpfToolbarPluginWpfList.
        /// </remarks>
        public virtual void Activate()
        { }

        /// <summary>
        /// Called when the IsChecked value has been changed.
        /// </summary>
        public virtual void OnIsCheckedChanged()
        { }

        /// <summary>
        /// Called when the IsHeld value has changed.
        /// </summary>
        public virtual void OnIsHeldChanged()
        { }
        #endregion

        #region Private methods&fields
        /// <summary>
        /// The delegate is copied to a local so that a handler removed on another thread between
        /// the null check and the call cannot cause a null reference.
        /// </summary>
        private void FireToolbarPropertyChanged(string propertyName)
        {
            var td = ToolbarPropertyChanged;
            if (td != null)
                td(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _title = string.Empty;
        private string _tooltip = string.Empty;
        /// <summary>
        /// New instances start visible and enabled with an empty title and tooltip and no icon.
        /// </summary>
        private bool _visible = true;
        private bool _enabled = true;
        private bool _isChecked = false;
        private VideoOSIconSourceBase _iconSource;
        private bool _isHeld = false;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        protected WorkSpaceToolbarPluginInstance()
        {
        }
        #endregion
    }
}
