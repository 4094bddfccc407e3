using System;

using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.DriverEvent
{
    interface IEventParserFactory
    {
        /// <summary>
        /// Creates a TCP event parser for the driver identified by driverId.
        /// </summary>
        IDriverEventParser CreateTcpParser(Guid driverId);

        /// <summary>
        /// Creates an SMTP event parser for the driver identified by driverId.
        /// </summary>
        IDriverEventParser CreateSmtpParser(Guid driverId);
    }
}
