/*
 * Keeps the communication web service alive on one static background thread. Init starts that
 * thread; if an earlier thread was told to stop, Init first waits for it to end. Close only raises
 * the shared _stop flag, and Run checks it between two-second sleeps, so the thread can take a
 * couple of seconds to exit. Run initializes CommunicationService with the token validation and
 * recreates the web service whenever it is not open, at most once every ten seconds. While the
 * service is up, it flushes inactive endpoints once a minute, and it closes the service on exit.
 */
using System;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Platform;

namespace VideoOS.Event.Server.DRARIVEL.CommunicationService
{
    internal class CommunicationServiceManager
    {
        /// <summary>
        /// Shared by Close and the worker thread: Close sets it, and Init clears it before starting
        /// a new thread.
        /// </summary>
        static bool _stop = false;
        static System.Threading.Thread _thread;

        internal static void Init(TokenValidation tokenValidation)
        {
            System.Threading.Thread oldThread = _thread;
            // Init joins only when a stop was requested, so calling Init after Close waits for the
            // old loop to finish instead of running two loops. If the old thread is still running
            // and no stop was requested, _thread stays set and this call does nothing.
            if (oldThread != null && _stop)
            {
                oldThread.Join();
                _thread = null;
            }
            if (_thread == null)
            {
                _stop = false;
                _thread = new System.Threading.Thread(Run);
                _thread.IsBackground = true;
                _thread.Name = "CommunicationServiceManager";
                _thread.Start(tokenValidation);
            }
        }

        internal static void Close()
        {
            _stop = true;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Existing code")]
        static void Run(object validator)
        {
            TokenValidation tokenValidation = validator as TokenValidation;
            try
            {
                EnvironmentManager.Instance.Log(false, "CommunicationService background thread", "Now starting...");
                CommunicationWebService webService = null;
                DateTime flushTimer = DateTime.UtcNow + TimeSpan.FromMinutes(1);

                DateTime nextWebServiceCreateTime = DateTime.UtcNow;
                // True means the next creation failure will be reported. After one report it goes
                // false, so repeated retries stay quiet until the service comes up again.
                bool firstWebServicCreateFailed = true;

                CommunicationService.Init(tokenValidation);
                while (!_stop)
                {
                    try
                    {
                        if (webService != null)
                        {
                            if (!webService.IsOpen)
                            {
                                webService.Close();
                                webService = null;
                                nextWebServiceCreateTime = DateTime.UtcNow;
                            }
                        }
                        if ((webService == null) && (nextWebServiceCreateTime <= DateTime.UtcNow))
                        {
                            // Limits retries to one every ten seconds. A service that drops later
                            // is retried at once, because the not-open branch above resets this to
                            // now.
                            nextWebServiceCreateTime = DateTime.UtcNow + TimeSpan.FromSeconds(10);

                            try
                            {
                                webService = new CommunicationWebService();
                                webService.Open();
                            }
                            catch (Exception exception)
                            {
                                if (firstWebServicCreateFailed)
                                {
                                    EnvironmentManager.Instance.ExceptionHandler("CommunicationService not operational", exception);
                                    firstWebServicCreateFailed = false;
                                }
                                webService = null;
                            }
                        }
                        // The flag is false here only after a reported failure, so "now
                        // operational" is logged once per recovery.
                        if (webService != null && !firstWebServicCreateFailed)
                        {
                            firstWebServicCreateFailed = true;
                            EnvironmentManager.Instance.Log(false, "CommunicationService", "now operational");
                        }

                        if (webService != null)
                        {
                            if (flushTimer < DateTime.UtcNow) // Check for inactive connections every minute...
                            {
                                CommunicationWebService.FlushInactiveEndPoints();

                                flushTimer = DateTime.UtcNow + TimeSpan.FromMinutes(1);
                            }
                        }

                        System.Threading.Thread.Sleep(2000);
                    }
                    catch (Exception exception)
                    {
                        EnvironmentManager.Instance.ExceptionHandler("CommunicationService background thread", "Exception ...", exception);
                        if (!_stop)
                        {
                            System.Threading.Thread.Sleep(2000);
                        }
                    }
                }

                if (webService != null)
                {
                    webService.Close();
                }
            }
            finally
            {
                EnvironmentManager.Instance.Log(false, "CommunicationService background thread", "Now stopping...");
            }
            // _thread is cleared only after the loop and its cleanup finish, which lets a later
            // Init start a fresh thread.
            _thread = null;
        }
    }
}
