/*
 * A view group's group is read from and written to XML as a "group" element that nests further
 * groups and views, giving a recursive tree. ReadXml hands the element to the base reader, and the
 * two overrides take the group's smartClientId attribute and build a Group or View for each child
 * element, which reads itself the same way. Writing goes through one shared start step (element,
 * base content, smartClientId, properties) before children, so attributes always come before any
 * child element as XmlWriter requires. WriteXml writes the whole subtree, WriteXmlFragment only
 * the group itself.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Common.SharedComponent.Data
{
    /// <summary>
    /// A group of a view group: its subgroups and views.
    /// </summary>
    public class Group : PropertyBase
    {
        /// <summary>
        /// Children kept in document order; the Groups and Views getters hand out these same lists,
        /// so callers add to them directly.
        /// </summary>
        private readonly List<Group> _groups = new List<Group>();
        private readonly List<View> _views = new List<View>();
        /// <summary>
        /// Empty means no client id: it is then not written, and that is also what a missing
        /// attribute reads as.
        /// </summary>
        private Guid _smartClientId = Guid.Empty;

        public Group()
            : base("group")
        {
        }

        public List<Group> Groups
        {
            get { return _groups; }
        }

        public List<View> Views
        {
            get { return _views; }
        }

        /// <summary>
        /// The client that saved the group, written as the smartClientId attribute unless empty.
        /// </summary>
        public Guid SmartClientId
        {
            // Write-only; the value is only seen again through the attribute WriteStart writes.
            set { _smartClientId = value; }
        }

        public override void ReadXml(XmlReader reader)
        {
            ReadElement(reader);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            ReadAttributes(reader);
            string smartClientId = reader.GetAttribute("smartClientId");
            Guid id;
            // A missing or unparsable attribute gives Guid.Empty instead of throwing, and such a
            // group is then written without the attribute.
            _smartClientId = smartClientId != null && Guid.TryParse(smartClientId, out id) ? id : Guid.Empty;
        }

        protected override void ReadChild(string name, XmlReader reader)
        {
            // Only "group" and "view" children are kept; any other child name adds nothing to the
            // group.
            switch (name)
            {
                case "group":
                    var group = new Group();
                    group.ReadXml(reader);
                    _groups.Add(group);
                    break;
                case "view":
                    var view = new View();
                    view.ReadXml(reader);
                    _views.Add(view);
                    break;
            }
        }

        /// <summary>
        /// Writes the group with its subgroups and views.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            // Subgroups are written before views, so on reading them back each list keeps its
            // order.
            WriteStart(writer);
            foreach (Group group in _groups)
            {
                group.WriteXml(writer);
            }
            foreach (View view in _views)
            {
                view.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the group's own element and properties.
        /// </summary>
        public override void WriteXmlFragment(XmlWriter writer)
        {
            // Same element and properties as WriteXml but no subgroups or views, e.g. for storing
            // a group without its contents.
            WriteStart(writer);
            writer.WriteEndElement();
        }

        private void WriteStart(XmlWriter writer)
        {
            writer.WriteStartElement("group");
            // The base content and the smartClientId attribute come before WriteProperty because
            // XmlWriter needs attributes written before any child content of the element.
            base.WriteXml(writer);
            if (_smartClientId != Guid.Empty)
            {
                writer.WriteAttributeString("smartClientId", _smartClientId.ToString());
            }
            WriteProperty(writer);
        }
    }
}
