/*
 * Small helpers over XmlNode used by the rule parsers: typed attribute reads that report failure
 * instead of throwing, exact element-name checks, descendant lookup by tag and collection of child
 * texts.
 */
using System;
using System.Linq;
using System.Xml;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    internal static class XmlNodeExtensions
    {
        /// <summary>
        /// Returns false with a default value when the attribute is absent or TypeHelper.FromString
        /// throws ArgumentException; with capitalize set, "true" becomes "True" before conversion.
        /// </summary>
        public static bool HasAttribute<T>(this XmlNode node, string attributeName, out T attributeValue, bool capitalize = false)
        {
            attributeValue = default;
            var attribute = node.Attributes?[attributeName];

            if (attribute == null)
            {
                return false;
            }

            try
            {
                var str = attribute.Value;

                attributeValue = TypeHelper.FromString<T>(capitalize ? UppercaseFirst(str) : str, "Invalid {0}: '{1}'");
            }
            catch (ArgumentException)
            {
                return false;
            }

            return true;
        }

        public static bool HasAttributeWithValue(this XmlNode node, string attributeName, string expectedValue)
        {
            return HasAttribute(node, attributeName, out string value) && expectedValue.Equals(value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Name comparison is ordinal and case-sensitive; with expectedChild set, an element
        /// without children also fails.
        /// </summary>
        public static bool IsValid(this XmlNode node, string expectedName, bool expectedChild = false)
        {
            if (!string.Equals(node.Name, expectedName))
            {
                return false;
            }

            if (expectedChild && !node.HasChildNodes)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null for a null list, otherwise one InnerText per node in document order.
        /// </summary>
        public static string[] GenerateArray(this XmlNodeList nodes)
        {
            return nodes?.Cast<XmlNode>().Select(s => s.InnerText).ToArray();
        }

        public static XmlNode GetNodeByTagName(this XmlNode node, string id)
        {
            // The .// path returns the first matching descendant at any depth, or null; a null
            // node gives null.
            return node?.SelectSingleNode(".//" + id);
        }

        /// <summary>
        /// Only the first character is upper-cased; null or empty input gives an empty string.
        /// </summary>
        private static string UppercaseFirst(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }

            return str.Substring(0, 1).ToUpperInvariant() + str.Substring(1);
        }
    }
}
