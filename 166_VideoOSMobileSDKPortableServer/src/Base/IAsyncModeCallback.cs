#region using statements

using System;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// IMPORTANT: The content in this interface can change without backward compatibility.
    /// 
    /// Callback interface to provide features that does not belong elsewhere in interface IAsyncMode.
    /// 
    /// Some methods to configure the VMS is specified here.
    /// 
    /// The configuration parameter are protocol sensitive, due to size constraints.
    /// 
    /// </summary>
    public interface IAsyncModeCallback
    {
        /// <summary>
        /// ProcessIAsyncResult is called when an asynchrounous call to IAsyncMode is invoked.
        /// This should be used to infom outer software layers (e.g. GUI framworks or service
        /// that a call will be waited on.
        /// </summary>
        void ProcessIAsyncResult(IAsyncResult result, AsyncCallback callback, TimeSpan timeout);
    }
}
