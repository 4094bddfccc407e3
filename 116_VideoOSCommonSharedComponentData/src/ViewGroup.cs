using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Common.SharedComponent.Data
{
    /// <summary>
    /// The top of a view group tree: its properties and groups.
    /// </summary>
    public class ViewGroup : PropertyBase
    {
        private readonly List<Group> _groups = new List<Group>();

        public ViewGroup()
            : base("viewgroup")
        {
        }

        /// <summary>
        /// The namespace of the viewgroup element.
        /// </summary>
        public string XmlNamespace { get; set; }

        public List<Group> Groups
        {
            get { return _groups; }
        }

        public override void ReadXml(XmlReader reader)
        {
            ReadElement(reader);
        }

        protected override void ReadChild(string name, XmlReader reader)
        {
            if (name == "group")
            {
                var group = new Group();
                group.ReadXml(reader);
                _groups.Add(group);
            }
        }

        /// <summary>
        /// Writes the view group with all its groups.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            WriteStart(writer);
            foreach (Group group in _groups)
            {
                group.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the view group's own element and properties.
        /// </summary>
        public override void WriteXmlFragment(XmlWriter writer)
        {
            WriteStart(writer);
            writer.WriteEndElement();
        }

        private void WriteStart(XmlWriter writer)
        {
            writer.WriteStartElement("viewgroup", XmlNamespace ?? string.Empty);
            base.WriteXml(writer);
            WriteProperty(writer);
        }
    }
}
