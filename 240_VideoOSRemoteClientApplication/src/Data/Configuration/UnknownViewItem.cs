using System.Xml;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// A ViewItem used to generate an archived version of a ViewItem that 
    /// is not loadable in the client. 
    /// </summary>
    public partial class UnknownViewItem : ViewItemBase
    {
        /// <summary>
        /// This holds the source node so it can be written back out verbatim. It stays null when
        /// the parameterless constructor is used.
        /// </summary>
        private XmlNode _node;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownViewItem"/> class.
        /// </summary>
        public UnknownViewItem()
            : base("Unknown ViewItem")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownViewItem"/> class.
        /// </summary>
        /// <param name="viewItemNode">The view item node.</param>
        public UnknownViewItem(XmlNode viewItemNode)
            : base(viewItemNode)
        {
            // The node is kept by reference, so later changes to that XML document appear in the
            // serialized output.
            _node = viewItemNode;
        }

        /// <summary>
        /// Serializes the view item.
        /// </summary>
        /// <param name="xmlTextWriter">The XML text writer.</param>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            // Rewrites the source XmlNode to the TextWriter
            xmlTextWriter.WriteRaw(_node.InnerXml);
        }

        /// <summary>
        /// Gets the serialize type string.
        /// </summary>
        /// <value>The serialize type string.</value>
        public override string SerializeTypeString
        {
            get
            {
                try
                {
                    // This falls back to the base type string when the node is null or has no
                    // "type" attribute. Either case surfaces as an exception that is caught here.
                    return _node.Attributes["type"].InnerText;
                }
                catch
                {
                    return base.SerializeTypeString;
                }
            }
        }
    }
}
