using System.Drawing;
using System.Xml;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.SequenceExplorerType
{
    /// <summary>
    /// Sequence/thumbnail explorer in Remote Client
    /// </summary>
    public class SequenceExplorerContentType : ContentTypeBase
    {
        /// <summary>
        /// Id.
        /// </summary>
        public override System.Guid Id
        {
            // Fixed identity of this content type; changing it breaks references to existing
            // stored views.
            get { return new System.Guid("ABA24DC2-EC86-49DA-93FF-ABD9443CBC40"); }
        }

        /// <summary>
        /// Is the thumbnail explorer printable in browse mode
        /// </summary>
        public override bool PrintableBrowse
        {
            get { return false; }
        }

        /// <summary>
        /// Is the thumbnail explorer printable in live
        /// </summary>
        public override bool PrintableLive
        {
            get { return false; }
        }

        /// <summary>
        /// Is the thumbnail explorer printable in setup
        /// </summary>
        public override bool PrintableSetup
        {
            get { return false; }
        }

        /// <summary>
        /// Is the thumbnail explorer licensed? Always true
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        /// Always hide setup
        /// </summary>
        public override bool HideSetupItem
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Properties, returns null - no properties exist
        /// </summary>
        /// <param name="viewItem">View item</param>
        /// <param name="controllerManager">Controller</param>
        public override ContentPropertiesControlBase GeneratePropertiesControl
            (ViewItemBase viewItem, IControllerManager controllerManager)
        {
            // Returns null because there is no properties panel for this type.
            return null;
        }

        /// <summary>
        /// Generate Sequence content holder
        /// </summary>
        /// <param name="viewItem">View item</param>
        /// <param name="controllerManager">Controller</param>
        /// <returns>Content holder</returns>
        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IControllerManager controllerManager)
        {
            return new SequenceExplorerContentHolder(viewItem, controllerManager);
        }

        /// <summary>
        /// Generate view item
        /// </summary>
        /// <returns>View item</returns>
        public override ViewItemBase GenerateViewItem()
        {
            return new SequenceExplorerViewItem();
        }

        /// <summary>
        /// Type of view item
        /// </summary>
        public override System.Type ViewItemType
        {
            get
            {
                return typeof(SequenceExplorerViewItem);
            }
        }

        /// <summary>
        /// Image used in tree
        /// </summary>
        public override Image TreeNodeImage
        {
            // A blank 16x16 bitmap, created new on each read, matching the empty tree text and the
            // hidden setup item.
            get { return new Bitmap(16, 16); }
        }

        /// <summary>
        /// Text used in tree
        /// </summary>
        public override string TreeNodeText
        {
            get { return ""; }
        }

        /// <summary>
        /// Visitor for plugins
        /// </summary>
        /// <param name="visitor">Visitor</param>
        /// <returns>Visitor return value</returns>
        public override object AcceptVisitor(IContentTypeVisitor visitor)
        {
            return visitor.Visit(this);
        }
    }

    internal class SequenceExplorerViewItem : ViewItemBase
    {
        /// <summary>
        /// "SequenceExplorer" is the type key for this view item; SetWpfControl uses the same key.
        /// </summary>
        public SequenceExplorerViewItem() : base("SequenceExplorer")
        {
        }

        public SequenceExplorerViewItem(XmlNode viewItemNode) : base(viewItemNode)
        {
        }

        /// <summary>
        /// Writes nothing, because this item has no settings to persist.
        /// </summary>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
        }
    }
}
