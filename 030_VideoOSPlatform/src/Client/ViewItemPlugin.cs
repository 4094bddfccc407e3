using System;
using System.Drawing;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// The <see cref="ViewItemPlugin"/> contains everything that is not stored in configuration file. This means the <see cref="ViewItemPlugin"/> contains methods to dump information during runtime
    /// Every <see cref="Item"/> should have a <see cref="ViewItemPlugin"/> as base
    /// </summary>
    public abstract class ViewItemPlugin
    {
        /// <summary>
        /// Id will be unique per ViewItemPlugin
        /// </summary>
        public abstract Guid Id
        {
            // Identity of the plugin type. It differs from ViewItemManager.UniqueIdentifier, which
            // is new for every manager instance.
            get;
        }

        /// <summary>
        /// Icon (small) that visually represents the ViewItemPlugin
        /// 
        /// Size should be 16x16
        /// </summary>
        public virtual Image Icon
        {
            // A plug-in that gives its icon as an IconSource leaves this null.
            get { return null; }
        }

        /// <summary>
        /// Icon that visually represents the ViewItemPlugin, as an icon source (16x16)
        /// </summary>
        public virtual VideoOS.Platform.UI.Controls.VideoOSIconSourceBase IconSource { get; protected set; }

        /// <summary>
        /// ViewItemPlugin name
        /// 
        /// This name is internal and needs not be unique
        /// 
        /// Please name a natural resource string for the name.
        /// </summary>
        public abstract string Name
        {
            get;
        }

        /// <summary>
        /// Factory method that will generate a ViewItemManager
        /// 
        /// Objects of this type will be friendly with multiple calls
        /// </summary>
        /// <returns>The new ViewItemManager</returns>
        public abstract ViewItemManager GenerateViewItemManager();

        /// <summary>
        /// Plugin initialisation
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Plugin termination
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// This is used for ViewItemPlugins that are registered in VideoOS.Platform.Client.ViewItemPlugin.GeneratedIds but should not be
        /// presented in Camera setup as they are an option to another plugin.
        /// </summary>
        public virtual bool HideSetupItem
        {
            get
            {
                // By default the plugin is listed in setup. Override to return true to hide it
                // there.
                return false;
            }
        }

        /// <summary>
        /// This is used for ViewItemPlugins that are runtime internal and not shipped and should not be
        /// permamnent in a view.
        /// </summary>
        internal virtual bool PreventInclusion
        {
            get
            {
                // Internal, so only this assembly can override it. The base returns false, so
                // plugins are included by default.
                return false;
            }
        }

        /// <summary>
        /// If the client is requested to do a print of the view that contains this ViewItem.
        /// </summary>
        public virtual bool IsPrintEnabled
        {
            get
            {
                // Printing is on by default. Override to return false to leave this item out of a
                // print.
                return true;
            }
        }
    }
}
