using VideoOS.RemoteClient.Application.Controllers.Workroom;
using System;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using System.Reflection;
using ZaldaDex;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.Transact.Base;
using VideoOS.RemoteClient.Plugin.Alert.Properties;
using VideoOS.RemoteClient.Application.Common.Events.AcceptDrag;
namespace VideoOS.RemoteClient.Plugin.Alert
{
    /// <summary>
    /// Content type used to generate the instances of the Alert content used in Calbevia  
    /// </summary>
    [Serializable]
    public class AlertImageContentType : ContentTypeBase, IContentTypePlugin
    {
        /// <summary>
        /// The tree node image.
        /// </summary>
        public override Image TreeNodeImage
        {
            get
            {
                // Builds a new ImageList on every get, with magenta as the transparent colour, and
                // returns the single resource image.
                Assembly ass = Assembly.GetExecutingAssembly();
                string assName = this.GetType().Namespace;
                System.Windows.Forms.ImageList _images = new System.Windows.Forms.ImageList();
                _images.TransparentColor = Color.Magenta;
                      _images.Images.Add(Resources.Image_Document_16_n_i8); 
                return _images.Images[0];
            }
        }

        /// <summary>
        /// The id.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // Fixed id for this content type; changing it would unlink views that were saved
                // with it.
                return new Guid("330393A5-FEF3-44da-B48D-24E9E79FF629");
            }
        }

        /// <summary>
        /// The printable view item related to LiveMode.
        /// </summary>
        public override bool PrintableLive
        {
            get { return false; }
        }

        /// <summary>
        /// The printable view item related to Browse mode.
        /// </summary>
        public override bool PrintableBrowse
        {
            get { return false; }
        }

        /// <summary>
        /// The printable view item related to setup mode.
        /// </summary>
        public override bool PrintableSetup
        {
            get { return false; }
        }

        /// <summary>
        /// True if export can be enabled.
        /// Must return false in the alert plugin.
        /// </summary>
        public virtual bool DatabaseExportable
        {
            // This content type can never be exported.
            get { return false; }
        }

        /// <summary>
        /// The tree node text.
        /// </summary>
        public override string TreeNodeText
        {
            get { return "Alert Image"; }
        }

        /// <summary>
        /// The type of ViewItem that this Content Type supports.
        /// </summary>
        public override Type ViewItemType
        {
            get
            {
                return typeof(AlertImageViewItem);
            }
        }

        /// <summary>
        /// Generates a view item.
        /// </summary>
        /// <returns>The ce view item.</returns>
        public override ViewItemBase GenerateViewItem()
        {
            return CreateViewItem();
        }

        /// <summary>
        /// Generates a view item of the given identifier.
        /// </summary>
        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new AlertImageViewItem(uniqueIdentifier, "Alert Image ViewItem");
        }

        /// <summary>
        /// A static method to create a view item. This is used by for example the content registration
        /// </summary>
        /// <returns>An CE view item</returns>
        public static ViewItemBase CreateViewItem()
        {
            // Every new view item starts with this name.
            ViewItemBase viewItem = new AlertImageViewItem("Alert Image ViewItem");
            return viewItem;
        }

        /// <summary>
        /// Generates the content connector.
        /// </summary>
        /// <param name="viewItem">The view item.</param>
        /// <param name="controllerManager">The controller manager.</param>
        /// <returns>An instance of the content holder.</returns>
        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            return new AlertImageContentHolder(viewItem, workroom);
        }

        /// <summary>
        /// Generates the properties control.
        /// </summary>
        /// <param name="viewItem">The view item.</param>
        /// <param name="controllerManager">The controller manager.</param>
        /// <returns>Always null; this content type has no properties control.</returns>
        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            // Returns null, so no properties panel is shown for this type.
            return null;
        }
    }
}
