using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.EmptyContentType
{
    /// <summary>
    /// The content type of a view position that shows nothing (an <see cref="EmptyViewItem"/>); it is no setup item.
    /// </summary>
    public class EmptyContentType : ContentTypeBase
    {
        /// <summary>
        /// This build's own id: the empty content type is never stored or named by id outside the client.
        /// </summary>
        public override Guid Id => new Guid("3F0C7A52-9E41-4B6D-8D2E-5A7C1B9E6F04");

        public override bool PluginLicenseOk => true;

        public override bool PrintableLive => false;

        public override bool PrintableBrowse => false;

        public override bool PrintableSetup => false;

        public override bool HideSetupItem => true;

        public override string TreeNodeText => string.Empty;

        public override Type ViewItemType => typeof(EmptyViewItem);

        public override ViewItemBase GenerateViewItem()
        {
            return GenerateViewItem(Guid.NewGuid());
        }

        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new EmptyViewItem(uniqueIdentifier);
        }

        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            return new EmptyContentHolder(viewItem, workroom);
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
