/*
 * Reads a message of type T from a stream and writes one to a stream.
 */
using System.IO;

namespace VideoOS.Mobile.Portable.MetaChannel.Serializers
{
    public interface IMessageSerializer<T>
    {
        T Deserialize(Stream stream);
        void Serialize(T message, Stream stream);
    }
}
