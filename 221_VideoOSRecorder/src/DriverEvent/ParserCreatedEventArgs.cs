/*
 * Carries an IDriverEventParser as an event payload; the constructor sets it once, and handlers
 * can only read it.
 */
using System;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.DriverEvent
{
    internal class ParserCreatedEventArgs : EventArgs
    {
        public IDriverEventParser DriverEventParser { get; private set; }
        public ParserCreatedEventArgs(IDriverEventParser driverEventParser)
        {
            DriverEventParser = driverEventParser;
        }
    }
}
