using VideoOS.RemoteClient.Application.Controllers.Workroom;
using System;
using System.Drawing;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.Transact.Version;


namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// A <a href="ContentType.html">content type</a> class that describes the transact view item.
    /// </summary>
    [Serializable]
    public class TransactContentType : ContentTypeBase, IContentTypePlugin
    {
        /// <summary>
        /// Gets an image that will be used for the tree node in the content chooser.
        /// </summary>
        public override Image TreeNodeImage
        {
            // A new bitmap is created on every read of this property.
            get { return VersionConstants.TransactIcon.ToBitmap(); }
        }

        /// <summary>
        /// Gets the plugin id that uniquely identifies this <see cref="ContentTypeBase"/> to the system.
        /// </summary>
        public override Guid Id
        {
            // This fixed GUID identifies the content type in saved configurations, so changing it
            // orphans existing view items.
            get { return new Guid("1507A747-6D08-48a2-AE60-0BBC8E700CD0"); }
        }
        

        /// <summary>
        /// Returns a boolean value to determine whether this content type can be printed from the live tab.
        /// </summary>
        public override bool PrintableLive
        {
            // Printing is allowed from the browse tab only; the holder prints using the browse
            // time.
            get { return false; }
        }

        /// <summary>
        /// Returns a boolean value to determine whether this content type can be printed from the browse tab.
        /// </summary>
        public override bool PrintableBrowse
        {
            get { return true; }
        }

        /// <summary>
        /// Returns a boolean value to determine whether this content type can be printed from the setup mode.
        /// </summary>
        public override bool PrintableSetup
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a boolean value to determine whether this content type can be added to be exported in database.
        /// </summary>
        public virtual bool DatabaseExportable
        {
            get { return true; }
        }

        /// <summary>
        /// Gets/sets the name to use when the <a href="ApplicationConfiguration_Content_ContentChooser_ContentListTreeControl.html">tree node</a> is displayed.
        /// </summary>
        public override string TreeNodeText
        {
            get { return VersionConstants.PluginViewItemDisplayName; }
        }

        /// <summary>
        /// Gets the type of <a href="ApplicationConfiguration_ViewItemBase.html">ViewItem</a> associated with this content type.
        /// </summary>
        public override Type ViewItemType
        {
            get { return typeof(TransactViewItem); }
        }

        /// <summary>
        /// Generates a view item to represent this content type.
        /// </summary>
        /// <returns></returns>
        public override ViewItemBase GenerateViewItem()
        {
            // Delegates to the static factory so view items can also be created without a content
            // type instance.
            return CreateViewItem();
        }

        /// <summary>
        /// Generates a view item of the given identifier to represent this content type.
        /// </summary>
        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new TransactViewItem(uniqueIdentifier);
        }

        /// <summary>
        /// Creates and returns the transact view item.
        /// </summary>
        /// <returns></returns>
        public static ViewItemBase CreateViewItem()
        {
            TransactViewItem viewItem = new TransactViewItem();
            return viewItem;
        }

        /// <summary>
        /// Generates a content holder to house the view item associated with this content type.
        /// </summary>
        /// <param name="viewItem"></param>
        /// <param name="controllerManager"></param>
        /// <returns></returns>
        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            return new TransactContentHolder(viewItem, workroom);
        }

        /// <summary>
        /// Generates the content properties control to use when editing the view item details.
        /// </summary>
        /// <param name="viewItem"></param>
        /// <param name="controllerManager"></param>
        /// <returns></returns>
        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            // The cast requires the view item to be a TransactViewItem.
            return new TransactPropertiesControl((TransactViewItem)viewItem, workroom);
        }

        public bool IncludeInExport
        {
            get { return true; }
        }

   
   
    }
}
