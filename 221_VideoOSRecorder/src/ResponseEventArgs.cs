/*
 * Event data carrying one response object; the field is set only in the constructor and is exposed
 * through a getter that the debugger steps over.
 */
using System;
using System.Diagnostics;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    internal sealed class ResponseEventArgs : EventArgs
    {
        private ResponseBase response;

        public ResponseBase Response
        {
            [DebuggerStepThrough]
            get => response;
        }

        public ResponseEventArgs(ResponseBase response)
        {
            this.response = response;
        }
    }
}
