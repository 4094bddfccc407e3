/*
 * Describes the carousel content type to the Remote Client host. It gives a fixed identity, a tree
 * node image and label, flags that turn off printing and database export, and factories for the
 * view item, the content holder that displays it and the properties control that edits it. The
 * constructor loads the string table and the tree image from this assembly's embedded resources.
 * Each factory returns a new object on every call.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;

using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    public class CarrouselContentType : ContentTypeBase, IContentTypePlugin
    {
        /// <summary>
        /// When adding files as embedded resources with the Studio plugin project, please remember to
        /// put the resource files in a folder called "resources".
        /// </summary>
        protected ResourceManager _stringResourceManager;
        /// <summary>
        /// Because this is static, every construction reloads it, and all instances return the
        /// image loaded by the most recent one.
        /// </summary>
        protected static Image _treeNodeImage;

        public CarrouselContentType()
        {
            // Initialize resources.
            Assembly assembly = Assembly.GetExecutingAssembly();
            string assemblyName = assembly.GetName().Name;
            _stringResourceManager = new ResourceManager(assemblyName + ".resources.Strings", Assembly.GetExecutingAssembly());
            // If the embedded image is missing or renamed, the constructor throws. The stream is
            // not closed here, since Image.FromStream needs it open for as long as the image
            // lives.
            _treeNodeImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName + ".resources.View - Carousel 16 n g.gif"));
        }

        public override Guid Id
        {
            // A new Guid is parsed from the same fixed string on each call, so the value is
            // identical across calls and instances.
            get { return new Guid("AF5929D4-0986-4de7-928E-C0353CE9F03F"); }
        }

        public override bool PrintableLive
        {
            get { return false; }
        }

        public override bool PrintableBrowse
        {
            get { return false; }
        }

        public override bool PrintableSetup
        {
            get { return false; }
        }

        public override bool DatabaseExportable
        {
            get { return false; }
        }

        /* TreeNode specific ************************************************/

        public override Image TreeNodeImage
        {
            get { return _treeNodeImage; }
        }

        public override string TreeNodeText
        {
            get { return _stringResourceManager.GetString("SystemControlTreeNodeText"); }
        }

        /* ViewItem specific *************************************************/

        public override Type ViewItemType
        {
            get { return typeof(CarrouselViewItem); }
        }

        public override ViewItemBase GenerateViewItem()
        {
            return new CarrouselViewItem();
        }

        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, ControllerManager controllerManager)
        {
            return new CarrouselContentHolder(viewItem, controllerManager);
        }

        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, ControllerManager controllerManager)
        {
            // The cast throws InvalidCastException for any view item that is not a
            // CarrouselViewItem.
            return new CarrouselPropertiesControl((CarrouselViewItem)viewItem, controllerManager);
        }
    }
}
