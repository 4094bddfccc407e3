/*
 * Opens, closes and disposes a set of WCF hosts that a subclass supplies through Hosts, building
 * on the address and binding helpers of ServerHostCreator. Open starts the hosts one by one, so a
 * failure is logged and the remaining hosts still open. The success message is logged only if
 * every host opened. Close touches only Opened hosts, while Dispose disposes all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using VideoOS.Utilities.Validation;

namespace VideoOS.ServiceHost.Common
{
    using ServiceHost = System.ServiceModel.ServiceHost;

    /// <summary>
    /// Used as base class for wcf services to open them.
    /// Contains a list to service hosts which will be opens.
    /// </summary>
    public abstract class HostingService : ServerHostCreator, IHostingService
    {
        private readonly ICommunicationServiceHostLog _communicationServiceHostLog;

        /// <summary>
        /// Open, Close and Dispose each enumerate this afresh.
        /// </summary>
        public abstract IEnumerable<ServiceHost> Hosts { get; }

        /// <summary>
        /// A null or empty value suppresses the success log entry.
        /// </summary>
        protected abstract string LogSuccessMessage { get; }

        /// <summary>
        /// The exception message is appended directly with no separator, so the returned prefix
        /// should end with its own spacing or punctuation.
        /// </summary>
        protected abstract string GetLogErrorMessage(Exception exception);

        protected HostingService(ICommunicationServiceHostLog communicationServiceHostLog, 
            ICertificateRepository certificateRepository, IWebServiceSettings webServiceSettings)
            :base(certificateRepository, webServiceSettings)
        {
            communicationServiceHostLog.NullCheck(nameof(communicationServiceHostLog), ".ctor");
            _communicationServiceHostLog = communicationServiceHostLog;
        }

        public void Open()
        {
            try 
            {
                var allOpened = true;
                foreach (var host in Hosts)
                {
                    try
                    {
                        // Each host is opened in its own try, so one failure does not stop later
                        // hosts from opening.
                        host.Open();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        _communicationServiceHostLog.Error(this, GetLogErrorMessage(e) + e.Message, e);
                        allOpened = false;
                    }
                }

                var logSuccessMessage = LogSuccessMessage;
                if (allOpened && !String.IsNullOrEmpty(logSuccessMessage))
                {
                    _communicationServiceHostLog.Info(this, logSuccessMessage);
                }
            }
            catch (AddressAccessDeniedException e)
            {
                // Only exceptions raised outside host.Open, such as while enumerating Hosts, can
                // reach here, and other exception types propagate.
                _communicationServiceHostLog.Error(this, GetLogErrorMessage(e) + e.Message, e);
            }
        }

        public void Close()
        {
            // Only Opened hosts are closed, because Close on a Faulted host throws.
            foreach (var host in Hosts.Where(h => h.State == CommunicationState.Opened))
            {
                host.Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The cast is needed because ServiceHostBase implements IDisposable explicitly,
                // and disposing closes any host still open.
                foreach(var host in Hosts)
                {
                    ((IDisposable) host).Dispose();
                }
            }
        }
    }
}
