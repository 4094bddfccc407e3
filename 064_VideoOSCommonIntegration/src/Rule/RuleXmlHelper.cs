using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Helper functions to access data in and create xml for the type, sources, conditions, times and actions data-structures 
    /// available within the Rule Object and other Server Configuration Objects
    /// </summary>
    public static class RuleXmlHelper
    {

        #region Type pack/unpack
        /// <summary>
        /// Create xml for the RuleType data
        /// </summary>
        /// <param name="ruleType"></param>
        /// <param name="eventType"></param>
        /// <param name="sources"></param>
        /// <param name="timerValue"></param>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public static string MakeTypeXml(string ruleType, string eventType, string sources, string timerValue, string schedule)
        {
            // The builder is read after the using block closes, so disposing the writer does not
            // lose the text already appended.
            StringBuilder sb = new StringBuilder();
            using (StringWriter strWriter = new StringWriter(sb, CultureInfo.InvariantCulture))
            {
                // The writer is never flushed or closed here; the output relies on XmlTextWriter
                // passing each call straight through to the StringWriter.
                XmlTextWriter xmlWriter = new XmlTextWriter(strWriter);
                xmlWriter.WriteStartElement("RuleType");
                xmlWriter.WriteAttributeString("type", ruleType);

                if (!String.IsNullOrEmpty(eventType))
                    xmlWriter.WriteElementString("EventType", eventType);

                if (!String.IsNullOrEmpty(schedule))
                {
                    // The schedule is copied verbatim as raw XML and is not escaped, so it must
                    // already be a well-formed fragment.
                    xmlWriter.WriteRaw(schedule);
                }
                if (!String.IsNullOrEmpty(sources))
                {
                    // Sources are parsed and rewritten so only SourceId and GroupId survive;
                    // SiteSourceId entries are dropped from the type XML.
                    SourcesHelper sourcesHelper = SourceXmlToLists(sources);

                    xmlWriter.WriteStartElement("Sources");
                    xmlWriter.WriteStartElement("SourceList");

                    foreach (string s in sourcesHelper.SourceList)
                        xmlWriter.WriteElementString("SourceId", s);

                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("GroupList");

                    foreach (string g in sourcesHelper.GroupList)
                        xmlWriter.WriteElementString("GroupId", g);

                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                }

                if (!String.IsNullOrEmpty(timerValue))
                    xmlWriter.WriteElementString("TimerValue", timerValue);

                xmlWriter.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Decode xml data from the RuleType data
        /// </summary>
        /// <param name="xml">xml source</param>
        /// <returns>TypeHelper object</returns>
        public static TypeHelper SeparateTypeXml(string xml)
        {
            // Every field defaults to empty, so a missing element yields an empty string rather
            // than null, except a RuleType with no type attribute, which gives null.
            string ruleType = string.Empty;
            string eventType = string.Empty;
            string sources = string.Empty;
            string timerValue = string.Empty;
            string schedule = string.Empty;
            using (StringReader strReader = new StringReader(xml))
            {
                XmlTextReader xmlReader = new XmlTextReader(strReader);
                xmlReader.Read();
                while (!xmlReader.EOF)
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            case "RuleType":
                                ruleType = xmlReader.GetAttribute("type");
                                break;
                            case "EventType":
                                eventType = xmlReader.ReadString();
                                break;
                            case "Sources":
                                // ReadOuterXml moves the reader past the element onto the next node,
                                // so the loop continues without another Read.
                                sources = xmlReader.ReadOuterXml();
                                continue;
                            case "TimerValue":
                                timerValue = xmlReader.ReadString();
                                break;
                            case "Schedule":
                                schedule = xmlReader.ReadOuterXml();
                                continue;
                            default:
                                break;
                        }
                    }
                    xmlReader.Read();
                }
            }
            return new TypeHelper(ruleType, eventType,
                                  sources,
                                  timerValue,
                                  schedule);
        }
        #endregion

        #region Source pack/unpack
        /// <summary>
        /// Decode Sources xml to SourcesHelper comma separated lists
        /// </summary>
        /// <param name="xmlSource"></param>
        /// <returns></returns>
        public static SourcesHelper SourceXmlToLists(string xmlSource)
        {
            // Ids are gathered from anywhere in the document by element name alone, whatever their
            // parent list element.
            ArrayList sourceIdArray = new ArrayList();
            ArrayList groupIdArray = new ArrayList();
            ArrayList siteSourceIdArray = new ArrayList();
            using (StringReader strReader = new StringReader(xmlSource))
            {
                XmlTextReader xmlReader = new XmlTextReader(strReader);
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            case "SourceId":
                                sourceIdArray.Add(xmlReader.ReadString());
                                break;
                            case "GroupId":
                                groupIdArray.Add(xmlReader.ReadString());
                                break;
                            case "SiteSourceId":
                                siteSourceIdArray.Add(xmlReader.ReadString());
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Each list becomes an empty array, never null, when its element is absent.
                return new SourcesHelper(
                        (string[]) sourceIdArray.ToArray(typeof (string)),
                        (string[]) groupIdArray.ToArray(typeof (string)),
                        (string[]) siteSourceIdArray.ToArray(typeof (string)));
            }
        }

        #region SourcesHelper - SourceListToXml
        /// <summary>
        /// Encode SourcesHelper comma separated lists to xml for sources
        /// </summary>
        public static string SourceListToXml(SourcesHelper sourcesHelper)
        {
            if (sourcesHelper == null)
                throw new ArgumentNullException(nameof(sourcesHelper));

            StringBuilder sb = new StringBuilder();
            // The writer is closed at the end so the last end tags reach the builder before it is
            // read.
            XmlWriter xmlWriter = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            xmlWriter.WriteStartElement("Sources");
            xmlWriter.WriteStartElement("SourceList");

            foreach (string s in sourcesHelper.SourceList)
                xmlWriter.WriteElementString("SourceId", s);

            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GroupList");

            foreach (string g in sourcesHelper.GroupList)
                xmlWriter.WriteElementString("GroupId", g);

            xmlWriter.WriteEndElement();
            // The SiteSourceList element is always written, even when empty, so the output
            // round-trips through SourceXmlToLists.
            xmlWriter.WriteStartElement("SiteSourceList");
            foreach (string ss in sourcesHelper.SiteSourceList)
                xmlWriter.WriteElementString("SiteSourceId", ss);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();

            xmlWriter.Close();
            return sb.ToString();
        }
        #endregion

        #region SourcesHelper - check for special source
        /// <summary>
        /// Check if the xml SourcesHelper contains the Device Triggering (triggering device) type
        /// </summary>
        /// <param name="xmlSource"></param>
        /// <returns></returns>
        public static bool SourceIsTriggeringDevice(string xmlSource)
        {
            SourcesHelper s = SourceXmlToLists(xmlSource);
            // A special target counts only when it is the single source and there are no groups;
            // for example one source plus one group returns false.
            bool isTriggering = (s.SourceList.Length == 1 && s.GroupList.Length == 0);
            if (isTriggering)
            {
                isTriggering = (s.SourceList[0] == SpecialActionTargets.TriggeringDevice.ToString());
            }
            return isTriggering;
        }

        /// <summary>
        /// Check if the xml SourcesHelper contains the Devices from metadata type
        /// </summary>
        /// <param name="xmlSource"></param>
        /// <returns></returns>
        public static bool SourceIsDevicesFromMetadata(string xmlSource)
        {
            SourcesHelper s = SourceXmlToLists(xmlSource);
            bool typeIsOk = (s.SourceList.Length == 1 && s.GroupList.Length == 0);
            if (typeIsOk)
            {
                typeIsOk = (s.SourceList[0] == SpecialActionTargets.DevicesFromMetaData.ToString());
            }
            return typeIsOk;
        }

        /// <summary>
        /// Check if the xml SourcesHelper contains the None Devices type
        /// </summary>
        /// <param name="xmlSource"></param>
        /// <returns></returns>
        public static bool SourceIsNoneDevice(string xmlSource)
        {
            SourcesHelper s = SourceXmlToLists(xmlSource);
            bool typeIsOk = (s.SourceList.Length == 1 && s.GroupList.Length == 0);
            if (typeIsOk)
            {
                typeIsOk = (s.SourceList[0] == SpecialActionTargets.NoneDevice.ToString());
            }
            return typeIsOk;
        }

        /// <summary>
        /// Helper function to create the RequestedDeviceSourceListXml
        /// </summary>
        /// <returns></returns>
        public static string TriggeringSourceListXml()
        {
            // The two-argument constructor leaves the site source list empty, so the XML has an
            // empty SiteSourceList.
            return (SourceListToXml(
                new SourcesHelper(new string[] { SpecialActionTargets.TriggeringDevice.ToString() }, new string[] { })));
        }

        /// <summary>
        /// Helper function to create the NoneDevice's SourceListXml
        /// </summary>
        /// <returns></returns>
        public static string NoneDeviceSourceListXml()
        {
            return (SourceListToXml(
                new SourcesHelper(new string[] { SpecialActionTargets.NoneDevice.ToString() }, new string[] { })));
        }

        /// <summary>
        /// Helper function to create the DevicesFromMetaDataSourceListXml
        /// </summary>
        /// <returns></returns>
        public static string DevicesFromMetaDataSourceListXml()
        {
            return (SourceListToXml(
                new SourcesHelper(new string[] { SpecialActionTargets.DevicesFromMetaData.ToString() }, new string[] { })));
        }

        /// <summary>
        /// Helper function to create an empty SourceListXml
        /// </summary>
        /// <returns></returns>
        public static string EmptySourceListXml()
        {
            return (SourceListToXml(
                new SourcesHelper(new string[] { }, new string[] { })));
        }

        #endregion

        #region SourcesHelper - Split xml
        /// <summary>
        /// Split SourceXml into comma separated lists containing SourceId and GroupId
        /// </summary>
        /// <param name="xmlSource">xml source</param>
        /// <param name="sourceList">output for source</param>
        /// <param name="groupList">output for group</param>
        public static void SourceSplitToCommaLists(string xmlSource, ref string sourceList, ref string groupList)
        {
            SourcesHelper sourcesHelper = SourceXmlToLists(xmlSource);
            // The outputs are reset first, so an empty list gives an empty string rather than the
            // caller's old value.
            sourceList = string.Empty;

            for (int i = 0; i < sourcesHelper.SourceList.Length; i++)
            {
                if (i == 0)
                    sourceList = sourcesHelper.SourceList[i];
                else
                    sourceList = string.Join(",", sourceList, sourcesHelper.SourceList[i]);
            }

            groupList = string.Empty;
            for (int i = 0; i < sourcesHelper.GroupList.Length; i++)
            {
                if (i == 0)
                    groupList = sourcesHelper.GroupList[i];
                else
                    groupList = string.Join(",", groupList, sourcesHelper.GroupList[i]);
            }
        }

        /// <summary>
        /// Split SourceXml into comma separated lists containing SourceId, GroupId and SiteSource Id
        /// </summary>
        /// <param name="xmlSource">xml source</param>
        /// <param name="sourceList">output for source</param>
        /// <param name="groupList">output for group</param>
        /// <param name="siteDeviceList">output for site source</param>
        public static void SourceSplitToCommaLists(string xmlSource, ref string sourceList, ref string groupList, ref string siteDeviceList)
        {
            SourceSplitToCommaLists(xmlSource, ref sourceList, ref groupList);
            // The XML is parsed a second time here to reach the site source list.
            SourcesHelper sourcesHelper = SourceXmlToLists(xmlSource);

            siteDeviceList = string.Empty;
            for (int i = 0; i < sourcesHelper.SiteSourceList.Length; i++)
            {
                if (i == 0)
                    siteDeviceList = sourcesHelper.SiteSourceList[i];
                else
                    siteDeviceList = string.Join(",", siteDeviceList, sourcesHelper.SiteSourceList[i]);
            }
        }

        #endregion

        #region SourcesHelper - Join to xml
        /// <summary>
        /// Join comma separated lists containing SourceId and GroupId into SourceXml
        /// </summary>
        /// <param name="sourceList">comma separated source ids</param>
        /// <param name="groupList">comma separated group ids</param>
        /// <returns>Sources xml</returns>
        public static string SourceCommaListsToSourceXml(string sourceList, string groupList)
        {
            if (sourceList == null)
                throw new ArgumentNullException("sourceList");
            if (groupList == null)
                throw new ArgumentNullException("groupList");

            return SourceCommaListsToSourceXml(sourceList, groupList, string.Empty);
        }

        /// <summary>
        /// Join comma separated lists containing SourceId, GroupId and SiteSource Id into SourceXml
        /// </summary>
        /// <param name="sourceList">comma separated source ids</param>
        /// <param name="groupList">comma separated group ids</param>
        /// <param name="siteDeviceList">comma separated site source ids</param>
        /// <returns>Sources xml</returns>
        public static string SourceCommaListsToSourceXml(string sourceList, string groupList, string siteDeviceList)
        {
            if (sourceList == null)
                throw new ArgumentNullException("sourceList");
            if (groupList == null)
                throw new ArgumentNullException("groupList");
            if (siteDeviceList == null)
                throw new ArgumentNullException("siteDeviceList");

            // An empty string gives an empty array rather than a single empty id, as Split would
            // return one empty element.
            string[] sources = new string[0];
            if (sourceList.Length > 0)
                sources = sourceList.Split(new char[] { ',' });

            string[] groups = new string[0];
            if (groupList.Length > 0)
                groups = groupList.Split(new char[] { ',' });

            string[] siteSources = new string[0];
            if (siteDeviceList.Length > 0)
                siteSources = siteDeviceList.Split(new char[] { ',' });

            return SourceListToXml(new SourcesHelper(sources, groups, siteSources));
        }
        #endregion

        #region Source Comparsion
        /// <summary>
        /// Compare two xml Source lists for identical GUIDS in Source Lists and Group Lists
        /// </summary>
        /// <param name="sources1"></param>
        /// <param name="sources2"></param>
        /// <returns>true if there is an identical GUID in Source Lists and Group Lists, otherwise false</returns>
        public static bool SourceXmlIsIdentical(string sources1, string sources2)
        {
            SourcesHelper sb1 = SourceXmlToLists(sources1);
            SourcesHelper sb2 = SourceXmlToLists(sources2);

            return SourcesHelper.CheckIdentical(sb1, sb2);
        }

        /// <summary>
        /// Compare two xml Source lists
        /// </summary>
        /// <param name="sources1"></param>
        /// <param name="sources2"></param>
        /// <returns>true if there are no identical GUIDS in the Source Lists and Group Lists, otherwise false</returns>
        public static bool SourceXmlIsAllDifferent(string sources1, string sources2)
        {
            SourcesHelper sb1 = SourceXmlToLists(sources1);
            SourcesHelper sb2 = SourceXmlToLists(sources2);

            return SourcesHelper.CheckAllDifferent(sb1, sb2);
        }
        #endregion
        #endregion

        #region Condition Helpers
        /// <summary>
        /// Helper function to create an operator part of the ConditionXml 
        /// </summary>
        /// <para>This is only needed if the ConditionXml operators are defined by the VMS host</para>
        /// <param name="operatorType"></param>
        /// <returns></returns>
        public static string GetOperatorToken(string operatorType)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriter xmlWriter = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            xmlWriter.WriteStartElement("Token");
            xmlWriter.WriteAttributeString("type", "Operator");
            // The operator text is written as escaped content, so characters such as "<" are
            // stored safely.
            xmlWriter.WriteString(operatorType);    // ie: BEFORE, AFTER, BETWEEN, OutsideOf
            xmlWriter.WriteEndElement();
            xmlWriter.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Helper function to create a left parenthesis token
        /// </summary>
        /// <returns></returns>
        public static string GetParenthesisLeftToken()
        {
            return GetParenthesisToken(true);
        }
        /// <summary>
        /// Helper function to create a right parenthesis token
        /// </summary>
        /// <returns></returns>
        public static string GetParenthesisRightToken()
        {
            return GetParenthesisToken(false);
        }
        private static string GetParenthesisToken(bool leftParenthesis)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriter xmlWriter = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            xmlWriter.WriteStartElement("Token");
            xmlWriter.WriteAttributeString("type", "Parenthesis");
            if (leftParenthesis)
                xmlWriter.WriteString("(");    // left parenthesis
            else
                xmlWriter.WriteString(")");    // right parenthesis
            xmlWriter.WriteEndElement();
            xmlWriter.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Helper function to create a generic value token
        /// </summary>
        /// <returns></returns>
        public static string GetValueToken(string parameterValue, string dataType)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriter xmlWriter = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            xmlWriter.WriteStartElement("Token");
            xmlWriter.WriteAttributeString("type", "Value");
            xmlWriter.WriteAttributeString("datatype", dataType); 
            xmlWriter.WriteString(parameterValue);
            xmlWriter.WriteEndElement();

            // The writer is not closed here, so the output relies on XmlTextWriter passing the end
            // element straight through to the builder.
            return sb.ToString();

        }

        /// <summary>
        /// Helper function to create a Function part of the ConditionXml 
        /// </summary>
        /// <para>This is only needed if the event condition operators are defined by the VMS host and function parameter is ValueToken</para>
        /// <param name="conditionName"></param>
        /// <param name="parameterValues"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static string MakeConditionXml(string conditionName, string[] parameterValues, string[] dataType)
        {
            if (parameterValues == null)
                throw new ArgumentNullException("parameterValues");
            if (dataType == null)
                throw new ArgumentNullException("dataType");

            StringBuilder sb = new StringBuilder();
            XmlWriter xmlWriter = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            xmlWriter.WriteStartElement("Token");
            xmlWriter.WriteAttributeString("type", "Function");
            xmlWriter.WriteAttributeString("name", conditionName);  // EventCondition.Name
            // dataType must have at least as many entries as parameterValues, or indexing throws
            // IndexOutOfRangeException.
            for (int i = 0; i < parameterValues.Length; i++)
            {
                xmlWriter.WriteStartElement("Token");
                xmlWriter.WriteAttributeString("type", "Value");
                xmlWriter.WriteAttributeString("datatype", dataType[i]); 
                xmlWriter.WriteString(parameterValues[i]);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.Close();

            return sb.ToString();

        }


        /// <summary>
        /// Helper function to create a Function part of the ConditionXml 
        /// </summary>
        /// <para>This is only needed if the event condition operators are defined by the VMS host and function parameter is ArrayToken</para>
        /// <param name="conditionName"></param>
        /// <param name="parameterValues"></param>
        /// <param name="arrayType"></param>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static string MakeConditionWithArrayXml(string conditionName, string[] parameterValues, string arrayType, string elementType)
        {
            if (parameterValues == null)
                throw new ArgumentNullException("parameterValues");

            StringBuilder sb = new StringBuilder();
            XmlWriter xmlWriter = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            xmlWriter.WriteStartElement("Token");
            xmlWriter.WriteAttributeString("type", "Function");
            xmlWriter.WriteAttributeString("name", conditionName);  // EventCondition.Name

            // All values sit as Value children inside one array-valued Token, unlike
            // MakeConditionXml, which writes one Token for each value.
            xmlWriter.WriteStartElement("Token");
            xmlWriter.WriteAttributeString("type", "Value");
            xmlWriter.WriteAttributeString("datatype", arrayType); 
            
            for (int i = 0; i < parameterValues.Length; i++)
            {
                xmlWriter.WriteStartElement("Value");
                xmlWriter.WriteAttributeString("datatype", elementType); 
                xmlWriter.WriteString(parameterValues[i]);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.Close();

            return sb.ToString();

        }

        /// <summary>
        /// Decode condition xml with token values to get a TokenValueArray string array list
        /// </summary>
        public static string[] ConditionXmlToTokenValueArray(string xml)
        {
            ArrayList tokenArray = new ArrayList();
            using (StringReader strReader = new StringReader(xml))
            {
                XmlTextReader xmlReader = new XmlTextReader(strReader);
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // Only Token elements whose type is Value are taken, so Function and
                        // Operator tokens are skipped while nested value tokens are still read.
                        if (xmlReader.Name == "Token" && xmlReader.GetAttribute("type") == "Value")
                        {
                            tokenArray.Add(xmlReader.ReadString());
                        }
                    }
                }
            }
            return (string[]) tokenArray.ToArray(typeof (string));
        }

        /// <summary>
        /// Decode condition xml with array values to get a ValueArray  string array list
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static string[] ConditionArrayXmlToValueArray(string xml)
        {
            ArrayList valueArray = new ArrayList();
            using (StringReader strReader = new StringReader(xml))
            {
                XmlTextReader xmlReader = new XmlTextReader(strReader);
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // Every Value element is taken, whatever its nesting depth.
                        if (xmlReader.Name == "Value")
                        {
                            valueArray.Add(xmlReader.ReadString());
                        }
                    }
                }
            }
            return (string[])valueArray.ToArray(typeof(string));
        }
        #endregion


        #region Action Helpers

        /// <summary>
        /// Encode xml data for the actions data-structure available within the Rule Object
        /// </summary>
        /// <param name="actionName">Action name</param>
        /// <param name="actionParameterNames">Parameter names</param>
        /// <param name="actionParameterValues">Parameter values</param>
        /// <returns>Action xml</returns>
        public static string MakeActionXml(string actionName, string[] actionParameterNames, string[] actionParameterValues)
        {
            if (actionName == null)
                throw new ArgumentNullException("actionName");
            if (actionParameterNames == null)
                throw new ArgumentNullException("actionParameterNames");
            if (actionParameterValues == null)
                throw new ArgumentNullException("actionParameterValues");
            // Each call creates a fresh instance id, so building the same action twice gives two
            // distinct instances.
            Guid actionInstanceId = Guid.NewGuid();

            StringBuilder sb = new StringBuilder();
            XmlWriter xmlWriter = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            xmlWriter.WriteStartElement("Action");
            xmlWriter.WriteAttributeString("name", actionName);
            xmlWriter.WriteAttributeString("instanceId", actionInstanceId.ToString());
            // The names array sets the count; actionParameterValues must be at least as long.
            for (int i = 0; i < actionParameterNames.Length; i++)
            {
                xmlWriter.WriteStartElement("Parameter");
                xmlWriter.WriteAttributeString("name", actionParameterNames[i]);
                xmlWriter.WriteString(actionParameterValues[i]);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Decode action parameter xml data in the EventLine class
        /// </summary>
        /// <returns>ActionParameters</returns>
        public static ActionParameters ActionXmlDecodeParameters(string xml)
        {
            Hashtable parameters = new Hashtable();
            using (StringReader strReader = new StringReader(xml))
            {
                XmlTextReader xmlReader = new XmlTextReader(strReader);
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name == "Parameter")
                        {
                            string name = xmlReader.GetAttribute("name");
                            string value = xmlReader.ReadString();
                            // Hashtable.Add throws ArgumentException on a repeated parameter name
                            // and on a Parameter element with no name.
                            parameters.Add(name, value);
                        }
                    }
                }
            }
            return new ActionParameters(parameters);
        }
        #endregion

        #region Times Decode
        /// <summary>
        /// Decode DateTimes from time range string
        /// </summary>
        public static TimesHelper TimesRangeToDateTimes(string timeRange)
        {
            if (timeRange == null)
                throw new ArgumentNullException("timeRange");
            // The range must be "start,end"; with no comma, s[1] throws IndexOutOfRangeException.
            string[] s = timeRange.Split(new char[] {','});
            // The times are parsed as local; a time-only string takes today's date.
            DateTime startTime = DateTime.Parse(s[0], CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
            DateTime endTime = DateTime.Parse(s[1], CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);

                return new TimesHelper()
                           {
                               StartTime = startTime,
                               EndTime = endTime
                           };
        }

        /// <summary>
        /// Encode time range string from DateTimes
        /// </summary>
        public static string DateTimeToTimeRange(DateTime startTime, DateTime endTime)
        {
            // The "t" short time pattern keeps only hours and minutes, so seconds and the date are
            // dropped, for example 14:05.
            return startTime.ToString("t", CultureInfo.InvariantCulture) + "," + endTime.ToString("t", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Check if the Time Range operator is "from metadata"
        /// </summary>
        public static bool SelectionIsTimeRangeFromMetadata(string selection)
        {
            return String.Equals("UseMetadata", selection, StringComparison.Ordinal);
        }

        /// <summary>
        /// Check if the Video Push Download operator is "from metadata"
        /// </summary>
        public static bool SelectionIsFileFromMetadata(string selection)
        {
            return String.Equals("11111111-1111-1111-1111-111111111111", selection, StringComparison.Ordinal);
        }

        #endregion
    }

    #region class SourcesHelper

    /// <summary>
    /// Utility class to pack/unpack data for the ones stored in the sources data-structure withing the Rule Object
    /// </summary>
    public class SourcesHelper
    {
        /// <summary>
        /// Check if Sources lists are identical
        /// </summary>
        /// <param name="sourcesHelper1"></param>
        /// <param name="sourcesHelper2"></param>
        /// <returns>true if there is an identical GUID in Source Lists and Group Lists, otherwise false</returns>
        public static bool CheckIdentical(SourcesHelper sourcesHelper1, SourcesHelper sourcesHelper2)
        {
            if (sourcesHelper1 == null)
                throw new ArgumentNullException("sourcesHelper1");
            if (sourcesHelper2 == null)
                throw new ArgumentNullException("sourcesHelper2");

            // Lists are matched only when their counts are equal; after that, each entry of the
            // first must appear in the second, so duplicates can make unequal sets compare as
            // identical.
            bool identical = sourcesHelper1.SourceList.Length == sourcesHelper2.SourceList.Length &&
                             sourcesHelper1.GroupList.Length == sourcesHelper2.GroupList.Length;
            if (identical)
            {
                bool sameFound = true;
                foreach (string guid1 in sourcesHelper1.SourceList)
                {
                    sameFound = false;
                    foreach (string guid2 in sourcesHelper2.SourceList)
                        sameFound = sameFound || (guid1 == guid2);
                    if (!sameFound)
                        break;
                }
                // With two empty lists the flag stays true, so two empty source lists compare as
                // identical.
                identical = sameFound;
            }

            if (identical)
            {
                bool sameFound = true;
                foreach (string guid1 in sourcesHelper1.GroupList)
                {
                    sameFound = false;
                    foreach (string guid2 in sourcesHelper2.GroupList)
                        sameFound = sameFound || (guid1 == guid2);
                    if (!sameFound)
                        break;
                }
                identical = sameFound;
            }
            return identical;
        }

        /// <summary>
        /// Check if Sources sources lists are all different
        /// </summary>
        /// <param name="sourcesHelper1"></param>
        /// <param name="sourcesHelper2"></param>
        /// <returns>true if there are no identical GUID in Source Lists and Group Lists, otherwise false</returns>
        public static bool CheckAllDifferent(SourcesHelper sourcesHelper1, SourcesHelper sourcesHelper2)
        {
            if (sourcesHelper1 == null)
                throw new ArgumentNullException("sourcesHelper1");
            if (sourcesHelper2 == null)
                throw new ArgumentNullException("sourcesHelper2");
            
            bool sameFound = false;
            foreach (string g1 in sourcesHelper1.SourceList)
            {
                foreach (string g2 in sourcesHelper2.SourceList)
                {
                    if (g1 == g2)
                    {
                        sameFound = true;
                        break;
                    }
                }
                if (sameFound)
                    break;
            }
            if (!sameFound)
            {
                // Groups are searched only when no source id is shared; one shared id in either
                // list is enough to return false.
                foreach (string g1 in sourcesHelper1.GroupList)
                {
                    foreach (string g2 in sourcesHelper2.GroupList)
                    {
                        if (g1 == g2)
                        {
                            sameFound = true;
                            break;
                        }
                    }
                    if (sameFound)
                        break;
                }
            }
            return !sameFound;
        }

        /// <summary>
        /// create a SourcesHelper object from the passed in arrays
        /// </summary>
        /// <param name="sourceList"></param>
        /// <param name="groupList"></param>
        public SourcesHelper(string[] sourceList, string[] groupList)
        {
            // The arrays are stored as given; a null array will throw later when it is enumerated.
            SourceList = sourceList;
            GroupList = groupList;
            SiteSourceList = new string[0];
        }

        /// <summary>
        /// create a SourcesHelper object from the passed in arrays
        /// </summary>
        /// <param name="sourceList"></param>
        /// <param name="groupList"></param>
        /// <param name="siteSourceList"></param>
        public SourcesHelper(string[] sourceList, string[] groupList, string[] siteSourceList)
        {
            SourceList = sourceList;
            GroupList = groupList;
            SiteSourceList = siteSourceList;
        }

        /// <summary>
        /// create an empty SourcesHelper object
        /// </summary>
        public SourcesHelper()
        {
            SourceList = new string[0];
            GroupList = new string[0];
            SiteSourceList = new string[0];
        }

        /// <summary>
        /// Access array of Source Ids
        /// </summary>
        public string[] SourceList { get; set; }

        /// <summary>
        /// Access array of Group Ids
        /// </summary>
        public string[] GroupList { get; set; }

        /// <summary>
        /// Access array of Site Source Ids (federated architecture)
        /// </summary>
        public string[] SiteSourceList { get; set; }

        /// <summary>
        /// Convert SourceList to an array of Guids 
        /// </summary>
        public Guid[] SourceListAsGuids
        {
            get
            {
                Guid[] sources = new Guid[SourceList.Length];
                int index = 0;
                foreach (string s in SourceList)
                {
                    // new Guid throws FormatException for any id that is not a GUID, including the
                    // special target names.
                    sources[index] = new Guid(s);
                    index++;
                }
                return sources;
            }
        }

        /// <summary>
        /// Convert GroupList to an array of Guids 
        /// </summary>
        public Guid[] GroupListAsGuids
        {
            get
            {
                Guid[] groups = new Guid[GroupList.Length];
                int index = 0;
                foreach (string g in GroupList)
                {
                    groups[index] = new Guid(g);
                    index++;
                }
                return groups;
            }
        }

    }
    #endregion

    #region class TypeHelper

    /// <summary>
    /// Utility class to pack/unpack data for the ones stored in the type and other data-structures in the Rule Object
    /// </summary>
    public class TypeHelper
    {
        /// <summary>
        /// create type helper
        /// </summary>
        /// <param name="ruleType">Rule type, ie: EventBased, RecurringTime</param>
        /// <param name="eventType">Event type, ie: Input Activated, Time Profile Selected.  Event type is always split by a <b>/</b> and can be assigned to the EventType property</param>
        /// <param name="sources">Sources</param>
        /// <param name="timerValue">Timer value is of the format, 1h23m78s, no characters allowed other then those four.  TimerValue can be assigned to the TimerValue property</param>
        /// <param name="scheduleValue">xml schedule value.  xml schedule value can be assigned to the ScheduleValue property</param>
        public TypeHelper(string ruleType, string eventType, string sources, string timerValue, string scheduleValue)
        {
            RuleType = ruleType;
            EventType = eventType;
            Sources = sources;
            TimerValue = timerValue;
            ScheduleValue = scheduleValue;
        }

        /// <summary>
        /// Access rule type in type data-sructure, ie: EventBased, RecurringTime
        /// </summary>
        public string RuleType { get; }
        
        /// <summary>
        /// Access event type assigned in the type data-structure, ie: Input Activated, Time Profile Selected
        /// </summary>
        public string EventType { get; }
        
        /// <summary>
        /// Access source stored in the type data-structure
        /// </summary>
        public string Sources { get; }

        /// <summary>
        /// Access timer value in type data-structure, ie: 1h23m78s
        /// </summary>
        public string TimerValue { get; }
        
        /// <summary>
        /// Access schedule in type data-structure, ie: xml data
        /// </summary>
        public string ScheduleValue { get; }
    }
    #endregion

    #region ActionParameters class

    /// <summary>
    /// Utility class to pack/unpack data for the ones stored in the actions data-structure within the Rule Object
    /// </summary>
    public class ActionParameters
    {
        private readonly Hashtable parameters;

        /// <summary>
        /// create action paramater helper
        /// </summary>
        /// <param name="parameters">Storage of parameters</param>
        public ActionParameters(Hashtable parameters)
        {
            this.parameters = parameters;
        }
        /// <summary>
        /// Access action parameter value given action parameter name
        /// </summary>
        public string this[string parameterName]
        {
            get
            {
                // A missing parameter name returns an empty string, never null.
                string obj = (string)parameters[parameterName];
                return obj ?? "";
            }
        }
    }
    #endregion
    #region TimesHelper class

    /// <summary>
    /// Utility class to pack/unpack data for the ones stored in the time data-structure withing the Rule Object.
    /// </summary>
    public class TimesHelper
    {
        /// <summary>
        /// start time
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// end time
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Turn start and end time into a string formatted ie: starttime, endtime
        /// </summary>
        public override string ToString()
        {
            return StartTime.ToString("t", CultureInfo.InvariantCulture) + "," + EndTime.ToString("t", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region SourceGuid class

    /// <summary>
    /// Class to access Source (device or other source) ids
    /// </summary>
    /// <remarks>
    /// The time interval source id is for events with time resolution set to <b>TimeInterval</b>
    /// </remarks>
    public static class SourceGuid
    {
        /// <summary>
        /// Time interval source
        /// </summary>
        /// <remarks>
        /// The time interval source id is for events with time resolution set to <b>TimeInterval</b>
        /// </remarks>
        public static Guid TimeInterval
        {
            get { return Definition.BuiltInEventTypes.EventIDs.PeriodicTimerEvent; }
        }
        
        /// <summary>
        /// Absolute timer
        /// </summary>
        /// <remarks>
        /// Timer event source - is for action rules that start execution based on the Absolute timer event (Timeout event)
        /// </remarks>
        public static Guid Timer
        {
            get { return Definition.BuiltInEventTypes.EventIDs.RelativeTimerEvent; }
        }

        /// <summary>
        /// Server
        /// </summary>
        /// <remarks>
        /// Source to use when generating soft alarms
        /// </remarks>
        public static Guid Server
        {
            get { return new Guid("1DBB5909-6464-4cfa-ACE0-35A380BEDF83"); }
        }

        /// <summary>
        /// External
        /// </summary>
        /// <remarks>
        /// Used for events with External source
        /// </remarks>
        public static Guid External
        {
            get { return new Guid("E8BD6CEE-1119-4296-BA91-E3803E2C591E"); }
        }

        /// <summary>
        /// Any
        /// </summary>
        /// <remarks>
        /// Used for events with Any source
        /// </remarks>
        public static Guid AnySource
        {
            get { return new Guid("318D9CB3-F315-4FB0-A4F4-1BC9AFC4DAC8"); }
        }

        /// <summary>
        /// AccessControl
        /// </summary>
        /// <remarks>
        /// Used for events from AccessControlSystem. SourceId is not really used in Access Control; use CamerasByEventRelations to search for cameras concerned by the event.
        /// </remarks>
        public static Guid AccessControl
        {
            get { return new Guid("FE9AA43F-508C-469F-93E7-94AB47F8E823"); }
        }
    }

    #endregion
}
