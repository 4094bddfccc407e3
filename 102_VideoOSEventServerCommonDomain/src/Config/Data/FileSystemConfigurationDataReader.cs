/*
 * Hands out configuration data one file at a time. Each read of NextConfigurationData advances
 * over the given files, parses the file name as the GUID identifier and returns the whole file
 * text. A null result marks the end.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;

namespace VideoOS.EventServer.Common.Domain.Config.Data
{
    /// <summary>
    /// Configuration data reader that reads from a list of files
    /// </summary>
    public class FileSystemConfigurationDataReader : IConfigurationDataReader
    {
        /// <summary>
        /// List&lt;FileInfo&gt;.Enumerator is a struct. The field is not readonly, so MoveNext
        /// advances the stored enumerator and not a temporary copy.
        /// </summary>
        private List<FileInfo>.Enumerator _filesEnumerator;
        private volatile bool _close;
        private readonly ILogger _logger;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger">The logger instance</param>
        /// <param name="files">The files to read from</param>
        public FileSystemConfigurationDataReader(ILogger logger, FileInfo[] files)
        {
            // The files are copied into a new list, so later changes to the caller's array don't
            // affect the sequence.
            _filesEnumerator = new List<FileInfo>(files).GetEnumerator();
            _close = false;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Get next row
        /// </summary>
        public ConfigurationData NextConfigurationData
        {
            get
            {
                if (!_filesEnumerator.MoveNext())
                {
                    return null;
                }
                FileInfo currentFile = _filesEnumerator.Current;
                string content;
                using (var reader = new StreamReader(currentFile.FullName))
                {
                    // The whole file name, extension included, must parse as a GUID, or Guid.Parse
                    // throws FormatException. By then MoveNext has already run, so that file is
                    // consumed from the sequence.
                    var id = Guid.Parse(currentFile.Name);
                    content = reader.ReadToEnd();
                    _logger.LogDebug("Writing configuration data file to the database: {FileGuid}", id);
                    return new ConfigurationData(id, content);
                }
            }
        }

        /// <summary>
        /// If this is set to true, then the reader is told to close.
        /// </summary>
        public bool Close { get => _close; set => _close = value; }
    }
}
