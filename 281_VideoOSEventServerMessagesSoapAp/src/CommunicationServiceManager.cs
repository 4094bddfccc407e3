/*
 * Runs one background thread that keeps the communication web service hosted until it is told to
 * stop. Init starts the thread once. Close only raises a stop flag, which the loop reads between
 * two-second passes before it closes the host and clears the thread. Each pass replaces a host
 * that is no longer opened and retries creation at most every ten seconds once the master site
 * login exists. While a host exists, each pass also flushes inactive broker endpoints every
 * minute.
 */
using System;
using System.Threading;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.Platform;
using VideoOS.ServiceHost.Common;

namespace VideoOS.EventServer.Messages.SoapApi
{
    using ConfigurationItems = VideoOS.Platform.ConfigurationItems;

    public class CommunicationServiceManager
    {
        /// <summary>
        /// Written by Close on the caller's thread and read by the background loop at the top of
        /// each pass.
        /// </summary>
        private static bool _stop;
        private static Thread _thread;

        public static void Init(VmoTokenValidation tokenValidation, IMessageBroker messageBroker, ICommunicationServiceHostLog logger)
        {
            // A second Init is ignored while a thread exists, including its arguments.
            if (_thread == null)
            {
                _stop = false;
                _thread = new Thread(() => Run(tokenValidation, messageBroker, logger)) { IsBackground = true, Name = "CommunicationServiceManager" };
                _thread.Start();
            }
        }

        /// <summary>
        /// Close the CommunicationService if it is running and doing "work items"
        /// </summary>
        public static void Close()
        {
            // Returns at once; the thread sees the flag after its current sleep of up to two
            // seconds, then closes the host.
            _stop = true;
        }

        private static void Run(VmoTokenValidation tokenValidation, IMessageBroker messageBroker, ICommunicationServiceHostLog logger)
        {
            try
            {
                EnvironmentManager.Instance.Log(false, "CommunicationService background thread", "Now starting...", null);
                CommunicationWebService communicationWebService = null;
                // flush message brokers every minute
                DateTime nextFlushInactiveEndPoints = DateTime.UtcNow + TimeSpan.FromMinutes(1);
                DateTime nextCommunicationWebServiceStart = DateTime.UtcNow;
                // True while no startup failure has been reported; it keeps repeated failures from
                // being logged on every attempt.
                bool firstOperational = true;
                while (!_stop)
                {
                    try
                    {
                        // A host that is not in the Opened state, for example faulted, closed or
                        // still opening, is discarded so that a new one can be attempted on this
                        // same pass.
                        if (communicationWebService != null && !communicationWebService.IsOpen)
                        {
                            communicationWebService.Close();
                            communicationWebService = null;
                            nextCommunicationWebServiceStart = DateTime.UtcNow;
                        }

                        if (communicationWebService == null && nextCommunicationWebServiceStart <= DateTime.UtcNow
                            && ConfigurationItems.Factory.IsLoginEstablished(EnvironmentManager.Instance.MasterSite.ServerId))
                        {
                            // do not attempt as often
                            nextCommunicationWebServiceStart = DateTime.UtcNow + TimeSpan.FromSeconds(10);
                            // After any attempt the next one waits ten seconds, which is about
                            // every fifth pass of the two-second loop.
                            try
                            {
                                communicationWebService = new CommunicationWebService(logger, tokenValidation, messageBroker);
                                communicationWebService.Open();
                            }
                            catch (Exception ex)
                            {
                                // Only the first failure after start or after a recovery is
                                // reported; later failures stay silent until a host comes up.
                                if (firstOperational)
                                {
                                    EnvironmentManager.Instance.ExceptionHandler("CommunicationService not operational", ex);
                                    firstOperational = false;
                                }
                                communicationWebService = null;
                            }
                        }

                        // Pairs with the failure report above: after a failed period, the first
                        // host that is created logs that the service is operational again.
                        if (communicationWebService != null && !firstOperational)
                        {
                            firstOperational = true;
                            EnvironmentManager.Instance.Log(false, "CommunicationService", "now operational", null);
                        }

                        // Flushing is skipped while no host exists, so after an outage the first
                        // pass with a host flushes at once.
                        if (communicationWebService != null && nextFlushInactiveEndPoints < DateTime.UtcNow)
                        {
                            messageBroker.FlushInactiveEndPoints();
                            nextFlushInactiveEndPoints = DateTime.UtcNow + TimeSpan.FromMinutes(1);
                        }
                        Thread.Sleep(2 * 1000);
                    }
                    catch (Exception ex)
                    {
                        // Errors in a pass are reported and the loop continues, and the extra
                        // sleep keeps a persistent error from spinning.
                        EnvironmentManager.Instance.ExceptionHandler("CommunicationService background thread", "Exception ...", ex);
                        if (!_stop)
                            Thread.Sleep(2 * 1000);
                    }
                }
                if (communicationWebService != null)
                    communicationWebService.Close();
            }
            finally
            {
                EnvironmentManager.Instance.Log(false, "CommunicationService background thread", "Now stopping...", null);
            }
            // Clearing the thread lets a later Init start a fresh one.
            _thread = null;
        }
    }
}
