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
    }
}
