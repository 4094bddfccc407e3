/*
 * Tracks a primary host name read from an XML file. A file watcher re-reads the file whenever it
 * is created, changed or renamed. When the value read differs from the last known one, the value
 * is stored under a lock and the change event is raised to subscribers. Start loads the file once
 * before turning on the watcher, and Close turns the watcher off.
 */
using System;
using System.Xml;
using System.IO;
using VideoOS.Event.Server.Utils;
using System.Globalization;

namespace VideoOS.Event.Server.Config
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    public class DynamicConfig
    {
        private string _configFileName;
        private FileSystemWatcher _configFileWatcher;
        private string _lastKnownPrimaryHostName;
        /// <summary>
        /// Backing delegate for the public event, whose accessors add and remove handlers here.
        /// </summary>
        private event HostNameChangedEventHandler _primaryHostNameChangedEvent;
        /// <summary>
        /// Guards only the host-name field, through the property.
        /// </summary>
        private object _dynamicConfigLock = new object();

        public DynamicConfig(string configFileName)
        {
            _configFileName = configFileName;

            string path = Path.GetDirectoryName(configFileName);
            string pattern = Path.GetFileName(configFileName);

            // Directory and file name split from the path form the watcher filter, so only events
            // for that one file arrive. Nothing is raised before Start.
            _configFileWatcher = new FileSystemWatcher(path, pattern);
            _configFileWatcher.Created += new FileSystemEventHandler(FileSystemWatcherCreated);
            _configFileWatcher.Changed += new FileSystemEventHandler(FileSystemWatcherChanged);
            _configFileWatcher.Renamed += new RenamedEventHandler(FileSystemWatcherRenamed);
        }

        public event HostNameChangedEventHandler PrimaryHostNameChangedEvent
        {
            add
            {
                _primaryHostNameChangedEvent += value;
            }

            remove
            {
                _primaryHostNameChangedEvent -= value;
            }

        }

        private void FirePrimaryHostNameChangeEvent(string hostName)
        {
            // Handler exceptions are logged at debug level and not passed on. In a multicast
            // delegate, a throwing handler stops the remaining handlers from running.
            if (_primaryHostNameChangedEvent != null)
            {
                try
                {
                    _primaryHostNameChangedEvent(this, hostName);
                }
                catch (Exception ex)
                {
                    Loggers.Log.Debug("DynamicConfig", String.Format(CultureInfo.InvariantCulture,
                        "Error in {0} with message: {1}", "FirePrimaryHostNameChangeEvent", ex.Message));
                }
            }
        }

        public void Start()
        {
            // Reading first loads the initial value before any watcher event can fire.
            ReadDynamicConfigFile();
            _configFileWatcher.EnableRaisingEvents = true;
        }

        public void Close()
        {
            _configFileWatcher.EnableRaisingEvents = false;
        }

        private void FileSystemWatcherCreated(object sender, FileSystemEventArgs e)
        {
            ReadDynamicConfigFile();
        }

        private void FileSystemWatcherChanged(object sender, FileSystemEventArgs e)
        {
            ReadDynamicConfigFile();
        }

        private void FileSystemWatcherRenamed(object sender, RenamedEventArgs e)
        {
            ReadDynamicConfigFile();
        }

        /// <summary>
        /// A missing file does nothing. Any error, such as a file still being written, malformed
        /// XML or a missing config or primaryHostName element, is swallowed, so the next watcher
        /// event retries the read.
        /// </summary>
        private void ReadDynamicConfigFile()
        {
            try
            {
                if (File.Exists(_configFileName) == true)
                {
                    string potentialPrimaryHostName = null;

                    using (FileStream stream = new FileStream(_configFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        XmlDocument document = new XmlDocument();
                        document.Load(stream);

                        XmlNode root = document["config"];

                        string readPrimaryHostName = root["primaryHostName"].InnerText;
                        // Compares against the field directly rather than through the locked
                        // property.
                        if (readPrimaryHostName != _lastKnownPrimaryHostName)
                        {
                            potentialPrimaryHostName = readPrimaryHostName;
                        }
                    }

                    // The value is stored and the event raised only after the stream is closed.
                    if(potentialPrimaryHostName != null)
                    {
                        PrimaryHostName = potentialPrimaryHostName;
                        FirePrimaryHostNameChangeEvent(potentialPrimaryHostName);
                    }
                }
            }
            catch (Exception)
            {
                // Ignore error, postpone until settings can be read
            }
        }

        public string PrimaryHostName
        {
            get
            {
                lock(_dynamicConfigLock)
                {
                    return _lastKnownPrimaryHostName;
                }

            }
            private set
            {
                lock (_dynamicConfigLock)
                {
                    _lastKnownPrimaryHostName = value;
                }
            }
        }
    }
}
