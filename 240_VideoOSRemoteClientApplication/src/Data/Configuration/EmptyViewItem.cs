/*
 * A view item with no content of its own: the parameterless constructor names it "Empty ViewItem"
 * and SerializeViewItem writes nothing.
 */
using System.Xml;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    public partial class EmptyViewItem : ViewItemBase
    {
        public EmptyViewItem()
            : base("Empty ViewItem")
        {
        }

        public EmptyViewItem(XmlNode viewItemNode)
            : base(viewItemNode)
        {
        }

        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
        }
    }
}
