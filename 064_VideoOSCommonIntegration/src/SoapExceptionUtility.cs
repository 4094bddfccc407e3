using System;
using System.ServiceModel;
using System.Web.Services.Protocols;
using System.Xml;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Assists in generating an instance of a SoapException.
    /// </summary>
    public static class SoapExceptionUtility
    {
        /// <summary>
        /// Name of the DetailNode element to indicate the base exception name if WCF exception's
        /// real type is different than underlying exception's actual type.
        /// </summary>
        public const string BaseExceptionName = "BaseExceptionName";

        /// <summary>
        /// Name of the DetailNode element to carry the client message.
        /// </summary>
        public const string ExceptionMessage = "ExceptionMessage";

        /// <summary>
        /// Name of the DetailNode element to carry the SQL Number - for SQL exceptions.
        /// </summary>
        public const string SqlNumber = "SqlNumber";

        /// <summary>
        /// Name of the DetailNode element to carry the error code.
        /// </summary>
        public const string ErrorCode = "ErrorCode";

        /// <summary>
        /// Name of the DetailNode element to carry the error number. Similar to ErrorCode, but created for XI.
        /// </summary>
        public const string ErrorNumber = "ErrorNumber";

        /// <summary>
        /// This method takes an exception as a parameter and returns a more prominent Soap exception that
        /// includes all the necessary information to serialize and re-throw on the client side.
        /// </summary>
        /// <param name="ex">The exception that is to be converted into a soap exception.</param>
        /// <returns>A detailed soap exception.</returns>
        /// <exception cref="ArgumentNullException">If the passed in exception is null.</exception>
        public static SoapException CreateSoapException(Exception ex)
        {
            // An existing SoapException is returned unchanged, so wrapping the same fault twice
            // never nests a second detail node.
            if (ex == null) throw new ArgumentNullException("ex");
            if (ex is SoapException) return (SoapException)ex;

            string baseExceptionName = null;
            string message = null;
            // One detail node collects every attribute and child element added below and then
            // becomes the Detail of the returned fault.
            XmlNode currentNode = GetDetailNode();
            
            if (ex is FaultException<ExceptionDetail>)
            {
                FaultException<ExceptionDetail> fex = ex as FaultException<ExceptionDetail>;
                message = fex.Detail.Message;
                // Fault codes 50000 and 51000 are both turned into an UnauthorizedAccessException.
                // Because ex is replaced, the fault code and subcode built at the end carry the
                // name UnauthorizedAccessException rather than the fault type.
                if (fex.Code.Name == 50000.ToString(System.Globalization.CultureInfo.InvariantCulture)
                || fex.Code.Name == 51000.ToString(System.Globalization.CultureInfo.InvariantCulture))
                {
                    baseExceptionName = typeof(UnauthorizedAccessException).FullName;
                    ex = new UnauthorizedAccessException(message);

                    // The code goes into the detail twice, once as an ErrorNumber attribute and
                    // once as an ErrorNumber child element.
                    SetDetailAttribute(currentNode, SoapExceptionUtility.ErrorNumber, fex.Code.Name);
                    XmlNode errorNumberNode = currentNode.OwnerDocument.CreateNode(XmlNodeType.Element, SoapExceptionUtility.ErrorNumber, null);
                    errorNumberNode.InnerText = fex.Code.Name;
                    currentNode.AppendChild(errorNumberNode);
                }
            }
            else if (ex is System.ServiceModel.EndpointNotFoundException)
            {
                message = ex.Message;
                baseExceptionName = typeof (ServerServiceException).FullName;

                // Here the attribute is named ErrorCode while the child element is named
                // ErrorNumber, both holding 52000.
                SetDetailAttribute(currentNode, SoapExceptionUtility.ErrorCode, 52000.ToString(System.Globalization.CultureInfo.InvariantCulture));
                XmlNode errorNumberNode = currentNode.OwnerDocument.CreateNode(XmlNodeType.Element, SoapExceptionUtility.ErrorNumber, null);
                errorNumberNode.InnerText = 52000.ToString(System.Globalization.CultureInfo.InvariantCulture);
                currentNode.AppendChild(errorNumberNode);
            }
            else
            {
                message = ex.Message;
                baseExceptionName = typeof (ServerServiceException).FullName;
            }
            // SetDetailAttribute skips null values. A FaultException with any other code therefore
            // gets no BaseExceptionName attribute, only ExceptionMessage.
            SetDetailAttribute(currentNode, BaseExceptionName, baseExceptionName);
            SetDetailAttribute(currentNode, ExceptionMessage, message);
            // The fault code and subcode use the short type name without namespace, and
            // ServerException.RemoteExceptionCode reads that subcode back.
            return new SoapException(ex.Message, new XmlQualifiedName(ex.GetType().Name), string.Empty, string.Empty, currentNode, new SoapFaultSubCode(new XmlQualifiedName(ex.GetType().Name)), ex);
        }

        /// <summary>
        /// This method creates the detail node object with the correct namespace and element name attributes
        /// correctly set.
        /// </summary>
        /// <returns>Node with all namespace and element names set.</returns>
        internal static XmlNode GetDetailNode()
        {
            XmlDocument document = new XmlDocument();
            // The node is created in its own new XmlDocument, so later attributes must be created
            // from this node's OwnerDocument.
            return document.CreateNode(XmlNodeType.Element, SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);
        }

        /// <summary>
        /// This method creates a new attribute and appends it to the parent's attributes.
        /// </summary>
        /// <param name="detailNode"></param>
        /// <param name="attributeName"></param>
        /// <param name="attributeValue"></param>
        internal static void SetDetailAttribute(XmlNode detailNode, string attributeName, string attributeValue)
        {
            // A null value adds no attribute at all rather than an empty one, so clients can tell
            // a missing value from an empty string.
            if (attributeValue != null)
            {
                XmlAttribute attribute = detailNode.OwnerDocument.CreateAttribute(attributeName);
                attribute.Value = attributeValue;
                detailNode.Attributes.Append(attribute);
            }
        }
    }
}
