/*
 * Turns a byte stream into CommunicationEntry messages. ProcessBuffer hands the buffer to a
 * MessageSeparatorRNRN, which calls OnNewMessage for each block ended by CR LF CR LF, and then
 * compacts the unread tail to the start of the buffer. Each block is deserialized from XML, and
 * its commands get their Input and Output dictionaries built. MessageEvent then receives either
 * the whole entry or one entry per command.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using VideoOS.Mobile.Log;

namespace VideoOS.Mobile.MetaChannel
{
    public class CommandsSeparator
    {
        public delegate void OnMessage(CommunicationEntry tCommEntry);
        public OnMessage MessageEvent { get; set; }

        MessageSeparatorRNRN _messageSeparator;
        XmlSerializer _serializer;
        bool _separateCommands;

        public CommandsSeparator(bool separateCommands = true)
        {
            _separateCommands = separateCommands;
            _serializer = new XmlSerializer(typeof(CommunicationEntry));
            _messageSeparator = new MessageSeparatorRNRN();
            // MessageEvent must be set before the first complete block arrives. Otherwise invoking
            // it throws, and OnNewMessage catches and logs the exception.
            _messageSeparator.MessageEvent += OnNewMessage;
        }

        void ProcessCommands(CommunicationEntry tCommEntry)
        {
            foreach (Command command in tCommEntry.Commands)
            {
                command.ConvertToDictionary(Command.ParamsType.Input);
                command.ConvertToDictionary(Command.ParamsType.Output);
            }
        }

        void OnNewMessage(byte[] data, int offset, int length)
        {
            try
            {
                Stream stream = new MemoryStream(data, offset, length);
                CommunicationEntry commEntry = (CommunicationEntry)_serializer.Deserialize(stream);
                ProcessCommands(commEntry);
				if(_separateCommands)
				{
                    foreach (Command command in commEntry.Commands)
                    {
                        // A split entry copies only ConnectionID and takes the same Command
                        // object, not a copy of it.
                        CommunicationEntry entry = new CommunicationEntry();
                        entry.ConnectionID = commEntry.ConnectionID;
                        entry.Commands.Add(command);
                        MessageEvent(entry);
                    }
                }
				else
                    MessageEvent(commEntry);
            }
            catch (Exception ex)
            {
                // A block that fails to deserialize is dropped after logging. If a handler throws,
                // the remaining commands of that block are not delivered.
                Log.Log.Error("CommandsSeparator.OnNewMessage", ex.Message);
            }
        }

        public void ProcessBuffer(ByteBuffer tBuffer)
        {
            _messageSeparator.ProcessBuffer(tBuffer);
            // Compacting after the scan moves the incomplete trailing bytes to index 0, so the
            // next append continues after them.
            _messageSeparator.CompactBuffer(tBuffer);
        }
    }
}
