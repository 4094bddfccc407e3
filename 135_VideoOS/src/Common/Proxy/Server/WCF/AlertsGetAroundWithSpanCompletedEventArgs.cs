using System;
using System.Diagnostics;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.CodeDom.Compiler;

using VideoOS.Shared.ServerAPI.Interface;


namespace VideoOS.Common.Proxy.Server.WCF 
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AlertsGetAroundWithSpanCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IAlertsGetAroundWithSpanCompletedEventArgs
    {
        private object[] results;

        /// <remarks/>
        public AlertsGetAroundWithSpanCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        /// <remarks/>
        public AlertOccurrence[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AlertOccurrence[])(this.results[0]));
            }
        }

        IAlertOccurrence[] IAlertsGetAroundWithSpanCompletedEventArgs.Result
        {
            get { return Result; }
        }

        bool IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return Cancelled;
            }
        }

        Exception IAsyncCompletedEventArgs.Error
        {
            get
            {
                return Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return UserState;
            }
        }
    }
}
