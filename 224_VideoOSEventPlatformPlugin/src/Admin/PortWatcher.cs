using System;
using System.Collections.Generic;
using VideoOS.Platform.Background;
using VideoOS.Platform;
using System.Threading;
using System.Xml;
using VideoOS.Central.Util;
using System.IO;
using VideoOS.Event.PlatformPlugin.Delta;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// This is used for MeltaLio Express. We need to monitor the port number that the Event server is
    /// listening on.
    /// </summary>
    public class PortWatcher : BackgroundPlugin
    {
        /// <summary>
        /// Fixed identity of this background plugin. It must not change between releases.
        /// </summary>
        private Guid _id = new Guid("F59AA892-9C78-4266-85E1-5BABE79DDB35");

        private bool _stop;
        private Thread _workerThread;
        /// <summary>
        /// The loop sleeps in one-second steps, so a stop request is noticed within about a second
        /// instead of the full interval.
        /// </summary>
        private int _waitTime = 5; // sleep in seconds
        /// <summary>
        /// -1 means no port has been written yet, so the first valid port is always written.
        /// </summary>
        private int _port = -1;
        bool _monitorPort = false;

        string _configPath = "";
        string _filePath = "";

        /// <summary>
        /// Default constructor
        /// </summary>
        public PortWatcher()
        {
            _configPath = Path.Combine(CentralConstants.DataDirectory, "config\\");
            _filePath = Path.Combine(_configPath, "DynamicConfig.xml");
        }

        /// <summary>
        /// Method is called to close plugin when it is not needed anymore
        /// </summary>
        public override void Close()
        {
            try
            {
                _stop = true;
                if (_workerThread != null)
                {
                    // The worker gets three seconds to finish its current cycle, and is aborted
                    // after that.
                    if (!_workerThread.Join(3000))
                    {
                        _workerThread.Abort();
                    }
                }
                // After the worker stops, the current port is written once more if it differs from
                // the last one written successfully. This covers a change that happened during the
                // final sleep.
                if (_monitorPort)
                {
                    int port = GetPort();

                    if (port != -1)
                    {
                        if (port != _port)
                        {
                            WritePort(port);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Gets the unique id of the plugin
        /// </summary>
        public override Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Method is called to initialize the plugin after background plugin instantiation
        /// </summary>
        public override void Init()
        {
            if (EnvironmentManager.Instance != null)
            {
                FQID id = EnvironmentManager.Instance.MasterSite;
                if (id != null && id.ServerId != null)
                {
                    // Port monitoring and the worker thread only start when the master site is a
                    // server of type "XPE". Everywhere else Close does nothing beyond setting the
                    // stop flag.
                    if (id.Kind.Equals(Kind.Server) && id.ServerId.ServerType.Equals("XPE")) // Expess plus
                    {
                        // passing in service&client case -> ecclient has delegated this particular 'plugin' to the service
                        _monitorPort = true;
                        {
                            try
                            {
                                // Failure to create the folder is ignored here. WritePort will
                                // then fail and return false, and the next cycle tries again.
                                if (!Directory.Exists(_configPath))
                                {
                                    Directory.CreateDirectory(_configPath);
                                }
                            }
                            catch
                            {
                            }
                            _workerThread = new Thread(Run);
                            _workerThread.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the name of the plugin 
        /// </summary>
        public override string Name
        {
            get { return "Port watcher plugin"; }
        }

        /// <summary>
        /// Method called ones after the initialization to show in what environment
        /// the plugin is initialized. If this method is not defined then the environment
        /// is assumed to be the ImageServer and the plugin is initialized in both
        /// service and client
        /// </summary>
        public override List<EnvironmentType> TargetEnvironments
        {
            get
            {
                // Runs only in the service environment, never in a client.
                return new List<EnvironmentType>() { EnvironmentType.Service };
            }
        }

        /// <summary>
        /// Monitors the port and writes it to the file when it changes.
        /// </summary>
        private void Run()
        {
            try
            {
                while (!_stop)
                {
                    int port = GetPort();

                    if (port != -1)
                    {
                        // Nothing is written unless the port changed. _port is only updated after
                        // a successful write, so a failed write is retried every cycle.
                        if (port != _port)
                        {
                            if (WritePort(port))
                            {
                                _port = port;
                            }
                        }
                    }

                    for (int i = 0; i < _waitTime && !_stop; i++)
                    {
                        Thread.Sleep(1000);
                    }

                }
            }
            catch (ThreadAbortException)
            {
            }
        }

        /// <summary>
        /// Gets the port from EnvironmentManager
        /// </summary>
        /// <returns>The current port</returns>
        private int GetPort()
        {
            int port = -1;
            if (EnvironmentManager.Instance != null)
            {
                FQID id = EnvironmentManager.Instance.MasterSite;
                if (id != null && id.ServerId != null)
                {
                    // Returns -1 whenever the environment or master site is not available yet, and
                    // callers skip writing in that case.
                    port = id.ServerId.Serverport;
                }
            }

            return port;
        }

        /// <summary>
        /// Writes the port into a readable file.
        /// </summary>
        /// <param name="port">Current port</param>
        /// <returns>True if port is written</returns>
        bool WritePort(int port)
        {
            try
            {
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
