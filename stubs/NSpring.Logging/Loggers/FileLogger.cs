// Stand-in for the NSpring logging library (NSpring.Logging.Loggers.FileLogger): appends one line a
// event to a file. With archiving on, a file that has reached MaximumFileSize bytes is moved into
// ArchiveDirectoryPath (its name gets a timestamp) and a new file is started.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace NSpring.Logging.Loggers
{
    public sealed class FileLogger : Logger
    {
        private readonly OutputPattern _pattern;
        private StreamWriter _writer;

        internal FileLogger(string filePath, string outputPattern)
        {
            // An ill-formed path fails here (ArgumentException, NotSupportedException), before Open.
            FilePath = Path.GetFullPath(filePath);
            _pattern = new OutputPattern(outputPattern);
        }

        private string FilePath { get; }

        public bool IsArchivingEnabled { get; set; }

        public string ArchiveDirectoryPath { get; set; }

        public int MaximumFileSize { get; set; } = 10 * 1024 * 1024;

        protected override void AcquireResources()
        {
            string directory = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            _writer = new StreamWriter(new FileStream(FilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete), new UTF8Encoding(false));
        }

        protected override void ReleaseResources()
        {
            _writer.Dispose();
            _writer = null;
        }

        internal override void Write(IList<LogEvent> events)
        {
            foreach (LogEvent logEvent in events)
            {
                if (IsArchivingEnabled && _writer.BaseStream.Length >= MaximumFileSize)
                    Archive();
                _writer.Write(_pattern.Format(logEvent));
                _writer.Write('\n');
            }
            _writer.Flush();
        }

        private void Archive()
        {
            ReleaseResources();
            string archiveDirectory = string.IsNullOrEmpty(ArchiveDirectoryPath) ? Path.GetDirectoryName(FilePath) : ArchiveDirectoryPath;
            Directory.CreateDirectory(archiveDirectory);
            string archiveName = Path.GetFileNameWithoutExtension(FilePath) + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + Path.GetExtension(FilePath);
            File.Move(FilePath, Path.Combine(archiveDirectory, archiveName));
            AcquireResources();
        }
    }
}
