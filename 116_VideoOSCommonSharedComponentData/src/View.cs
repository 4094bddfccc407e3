using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.Common.SharedComponent.Data
{
    /// <summary>
    /// A view: its layout type, its properties (the layout itself in LayoutProperty) and its items.
    /// </summary>
    public class View : PropertyBase
    {
        /// <summary>
        /// The property that holds the view's layout as XML.
        /// </summary>
        public const string LayoutPropertyName = "LayoutProperty";

        private readonly List<ViewItem2> _viewItems = new List<ViewItem2>();

        public View()
            : base("view")
        {
        }

        /// <summary>
        /// The layout's type name, as the known view layouts are keyed.
        /// </summary>
        public string ViewLayoutType { get; set; }

        public List<ViewItem2> ViewItems
        {
            get { return _viewItems; }
        }

        /// <summary>
        /// The view's layout: the known layout of its type, else the one its LayoutProperty holds, else null.
        /// </summary>
        public VideoOS.Common.SharedComponent.Data.ViewLayout.ViewLayout ViewLayout
        {
            get
            {
                VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData known;
                if (ViewLayoutType != null && new KnownViewLayouts().TryGetValue(ViewLayoutType, out known))
                {
                    return new VideoOS.Common.SharedComponent.Data.ViewLayout.ViewLayout
                    {
                        ViewLayoutType = known.Layout.ViewLayoutType,
                        Id = known.Layout.Id,
                        ViewItems = known.Layout.ViewItems.Select(item => new VideoOS.Common.SharedComponent.Data.ViewLayout.ViewItem { Position = item.Position, Size = item.Size }).ToList()
                    };
                }
                string layoutXml;
                if (Properties.TryGetValue(LayoutPropertyName, out layoutXml) && !string.IsNullOrEmpty(layoutXml))
                {
                    using (var reader = new StringReader(layoutXml))
                    {
                        return (VideoOS.Common.SharedComponent.Data.ViewLayout.ViewLayout)new XmlSerializer(typeof(VideoOS.Common.SharedComponent.Data.ViewLayout.ViewLayout)).Deserialize(reader);
                    }
                }
                return null;
            }
        }

        public override void ReadXml(XmlReader reader)
        {
            ReadElement(reader);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            ReadAttributes(reader);
            string viewLayoutType = reader.GetAttribute("viewlayouttype");
            if (viewLayoutType != null)
            {
                ViewLayoutType = viewLayoutType;
            }
        }

        protected override void ReadChild(string name, XmlReader reader)
        {
            if (name == "viewitem")
            {
                var viewItem = new ViewItem2();
                viewItem.ReadXml(reader);
                _viewItems.Add(viewItem);
            }
        }

        /// <summary>
        /// Writes the view with its items.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            WriteStart(writer);
            foreach (ViewItem2 viewItem in _viewItems)
            {
                viewItem.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the view's own element and properties.
        /// </summary>
        public override void WriteXmlFragment(XmlWriter writer)
        {
            WriteStart(writer);
            writer.WriteEndElement();
        }

        private void WriteStart(XmlWriter writer)
        {
            writer.WriteStartElement("view");
            base.WriteXml(writer);
            writer.WriteAttributeString("viewlayouttype", ViewLayoutType ?? string.Empty);
            WriteProperty(writer);
        }
    }
}
