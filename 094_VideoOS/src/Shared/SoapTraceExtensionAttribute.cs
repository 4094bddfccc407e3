/*
 * Marks a web method for SOAP tracing, selecting the trace extension and carrying the log file
 * name and priority that it applies.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace VideoOS.Shared
{
    [AttributeUsage(AttributeTargets.Method)]
    public class SoapTraceExtensionAttribute : SoapExtensionAttribute
    {
        /// <summary>
        /// Used when Filename is not set, and passed to Initialize through GetInitializer.
        /// </summary>
        private string filename = @"c:\log.txt";
        private int priority;

        public override Type ExtensionType
        {
            get { return typeof (SoapTraceExtension); }
        }

        public override int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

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
    }
}
