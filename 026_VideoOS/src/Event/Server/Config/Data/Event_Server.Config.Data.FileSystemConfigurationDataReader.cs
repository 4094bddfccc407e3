using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using VideoOS.Event.Server.Utils.Loggers;

namespace VideoOS.Event.Server.Config.Data
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Class that holds a file system configuration data reader.
    /// </summary>
    public class FileSystemConfigurationDataReader : IConfigurationDataReader
    {
        private IEnumerator<FileInfo> _filesEnumerator;
        private volatile bool _close;

        /// <summary>
        /// Initializes an instance of a file system configuration data reader object.
        /// </summary>
        /// <param name="files">The files for which the configuration data reader will be created on.</param>
        public FileSystemConfigurationDataReader(FileInfo[] files)
        {
            // The array is copied into a list, so later changes to the caller's array do not
            // affect enumeration.
            _filesEnumerator = new List<FileInfo>(files).GetEnumerator();
            _close = false;
        }

        /// <summary>
        /// Gets the next configuration data object.
        /// </summary>
        public ConfigurationData NextConfigurationData
        {
            // Each read consumes one file. Returns null once all files have been read and on every
            // read after that.
            get
            {
                if (_filesEnumerator.MoveNext())
                {
                    FileInfo file = _filesEnumerator.Current;
                    using (StreamReader sr = new StreamReader(file.FullName))
                    {
                        // The file name, including any extension, must parse as a Guid; otherwise
                        // a FormatException propagates. The reader is still disposed in that case
                        // because parsing happens inside the using block.
                        Guid id = Guid.Parse(file.Name);
                        // Reads the whole file into memory in one call.
                        string data = sr.ReadToEnd();
                        Log.Debug("Config", string.Format(CultureInfo.InvariantCulture, @"Writing configuration data file to the database: {0}", id.ToString()));
                        return new ConfigurationData(id, data);
                    }
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this configuration data reader should be closed.
        /// </summary>
        public bool Close
        {
            get
            {
                return _close;
            }
            set
            {
                _close = value;
            }
        }
    }
}
