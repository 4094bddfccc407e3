using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace VideoOS.PriteTia.Communication.Onvif
{
    /// <summary>
    /// One event pulled from a door controller: its topic as a path without namespace prefixes
    /// ("Door/State/DoorMode" for "tns1:Door/State/DoorMode") and the values of its simple items
    /// (source, key and data) by name.
    /// </summary>
    public class NotificationMessage
    {
        public string XmlPath { get; private set; }

        public Dictionary<string, string> Properties { get; private set; }

        private NotificationMessage(string xmlPath, Dictionary<string, string> properties)
        {
            XmlPath = xmlPath;
            Properties = properties;
        }

        /// <summary>Reads a notification; false when it has no topic or no message.</summary>
        public static bool TryCreate(NotificationMessageHolderType holder, out NotificationMessage notificationMessage)
        {
            notificationMessage = null;
            var topic = holder == null || holder.Topic == null || holder.Topic.Text == null ? null : string.Concat(holder.Topic.Text).Trim();
            if (string.IsNullOrEmpty(topic) || holder.Message == null || holder.Message.Any == null)
            {
                return false;
            }

            var properties = new Dictionary<string, string>();
            foreach (XmlElement item in holder.Message.Any.GetElementsByTagName("SimpleItem", "http://www.onvif.org/ver10/schema"))
            {
                properties[item.GetAttribute("Name")] = item.GetAttribute("Value");
            }

            notificationMessage = new NotificationMessage(ToXmlPath(topic), properties);
            return true;
        }

        internal static string ToXmlPath(string topic)
        {
            return string.Join("/", topic.Split('/').Select(part => part.Substring(part.IndexOf(':') + 1)));
        }
    }

    /// <summary>An event topic that a door controller offers, as a path of topic names ("Door/State/DoorMode").</summary>
    public class MessageDescription
    {
        public string XmlPath { get; private set; }

        private MessageDescription(string xmlPath)
        {
            XmlPath = xmlPath;
        }

        /// <summary>Lists the topics of a topic set that describe a message.</summary>
        public static IEnumerable<MessageDescription> CreateMessageDescriptions(XmlElement[] topicSet)
        {
            var descriptions = new List<MessageDescription>();
            foreach (var topic in topicSet ?? new XmlElement[0])
            {
                AddDescriptions(topic, topic.LocalName, descriptions);
            }
            return descriptions;
        }

        private static void AddDescriptions(XmlElement topic, string path, List<MessageDescription> descriptions)
        {
            foreach (var child in topic.ChildNodes.OfType<XmlElement>())
            {
                if (child.LocalName == "MessageDescription")
                {
                    descriptions.Add(new MessageDescription(path));
                }
                else
                {
                    AddDescriptions(child, path + "/" + child.LocalName, descriptions);
                }
            }
        }
    }

    /// <summary>A pull-point subscription: when it ends unless renewed, and the id that its requests carry.</summary>
    public class Subscription
    {
        public DateTime TerminationTime { get; private set; }

        public int ReferenceId { get; private set; }

        public Subscription(DateTime terminationTime, int referenceId)
        {
            TerminationTime = terminationTime;
            ReferenceId = referenceId;
        }
    }
}
