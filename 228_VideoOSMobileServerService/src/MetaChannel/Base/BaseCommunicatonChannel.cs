using System.IO;
using System.Text;
using System.Xml.Serialization;
using VideoOS.Mobile.MetaChannel;

namespace VideoOS.Mobile.Server.Service.MetaChannel.Base
{
    /// <summary>
    /// Writes a response entry to a channel's stream as the commands separator reads it: the entry's XML
    /// followed by CR LF CR LF.
    /// </summary>
    internal class BaseCommunicatonChannel
    {
        private static readonly byte[] Separator = Encoding.ASCII.GetBytes("\r\n\r\n");
        private readonly XmlSerializer _serializer = new XmlSerializer(typeof(CommunicationEntry));

        /// <summary>
        /// Marks each command with the given type and writes the entry through the channel's output buffer;
        /// connectionId, when given, replaces the entry's connection id.
        /// </summary>
        public void OnEntryResponse(CommunicationEntry tEntry, byte[] bytesOut, Stream stream, string connectionId,
            Command.CommandTypes type)
        {
            if (connectionId != null)
            {
                tEntry.ConnectionID = connectionId;
            }
            foreach (var command in tEntry.Commands)
            {
                command.SetCommandType(type);
            }
            using (var memory = new MemoryStream(bytesOut, 0, bytesOut.Length, true, true))
            {
                _serializer.Serialize(memory, tEntry);
                memory.Write(Separator, 0, Separator.Length);
                stream.Write(memory.GetBuffer(), 0, (int)memory.Position);
            }
        }
    }
}
