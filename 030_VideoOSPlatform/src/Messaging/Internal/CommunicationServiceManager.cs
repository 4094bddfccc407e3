/*
 * Runs the communication web service on a background thread, and only when the environment is a
 * service. Init starts at most one thread. That thread calls CommunicationService.Init once, then
 * polls every two seconds: it discards a host that is no longer open, creates and opens a new one
 * when one is due, and flushes inactive endpoints once a minute. Close and a logged-off
 * environment both only set the shared _stop flag, which the loop reads on its next pass. The
 * thread then closes the host and clears _thread, so Init can start it again.
 */
using System;
using System.Threading;

namespace VideoOS.Platform.Messaging.Internal
{
    internal class CommunicationServiceManager
    {
        /// <summary>
        /// Shared with the worker thread; once it is set, the loop ends after its current pass,
        /// which can include a two-second sleep.
        /// </summary>
        private static bool _stop;
        private static Thread _thread;
        
        internal static void Init()
        {
            // A running thread blocks a second start; _thread is cleared only at the end of Run.
            if (_thread == null)
            {
                if (EnvironmentManager.Instance.EnvironmentType != EnvironmentType.Service)
                    return;
            
                _stop = false;
                _thread = new Thread(Run);
                _thread.IsBackground = true;
                _thread.Name = "CommunicationServiceManager";
                _thread.Start();
            }
        }
        
        internal static void Close()
        {
            _stop = true;
        }

        private static void Run()
        {
            try
            {
                EnvironmentManager.Instance.Log(false, "CommunicationService background thread", @"Now starting...");

                CommunicationWebService commWebService = null;
                // Next time inactive endpoints are flushed; it moves one minute ahead after each
                // flush.
                DateTime expire = DateTime.UtcNow + TimeSpan.FromMinutes(1);

                // Earliest time for the next open attempt; a host that stops being open resets it
                // to now, so the retry is immediate.
                DateTime firstTryToStart = DateTime.UtcNow;
                // True until a failed open has been reported; this limits the error report to once
                // per outage and arms the recovery log below.
                bool firstTime = true;

                CommunicationService.Init();

                while (!_stop)
                {
                    try
                    {
                        if (commWebService != null && !commWebService.IsOpen)
                        {
                            commWebService.Close();
                            commWebService = null;
                            firstTryToStart = DateTime.UtcNow;
                        }

                        if (commWebService == null && firstTryToStart <= DateTime.UtcNow)
                        {
                            // Moved ahead before the attempt, so a failure waits ten seconds: if
                            // an open fails at t=0, the next try comes on the first two-second
                            // pass at or after t=10.
                            firstTryToStart = DateTime.UtcNow + TimeSpan.FromSeconds(10);
                            try
                            {
                                commWebService = new CommunicationWebService();
                                commWebService.Open();
                            }
                            catch (Exception exception)
                            {
                                if (firstTime)
                                {
                                    // if this fails, it is very serious, because it is impossible to send commands without it
                                    // this can happen when another program on the machime has claimed the port communications is supposed to operate on.
                                    EnvironmentManager.Instance.ExceptionHandler("CommunicationService not operational", exception);
                                    firstTime = false;
                                }

                                commWebService = null;
                            }
                        }
                    
                        // Reached only after a reported failure, so the first successful open logs
                        // nothing and a recovery logs once.
                        if (commWebService != null && !firstTime)
                        {
                            firstTime = true;
                            EnvironmentManager.Instance.Log(false, "CommunicationService", @"now operational");
                        }
                    
                        if (commWebService != null && expire < DateTime.UtcNow)
                        {
                            commWebService.FlushInactiveEndPoints();
                            expire = DateTime.UtcNow + TimeSpan.FromMinutes(1);
                        }
                    
                        Thread.Sleep(2000);

                        // if environment is changed, we are also supposed to end the thread
                        if (EnvironmentManager.Instance == null || !EnvironmentManager.Instance.ApplicationLoggedOn)
                        {
                            _stop = true;
                        }
                    }
                    catch (Exception exception)
                    {
                        // Loop-level errors are reported every time, unlike open failures, and the
                        // pause keeps a repeating error from spinning the thread.
                        EnvironmentManager.Instance.ExceptionHandler(@"CommunicationService background thread", @"Exception ...", exception);
                        if (!_stop)
                            Thread.Sleep(2000);
                    }
                }
                
                if (commWebService != null)
                    commWebService.Close();
            }
            finally
            {
                EnvironmentManager.Instance.Log(false, "CommunicationService background thread", @"Now stopping...");
                
            }
            _thread = null;
        }
    }
}
