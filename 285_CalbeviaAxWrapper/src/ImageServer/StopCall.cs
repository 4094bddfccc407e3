/*
 * The "stop" request. WriteInnerXml adds nothing, so the message holds only the requestid and
 * methodname that MethodCall writes, and reading relies entirely on the base ReadElement.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
    [DataContract]
    [MethodCall("stop")]
    public class StopCall
        : MethodCall
    {
        #region Constructors and Destructors

        public StopCall()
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
