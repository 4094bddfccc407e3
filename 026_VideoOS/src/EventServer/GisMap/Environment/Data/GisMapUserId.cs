/*
 * Carries a validation-layer UserId into the map interface as its XML serialization, plus its name
 * and SID. On the way back it rebuilds the original type from that XML.
 */
namespace VideoOS.EventServer.GisMap.Environment.Data
{
    using System.Globalization;
    using System.IO;
    using System.Xml.Serialization;

    using VideoOS.EventServer.GisMap.Interface.Data;
    using VideoOS.Event.Server.UserValidation.Data;
    using UserId = VideoOS.Event.Server.UserValidation.Data.UserId;

    public class GisMapUserId : Interface.Data.UserId
    {
        public GisMapUserId(string serializedXmlData, string name, string sid)
            : base(serializedXmlData, name, sid)
        {
        }

        /// <summary>
        /// Deserializes SerializedXmlData with an XmlSerializer for the validation UserId type, so
        /// each call yields a newly built object.
        /// </summary>
        public UserId ConvertFromGisMapUserId()
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(UserId));
            using (StringReader reader = new StringReader(SerializedXmlData))
            {
                return (UserId)deserializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Returns null for a null input, so callers must handle a null result. The writer uses the
        /// invariant culture as its format provider.
        /// </summary>
        public static GisMapUserId ConvertToGisMapUserId(UserId userId)
        {
            if (userId == null)
                return null;
            XmlSerializer serializer = new XmlSerializer(typeof(UserId));
            using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(writer, userId);
                return new GisMapUserId(writer.ToString(), userId.Name, userId.Sid);
            }
        }
    }
}
