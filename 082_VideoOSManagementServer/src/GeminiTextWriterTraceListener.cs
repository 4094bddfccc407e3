/*
 * Forwards System.Diagnostics trace output to an ILogger created from the process logger factory.
 * Write fragments are buffered until a WriteLine completes the line, and the joined text is then
 * logged at Information level; Fail reports at Error level with a stack trace.
 */
using System.Diagnostics;
using System.Resources;
using System.Text;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;

namespace VideoOS.Management.Server
{
    public class GeminiTextWriterTraceListener : TextWriterTraceListener
    {
        StringBuilder _logMessage;
        readonly ILogger _logger;

        public GeminiTextWriterTraceListener() : this("ManagementServer")
        {
        }

        public GeminiTextWriterTraceListener(string fileName)
        {
            _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(fileName);
        }

        public override void Write(string message)
        {
            WriteInternal(message, false);
        }

        public override void WriteLine(string message)
        {
            WriteInternal(message, true);
        }

        public override void Fail(string message, string detailMessage)
        {
            if (_logger.IsEnabled(LogLevel.Error))
            {
                _logger.LogError($"{message}, {detailMessage}, {new StackTrace(true)}");
            }
        }

        /// <summary>
        /// Write and WriteLine share one buffer, so Write("a"), Write("b"), WriteLine("c") logs
        /// "abc" once and then clears the buffer. Text written without a closing WriteLine stays
        /// buffered.
        /// </summary>
        private void WriteInternal(string message, bool appendNewLine)
        {
            if (_logMessage == null)
            {
                _logMessage = new StringBuilder(message);
            }
            else
            {
                _logMessage.Append(message);
            }

            if (appendNewLine)
            {
                _logger.LogInformation(_logMessage.ToString());
                _logMessage.Clear();
            }
        }
    }
}
