/*
 * Carries a user across the map interface as XML. ConvertToGisMapUserId serializes an IUser with
 * an XmlSerializer built for User and keeps its Name and Sid, and ConvertFromGisMapUserId
 * deserializes that XML back. Both use the same serializer type so the round trip matches. A null
 * user converts to a null id.
 */
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.GisMap.Interface.Data
{
    public class GisMapUserId : UserId
    {
        public GisMapUserId(string serializedXmlData, string name, string sid) : base(serializedXmlData, name, sid)
        {
        }
        
        public static GisMapUserId ConvertToGisMapUserId(IUser user)
        {
            if (user == null)
            {
                return null;
            }

            var serializer = new XmlSerializer(typeof(User));
            // Invariant culture keeps the written text independent of the server's locale.
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(stringWriter, user);
                return new GisMapUserId(stringWriter.ToString(), user.Name, user.Sid);
            }
        }

        /// <summary>
        /// The user that <see cref="ConvertToGisMapUserId"/> serialized into this id.
        /// </summary>
        public IUser ConvertFromGisMapUserId()
        {
            var serializer = new XmlSerializer(typeof(User));
            using (var stringReader = new StringReader(SerializedXmlData))
            {
                return (IUser)serializer.Deserialize(stringReader);
            }
        }
    }
}
