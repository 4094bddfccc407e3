using System.Xml;

namespace VideoOS.Mobile.Configuration
{
    /// <summary>
    /// The &lt;add key="..." value="..."/&gt; entries of a section node of the server's configuration file.
    /// </summary>
    public static class ConfigXmlNodeExtensions
    {
        /// <summary>
        /// The value of the entry with this key, or null where the node or the entry is not there.
        /// </summary>
        public static string GetConfigEntry(this XmlNode node, string key)
        {
            return FindEntry(node, key)?.Attributes?["value"]?.Value;
        }

        /// <summary>
        /// Sets the value of the entry with this key, adding the entry where the section has none.
        /// </summary>
        public static void InsertКеyValue(this XmlNode node, string key, string value)
        {
            var entry = (XmlElement)FindEntry(node, key);
            if (entry == null)
            {
                entry = node.OwnerDocument.CreateElement("add");
                entry.SetAttribute("key", key);
                node.AppendChild(entry);
            }
            entry.SetAttribute("value", value);
        }

        private static XmlNode FindEntry(XmlNode node, string key)
        {
            if (node == null) return null;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "add" && child.Attributes?["key"]?.Value == key)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
