/*
 * The "stop" response. WriteInnerXml adds nothing, so the message carries only the requestid and
 * methodname that MethodResponse writes and reads.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
    [DataContract]
    [MethodResponse("stop")]
    public class StopResponse
        : MethodResponse
    {
        #region Constructors and Destructors

        public StopResponse()
            : base("stop")
        {
        }

        #endregion

        #region Protected Methods

        protected override void WriteInnerXml(XmlWriter writer)
        {
        }

        #endregion
    }
}
