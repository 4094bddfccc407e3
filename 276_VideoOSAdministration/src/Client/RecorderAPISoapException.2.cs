/*
 * Turns a SOAP fault from the recorder web service into an exception carrying the service's
 * numeric error details. DecodeSoapException copies the fault message, then parses the fault
 * detail XML for ErrorNumber and SubErrorNumber child elements and an ErrorCode attribute;
 * anything it cannot parse stays at 0. The three numbers also survive serialization through
 * GetObjectData and the protected constructor, which must use the same keys.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Web.Services.Protocols;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// The exception that is thrown when an error occurs during an RecoderAPI web service request.
    /// </summary>
    [Serializable]
    public class RecorderAPISoapException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderAPISoapException"/> class.
        /// </summary>
        public RecorderAPISoapException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderAPISoapException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public RecorderAPISoapException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderAPISoapException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception. 
        /// If the inner parameter is not null, the current exception is raised in a catch block 
        /// that handles the inner exception.</param>
        public RecorderAPISoapException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Gets the error number returned from the web service.
        /// </summary>
        public RecorderWebInterfaceErrorCode ErrorNumber { get; private set; }

        /// <summary>
        /// Gets and sets the sub-error number returned from the web service.
        /// </summary>
        public Int32 SubErrorNumber { get; set; }

        /// <summary>
        /// Gets the Error code returned from the web service.
        /// </summary>
        public Int32 ErrorCode { get; private set; }

        #region ISerializable

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Administration.Client.RecorderAPISoapException"/> class.
        /// </summary>
        /// <param name="info">Info.</param>
        /// <param name="context">Context.</param>
        protected RecorderAPISoapException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

            // The keys and int types must match GetObjectData. ErrorNumber travels as an int and
            // is cast back to the enum here.
            ErrorNumber = (RecorderWebInterfaceErrorCode)info.GetInt32("ErrorNumber");
            SubErrorNumber = info.GetInt32("SubErrorNumber");
            ErrorCode = info.GetInt32("ErrorCode");
        }

        /// <summary>
        /// The object data.
        /// </summary>
        /// <param name="info">Info.</param>
        /// <param name="context">Context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Values are looked up by name, so the order of the AddValue calls does not matter.
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("ErrorNumber", (int)ErrorNumber);
            info.AddValue("SubErrorNumber", SubErrorNumber);
            info.AddValue("ErrorCode", ErrorCode);

            // Pass data to base class
            base.GetObjectData(info, context);
        }
        #endregion

        /// <summary>
        /// The decode soap exception.
        /// </summary>
        /// <param name="soapEx">Soap ex.</param>
        /// <returns>The decode soap exception.</returns>
        /// <exception cref="ArgumentNullException">The exception that is thrown if the <paramref name="soapEx"/> parameter is a null reference.</exception>
        public static RecorderAPISoapException DecodeSoapException(SoapException soapEx)
        {
            if (soapEx == null)
                throw new ArgumentNullException("soapEx");

            // Created before parsing, so a fault with unreadable detail still yields an exception
            // with the original message and all numbers at 0.
            RecorderAPISoapException raEx = new RecorderAPISoapException(soapEx.Message);

            try
            {

                //decode detail info
                XmlDocument xmlDoc = new XmlDocument();
                // Clearing the resolver stops the parser from fetching external DTDs or entities
                // that the fault detail refers to.
                xmlDoc.XmlResolver = null;

                // A fault with no Detail makes this throw, and the catch below absorbs it.
                xmlDoc.LoadXml(soapEx.Detail.OuterXml);


                // Searches only the direct children of the root element by name, not deeper
                // descendants.
                XmlNode errorNumberNode = xmlDoc.DocumentElement.SelectSingleNode("ErrorNumber");

                if (errorNumberNode != null)
                {
                    // The cast accepts any integer, so a number with no matching enum member is
                    // stored as is.
                    raEx.ErrorNumber = (RecorderWebInterfaceErrorCode)Convert.ToInt32(errorNumberNode.InnerText, CultureInfo.InvariantCulture);
                }

                XmlNode subErrorNumberNode = xmlDoc.DocumentElement.SelectSingleNode("SubErrorNumber");

                if (subErrorNumberNode != null)
                {
                    raEx.SubErrorNumber = Convert.ToInt32(subErrorNumberNode.InnerText, CultureInfo.InvariantCulture);
                }

                // Unlike the other two values, ErrorCode is read from an attribute of the root
                // element.
                XmlNode errorCodeNode = xmlDoc.DocumentElement.Attributes["ErrorCode"];

                if (errorCodeNode != null)
                {
                    raEx.ErrorCode = Convert.ToInt32(errorCodeNode.InnerText, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
                //ignore malformated detail part
            }

            // Fields parsed before a failure are kept. If ErrorNumber is 5 and SubErrorNumber
            // holds text that will not parse, the result has ErrorNumber 5 and both SubErrorNumber
            // and ErrorCode at 0.
            return raEx;
        }
    }

}
