/*
 * Fault detail sent by the service; CommandClientWrapper catches FaultException<ServiceFault> and
 * copies ErrorCode and ErrorMessage into its exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class ServiceFault : IExtensibleDataObject
    {
        /// <summary>
        /// DataContractSerializer does not run this constructor when it deserializes; it sets the
        /// members directly.
        /// </summary>
        public ServiceFault(ErrorCode errorCode, String errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        [DataMember]
        public ErrorCode ErrorCode { get; set; }
        [DataMember]
        public String ErrorMessage { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
