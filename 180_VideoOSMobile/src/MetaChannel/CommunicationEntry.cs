/*
 * The XML root of one message: a Communication element holding a ConnectionId and any number of
 * Command elements. The constructor starts the list empty, so an entry without Command elements
 * still has a usable list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Mobile.MetaChannel.CommEnties;
using VideoOS.Mobile.Log;
using System.Xml;

namespace VideoOS.Mobile.MetaChannel
{
    [XmlRoot(ElementName = "Communication")]
    public class CommunicationEntry
    {
        public const string ConnectionIdXmlNode = "ConnectionId";
        public const string CommandsXmlNode = "Command";

        [XmlElement(ElementName = ConnectionIdXmlNode, DataType = "string")]
        public string ConnectionID {get;set;}

        [XmlElement(ElementName = CommandsXmlNode)]
        public List<Command> Commands { get; set; }

        public CommunicationEntry()
        {
            Commands = new List<Command>();
        }
    }
}
