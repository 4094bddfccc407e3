using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.UnknownContentType.resources;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.UnknownContentType
{
    /// <summary>
    /// The content type of a view item whose type the client cannot create (an <see cref="UnknownViewItem"/>, for
    /// example of a plug-in that is not installed): its holder says that the plug-in is not available.
    /// </summary>
    public class UnknownContentType : ContentTypeBase
    {
        /// <summary>
        /// This build's own id: the unknown content type is never stored or named by id outside the client.
        /// </summary>
        public override Guid Id => new Guid("8B2E6D14-70A3-4C59-B1F8-2D6E9A4C3B71");

        public override bool PluginLicenseOk => true;

        public override bool PrintableLive => false;

        public override bool PrintableBrowse => false;

        public override bool PrintableSetup => false;

        public override bool HideSetupItem => true;

        public override string TreeNodeText => Strings.SystemControlTreeNodeText;

        public override Type ViewItemType => typeof(UnknownViewItem);

        public override ViewItemBase GenerateViewItem()
        {
            return GenerateViewItem(Guid.NewGuid());
        }

        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new UnknownViewItem(uniqueIdentifier);
        }

        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            return new UnknownContentHolder(viewItem, workroom);
        }

        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            return null;
        }

        public override object AcceptVisitor(IContentTypeVisitor visitor)
        {
            return visitor.Visit(this);
        }
    }
}
