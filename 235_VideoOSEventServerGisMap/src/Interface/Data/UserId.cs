/*
 * An immutable user identity holding a name, a SID and serialized XML. The XML is protected, so
 * only subclasses such as GisMapUserId read it.
 */
namespace VideoOS.EventServer.GisMap.Interface.Data
{
    public class UserId
    {
        public UserId(string serializedXmlData, string name, string sid)
        {
            SerializedXmlData = serializedXmlData;
            Name = name;
            Sid = sid;
        }

        protected string SerializedXmlData { get; }

        public string Name { get; }

        public string Sid { get; }
    }
}
