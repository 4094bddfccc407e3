/*
 * Holds one device's fault report: its id, message, numeric error code and the fault source. The
 * constructor fills every property, and all of them stay settable afterwards.
 */
namespace VideoOS.Management.Server.BusinessObjects
{
    internal class FaultDevice
    {
        public string DeviceId { get; set; }
        public string Message { get; set; }
        public int ErrorCode { get; set; }
        public FaultSource Source { get; set; }

        public FaultDevice(string deviceId, string message, int code, FaultSource source)
        {
            this.DeviceId = deviceId;
            this.Message = message;
            this.ErrorCode = code;
            this.Source = source;
        }
    }
}
