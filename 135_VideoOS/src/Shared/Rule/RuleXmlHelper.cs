using System;
using System.Globalization;
using System.Collections;
using System.Text;
using System.Xml;
using System.IO;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Helper class for creating/converting ruletype XML and condition XML
    /// </summary>
    public sealed class RuleXmlHelper
    {
        private RuleXmlHelper()
        {
            // Private to avoid instantiation
        }

        #region private methods

        #endregion

        #region public methods

        /// <summary>
        /// Create XML to describe ruletype part of a rule  (RuleType, EventType, Sources and TimerValue)
        /// </summary>
        /// <param name="ruleType">type of rule</param>
        /// <param name="eventType">event type for event and Action/Stop rules</param>
        /// <param name="sources">sources list, for normally the triggering devices for event rules</param>
        /// <param name="timerValue">timer value, typically used for scheduled rules</param>
        /// <returns></returns>
        public static string MakeTypeXml(string ruleType, string eventType, string sources, string timerValue)
        {
            // The writer holds no XML declaration, so the result is a bare fragment that can be
            // embedded in larger rule XML.
            StringBuilder stringBuilder = new StringBuilder();
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
            writer.WriteStartElement("RuleType");
            writer.WriteAttributeString("type", ruleType);
            // Empty strings mean "omit the element"; a null eventType is not equal to "" and is
            // passed to the writer.
            if (eventType != "")
            {
                writer.WriteElementString("EventType", eventType);
            }
            if (sources != "")
            {
                // Sources is written unescaped, so it must already be well-formed XML, normally
                // the output of SourceListToXml with a Sources root.
                writer.WriteRaw(sources);
            }
            if (timerValue != "")
            {
                writer.WriteElementString("TimerValue", timerValue);
            }
            writer.WriteEndElement();
            // Closing flushes the writer into the StringBuilder; reading the builder before this
            // can return truncated XML.
            writer.Close();
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Separate XML for rule type into its individual items (ruleType, eventType, sourceXml, timerValue)
        /// </summary>
        /// <param name="xml">ruletype xml</param>
        /// <returns></returns>
        public static TypeHelper SeperateTypeXML(string xml)
        {
            // Items absent from the XML come back as empty strings rather than null, matching the
            // "" checks in MakeTypeXml.
            string ruleType = "";
            string eventType = "";
            string sourceXml = "";
            string timerValue = "";
            XmlTextReader xtr = new XmlTextReader(new StringReader(xml));
            // DTDs are ignored and no resolver is set, so no external entity or file is fetched
            // while parsing.
            xtr.DtdProcessing = DtdProcessing.Ignore;
            xtr.XmlResolver = null;
            xtr.Read();
            while (!xtr.EOF)
            {
                if (xtr.NodeType == XmlNodeType.Element)
                {
                    switch (xtr.Name)
                    {
                        case "RuleType":
                            // GetAttribute returns null when the type attribute is missing, so
                            // RuleType can be null even though the other fields default to "".
                            ruleType = xtr.GetAttribute("type");
                            break;
                        case "EventType":
                            eventType = xtr.ReadString();
                            break;
                        case "Sources":
                            // ReadOuterXml keeps the whole Sources element, so the result can be
                            // passed back to MakeTypeXml or SourceXmlToLists unchanged. It leaves
                            // the reader on the next node, so the loop continues without a Read.
                            sourceXml = xtr.ReadOuterXml();
                            continue;
                        case "TimerValue":
                            timerValue = xtr.ReadString();
                            break;
                    }
                }
                xtr.Read();
            }
            return new TypeHelper(ruleType, eventType, sourceXml, timerValue);
        }

        /// <summary>
        /// Convert XML for rule sources into Array lists of sources and groups
        /// </summary>
        /// <param name="xmlSource">rule sources xml</param>
        /// <returns></returns>
        public static SourcesHelper SourceXmlToLists(string xmlSource)
        {
            // Element nesting is not checked; any SourceId or GroupId element anywhere in the
            // input is collected, in document order.
            ArrayList sourceList = new ArrayList();
            ArrayList groupList = new ArrayList();
            XmlTextReader xtr = new XmlTextReader(new StringReader(xmlSource));
            xtr.DtdProcessing = DtdProcessing.Ignore;
            xtr.XmlResolver = null;
            while (xtr.Read())
            {
                if (xtr.NodeType == XmlNodeType.Element)
                {
                    switch (xtr.Name)
                    {
                        case "SourceId":
                            sourceList.Add(xtr.ReadString());
                            break;
                        case "GroupId":
                            groupList.Add(xtr.ReadString());
                            break;
                    }
                }
            }
            // Empty lists give zero-length arrays, never null, so callers can read Length
            // directly.
            return new SourcesHelper((string[])sourceList.ToArray(typeof(String)), (string[])groupList.ToArray(typeof(String)));
        }

        /// <summary>
        /// Convert rule sources lists to XML 
        /// </summary>
        /// <param name="sourcesHelper"></param>
        /// <returns></returns>
        public static string SourceListToXml(SourcesHelper sourcesHelper)
        {
            StringBuilder stringBuilder = new StringBuilder();
            XmlWriter writer = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
            // Both SourceList and GroupList elements are always written, even when empty, giving
            // for example a Sources element with two empty children.
            writer.WriteStartElement("Sources");
            writer.WriteStartElement("SourceList");
            foreach (string id in sourcesHelper.SourceList)
            {
                writer.WriteElementString("SourceId", id);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("GroupList");
            foreach (string id in sourcesHelper.GroupList)
            {
                writer.WriteElementString("GroupId", id);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Close();
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Check if xmlSource is to the triggering device (empty guid) only
        /// </summary>
        /// <param name="xmlSource"></param>
        /// <returns></returns>
        public static bool SourceIsTriggeringDevice(string xmlSource)
        {
            SourcesHelper sourceHelper = SourceXmlToLists(xmlSource);
            // Only a list holding exactly one source and no groups qualifies; the empty guid is
            // the marker for the device that raised the event.
            bool result = sourceHelper.SourceList.Length == 1 && sourceHelper.GroupList.Length == 0;
            if (result)
            {
                // The comparison is ordinal and against Guid.ToString's lowercase "D" format, so
                // an uppercase or braced guid does not match.
                result = sourceHelper.SourceList[0] == Guid.Empty.ToString();
            }
            return result;
        }

        /// <summary>
        /// Check if xmlSource is to the NoneDevice object only
        /// </summary>
        /// <param name="xmlSource"></param>
        /// <returns></returns>
        public static bool SourceIsNoneDevice(string xmlSource)
        {
            SourcesHelper sourceHelper = SourceXmlToLists(xmlSource);
            bool result = sourceHelper.SourceList.Length == 1 && sourceHelper.GroupList.Length == 0;
            if (result)
            {
                // Same exact-string rule as SourceIsTriggeringDevice, here against the NoneDevice
                // guid.
                result = sourceHelper.SourceList[0] == VideoOS.Shared.Rule.SourceGuid.NoneDevice.ToString();
            }
            return result;
        }

        /// <summary>
        /// Get XML to Sources List containing the triggering device (empty guid)
        /// </summary>
        /// <returns></returns>
        public static string TriggeringSourceListXml()
        {
            SourcesHelper sh = new SourcesHelper(new string[] { Guid.Empty.ToString() }, new string[] { });
            return SourceListToXml(sh);
        }

        /// <summary>
        /// Get XML to Sources List containing the NoneDevice
        /// </summary>
        /// <returns></returns>
        public static string NoneDeviceSourceListXml()
        {
            SourcesHelper sh = new SourcesHelper(new string[] { VideoOS.Shared.Rule.SourceGuid.NoneDevice.ToString() }, new string[] { });
            return SourceListToXml(sh);
        }

        /// <summary>
        /// Create XML to empty Sources List
        /// </summary>
        /// <returns></returns>
        public static string EmptySourceListXml()
        {
            SourcesHelper sh = new SourcesHelper(new string[] { }, new string[] { });
            return SourceListToXml(sh);
        }




        /// <summary>
        /// Split xml for sources into comma lists, for easy handling by rule editor
        /// </summary>
        /// <param name="xmlSource">xml for sources</param>
        /// <param name="sourceList">coma list of device sources</param>
        /// <param name="groupList">coma list of group sources</param>
        public static void SourceSplitToCommaLists(string xmlSource, ref string sourceList, ref string groupList)
        {
            // Example: source ids a and b with no groups give sourceList "a,b" and groupList "".
            SourcesHelper sh = SourceXmlToLists(xmlSource);
            sourceList = "";
            for (int i = 0; i < sh.SourceList.Length; i++)
            {
                if (i == 0)
                {
                    sourceList = sh.SourceList[i];
                }
                else
                {
                    sourceList += "," + sh.SourceList[i];
                }
            }
            groupList = "";
            for (int i = 0; i < sh.GroupList.Length; i++)
            {
                if (i == 0)
                {
                    groupList = sh.GroupList[i];
                }
                else
                {
                    groupList += "," + sh.GroupList[i];
                }
            }
        }

        /// <summary>
        /// Create XML for rule sources from identifer comma lists
        /// </summary>
        /// <param name="sourceList">comma list of device identists</param>
        /// <param name="groupList">comma list of group identities</param>
        /// <returns></returns>
        public static string SourceCommaListsToSourceXML(string sourceList, string groupList)
        {
            // Splitting "" would give one empty id, so empty input is kept as an empty array
            // instead.
            string[] sl = new string[] { };
            if (sourceList != "")
                sl = sourceList.Split(',');
            string[] gl = new string[] { };
            if (groupList != "")
                gl = groupList.Split(',');
            SourcesHelper sh = new SourcesHelper(sl, gl);
            return SourceListToXml(sh);
        }

        /// <summary>
        /// Non-strict comparison of source lists - checks if lists contain same items.
        /// </summary>
        /// <param name="sources1"></param>
        /// <param name="sources2"></param>
        /// <returns>true if sources contain the same values (in any order)</returns>
        public static bool SourceXmlIsIdentical(string sources1, string sources2)
        {
            SourcesHelper sh1 = SourceXmlToLists(sources1);
            SourcesHelper sh2 = SourceXmlToLists(sources2);
            return SourcesHelper.CheckIdentical(sh1, sh2);
        }

        /// <summary>
        /// Check that two source lists have no device or group ids in common
        /// </summary>
        /// <param name="sources1"></param>
        /// <param name="sources2"></param>
        /// <returns></returns>
        public static bool SourceXmlIsAllDifferent(string sources1, string sources2)
        {
            SourcesHelper sh1 = SourceXmlToLists(sources1);
            SourcesHelper sh2 = SourceXmlToLists(sources2);
            return SourcesHelper.CheckAllDifferent(sh1, sh2);
        }

        /// <summary>
        /// Create xml for operator token in conditions
        /// </summary>
        /// <param name="operatorType">Type of Operator - AND, OR or NOT</param>
        /// <returns></returns>
        public static string GetOperatorToken(string operatorType)
        {
            StringBuilder stringBuilder = new StringBuilder();
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
            writer.WriteStartElement("Token");
            writer.WriteAttributeString("type", "Operator");
            // operatorType is written as escaped text; the shown code does not restrict it to AND,
            // OR or NOT.
            writer.WriteString(operatorType);
            writer.WriteEndElement();
            writer.Close();
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Create xml for a single condition, including value tokens for parameters
        /// </summary>
        /// <param name="conditionName">condition name</param>
        /// <param name="paramValue">parameter values for condition paramaters</param>
        /// <param name="dataType">datatype for each parameter value</param>
        /// <returns></returns>
        public static string MakeConditionXML(string conditionName, string[] paramValue, string[] dataType)
        {
            StringBuilder stringBuilder = new StringBuilder();
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
            writer.WriteStartElement("Token");
            writer.WriteAttributeString("type", "Function");
            writer.WriteAttributeString("name", conditionName);
            // dataType must be at least as long as paramValue; each value is paired with the type
            // at the same index.
            for (int i = 0; i < paramValue.Length; i++)
            {
                writer.WriteStartElement("Token");
                writer.WriteAttributeString("type", "Value");
                writer.WriteAttributeString("datatype", dataType[i]);
                writer.WriteString(paramValue[i]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.Close();
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Create xml for condition with array argument, including value tokens for parameters
        /// </summary>
        /// <remarks>Currently only supports creating xml for string arrays</remarks>
        /// <param name="conditionName">condition name</param>
        /// <param name="paramValue">parameter values for string array</param>
        /// <param name="arrayType">type of array - ignored for now, as only string arrays are supported</param>
        /// <param name="elemType">type of array parameter - ignored for now, as only string arrays are supported</param>
        /// <returns></returns>
        public static string MakeConditionWithArrayXML(string conditionName, string[] paramValue, string arrayType, string elemType)
        {
            StringBuilder stringBuilder = new StringBuilder();
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
            writer.WriteStartElement("Token");
            writer.WriteAttributeString("type", "Function");
            writer.WriteAttributeString("name", conditionName);
            writer.WriteStartElement("Token");
            writer.WriteAttributeString("type", "Value");
            writer.WriteAttributeString("datatype", "StringArray");
            // arrayType and elemType are not used; every element is written as a String Value
            // inside one StringArray token.
            for (int i = 0; i < paramValue.Length; i++)
            {
                writer.WriteStartElement("Value");
                writer.WriteAttributeString("datatype", "String");
                writer.WriteString(paramValue[i]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Close();
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Extract value tokens of condition xml to an array
        /// </summary>
        /// <param name="xml">condition xml</param>
        /// <returns></returns>
        public static string[] ConditionXmlToTokenValueArray(string xml)
        {
            ArrayList paramValueList = new ArrayList();
            XmlTextReader xtr = new XmlTextReader(new StringReader(xml));
            xtr.DtdProcessing = DtdProcessing.Ignore;
            xtr.XmlResolver = null;
            while (xtr.Read())
            {
                // Only Token elements whose type is Value are taken, so the Function and Operator
                // tokens themselves are skipped.
                if (xtr.NodeType == XmlNodeType.Element && xtr.Name == "Token" && xtr.GetAttribute("type") == "Value")
                {
                    paramValueList.Add(xtr.ReadString());
                }
            }
            return (string[])paramValueList.ToArray(typeof(String));
        }

        /// <summary>
        /// Extract value list for array token. Can't handle multiple array tokens.
        /// </summary>
        /// <param name="xml">condition xml</param>
        /// <returns></returns>
        public static string[] ConditionArrayXmlToValueArray(string xml)
        {
            ArrayList paramValueList = new ArrayList();
            XmlTextReader xtr = new XmlTextReader(new StringReader(xml));
            xtr.DtdProcessing = DtdProcessing.Ignore;
            xtr.XmlResolver = null;
            while (xtr.Read())
            {
                // Any Value element is collected regardless of its parent, so values from several
                // array tokens would be merged into one list.
                if (xtr.NodeType == XmlNodeType.Element && xtr.Name == "Value")
                {
                    paramValueList.Add(xtr.ReadString());
                }
            }
            return (string[])paramValueList.ToArray(typeof(String));
        }

        /// <summary>
        /// Create Xml containing information about an Action, including Action Name and Paramter values
        /// </summary>
        /// <param name="actionName">Name of Action</param>
        /// <param name="paramName">Parameter name for the individual paramters</param>
        /// <param name="paramValue">Parameter values as strings</param>
        /// <returns></returns>
        public static string MakeActionXML(string actionName, string[] paramName, string[] paramValue)
        {
            // Each call gets a fresh instance id, so two calls with the same arguments produce
            // different XML.
            System.Guid newGuid = System.Guid.NewGuid();
            return MakeActionXML(actionName, newGuid, paramName, paramValue);
        }

        /// <summary>
        /// Create Xml containing information about an Action, including Action Name and Paramter values, specifing instanceId
        /// </summary>
        /// <param name="actionName">Name of Action</param>
        /// <param name="actionInstanceId">Action Instance id - used in Rule Engine to indentify action executions</param>
        /// <param name="paramName">Parameter name for the individual paramters</param>
        /// <param name="paramValue">Parameter values as strings</param>
        /// <returns></returns>
        public static string MakeActionXML(string actionName, Guid actionInstanceId, string[] paramName, string[] paramValue)
        {
            StringBuilder stringBuilder = new StringBuilder();
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
            writer.WriteStartElement("Action");
            writer.WriteAttributeString("name", actionName);
            writer.WriteAttributeString("instanceId", actionInstanceId.ToString());
            // paramValue must be at least as long as paramName; values are paired by index.
            for (int i = 0; i < paramName.Length; i++)
            {
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("name", paramName[i]);
                writer.WriteString(paramValue[i]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.Close();

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Convert Action Xml into parameter hashtable
        /// </summary>
        /// <param name="xml">action xml</param>
        /// <returns></returns>
        public static ActionParams ActionXmlDecodeParams(string xml)
        {
            Hashtable paramList = new Hashtable();
            XmlTextReader xtr = new XmlTextReader(new StringReader(xml));
            xtr.DtdProcessing = DtdProcessing.Ignore;
            xtr.XmlResolver = null;
            while (xtr.Read())
            {
                if (xtr.NodeType == XmlNodeType.Element && xtr.Name == "Parameter")
                {
                    string paramName = xtr.GetAttribute("name");
                    string paramValue = xtr.ReadString();
                    // Hashtable.Add throws on a duplicate name, and also when the name attribute
                    // is missing and the key is null.
                    paramList.Add(paramName, paramValue);
                }
            }
            return new ActionParams(paramList);
        }
        #endregion
    }

    /// <summary>
    /// Container for rule sources
    /// </summary>
    public class SourcesHelper
    {
        #region class members

        /// <summary>
        /// List of device ids
        /// </summary>
        public string[] SourceList;
        /// <summary>
        /// List of group ids
        /// </summary>
        public string[] GroupList;

        #endregion

        #region public methods

        /// <summary>
        /// Check is lists are identical (containing the same values)
        /// </summary>
        /// <param name="sh1"></param>
        /// <param name="sh2"></param>
        /// <returns></returns>
        public static bool CheckIdentical(SourcesHelper sh1, SourcesHelper sh2)
        {
            // Equal lengths plus "every item of sh1 is in sh2" stands in for set equality; with
            // duplicates, {a,a} and {a,b} count as identical.
            bool result = (sh1.SourceList.Length == sh2.SourceList.Length && sh1.GroupList.Length == sh2.GroupList.Length);
            if (result)
            {
                bool contained = true;
                foreach (string item in sh1.SourceList)
                {
                    contained = false;
                    foreach (string item2 in sh2.SourceList)
                    {
                        // The inner loop does not stop early; the flag only becomes true once a
                        // match has been seen.
                        contained = contained || (item == item2);
                    }
                    if (!contained)
                        break;
                }
                result = contained;
            }
            if (result)
            {
                bool contained = true;
                foreach (string item in sh1.GroupList)
                {
                    contained = false;
                    foreach (string item2 in sh2.GroupList)
                    {
                        contained = contained || (item == item2);
                    }
                    if (!contained)
                        break;
                }
                result = contained;
            }
            return result;
        }

        /// <summary>
        /// Check no device or group ids are overlapping
        /// </summary>
        /// <param name="sh1"></param>
        /// <param name="sh2"></param>
        /// <returns></returns>
        public static bool CheckAllDifferent(SourcesHelper sh1, SourcesHelper sh2)
        {
            // Only sources are compared with sources and groups with groups; a device id that
            // appears in the other group list does not count as overlap.
            bool overlapping = false;
            foreach (string item in sh1.SourceList)
            {
                foreach (string item2 in sh2.SourceList)
                {
                    if (item == item2)
                    {
                        overlapping = true;
                        break;
                    }
                }
                if (overlapping)
                    break;
            }
            if (!overlapping)
            {
                foreach (string item in sh1.GroupList)
                {
                    foreach (string item2 in sh2.GroupList)
                    {
                        if (item == item2)
                        {
                            overlapping = true;
                            break;
                        }
                    }
                    if (overlapping)
                        break;
                }
            }
            return !overlapping;
        }
        #endregion

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceList"></param>
        /// <param name="groupList"></param>
        public SourcesHelper(string[] sourceList, string[] groupList)
        {
            SourceList = sourceList;
            GroupList = groupList;
        }
        #endregion

        #region public properties
        /// <summary>
        /// List of devices converted to real guids
        /// </summary>
        public Guid[] SourceListAsGuids
        {
            get
            {
                Guid[] result = new Guid[SourceList.Length];
                int i = 0;
                foreach (string strid in SourceList)
                {
                    // new Guid throws FormatException for an id that is not a guid, including an
                    // empty string.
                    result[i] = new Guid(strid);
                    i++;
                }
                return result;
            }
        }
        /// <summary>
        /// List of groups converted to real guids
        /// </summary>
        public Guid[] GroupListAsGuids
        {
            get
            {
                Guid[] result = new Guid[GroupList.Length];
                int i = 0;
                foreach (string strid in GroupList)
                {
                    result[i] = new Guid(strid);
                    i++;
                }
                return result;
            }
        }
        #endregion
    }

    /// <summary>
    /// Separated rule type xml
    /// </summary>
    public class TypeHelper
    {
        #region class members
        /// <summary>
        /// Rule type
        /// </summary>
        public string RuleType;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleType"></param>
        /// <param name="eventType"></param>
        /// <param name="sources"></param>
        /// <param name="timerValue"></param>
        public TypeHelper(string ruleType, string eventType, string sources, string timerValue)
        {
            RuleType = ruleType;
            EventType = eventType;
            Sources = sources;
            TimerValue = timerValue;
        }



        #endregion
        #region public properties
        /// <summary>
        /// Event type guid
        /// </summary>
        public string EventType;
        /// <summary>
        /// Sources xml
        /// </summary>
        public string Sources;
        /// <summary>
        /// Timer value
        /// </summary>
        public string TimerValue;
        #endregion
    }

    /// <summary>
    /// Hashtable containing parameter values converted from ActionXml using ActionXmlDecodeParams
    /// </summary>
    public class ActionParams
    {

        #region class members
        private Hashtable parameters;
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameters"></param>
        public ActionParams(Hashtable parameters)
        {
            this.parameters = parameters;
        }

        #region public properties
        /// <summary>
        /// Indexing method to convert parameter value to string in a safe manner
        /// </summary>
        public string this[string paramName]
        {
            get
            {
                string result;
                // A missing parameter or a null value reads as "", so callers never get null from
                // the indexer.
                result = (string)parameters[paramName];
                if (result != null)
                    return result;
                else
                    return "";
            }
        }

        #endregion
    }
}
