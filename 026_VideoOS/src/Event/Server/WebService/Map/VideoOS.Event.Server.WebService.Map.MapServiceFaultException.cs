/*
 * Exception counterpart of MapServiceFault that holds the same description and MapFaultType
 * reason. The description also becomes Message, which keeps the constructor value even if
 * ErrorDescription is reassigned later.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System;

    public class MapServiceFaultException : Exception
    {
        private string _errorDescription;
        private MapFaultType _faultType;

        public string ErrorDescription { get => _errorDescription; set => _errorDescription = value; }
        public MapFaultType ErrorReason { get => _faultType; set => _faultType = value; }

        public MapServiceFaultException(string errorDescription, MapFaultType errorReason)
            : base(errorDescription)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }
}
