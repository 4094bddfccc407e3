/*
 * Holds one device's warning: its id, message and numeric error code, all set by the constructor.
 * Unlike the fault record, it has no source.
 */
namespace VideoOS.Management.Server.BusinessObjects
{
    internal class WarningDevice
    {
        public string DeviceId { get; set; }
        public string Message { get; set; }
        public int ErrorCode { get; set; }

        public WarningDevice(string deviceId, string message, int code)
        {
            this.DeviceId = deviceId;
            this.Message = message;
            this.ErrorCode = code;
        }
    }
}
