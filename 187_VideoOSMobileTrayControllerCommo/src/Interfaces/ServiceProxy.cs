/*
 * Wraps a WCF client for the tray icon service so that a failed service call is retried once on a
 * freshly built connection. The constructor stores a factory and builds the first ServiceProxyBase
 * from it. Every public method sends its call through CallTwice, which swaps in a new proxy from
 * the factory after an exception. Because each lambda reads ServiceProxyBase when it runs, the
 * retry goes to the replacement proxy.
 */
using System;
using VideoOS.Mobile.Portable.Log;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using static VideoOS.Mobile.Utilities.LoginCheck;

namespace VideoOS.Mobile.TrayController.Common.Interfaces
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class ServiceProxy<TInterface> : ITrayIconServiceBase where TInterface : class, ITrayIconServiceBase
    {
        public Func<ServiceProxyBase<TInterface>> Factory { get; }

        public ServiceProxyBase<TInterface> ServiceProxyBase { get; private set; }

        public ServiceProxy(Func<ServiceProxyBase<TInterface>> factory)
        {
            Factory = factory;
            ServiceProxyBase = Factory();
        }

        public string GetServerVersion(char separator)
        {
            return CallTwice(() => ServiceProxyBase.Service.GetServerVersion(separator));
        }

        public CommonReturnCode GetDailyLogFileName(out string logFileName)
        {
            string tempLogFileName = null;
            // A lambda cannot capture an out parameter, so the value is captured in a local and
            // copied out after the call. The directory and server-name methods below do the same.
            var result = CallTwice(() => ServiceProxyBase.Service.GetDailyLogFileName(out tempLogFileName));
            logFileName = tempLogFileName;
            return result;
        }

        public CommonReturnCode GetDailyLogDirectory(out string logDirectory)
        {
            string tempLogDirectory = null;
            var result = CallTwice(() => ServiceProxyBase.Service.GetDailyLogDirectory(out tempLogDirectory));
            logDirectory = tempLogDirectory;
            return result;
        }

        public MobileServerState ServerConnectionState(out string surveillanceName)
        {
            string tempSurveillanceName = null;
            var result = CallTwice(() => ServiceProxyBase.Service.ServerConnectionState(out tempSurveillanceName));
            surveillanceName = tempSurveillanceName;
            return result;
        }

        public LoginCheckResult ValidateLoginToVMS(string serverUri)
        {
            return CallTwice(() => ServiceProxyBase.Service.ValidateLoginToVMS(serverUri));
        }

        /// <summary>
        /// Runs the action once. On the first exception it logs it, replaces the proxy and tries
        /// again. On a second exception it logs it, replaces the proxy again so the next call
        /// starts on a new one, and rethrows that second exception.
        /// </summary>
        protected TResult CallTwice<TResult>(Func<TResult> action)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                Log.Exception(e);
                ServiceProxyBase = Factory();
                try
                {
                    return action();
                }
                catch (Exception e1)
                {
                    Log.Exception(e1);
                    ServiceProxyBase = Factory();
                    throw;
                }
            }
        }
    }
}
