/*
 * Provides JSON and XML stream serializers behind IMessageSerializer<T>, chosen from a data-type
 * string by MessageTypeFactory. The JSON writer emits UTF-8 without a byte-order mark and leaves
 * the target stream open. The XML writer serializes into a buffer first, then copies it to the
 * target without the UTF-8 preamble.
 */
using System.IO;

namespace VideoOS.Mobile.Portable.MetaChannel.Serializers
{
  public static class MessageSerializerFactory
  {
    public static IMessageSerializer<T> CreateSerializer<T>(string dataType) 
    {
      // The cast gives both lambdas the same return type, so Create can infer T.
      return MessageTypeFactory.Create(dataType,
        () => new JsonMessageSerializer<T>() as IMessageSerializer<T>,
        () => new XmlMessageSerializer<T>());

    }
  }

  public class JsonMessageSerializer<T> : IMessageSerializer<T>
  {
    readonly Newtonsoft.Json.JsonSerializer _serializer = new Newtonsoft.Json.JsonSerializer();

    public T Deserialize(Stream stream)
    {
      // Disposing the StreamReader also disposes the stream the caller passed in.
      using (var sw = new StreamReader(stream))
      {
        using (var reader = new Newtonsoft.Json.JsonTextReader(sw))
        {
          return _serializer.Deserialize<T>(reader);
        }
      }
    }

    public void Serialize(T message, Stream stream)
    {
      // leaveOpen here and CloseOutput below both keep the caller's stream open after writing.
      using (var sw = new StreamWriter(stream, new System.Text.UTF8Encoding(false), 1024, true))
      {
        using (var writer = new Newtonsoft.Json.JsonTextWriter(sw))
        {
          writer.CloseOutput = false;
          _serializer.Serialize(writer, message, typeof(T));
        }
      }
    }
  }

  public class XmlMessageSerializer<T> : IMessageSerializer<T>
  {
    readonly System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

    public const int MinimalBufferSize = 2048;

    static System.Xml.XmlReaderSettings XmlReaderSettings => Utilities.SecurityXmlReaderSettings.Settings;

    public T Deserialize(Stream stream)
    {
      using (var reader = System.Xml.XmlReader.Create(stream, XmlReaderSettings))
      {
        return (T) _serializer.Deserialize(reader);
      }
    }

    public void Serialize(T message, Stream stream)
    {
      using (var localStream = new MemoryStream(MinimalBufferSize))
      {
        var settings = new System.Xml.XmlWriterSettings {Encoding = System.Text.Encoding.UTF8};
        using (var writer = System.Xml.XmlWriter.Create(localStream, settings))
        {
          _serializer.Serialize(writer, message);
        }

        // XmlWriter with Encoding.UTF8 starts the buffer with the UTF-8 byte-order mark. Moving
        // Position past the preamble (3 bytes) makes the copied output begin at the first XML
        // character.
        var preamble = System.Text.Encoding.UTF8.GetPreamble();
        localStream.SetLength(localStream.Position);
        localStream.Position = preamble.Length;
        localStream.CopyTo(stream, MinimalBufferSize);
      }
    }
  }
}
