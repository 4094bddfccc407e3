/*
 * Background plugin for the administration environment that keeps a small XML config file in the
 * data directory in step with the master site's server port. Init starts a worker thread only when
 * the master site is a server of type XPE. The worker polls the port every few seconds and
 * rewrites the file when the port changes. Close stops the worker and writes the port once more if
 * it still differs from the last value written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Background;


namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public class PortWatcher : BackgroundPlugin
    {
        private bool _stop = false;
        private Thread _workerThread;
        private bool _monitorPort = false;
        private Guid _id = new Guid("F59AA892-9C78-4266-85E1-5BABE79DDB35");
        /// <summary>
        /// Poll interval. Run sleeps it out in one-second steps so that a stop request is noticed
        /// within about a second.
        /// </summary>
        private int _waitTime = 5; // Seconds
        /// <summary>
        /// Last port written to disk. It stays -1 until the first successful write, so the first
        /// real port that is read gets written.
        /// </summary>
        private int _port = -1;
        private string _configPath = "";
        private string _filePath = "";

        public PortWatcher()
        {
            _configPath = Path.Combine(OemResources.DataDirectory, "config");
            _filePath = Path.Combine(_configPath, "DynamicConfig.xml");
        }

        public override void Close()
        {
            try
            {
                // Set first so that Run leaves both its loop and its sleep steps before the join
                // below.
                _stop = true;

                if (_workerThread != null)
                {
                    // Waits up to three seconds for the worker to finish before aborting it.
                    if (!_workerThread.Join(3000))
                    {
                        _workerThread.Abort();
                    }
                }

                // Write port on close to make sure correct port is on disk
                if (_monitorPort)
                {
                    int newPort = GetPort();
                    // Compares against the last successfully written port, so an unchanged port or
                    // an unknown one (-1) writes nothing.
                    if (newPort != -1 && newPort != _port)
                    {
                        WritePort(newPort);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        public override Guid Id
        {
            get { return _id; }
        }

        public override void Init()
        {
            if (EnvironmentManager.Instance != null)
            {
                VideoOS.Platform.FQID masterSite = EnvironmentManager.Instance.MasterSite;
                if (masterSite != null && masterSite.ServerId != null)
                {
                    if (masterSite.Kind.Equals(Kind.Server) && masterSite.ServerId.ServerType.Equals("XPE"))
                    {
                        _monitorPort = true;
                        // A failure to create the folder is ignored here. WritePort then fails and
                        // returns false, and the worker tries again on its next pass.
                        if (!Directory.Exists(_configPath))
                        {
                            try
                            {
                                Directory.CreateDirectory(_configPath);
                            }
                            catch
                            {
                            }
                        }

                        _workerThread = new Thread(new ThreadStart(Run));
                        // A background thread, so it does not keep the process alive if Close is
                        // never called.
                        _workerThread.IsBackground = true;
                        _workerThread.Start();
                    }
                }
            }
        }

        public override string Name
        {
            get { return "Port watcher plugin"; }
        }

        public override List<EnvironmentType> TargetEnvironments
        {
            get
            {
                return new List<EnvironmentType>() { EnvironmentType.Administration };
            }
        }

        private void Run()
        {
            try
            {
                while (!_stop)
                {
                    int newPort = GetPort();
                    if (newPort != -1 && newPort != _port)
                    {
                        // _port moves forward only after a successful write, so a failed write is
                        // retried on the next poll.
                        if (WritePort(newPort))
                        {
                            _port = newPort;
                        }
                    }

                    for (int i = 0; i < _waitTime && _stop == false; i++)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
            catch (ThreadAbortException tae)
            {
                // Ignore thread aborts       
            }
        }

        /// <summary>
        /// Returns the master site's server port, or -1 when there is no environment manager,
        /// master site or server id.
        /// </summary>
        private int GetPort()
        {
            int port = -1;

            if (EnvironmentManager.Instance != null)
            {
                FQID masterSite = EnvironmentManager.Instance.MasterSite;
                if (masterSite != null && masterSite.ServerId != null)
                {
                    port = masterSite.ServerId.Serverport;
                }
            }

            return port;
        }

        private bool WritePort(int port)
        {
            try
            {
                // XmlWriter.Create replaces any existing file. The document holds one
                // primaryHostName element set to localhost at the given port, and any exception
                // turns into a false result.
                using (XmlWriter writer = XmlWriter.Create(_filePath))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(string.Format("<config><primaryHostName>http://localhost:{0}</primaryHostName></config>", port));
                    doc.WriteTo(writer);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
