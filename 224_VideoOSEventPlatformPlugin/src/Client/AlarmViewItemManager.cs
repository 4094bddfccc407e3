using System;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.Event.PlatformPlugin.Client
{
    /// <summary>
    /// A ViewItemManager has two main purposes:
    /// 1) Provide a UserControl for drawing of the ViewItem in both Online and Setup mode.
    /// 2) Provide a UserControl for editing properties of the ViewItem.
    /// Note: A single instance of the ViewItemManager will exist for a NOT-Maximized ViewItem while multiple instances are
    ///  used for maximized ViewItems. Some configuration/properties methods will only be called on the single instance,
    ///  some only on the 'maximized instances' and some on both.
    /// </summary>
    public class AlarmViewItemManager : ViewItemManager
    {
        /// <summary>
        /// Keys for values stored through GetProperty and SetProperty. Renaming one orphans values
        /// already saved under the old key.
        /// </summary>
        private string SHOWNAVTREE = "ShowTreeView";
        private string MAXROWS = "MaxRows";
        private string EVENTMODE = "EventMode";
        private string COLUMNCONFIGURATION = "ColumnConfiguration";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AlarmViewItemManager()
            : base("AlarmViewItemManager")
        { }

        /// <summary>
        /// Generate an online/setup user control that can draw the images.
        /// </summary>
        /// <returns></returns>
        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            ViewItemUserControl uc = new AlarmViewItemUserControl(this);
            return uc;
        }

        /// <summary>
        /// Generate properties user control.
        /// </summary>
        /// <returns></returns>
        public override PropertiesUserControl GeneratePropertiesUserControl()
        {
            return new AlarmViewPropertiesUserControl(this);
        }

        #region Public properties
        /// <summary>
        /// Gets flag for showing or hiding tree view.
        /// </summary>
        public bool ShowTreeView
        {
            get
            {
                string value = GetProperty(SHOWNAVTREE);
                bool show;
                // A missing or unparseable value means the tree is shown.
                if (bool.TryParse(value, out show))
                    return show;
                else
                    return true;
            }
            
            set
            {
                // Stored as "True" or "False", which bool.TryParse reads back.
                string newValue = value.ToString();
                if (!newValue.Equals(this.ShowTreeView))
                {
                    SetProperty(SHOWNAVTREE, newValue);
                    // Each accepted change is persisted immediately.
                    SaveProperties();
                }
            }
        }

        /// <summary>
        /// Gets the max number of rows to be shown in the result grid.
        /// </summary>
        public int MaxRows
        {
            get
            {
                string value = GetProperty(MAXROWS);
                int maxRows;
                // Defaults to 100 when unset. A stored value is returned as is, without the 1..999
                // clamp.
                if (int.TryParse(value, out maxRows))
                    return maxRows;
                else
                    return 100;
            }

            set
            {
                int newValue = value;
                // Clamped to 1..999: 0 becomes 1 and 1500 becomes 999.
                if (newValue < 1)
                    newValue = 1;
                if (newValue > 999)
                    newValue = 999;

                string newstrValue = newValue.ToString();
                if (!newstrValue.Equals(this.MaxRows))
                {
                    SetProperty(MAXROWS, newstrValue);
                    SaveProperties();
                }
            }
        }

        /// <summary>
        /// Gets or sets flag to indicate if the view item should display alarms or events.
        /// </summary>
        public bool EventMode
        {
            get
            {
                string value = GetProperty(EVENTMODE);
                bool eventMode;
                // Defaults to false, so an unset view item shows alarms.
                if (bool.TryParse(value, out eventMode))
                    return eventMode;
                else
                    return false;
            }
            set
            {
                string newValue = value.ToString();
                if (!newValue.Equals(this.EventMode))
                {
                    SetProperty(EVENTMODE, newValue);
                    SaveProperties();
                }
            }
        }

        /// <summary>
        /// Gets or sets the string for which columns to display.
        /// </summary>
        public string ColumnConfiguration
        {
            get
            {
                return GetProperty(COLUMNCONFIGURATION);
            }
            set
            {
                // value must not be null, because calling Equals on it would throw
                // NullReferenceException.
                if (!value.Equals(this.ColumnConfiguration))
                {
                    SetProperty(COLUMNCONFIGURATION, value);
                    SaveProperties();
                }
            }
        }
        #endregion
    }
}
