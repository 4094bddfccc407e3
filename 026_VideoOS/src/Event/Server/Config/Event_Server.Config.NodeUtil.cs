    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;

    namespace VideoOS.Event.Server.Config
    {
        /// <summary>
        /// Utility class for processing XML nodes
        /// </summary>
        class NodeUtil
        {
            private NodeUtil()
            {
            }

            /// <summary>
            /// Returns an empty string, never null, when the child element is missing, so callers
            /// can't tell a missing element from an empty one.
            /// </summary>
            internal static string InnerText(XmlNode node, string id)
            {
                XmlElement element;
                if ((element = node[id]) != null)
                    return element.InnerText;
                return "";
            }

            /// <summary>
            /// Missing element or any conversion failure yields defaultInt.
            /// </summary>
            internal static int InnerInt(XmlNode node, string id, int defaultInt)
            {
                XmlElement element;
                int result;
                if ((element = node[id]) != null)
                {
                    try
                    {
                        // Parses in base 10 only. Text that is not a base-10 number or does not
                        // fit in an int falls into the catch below.
                        result = Convert.ToInt32(element.InnerText, 10);
                    }
                    catch (Exception)
                    {
                        result = defaultInt;
                    }
                }
                else
                    return defaultInt;
                return result;
            }

            /// <summary>
            /// Missing element or unparseable text yields defaultBool. Only format and
            /// null-reference failures are caught; any other exception reaches the caller.
            /// </summary>
            internal static bool InnerBool(XmlNode node, string id, bool defaultBool)
            {
                XmlElement element;
                bool result;
                if ((element = node[id]) != null)
                {
                    try
                    {
                        // Accepts only "True" or "False", case-insensitive with surrounding
                        // whitespace allowed. Values such as "1" or "yes" throw and fall back to
                        // defaultBool.
                        result = Convert.ToBoolean(element.InnerText, CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex) when ((ex is FormatException || ex is NullReferenceException))
                    {
                        result = defaultBool;
                    }
                }
                else
                    return defaultBool;
                return result;
            }

            /// <summary>
            /// A node list is expected to be text-nodes with a single value in each.
            /// Into enterprise does not support lists in any other way.
            /// </summary>
            /// <remarks>
            /// A node list is expected to be text-nodes with a single value in each.
            /// Into enterprise does not support lists in any other way.
            /// </remarks>
            internal static Hashtable InnerList(XmlNode node)
            {
                // Only the keys matter; each value is an empty string. A null node gives an empty
                // table.
                Hashtable result = new Hashtable();
                if (node != null)
                {
                    try
                    {
                        // Hashtable.Add throws on a duplicate key, and the catch below swallows
                        // it. Iteration then stops, so only the entries before the duplicate are
                        // kept.
                        foreach (XmlNode childNode in node)
                        {
                            string key = childNode.InnerText;
                            // Children with empty text are skipped.
                            if (!string.IsNullOrEmpty(key))
                                result.Add(key, "");
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return result;
            }

            /// <summary>
            /// A node list is expected to be text-nodes with attributes.
            /// Into enterprise does not support lists in any other way.
            /// </summary>
            /// <remarks>
            /// A node list is expected to be text-nodes with attributes.
            /// Into enterprise does not support lists in any other way.
            /// </remarks>
            internal static Hashtable InnerListAttr(XmlNode node, string attr1, string attr2)
            {
                // A null node gives an empty table.
                Hashtable result = new Hashtable();
                if (node != null)
                {
                    try
                    {
                        foreach (XmlNode childNode in node)
                        {
                            // A child missing either attribute throws a null reference. The catch
                            // ends the loop, so later children are dropped. A duplicate key ends
                            // it the same way.
                            string key = childNode.Attributes[attr1].InnerText;
                            string data = childNode.Attributes[attr2].InnerText;
                            // Pairs where either value is empty are skipped rather than stored.
                            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(data))
                                result.Add(key, data);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return result;
            }

            internal static List<string> InnerStringList(XmlNode node)
            {
                // Unlike InnerList, duplicates are kept and document order is preserved. Empty
                // texts are skipped.
                List<string> result = new List<string>();
                if (node != null)
                {
                    try
                    {
                        foreach (XmlNode childNode in node)
                        {
                            string key = childNode.InnerText;
                            if (!string.IsNullOrEmpty(key))
                                result.Add(key);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return result;
            }
        }
    }
