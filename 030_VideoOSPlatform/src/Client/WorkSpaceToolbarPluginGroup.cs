using System;
using System.ComponentModel;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Property class, with events to notify updates for the plugin.
    /// Base class used in resources in the plugins and as referneces for the framework.
    ///
    /// Meant to possibly be extended with more placement specific information for each plugin group.
    /// </summary>
    public abstract class WorkSpaceToolbarPluginGroup : PropertyClass
    {
        /// <summary>
        /// Title for the item. Predefined properties, even if the implementing
        /// class has its own property named differently. 
        /// </summary>
        public string Title
        {
            get { return _title; }
            protected set
            {
                // The event fires only when the value really changes; Title and Tooltip use the
                // same names as the instance class so one listener can handle both.
                if (_title != value)
                {
                    _title = value;
                    FirePropertyChanged(PropertyNameTitle);
                }
            }
        }

        /// <summary>
        /// Tooltip for the toolbar item. Predefined properties, even if the implementing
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
                    FirePropertyChanged(PropertyNameTooltip);
                }
            }
        }

        /// <summary>
        /// Property name used when Title changes.
        /// </summary>
        public static readonly string PropertyNameTitle = "Title";

        /// <summary>
        /// Property name used when Tooltip changes.
        /// </summary>
        public static readonly string PropertyNameTooltip = "Tooltip";

        /// <summary>
        /// Called when a property has changed - to call event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _title = string.Empty;
        private string _tooltip = string.Empty;

        /// <summary>
        /// Instance related (per Framework GUID) groupID for the instance.
        /// </summary>
        /// <remarks>
        /// One instance per Framework GUID.
        /// </remarks>
        public abstract Guid Id { get; }

        /// <summary>
        /// For Hierarchical groups - optional - default null.
        /// </summary>
        public virtual Guid? ParentGroupId => null;

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        protected WorkSpaceToolbarPluginGroup()
        {
        }
        #endregion
    }
}
