using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Threading;
using System.Globalization;
using System.Diagnostics;
using System.Xml;
using Microsoft.Win32;

namespace VideoOS.Server
{
    /// <summary>
    /// Class representing the LogServiceConfig feature of the Log service
    /// </summary>
    /// This class is responsible for:
    /// 1] Setting up the initial log map from the xml files in LogServiceConfigPath.
    /// 2] Load config from a changed file in LogServiceConfigPath.
    /// 3] Manage thread safe read/writes to the log map.
    internal static class LogServiceConfig
    {
        private static string _logServiceConfigPath;
        private static FileSystemWatcher _fileWatcher;

        /// <summary>
        /// This initializes the log map by reading in all the xml files found under
        /// LogMapPath and then starts monitoring the files for any change.
        /// </summary>
        internal static void Initialize()
        {
            // May be null; ReadLogServiceConfig then throws, and the watcher is never created.
            _logServiceConfigPath = GetLogServiceConfigPath();
            ReadLogServiceConfig(_logServiceConfigPath);

            // Start the watcher to monitor file changes in logConfig directory.
            _fileWatcher = new FileSystemWatcher(_logServiceConfigPath);
            _fileWatcher.Filter = "*.xml";
            // LastAccess is included, so merely reading a file can also trigger a full reload.
            _fileWatcher.NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite | NotifyFilters.FileName;
            _fileWatcher.Changed += new FileSystemEventHandler(OnChanged);
            _fileWatcher.Created += new FileSystemEventHandler(OnChanged);
            _fileWatcher.Deleted += new FileSystemEventHandler(OnChanged);
            _fileWatcher.Renamed += new RenamedEventHandler(OnRenamed);
            _fileWatcher.EnableRaisingEvents = true;
        }

        private static void OnChanged(object sender, FileSystemEventArgs e)
        {
            Trace.WriteLine(
                string.Format(CultureInfo.InvariantCulture,
                              "File changed: {0}",
                              e.Name)); // for logging

            try
            {
                // Every event reloads every file, not just the changed one; errors are swallowed
                // so the watcher thread does not crash and the old map stays in use.
                ReadLogServiceConfig(_logServiceConfigPath);
            }
            catch (OutOfMemoryException) { throw; }
            catch { }
        }

        private static void OnRenamed(object sender, RenamedEventArgs e)
        {
            Trace.WriteLine(
                string.Format(CultureInfo.InvariantCulture,
                              "File renamed: {0}",
                              e.Name)); // for logging
            try
            {
                ReadLogServiceConfig(_logServiceConfigPath);
            }
            catch (OutOfMemoryException) { throw; }
            catch { }
        }

        /// <summary>
        /// Gets the full path of the logconfig directory
        /// </summary>
        /// <returns>The full path of the logconfig directory or null if not found.</returns>
        private static string GetLogServiceConfigPath()
        {         
            string logServiceConfigPath = null;
            try
            {
                // Read-only open; a missing key or value falls back to a LogServiceConfig folder
                // beside the application.
                using (RegistryKey hklm = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\VideoOS\Server\Installation", false))
                {
                    try
                    {
                        if (hklm != null)
                            logServiceConfigPath = hklm.GetValue("LogServiceConfigPath") as string;

                        if (logServiceConfigPath == null)
                            logServiceConfigPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LogServiceConfig"));
                    }
                    finally
                    {
                        try
                        {
                            if (hklm != null)
                                hklm.Close();
                        }
                        catch
                        { }
                    }
                }

                // Null is returned when the folder does not exist, and also when the registry read
                // fails.
                if (Directory.Exists(logServiceConfigPath))
                    return logServiceConfigPath;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Updates the log map incrementally by reading the xml files found under path.
        /// </summary>
        /// <param name="path">Directory path where xml config files are stored.</param>
        public static void ReadLogServiceConfig(string path)
        {
            if (path == null)
            {
                throw new Exception("Could not find Log Service configuration directory");
            }

            DirectoryInfo configDir = new DirectoryInfo(path);
            if (configDir.Exists)
            {
                // A new map is built, so entries removed from the files disappear and entries
                // added through AddNewLogEntry are lost on reload.
                Dictionary<string, FilterLevel> logMap = new Dictionary<string, FilterLevel>();
                FileInfo[] xmlFiles = configDir.GetFiles("*.xml");
                foreach (FileInfo xmlFile in xmlFiles)
                {
                    // Files are read in directory order; a logServiceId present in several files
                    // takes its level from the last one read.
                    ParseLogServiceConfig(xmlFile.FullName, logMap);
                }

                // Update the log map only after reading is completed from all config files.
                _rwl.AcquireWriterLock(Timeout.Infinite);
                try
                {
                    _logMap = logMap;
                }
                finally
                {
                    _rwl.ReleaseWriterLock();
                }
            }
        }

        /// <summary>
        /// Reads the content of one config file to a logmap.
        /// </summary>
        /// <param name="configFile">Full file path of the config file.</param>
        /// <param name="logMap">Logmap that needs to be updated.</param>
        private static void ParseLogServiceConfig(string configFile, Dictionary<string,FilterLevel> logMap)
        {
            XmlDocument configDoc = null;
            XmlTextReader reader = null;
            try
            {
                configDoc = new XmlDocument();      
                // Waits 500 ms first and retries so a file still being written by another process
                // can be opened.
                Stream stream = DelayLoad(configFile, 500, 10);
                reader = new XmlTextReader(stream);
                // No resolver, so external entities and DTDs in the config file are not fetched.
                reader.XmlResolver = null;
                configDoc.Load(reader);
                XmlNode rootElement = configDoc.DocumentElement;
                XmlElement logs = rootElement["logs"];
                if (logs != null)
                {
                    XmlNodeList logMapEntries = logs.SelectNodes("descendant::log[attribute::logServiceId]");

                    foreach (XmlNode logEntryNode in logMapEntries)
                    {
                        // A missing filterLevel attribute throws here, outside the inner try, so
                        // the rest of that file is skipped and only its message is traced.
                        string logServiceId = logEntryNode.Attributes["logServiceId"].Value;
                        string retentionLevel = logEntryNode.Attributes["filterLevel"].Value;
                        try
                        {
                            if (!string.IsNullOrEmpty(logServiceId) && !string.IsNullOrEmpty(retentionLevel))
                            {
                                FilterLevel fl;
                                switch (retentionLevel)
                                {
                                    case "Extended":
                                        fl = FilterLevel.Extended;
                                        break;
                                    case "Basic":
                                        fl = FilterLevel.Basic;
                                        break;
                                    // Any unknown level text is treated as Extended.
                                    default:
                                        fl = FilterLevel.Extended;
                                        break;
                                }

                                //add val to log map
                                logMap[logServiceId] = fl;
                            }
                        }
                        catch (OutOfMemoryException) { throw; }
                        catch (Exception) { } // Ignore
                    }//for ends
                }//if ends
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception e) { Trace.WriteLine(e.Message); }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// Utility method to pause strongly encapsulate the delayed loading of ingested
        /// connection data for trace scenarios.
        /// </summary>
        private static Stream DelayLoad(string fileName, int milliseconds, int numberOfRetries)
        {
            Thread.Sleep(milliseconds);
            FileStream stream;
            // Makes numberOfRetries - 1 guarded tries; the last try below is unguarded so its
            // IOException reaches the caller. With 500 ms and 10 tries the wait before giving up
            // is 10 × 500 = 5000 ms.
            for (int i = 0; i < numberOfRetries - 1 ; ++i)
            {
                try
                {
                    stream = File.OpenRead(fileName);
                    return stream;
                }
                catch (IOException)
                {
                    Thread.Sleep(milliseconds);
                }
            }
            stream = File.OpenRead(fileName);
            return stream;
        }

        /// <summary>
        /// Gets the FilterLevel associated with a log mapping. 
        /// This is a read operation. 
        /// </summary>
        /// <param name="logServiceId">logServiceId for which lookup needs to be made</param>
        /// <param name="filterLevel">The filterLevel for the logServiceId. Is valid only if true is returned.</param>
        /// <returns>true in case of success</returns>
        public static bool TryGetFilterLevel(string logServiceId, out FilterLevel filterLevel)
        {
            _rwl.AcquireReaderLock(Timeout.Infinite);
            try
            {
                // Throws ArgumentNullException for a null logServiceId.
                return _logMap.TryGetValue(logServiceId, out filterLevel);
            }
            finally
            {
                _rwl.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Update the log map with a newLog entry. 
        /// This is a write operation.
        /// </summary>
        public static void AddNewLogEntry(string logServiceId, FilterLevel filterLevel)
        {
            _rwl.AcquireWriterLock(Timeout.Infinite);
            try
            {
                //this overwrites any existing entry
                _logMap[logServiceId] = filterLevel;
            }
            finally
            {
                _rwl.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Log Retention levels that are supported
        /// </summary>
        public enum FilterLevel
        {
            Basic = 0,
            Extended = 1,
        }

        //Declare a ReaderWriterLock instance to synchronize access to LogMap       
        private static ReaderWriterLock _rwl = new ReaderWriterLock();
        private static Dictionary<string, FilterLevel> _logMap = new Dictionary<string, FilterLevel>();
    }
}
