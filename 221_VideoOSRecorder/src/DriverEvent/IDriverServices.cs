/*
 * Declares driver-event settings with two alert services. Each has an enable flag, a listening
 * address, a port and a session cap.
 */
using System.Net;

namespace VideoOS.Recorder.DriverEvent
{
    interface IDriverServices
    {
        IAlertService AlertService4 { get; }
        IAlertService AlertService6 { get; }
    }

    interface IAlertService
    {
        bool Enabled { get; set; }
        IPAddress Address { get; set; }
        int Port { get; set; }
        int MaxSessions { get; set; }
    }

}
