using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Services;
using System.Threading;
using VideoOS.Shared.Hosting;
using VideoOS.Shared.Internal;

namespace VideoOS.Shared
{
	/// <summary>
	/// A proxy connecting a client machine to the server machine. A serverConnectionPoint defines a range of information and actions the client can perform.
	/// </summary>
	public class ServerConnectionPoint : MarshalByRefObjectLifeTime
	{
		static ServerConnectionPoint()
		{
			// Registered once per AppDomain by the static constructor, before any instance is
			// marshalled.
			TrackingServices.RegisterTrackingHandler(new ServerTrackingHandler());
		}

		/// <summary>
		/// Initializes a new instance of ServerConnectionPoint
		/// </summary>
		public ServerConnectionPoint()
		{
			Trace.WriteLine("ServerConnectionPoint()");
			// Clears any server address left in the call context by an earlier request on this
			// thread, so a plain connection never inherits a proxy target.
			CallContext.FreeNamedDataSlot("RequestedServerIP");
		}

		/// <summary>
		/// Constructor for use when making a server connection through non-standard login mechanisms like the backup/restore proxy type connection.
		/// </summary>
		/// <param name="requestServerIP">IP address or host name for the server to connect to</param>
		public ServerConnectionPoint(string requestServerIP)
		{
			Trace.WriteLine("ServerConnectionPoint('" + requestServerIP + "')");
			// The requested server travels in the call context so code invoked later on this
			// logical call can read it.
			CallContext.SetData("RequestedServerIP", requestServerIP);
		}

		/// <summary>
		/// Method to be invoked in marshalled mode remoting.
		/// Is called from the client. The client is passed back as a ServerProxy. 
		/// When the server is called, the client is passed as a parameter, all information 
		/// can be written to the client by using ServerProxy.LogWriter but the client
		/// should never be held onto to. At return the proxy lives for 1 min outside
		/// the scope of the client call.
		/// </summary>
        /// <param name="applicationId">
        /// Provides a method of analyzing the access attempts if needed.
        /// Currently used applicationId's are : AdministrationApplication, SmartClient, Monitor,
        /// MobileClient, Alert, SmartPad, BackupRestore, SmartClientLogon.
        /// When a special REMOTE applicationId is to be used, the "AdministrationApplication" MUST
        /// be an acceptable substring of the id.
        /// </param>
		/// <param name="logOnAuthorizeOk">
		/// If true, log on event authorize ok the client.
		/// This is an unhandled special case.
		/// </param>
		public ServerProxy Authorize(string applicationId, bool logOnAuthorizeOk)
		{
			// We force the web page request handler to initialize as fast as possible to avoid that the client
			// should have to wait for the initialization while connecting, especially an issue when trying to
			// view MobileClient license
            EnsureInitializeWebPageRequestHandler();

            ServerProxy clientProxy = new ServerProxy();
            clientProxy.Authorize(applicationId, logOnAuthorizeOk);
            return clientProxy;
        }

        private static volatile bool IsWebPageRequestHandlerInitialized;

        private static void EnsureInitializeWebPageRequestHandler()
        {
            if (!IsWebPageRequestHandlerInitialized)
            {
                // Double-checked locking with a volatile flag queues the warm-up exactly once; the
                // flag is set even if the request later fails, so it is never retried.
                lock (typeof(ServerProxy))
                {
                    if (!IsWebPageRequestHandlerInitialized)
                    {
                        ThreadPool.QueueUserWorkItem(ThreadProc);
                        IsWebPageRequestHandlerInitialized = true;
                    }
                }
            }
        }

        private static void ThreadProc(Object stateInfo)
        {
            try
            {
                // Failures are swallowed because this request only warms up the page; an exception
                // on a pool thread would end the process.
                WebPageRequestHandler.RequestWebPage("License\\Default.aspx", "PreCompile=true", false);
            }
            catch
            {
            }
        }
	}
}
