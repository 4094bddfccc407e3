using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security;
using System.Web.Services.Protocols;
using System.Xml;
using VideoOS.Common.Integration.Communication;
using VideoOS.Platform.Messaging;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Converts a SOAP fault to a typed exception.
    /// </summary>
    [Serializable]
    public class RecorderApiSoapException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderApiSoapException"/> class.
        /// </summary>
        public RecorderApiSoapException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderApiSoapException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public RecorderApiSoapException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderApiSoapException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public RecorderApiSoapException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Gets the error number of the SOAP exception, as in the SOAPFault node.
        /// </summary>
        /// <value>The error number.</value>
        public RecorderWebInterfaceErrorCode ErrorNumber { get; private set; }

        /// <summary>
        /// Gets or sets the sub error number of the SOAP exception, as in the SOAPFault node.
        /// </summary>
        /// <value>The sub error number.</value>
        public int SubErrorNumber { get; set; }

        /// <summary>
        /// Gets the error code attribute of the SoapFault.
        /// </summary>
        /// <value>The error code.</value>
        public int ErrorCode { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderApiSoapException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected RecorderApiSoapException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Field names must match those written in GetObjectData or deserialization throws.
            ErrorNumber = (RecorderWebInterfaceErrorCode)info.GetInt32("ErrorNumber");
            SubErrorNumber = info.GetInt32("SubErrorNumber");
            ErrorCode = info.GetInt32("ErrorCode");
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">info</exception>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have the required permission. </exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            info.AddValue("ErrorNumber", (int)ErrorNumber);
            info.AddValue("SubErrorNumber", SubErrorNumber);
            info.AddValue("ErrorCode", ErrorCode);
            // Custom fields are added before the base data; their names must stay in step with the
            // serialization constructor.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Decodes the soap exception.
        /// </summary>
        /// <param name="soapEx">The SOAP ex.</param>
        /// <returns>RecorderApiSoapException object</returns>
        public static RecorderApiSoapException DecodeSoapException(SoapException soapEx)
        {
            if (soapEx == null)
            {
                throw new ArgumentNullException("soapEx");
            }

            // The message is always kept; detail fields that are absent or fail to parse stay at
            // their defaults.
            RecorderApiSoapException returnEx = new RecorderApiSoapException(soapEx.Message);
            try
            {
                // Inject error information from detail element into generic ServiceException
                XmlDocument detailsXml = new XmlDocument();
                // A null Detail or bad XML throws here and is swallowed, so the returned exception
                // then holds only the message.
                detailsXml.LoadXml(soapEx.Detail.OuterXml);
                XmlNode error = detailsXml.DocumentElement.SelectSingleNode("ErrorNumber");
                if (error != null)
                    returnEx.ErrorNumber = (RecorderWebInterfaceErrorCode)Convert.ToInt32(error.InnerText, CultureInfo.InvariantCulture);

                XmlNode subError = detailsXml.DocumentElement.SelectSingleNode("SubErrorNumber");
                if (subError != null)
                    returnEx.SubErrorNumber = Convert.ToInt32(subError.InnerText, CultureInfo.InvariantCulture);

                // ErrorCode is read from an attribute on the detail root, while the other two
                // values are child elements.
                XmlNode errorCode = detailsXml.DocumentElement.Attributes["ErrorCode"];
                if (errorCode != null)
                    returnEx.ErrorCode = Convert.ToInt32(errorCode.InnerText, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // ignore
            }

            return returnEx;
        }
    }
}
