/*
 * A catch-all response for any method name. It keeps the requestid and methodname elements through
 * the base class and stores every other child element as an XElement, then writes those elements
 * back in the order they were read.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Calbevia.AxWrapper.ImageServer
{
    [DataContract]
    public class CustomMethodResponse : MethodResponse
    {
        /// <summary>
        /// Passes a null method name on to the base constructor.
        /// </summary>
        public CustomMethodResponse()
            : this(null)
        {
        }

        public CustomMethodResponse(string methodName)
            : base(methodName)
        {
            Elements = new List<XElement>();
        }

        [DataMember]
        public IList<XElement> Elements { get; set; }
        /// <summary>
        /// Creates the list on demand, because Elements can be set to null through its public
        /// setter, and data contract deserialization does not run the constructor.
        /// </summary>
        public void Add(XElement element)
        {
            if (Elements == null)
                Elements = new List<XElement>();
            Elements.Add(element);
        }

        protected override void ReadElement(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "requestid":
                case "methodname":
                    base.ReadElement(reader);
                    break;

                default:
                    // XElement.Load takes the current element with its whole subtree and moves the
                    // reader past it, so unknown content of any shape is kept intact.
                    Add(XElement.Load(reader));
                    break;
            }
        }

        protected override void WriteInnerXml(XmlWriter writer)
        {
            if (Elements == null)
                return;
            foreach (var element in Elements)
            {
                element.WriteTo(writer);
            }
        }
    }
}
