/*
 * Exception form of an intercommunication error, carrying the same description and fault category
 * as the fault contract.
 */
using System;

namespace VideoOS.EventServer.WebService.Intercommunication
{
    public class IntercommunicationServiceFaultException : Exception
    {
        public string ErrorDescription
        {
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }

        public IntercommunicationFaultType ErrorReason 
        {
            get { return _faultType; }
            set { _faultType = value; }
        }

        private string _errorDescription;
        private IntercommunicationFaultType _faultType;
        /// <summary>
        /// The description also becomes the base Message, so Message and ErrorDescription match at
        /// first; setting ErrorDescription later does not change Message.
        /// </summary>
        public IntercommunicationServiceFaultException(string errorDescription, IntercommunicationFaultType errorReason)
            : base(errorDescription)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }
}
