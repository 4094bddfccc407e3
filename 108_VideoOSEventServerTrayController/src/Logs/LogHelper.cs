/*
 * Finds the current Event Server log in a folder and reads it in two ways. GetLastModifiedLogFile
 * filters names by a dated pattern and picks the newest; ParseLogFileForSuccessLine scans that
 * file's tail for the startup-completed message. GetLatestLogLines reads only the bytes appended
 * since the previous call, tracked in _previousSeekPosition, and CombineLogLines merges them into
 * a rolling window of at most 100 lines. The offset is not tied to a path, so reading another file
 * starts from the old offset unless Reset is called first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace VideoOS.Event.Server.TrayController.Logs
{
    internal class LogHelper : IDisposable
    {
        private bool _disposed;
        private LogDirectory _directory;
        /// <summary>
        /// Cap on the bytes read per GetLatestLogLines call: 20 * 1024 = 20480.
        /// </summary>
        private const int _maxBytes = 20 * 1024;
        /// <summary>
        /// Byte offset in the file where the next incremental read starts.
        /// </summary>
        private long _previousSeekPosition = 0;

        private const int _lastLogLinesToRead = 15;
        /// <summary>
        /// Upper bound on the lines kept by CombineLogLines.
        /// </summary>
        private int _maxNumberOfLines = 100;

        public LogHelper(LogDirectory directory) => _directory = directory;

        public void Reset() => _previousSeekPosition = 0;

        public LogFile GetLastModifiedLogFile()
        {
            if (!_directory.Exists)
            {
                return null;
            }

            if (!_directory.Files.Any())
            {
                return null;
            }

            // Accepts only names like C2024-05-01.log or DRARIVEL2024-05-01.log whose date equals the
            // file's creation date, then picks the newest date; files with the same date keep
            // enumeration order.
            return _directory.Files
                .Where(f => f.Extension == ".log")
                .Select(f => new { File = f, Match = Regex.Match(f.Name, @"^(C|DRARIVEL)(\d{1,4}-(0[1-9]|1[012])-(0[1-9]|[12][0-9]|3[01]))\.log$") })
                .Where(x => x.Match.Success)
                .Select(x => new { x.File, Date = Convert.ToDateTime(x.Match.Groups[2].Value, CultureInfo.InvariantCulture).Date })
                .Where(y => y.Date == y.File.CreationTime.Date)
                .OrderByDescending(y => y.Date)
                .Select(y => y.File)
                .FirstOrDefault();
        }

        /// <summary>
        /// Returns true only if the startup-completed text appears in the newest log's tail, which
        /// starts just before its 15th newline from the end; returns false when no log qualifies.
        /// </summary>
        public bool ParseLogFileForSuccessLine()
        {
            bool result = false;
            FileStream fs = null;

            LogFile lastModifiedLogFile = GetLastModifiedLogFile();
            if (lastModifiedLogFile == null)
            {
                return false;
            }
            
            string filePath = lastModifiedLogFile.FullName;

            try
            {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                int lineCount = 0;
                long position = -1;
                // Walks backwards one byte at a time from the last byte, counting newline bytes,
                // until 15 are found or the file start is passed. For an empty file the loop never
                // runs, and the seek below lands at offset 0.
                while (lineCount < _lastLogLinesToRead && -position <= fs.Length)
                {
                    fs.Seek(position, SeekOrigin.End);
                    if (fs.ReadByte() == '\n')
                    {
                        lineCount++;
                    }

                    position--;
                }

                // position now sits one byte before the 15th newline from the end, or at
                // -(Length+1) when there are fewer newlines, which Math.Max clamps to the file
                // start.
                fs.Seek(Math.Max(position, -fs.Length), SeekOrigin.End);
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8)) //StreamReader will take care of the file stream disposable
                {
                    fs = null; //StreamReader now has the ownership of the fs variable and will take care of disposing the filestream

                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (Regex.Match(line, "Event Server startup sequence completed").Success)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                fs?.Dispose();
            }
          
            return result;
        }

        public List<string> UpdateLogLines(List<string> logLines, string filePath)
        {
            List<string> newLogLines = GetLatestLogLines(filePath);
            List<string> combinedLogLines = CombineLogLines(logLines, newLogLines);

            return combinedLogLines;
        }

        public List<string> GetLatestLogLines(string filePath)
        {
            List<string> logLines = new List<string>();
            FileStream fs = null;

            try
            {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                // For a 50000-byte file read for the first time, 50000 - 0 > 20480, so reading
                // starts at 29520 and older text is skipped. If the file has shrunk below the
                // stored offset, the seek lands past the end and nothing is read until Reset.
                if ((fs.Length - _previousSeekPosition) > _maxBytes)
                {
                    _previousSeekPosition = (fs.Length - _maxBytes);
                }

                _previousSeekPosition = fs.Seek(_previousSeekPosition, SeekOrigin.Begin);
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8)) //StreamReader will take care of the file stream disposable 
                {
                    fs = null; //StreamReader now has the ownership of the fs variable and will take care of disposing the filestream

                    string streamLine;
                    while ((streamLine = sr.ReadLine()) != null)
                    {
                        logLines.Add(streamLine);
                    }

                    // StreamReader buffers ahead, so the base stream position is corrected by the unread part of its buffer
                    int charPos = (int)sr.GetType().InvokeMember("charPos", BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, sr, null, CultureInfo.InvariantCulture);
                    int charLen = (int)sr.GetType().InvokeMember("charLen", BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, sr, null, CultureInfo.InvariantCulture);
                    // charLen - charPos is the count of chars buffered but not yet returned, so
                    // after the loop has drained the stream this leaves the offset where reading
                    // stopped. A last line without a newline is returned now, and its later
                    // continuation comes back as a separate line.
                    _previousSeekPosition = sr.BaseStream.Position - charLen + charPos;
                }
            }
            finally
            {
                if (fs != null) fs.Dispose();
            }

            return logLines;
        }

        /// <summary>
        /// Appends newLogLines to the caller's logLines in place, dropping the oldest lines so at
        /// most 100 remain, and returns logLines; an empty newLogLines leaves it unchanged.
        /// </summary>
        public List<string> CombineLogLines(List<string> logLines, List<string> newLogLines)
        {
            if (newLogLines.Count > 0)
            {
                // just return last lines in the log
                if (newLogLines.Count() >= _maxNumberOfLines)
                {
                    // For example, with 130 new lines the first 30 are removed, and a copy of the
                    // last 100 replaces the old window.
                    newLogLines.RemoveRange(0, newLogLines.Count() - _maxNumberOfLines);
                    return newLogLines.ToList();
                }

                int numberOfLinesToKeep = newLogLines.Count() + logLines.Count();
                if (numberOfLinesToKeep > _maxNumberOfLines)
                {
                    // For example, 80 kept lines plus 40 new ones make 120, so the 20 oldest kept
                    // lines are removed before appending.
                    logLines.RemoveRange(0, numberOfLinesToKeep - _maxNumberOfLines);
                }

                logLines.AddRange(newLogLines);
            }

            return logLines;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // No stream stays open between calls, so disposal only records the flag.
            if (disposing)
            {
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
