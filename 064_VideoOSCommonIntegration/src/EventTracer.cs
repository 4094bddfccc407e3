using System.Globalization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Traces the message processors' events to the trace listeners.
    /// </summary>
    internal sealed class EventTracer : IEventTrace
    {
        public void Trace(string message)
        {
            System.Diagnostics.Trace.WriteLine(message, "VideoOS.Common.Integration");
        }

        public void Trace(string format, params object[] args)
        {
            Trace(string.Format(CultureInfo.InvariantCulture, format, args));
        }
    }
}
