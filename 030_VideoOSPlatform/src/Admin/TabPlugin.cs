using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Base class for making a plugin for the Administration Application. 
    /// </summary>
    public abstract class TabPlugin
    {
        #region Id and Kind
        /// <summary>
        /// Returns the Id that identifies this plugin - must have a unique Guid identifier in plugin
        /// </summary>
        public abstract Guid Id { get; }
        #endregion

        #region Name

        /// <summary>
        /// Returns the name to use for the Tab
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Returns an Image that represents the icon to show in the tab.
        /// </summary>
        /// <value>The icon.</value>
        public virtual Image Icon
        {
            // Null means the tab shows no icon.
            get { return null; }
        }
        #endregion

        #region KindId of Associated items

        /// <summary>
        /// Kind of item associated with the Tab, used to generate user controls and calls to it when it is available on the server
        /// matching the kind.
        /// </summary>
        public abstract Guid AssociatedKind { get; }

        #endregion

        #region Visible

        /// <summary>
        /// Generates the userinterface for this associated item when clicked.
        /// </summary>
        /// <param name="associatedItem"></param>
        /// <returns></returns>
        public abstract TabUserControl GenerateUserControl(Item associatedItem);

        /// <summary>
        /// Return true if this associated item should display a Tab linked to this plugin.
        /// </summary>
        /// <param name="associatedItem"></param>
        /// <returns></returns>
        public abstract bool IsVisible(Item associatedItem);

        #endregion

        #region Plugin init and close
        /// <summary>
        /// Init - Called when SpecificAdminControl is started
        /// </summary>
        public virtual void Init()
        {
            // Does nothing by default, so overrides need not call the base method.
            ;
        }

        /// <summary>
        /// Close - Called when the SpecificAdminControl is closed
        /// </summary>
        public virtual void Close()
        {
            // Does nothing by default.
            ;
        }
        #endregion

        /// <summary>
        /// Overriding this method allows a plugin to produce a list of additional properties
        /// to be added to the configuration report
        /// </summary>
        /// <param name="item">The currently selected item</param>
        /// <returns>Dictionary with configuration report properties, null if no additional properties</returns>
        public virtual Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            // Null means the plugin adds no properties to the report.
            return null;
        }

    }
}
