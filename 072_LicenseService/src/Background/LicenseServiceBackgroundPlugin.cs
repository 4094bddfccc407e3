/*
 * Runs a thread on the management server that keeps the license web service hosted and expires
 * stale registrations. Init starts the thread, and Close only sets a stop flag, which the loop
 * checks every two seconds. On each pass the loop replaces a host that is no longer open, retrying
 * no more than once every ten seconds. It logs the first failure once and the recovery once. Every
 * three minutes, after a first three-minute wait, it calls the registry flush.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using System.Collections.Generic;
using System.Threading;

namespace LicenseService.Background
{
    /// <summary>
    /// Description of LicenseServiceBackgroundPlugin.
    /// </summary>
    public class LicenseServiceBackgroundPlugin : BackgroundPlugin
    {
        /// <summary>
        /// The worker reads this on every pass, so after Close sets it the loop ends within about
        /// one two-second sleep.
        /// </summary>
        private bool _stop;
        private Thread _thread;

        /// <summary>
        /// Return the Id for this BackgroundPlugin
        /// </summary>
        public override Guid Id
        {
            get { return LicenseServiceDefinition.LicenseServiceBackgroundPlugin; }
        }

        /// <summary>
        /// Return the name to be used for this BackgroundPlugin
        /// </summary>
        public override string Name
        {
            get { return "LicenseService BackgroundPlugin"; }
        }

        /// <summary>
        /// This method is called during VMS environment startup or when needed.
        /// </summary>
        public override void Init()
        {
            _stop = false;
            // A thread is a foreground thread by default, so this one keeps the process alive
            // until _stop ends its loop.
            _thread = new Thread(Run);
            _thread.Start();
        }

        /// <summary>
        /// This method is called during VMS environment close or when needed.
        /// </summary>
        public override void Close()
        {
            // This does not wait for the thread. The worker closes the host itself once its loop
            // exits.
            _stop = true;
        }


        /// <summary>
        /// This method should return any VMS Environment type this BackgroundPlugin should be loaded into.
        /// </summary>
        public override List<EnvironmentType> TargetEnvironments
        {
            get
            { // List all the environments this Plugin should be loaded for, currently we load it for management server only.
                List<EnvironmentType> types = new List<EnvironmentType>();
                types.Add(EnvironmentType.ManagementServer);
                return types;
            }
        }

        private void Run()
        {
            try
            {
                EnvironmentManager.Instance.Log(false, "LicenseService background thread", "Now starting...");


                WebService _webService = null;
                DateTime lastFlushing = DateTime.UtcNow + TimeSpan.FromMinutes(3); // Delay flushing for 3 minute to allow all clients to check in.
                // Starting at the current time makes the first pass try to open the host at once.
                DateTime retryStart = DateTime.UtcNow;
                // This stays true while no failure has been reported. A failed open logs and
                // clears it, and the next successful open logs the recovery and sets it again.
                bool logonce = true;
                while (!_stop)
                {
                    // A host that has left the Opened state, whether closed or faulted, is closed
                    // and dropped. Resetting retryStart lets the same pass try a new host at once.
                    if (_webService != null && !_webService.IsOpen)
                    {
                        _webService.Close();
                        _webService = null;
                        retryStart = DateTime.UtcNow;
                    }

                    if (_webService == null && retryStart <= DateTime.UtcNow)
                    {
                        // The time is set before the attempt, so a failing open is retried no
                        // sooner than ten seconds later, which is about five passes.
                        retryStart = DateTime.UtcNow + TimeSpan.FromSeconds(10);
                        try
                        {
                            _webService = new WebService();
                            _webService.Open();
                        }
                        catch (Exception ex)
                        {
                            if (logonce)
                            {
                                EnvironmentManager.Instance.ExceptionHandler("LicenseService not operational", ex);
                                logonce = false;
                            }
                            _webService = null;
                        }
                    }

                    if (_webService != null && !logonce)
                    {
                        logonce = true;
                        EnvironmentManager.Instance.Log(false, "LicenseService", "now operational");
                    }

                    // This runs whether or not the host is open, so registrations still age out
                    // while the service is down.
                    if (lastFlushing < DateTime.UtcNow)
                    {
                        LicenseService.FlushOldRegistrations();
                        lastFlushing = DateTime.UtcNow + TimeSpan.FromMinutes(3);
                    }

                    Thread.Sleep(2 * 1000);
                }

                if (_webService != null)
                {
                    _webService.Close();
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LicenseService background thread", "Exception ...", ex);
            }
            finally
            {
                EnvironmentManager.Instance.Log(false, "LicenseService background thread", "Now stopping...");
            }

            _thread = null;

        }
    }

}
