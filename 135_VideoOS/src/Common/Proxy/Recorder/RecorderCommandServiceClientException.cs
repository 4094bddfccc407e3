using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace VideoOS.Common.Proxy.Recorder
{
    /// <summary>
    /// The error numbers that the recorder command service sends in the detail of its faults.
    /// </summary>
    public class RecorderCommandServiceFaultDetail
    {
        public int ErrorNumber { get; set; }

        public int SubErrorNumber { get; set; }
    }

    /// <summary>
    /// A recorder command service fault with its error numbers read.
    /// </summary>
    public class RecorderCommandServiceClientException : Exception
    {
        public RecorderCommandServiceClientException(string message, RecorderCommandServiceFaultDetail detail, Exception inner)
            : base(message, inner)
        {
            Detail = detail;
        }

        public RecorderCommandServiceFaultDetail Detail { get; }
    }

    public partial class RecorderCommandServiceClient
    {
        /// <summary>
        /// Reads the ErrorNumber and SubErrorNumber elements of the fault's detail. A fault with no
        /// detail, or a detail without a numeric ErrorNumber, is not converted.
        /// </summary>
        public static bool TryConvert(FaultException faultException, out RecorderCommandServiceClientException exception)
        {
            exception = null;
            if (faultException == null)
                return false;
            try
            {
                MessageFault fault = faultException.CreateMessageFault();
                if (!fault.HasDetail)
                    return false;
                XmlDocument document = new XmlDocument();
                using (XmlDictionaryReader reader = fault.GetReaderAtDetailContents())
                {
                    document.Load(reader);
                }
                XmlNode errorNumberElement = document.DocumentElement.SelectSingleNode("*[local-name()='ErrorNumber']");
                if (errorNumberElement == null || !int.TryParse(errorNumberElement.InnerText, out int errorNumber))
                    return false;
                XmlNode subErrorNumberElement = document.DocumentElement.SelectSingleNode("*[local-name()='SubErrorNumber']");
                int subErrorNumber = 0;
                if (subErrorNumberElement != null)
                    int.TryParse(subErrorNumberElement.InnerText, out subErrorNumber);
                exception = new RecorderCommandServiceClientException(faultException.Message,
                    new RecorderCommandServiceFaultDetail { ErrorNumber = errorNumber, SubErrorNumber = subErrorNumber }, faultException);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}
