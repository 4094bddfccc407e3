/*
 * Raises a map service error as an exception that carries a description and a MapFaultType reason,
 * the same pair MapServiceFault holds. The description is passed to the base Exception, so Message
 * returns the same text.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    public partial class MapServiceFaultException : System.Exception {
        
        private string _errorDescription;

        private global::VideoOS.EventServer.Maps.Domain.Dto.MapFaultType _faultType;

        public string ErrorDescription {
            get {
                return this._errorDescription;
            }
            // Setting ErrorDescription later does not change Message, which keeps the
            // constructor's value.
            set {
                this._errorDescription = value;
            }
        }
        
        public global::VideoOS.EventServer.Maps.Domain.Dto.MapFaultType ErrorReason {
            get {
                return this._faultType;
            }
            set {
                this._faultType = value;
            }
        }

        public MapServiceFaultException(string errorDescription, MapFaultType errorReason) : base(errorDescription)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }
}
