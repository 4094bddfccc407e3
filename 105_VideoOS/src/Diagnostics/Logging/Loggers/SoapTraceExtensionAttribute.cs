/*
 * Marks a web service method for tracing: the SOAP framework reads ExtensionType to create a
 * SoapTraceExtension for that method, and Priority orders it among other extensions.
 */
using System;
using System.Web.Services.Protocols;

namespace VideoOS.Diagnostics.Logging.Loggers
{
    /// <summary>
    /// The SoapTraceExtensionAttribute class...
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SoapTraceExtensionAttribute : SoapExtensionAttribute
    {
        /// <summary>
        /// Backing value for Priority; zero unless set.
        /// </summary>
        private int priority;

        /// <summary/>
        public override Type ExtensionType => typeof(SoapTraceExtension);

        /// <summary/>
        public override int Priority
        {
            get
            {
                return priority;
            }
            set
            {
                priority = value;
            }
        }

        /// <summary/>
        public string Filename
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
            }
        }

        /// <summary>
        /// Used whenever Filename is not set on the attribute.
        /// </summary>
        private string filename = "c:\\log.txt";
    }
}
