using System;
using System.IO;
using System.Security.Cryptography;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel.Serializers;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel
{
  /// <summary>
  /// Separates list of commands for a single transaction from one or more receive events.
  /// </summary>
  public class CommandsSeparator
  {
    /// <summary>
    /// Event informing that the list of commands was found in the byte stream.
    /// </summary>
    /// <param name="tCommEntry">Transactin with one or more commands.</param>
    public delegate void OnMessage(CommunicationEntry tCommEntry);
    
    /// <summary>
    /// Event informing that the list of commands was found in the byte stream.
    /// </summary>
    public OnMessage MessageEvent { get; set; }

    /// <summary>
    /// Every framed message found in the byte stream is raised through this separator into
    /// OnNewMessage.
    /// </summary>
    private readonly MessageSeparatorRNRN _messageSeparator;
    private readonly IMessageSerializer<CommunicationEntry> _serializer;
    private readonly bool _separateCommands;

    /// <summary>
    /// Set Channel based encryption function
    /// </summary>
    public Func<string, Tuple<DHEncryption, bool>> ChannelEncryption { get; set; }

    public IMessageSerializer<CommunicationEntry> MessageSerializer => _serializer;

    public CommandsSeparator(IMessageSerializer<CommunicationEntry> serializer, bool separateCommands = true)
    {
      // With separateCommands set, the handler receives a new entry carrying only ConnectionId,
      // Command and EncryptedCommand, not the deserialized entry itself.
      _separateCommands = separateCommands;
      _serializer = serializer;
      _messageSeparator = new MessageSeparatorRNRN();
      // Subscribed once here, so each message the separator frames ends up in OnNewMessage.
      _messageSeparator.MessageEvent += OnNewMessage;
    }

    /// <summary>
    /// Analyze and modify the command to look better for external interface
    /// </summary>
    /// <param name="tCommEntry"></param>
    private void ProcessCommands(CommunicationEntry tCommEntry)
    {
      // Input and output parameters are both turned into dictionaries so that handlers can read
      // them by key.
      tCommEntry.Command?.ConvertToDictionary(Command.ParamsType.Input);
      tCommEntry.Command?.ConvertToDictionary(Command.ParamsType.Output);
    }

    static System.Xml.XmlReaderSettings XmlReaderSettings => SecurityXmlReaderSettings.Settings;

    /// <summary>
    /// Any exception from deserializing, decrypting or the handler is logged and reported as
    /// ParserError; it never reaches the caller of ProcessBuffer.
    /// </summary>
    private ErrorCodes OnNewMessage(byte[] data, int offset, int length)
    {
      var result = ErrorCodes.Ok;
      try
      {
        CommunicationEntry tCommEntry;
        using (var stream = new MemoryStream(data, offset, length))
        {
          tCommEntry = _serializer.Deserialize(stream);
        }
        // Decryption has to come before ProcessCommands, because it can replace Command, and the
        // replacement is what gets converted.
        DecryptCommandIfRequired(tCommEntry);
        ProcessCommands(tCommEntry);

        if (_separateCommands)
        {
          var newCommandCommEntry = new CommunicationEntry()
          {
            ConnectionId = tCommEntry.ConnectionId,
            Command = tCommEntry.Command,
            EncryptedCommand =  tCommEntry.EncryptedCommand,
          };
          // If no handler is attached, MessageEvent is null; the resulting exception lands in the
          // catch and the message is reported as ParserError.
          MessageEvent.Invoke(newCommandCommEntry);
        }
        else
        {
          MessageEvent.Invoke(tCommEntry);
        }
      }
      catch (Exception ex)
      {
        Logger.Instance.Log(LogContent.Error, "CommandsSeparator.OnNewMessage", ex.Message);
        result = ErrorCodes.ParserError;
      }
      return result;
    }

    /// <summary>
    /// Deserializes the command if Tls is used
    /// </summary>
    /// <param name="tCommEntry">
    /// The input command entry. If tls is used the command output is replaced with the encrypted command
    /// </param>
    private void DecryptCommandIfRequired(CommunicationEntry tCommEntry)
    {
      // Decryption is skipped when there is no lookup or no connection id; the entry then passes
      // on unchanged.
      if (ChannelEncryption != null && !string.IsNullOrEmpty(tCommEntry.ConnectionId))
      {
        var enc = ChannelEncryption.Invoke(tCommEntry.ConnectionId);
        if (enc != null)
        {
          if (!string.IsNullOrEmpty(tCommEntry.EncryptedCommand))
          {
            // Item1 is the connection's DHEncryption. If the decrypted text fails to deserialize,
            // DeserializeCommand returns null and Command becomes null.
            var decryptedCommand = enc.Item1.Decrypt(tCommEntry.EncryptedCommand);
            var command = DeserializeCommand(decryptedCommand);
            tCommEntry.Command = command;
          }
          else if (enc.Item2)
          {
            // TLS security success but command is not encrypted. Only allowed commands are connect-commands and challenge-answer-commands
            tCommEntry.Command = null;
          }
        }
      }
    }

    /// <summary>
    /// Deserialize command into a command object
    /// </summary>
    /// <param name="commandXml">Commands serialized in XML format</param>
    public static Command DeserializeCommand(string commandXml)
    {
      // A new XmlSerializer is built on every call.
      var serializer = new System.Xml.Serialization.XmlSerializer(typeof(Command));
      
      using (TextReader sr = new StringReader(commandXml))
      {
        using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(sr, XmlReaderSettings))
        {
          // Only errors from Deserialize and ConvertToDictionary are caught; an exception thrown
          // while creating the reader still reaches the caller.
          try
          {
            Command command = (Command)serializer.Deserialize(reader);
            command.ConvertToDictionary(Command.ParamsType.Input);
            command.ConvertToDictionary(Command.ParamsType.Output);
            return command;
          }
          catch (Exception ex)
          {
            Logger.Instance.Log(LogContent.Error, "CommandsSeparator.DeserializeCommand", ex.Message);
            return null;
          }
        }
      }
    }

    /// <summary>
    /// Add received data to processing line - to process events are invoked
    /// </summary>
    /// <param name="tBuffer">Data received from network communication line</param>
    /// <param name="isEndOfStream">
    /// True if this is the last set of data to be send (end of stream).
    /// False is more data will be send
    /// </param>
    public ErrorCodes ProcessBuffer(ByteBuffer tBuffer, bool isEndOfStream = false)
    {
      // The separator may raise zero, one or several messages during this call. CompactBuffer then
      // runs after them, even when the result is an error.
      var result = _messageSeparator.ProcessBuffer(tBuffer, isEndOfStream);
      _messageSeparator.CompactBuffer(tBuffer);
      return result;
    }

    /// <summary>
    /// Return number of messages
    /// </summary>
    /// <returns>Number of messages stored internally (not parsed yet.</returns>
    public int MessagesCount => _messageSeparator.MessagesCount;
  }

  /// <summary>
  /// Separates list of commands serialized as XML for a single transaction from one or more receive events.
  /// </summary>
  public class XmlCommandsSeparator : CommandsSeparator
  {
    public XmlCommandsSeparator(bool separateCommands = true) :
      base(new XmlMessageSerializer<CommunicationEntry>(), separateCommands)
    { }
  }

  /// <summary>
  /// Separates list of commands serialized as JSON for a single transaction from one or more receive events.
  /// </summary>
  public class JsonCommandsSeparator : CommandsSeparator
  {
    public JsonCommandsSeparator(bool separateCommands = true) :
      base(new JsonMessageSerializer<CommunicationEntry>(), separateCommands)
    { }
  }

  public static class CommandSeparatorFactory
  {
    /// <summary>
    /// A dataType containing "json" yields the JSON separator; any other value, including null,
    /// yields the XML one.
    /// </summary>
    public static CommandsSeparator CreateSeparator(string dataType)
    {
      return MessageTypeFactory.Create<CommandsSeparator>(dataType,
        () => new JsonCommandsSeparator(),
        () => new XmlCommandsSeparator());
    }
  }
}
