/*
 * Builds and parses a small XML string that records a user name, a UTC creation time, an
 * identifier and a list of related task GUIDs. Create writes one root element with three
 * attributes and a child that holds one element per task, and returns the whole document as text.
 * Read reverses this: it returns false for blank input, throws when the root is missing, and
 * otherwise fills every out value.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal class EdgeRetrievalMetadata
    {
        private const string RootNodeName = "RetrievalMetadata";
        private const string UserNameAttributeName = "UserName";
        private const string CreatedAttributeName = "Created";
        private const string IdentifierElementName = "Identifier";
        private const string RelatedTasksNodeName = "RelatedTasks";

        public static string Create(string userName, Guid identifier, IEnumerable<Guid> relatedTasks)
        {
            XmlDocument document = new XmlDocument();
            XmlElement retrievalMetadataNode = document.CreateElement(RootNodeName);

            retrievalMetadataNode.SetAttribute(UserNameAttributeName, userName);
            // The time is written in UTC with XmlConvert so that Read can parse it back with the
            // same mode.
            retrievalMetadataNode.SetAttribute(CreatedAttributeName, XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc));
            // The same "Identifier" name is used here as an attribute and below as the element
            // name of each related task.
            retrievalMetadataNode.SetAttribute(IdentifierElementName, identifier.ToString());

            XmlElement relatedTasksNode = document.CreateElement(RelatedTasksNodeName);
            // An empty sequence still produces an empty RelatedTasks element.
            foreach (var relatedTask in relatedTasks)
            {
                XmlElement taskElement = document.CreateElement(IdentifierElementName);
                taskElement.InnerText = relatedTask.ToString();

                relatedTasksNode.AppendChild(taskElement);
            }
            retrievalMetadataNode.AppendChild(relatedTasksNode);

            document.AppendChild(retrievalMetadataNode);

            return document.OuterXml;
        }

        public static bool Read(string xml, out string userName, out DateTime creationTime, out Guid identifier, out IEnumerable<Guid> relatedTasks)
        {
            // Blank input is not an error: it returns false with default values and a null task
            // list instead of throwing.
            if (string.IsNullOrWhiteSpace(xml))
            {
                userName = "";
                creationTime = DateTime.MinValue;
                identifier = Guid.Empty;
                relatedTasks = null;

                return false;
            }

            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);

            // SelectSingleNode with the bare root name matches only when the document element is
            // RetrievalMetadata.
            if (!(document.SelectSingleNode(RootNodeName) is XmlElement retrievalMetadataNode))
            {
                throw new ArgumentException("Invalid metadata format");
            }

            userName = retrievalMetadataNode.GetAttribute(UserNameAttributeName);
            // GetAttribute returns an empty string for an absent attribute, and parsing an empty
            // string as a date or a Guid throws a FormatException.
            creationTime = XmlConvert.ToDateTime(retrievalMetadataNode.GetAttribute(CreatedAttributeName), XmlDateTimeSerializationMode.Utc);
            identifier = new Guid(retrievalMetadataNode.GetAttribute(IdentifierElementName));

            List<Guid> tasks = new List<Guid>();
            var relatedTasksNode = retrievalMetadataNode.SelectSingleNode(RelatedTasksNodeName);
            if (relatedTasksNode != null)
            {
                // Each child is cast to an element and its text is parsed as a Guid, so the tasks
                // keep their document order.
                foreach (var taskElement in relatedTasksNode.ChildNodes)
                {
                    tasks.Add(new Guid(((XmlElement) taskElement).InnerText));
                }
            }

            relatedTasks = tasks;
            return true;
        }
    }
}
