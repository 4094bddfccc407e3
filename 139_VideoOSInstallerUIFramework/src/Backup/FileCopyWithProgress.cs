/*
 * Copies a set of files into one folder on a background thread, reading each source in blocks of
 * 81,920 bytes and raising progress, success or failure events as it goes. StartCopy launches
 * FileCopyThread, which validates every source and the destination, copies the files in order
 * through CopyFile and ReadFile, and then raises success, optionally deleting the sources. Abort
 * only sets a flag: the worker checks it before each file and after each block, then raises
 * failure with an abort message and deletes the files it created. Event handlers run on the worker
 * thread, not on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Threading;
using VideoOS.Diagnostics.Logging;
using VideoOS.Installer.UI.Framework.Properties;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    // Utility to perform a file copy action from one file to another with the ability to
    // abort the process before it completes.
    /// </summary>
    public class FileCopyWithProgress
    {
        #region Properties

        /// <summary>
        /// Volatile because Abort writes it from the caller's thread while the worker reads it
        /// between blocks.
        /// </summary>
        private volatile bool _abortRequested;
        private string _destinationFolder;
        private readonly bool _deleteSource;
        private readonly IEnumerable<string> _sourceFiles;
        /// <summary>
        /// Created once in the constructor, and a Thread can be started only once, so each instance
        /// performs at most one copy.
        /// </summary>
        private readonly Thread _worker;
        private readonly ILog _logger;
        /// <summary>
        /// Holds the destination files this instance created, in creation order, and AbortThread
        /// deletes them; files that existed before the copy are never added because CreateNew
        /// refuses them.
        /// </summary>
        private readonly List<string> _createdFiles = new List<string>();
        /// <summary>
        /// Set by OnFileCopyFailed; FileCopyThread checks it after each file and stops before
        /// copying the next one.
        /// </summary>
        private bool _copyFailed;
        #endregion

        #region Public members

        /// <summary>
        /// Constructor for file copy with specific action if progress is aborted.
        /// </summary>
        /// <param name="source">Specifies the file or files to be copied.</param>
        /// <param name="destinationFolder"> Path to the destination folder that will receive the file(s).</param>
        /// <param name="deleteSource">If true it will delete the source file after copying, if false it will retain the source file after copying.</param>
        /// <param name="logger">The default channel.</param>
        public FileCopyWithProgress(IEnumerable<string> source, string destinationFolder, bool deleteSource, ILog logger)
        {
            _sourceFiles = source;
            _destinationFolder = destinationFolder;
            _deleteSource = deleteSource;
            _logger = logger;
            // A background thread does not keep the process alive when all foreground threads have
            // ended.
            _worker = new Thread(FileCopyThread) { IsBackground = true };
        }


        /// <summary>
        /// Run the file copy on its own thread with the ability to block the current thread and wait or return immediately
        /// allowing for responding to progress messages.
        /// </summary>
        /// <param name="blockCurrentThread">If true will cause the current thread to wait for this file copy thread to complete.</param>
        public void StartCopy(bool blockCurrentThread)
        {
            // A second call throws ThreadStateException because the worker thread cannot be
            // restarted.
            _worker.Start();
            if (blockCurrentThread)
            {
                // When blocking, the caller waits until the worker has raised its success or
                // failure event and returned.
                _worker.Join();
            }
        }

        /// <summary>
        /// Called when abort is needed.
        /// The copying process is aborted.
        /// Deletes any file created by this copy process.
        /// </summary>
        public void Abort()
        {
            // Only the flag is set, so the copy stops at the next check: a block already being
            // read or written finishes first, and cleanup runs on the worker thread.
            _abortRequested = true;
        }

        /// <summary>
        /// Event fired during file copy process with progress report (0...100).
        /// </summary>
        public event EventHandler<FileCopyProgressEventArgs> FileCopyProgress;

        /// <summary>
        /// Event fired when process completes successfully.
        /// </summary>
        public event EventHandler<FileCopySuccessEventArgs> FileCopySuccess;

        /// <summary>
        /// Event fired when process aborts, with an error message and exception.
        /// </summary>
        public event EventHandler<FileCopyFailedEventArgs> FileCopyFailed;

        #endregion

        #region Private members

        private class GetFileResult
        {
            /// <summary>
            /// Bytes read from the current offset; an empty array means the offset has reached the
            /// end of the source.
            /// </summary>
            public byte[] Buffer { get; private set; }
            /// <summary>
            /// Percentage of the file that lies before this block: 0 to 99 while data remains, and
            /// 100 once the offset reaches the end.
            /// </summary>
            public int RelativePosition { get; private set; }

            public GetFileResult(byte[] buffer, int relativePosition)
            {
                Buffer = buffer;
                RelativePosition = relativePosition;
            }
        }

        private class ValidationResult
        {
            public bool IsValid { get; set; }
            public string Message { get; set; }
        }

        private void OnFileCopyProgress(int progress)
        {
            try
            {
                // Exceptions thrown by subscribers are logged and swallowed, so a handler that
                // throws does not stop the copy.
                FileCopyProgress?.Invoke(this, new FileCopyProgressEventArgs(progress));
            }
            catch (Exception ex)
            {
                _logger?.LogError("An error has occurred on {0}: {1}", nameof(FileCopyProgress), ex);
            }
        }

        private void OnFileCopySuccess()
        {
            try
            {
                // Sources are deleted only after every file has copied, and before the success
                // event, so handlers find the sources already removed.
                if (_deleteSource)
                {
                    foreach (var sourceFile in _sourceFiles)
                    {
                        File.Delete(sourceFile);
                    }
                }
                FileCopySuccess?.Invoke(this, new FileCopySuccessEventArgs());
            }
            catch (Exception ex)
            {
                // An exception while deleting a source also lands here: it is logged, and neither
                // the success nor the failure event is raised.
                _logger?.LogError("An error has occurred on {0}: {1}", nameof(FileCopySuccess), ex);
            }
        }

        private void OnFileCopyFailed(string message, Exception error)
        {
            // Set before the handlers run, so the worker stops even if a subscriber throws.
            _copyFailed = true;
            try
            {
                FileCopyFailed?.Invoke(this, new FileCopyFailedEventArgs(message, error));
            }
            catch (Exception ex)
            {
                _logger?.LogError("An error has occurred on {0}: {1}", nameof(FileCopyFailed), ex);
            }
        }

        private void FileCopyThread()
        {
            // An abort requested before the thread runs skips validation and copying entirely.
            if (_abortRequested)
            {
                AbortThread();
                return;
            }

            // All checks run before any file is written, so a bad source or destination fails the
            // whole batch with nothing copied.
            var validationResult = RunValidation();
            if (!validationResult.IsValid)
            {
                OnFileCopyFailed(validationResult.Message, null);
            }
            else
            {
                foreach (var sourceFile in _sourceFiles)
                {
                    // Only the file name is kept, so two sources with the same name in different
                    // folders target the same destination, and the second one fails because
                    // CreateNew refuses an existing file.
                    var destinationFile = Path.Combine(_destinationFolder, Path.GetFileName(sourceFile));
                    CopyFile(sourceFile, destinationFile);
                    // A failure or abort in one file ends the batch; the remaining files are not
                    // attempted and no success is raised.
                    if (_copyFailed)
                        return;
                }
                OnFileCopySuccess();
            }
        }

        private void AbortThread()
        {
            // The abort is reported through the failure event, which also sets _copyFailed so that
            // FileCopyThread stops iterating.
            OnFileCopyFailed(Resources.FileCopy_Abort, null);

            try
            {
                _worker.Interrupt();
                // Deletes every file created so far, including the partial one, whose stream the
                // using block in CopyFile has already closed.
                foreach (var destinationFile in _createdFiles)
                {
                    if (File.Exists(destinationFile))
                    {
                        File.Delete(destinationFile);
                    }
                }
            }
            catch (SecurityException ex)
            {
                _logger?.LogError("A security error has occurred on interrupting the FileCopy worker thread {0}: {1}", nameof(AbortThread), ex);
            }
            catch (IOException ex)
            {
                _logger?.LogError("An I/O error has occurred during FileCopy {0} cleanup on: {1}", nameof(AbortThread), ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                _logger?.LogError("An autorization access error (e.g.: file is hidden) has occurred during FileCopy {0} cleanup on: {1}", nameof(AbortThread), ex);
            }
        }

        private void CopyFile(string sourceFile, string destinationFile)
        {
            // Checked once per file so that an abort between files does not create another
            // destination.
            if (_abortRequested)
            {
                AbortThread();
                return;
            }
            FileStream destStream = null;
            try
            {
                var index = 0L;
                var previousPercent = -1;
                GetFileResult fileData;
                // CreateNew throws IOException if the destination already exists, so existing
                // files are never overwritten and that case is reported as a copy failure.
                using (destStream = File.Open(destinationFile, FileMode.CreateNew))
                {
                    // Recorded right after creation so that an abort during the loop can also
                    // delete this partial file.
                    _createdFiles.Add(destinationFile);
                    do
                    {
                        // ReadFile reopens the source and seeks to index for every block; a null
                        // result means the read threw, and it is turned into an IOException on the
                        // next line.
                        fileData = ReadFile(sourceFile, index);
                        if (fileData == null)
                            throw new IOException();
                        destStream.Write(fileData.Buffer, 0, fileData.Buffer.Length);
                        // Advances by the bytes actually written, so a short last block leaves
                        // index at the file length and the next read returns the empty buffer that
                        // ends the loop.
                        index += fileData.Buffer.Length;
                        // At most one event is raised per distinct percentage: for a 200,000-byte
                        // file the blocks start at 0, 81,920 and 163,840 and report 0, 40 and 81.
                        if (previousPercent != fileData.RelativePosition)
                        {
                            // The value 100 comes only from the closing empty read and is never
                            // raised as progress; the success event signals completion instead.
                            if (fileData.RelativePosition < 100)
                                OnFileCopyProgress(fileData.RelativePosition);
                            previousPercent = fileData.RelativePosition;
                        }
                    } while (!_abortRequested && fileData.Buffer.Length != 0);
                }

                // The loop also exits on abort after the stream has been closed, so AbortThread
                // can delete the partial file.
                if (_abortRequested)
                {
                    AbortThread();
                    return;
                }
            }
            catch (IOException ex)
            {
                // Covers an existing destination, a failed read and other I/O errors; each is
                // logged and raises failure, which stops the batch.
                _logger?.LogError("An I/O error (e.g.: file {2} already exists) has occurred during {0}: {1}", nameof(CopyFile), ex, destinationFile);
                OnFileCopyFailed(ex.Message, ex);
            }
            catch (Exception ex)
            {
                _logger?.LogError("An error has occurred on {0}: {1}", nameof(CopyFile), ex);
                OnFileCopyFailed(ex.Message, ex);
            }
        }

        /// <summary>
        /// Reads at most one block of bufferSize bytes starting at index, opening and closing the
        /// source on each call.
        /// </summary>
        private GetFileResult ReadFile(string fileName, long index, long bufferSize = 81920L)
        {
            var actualBytesRead = 0;
            var block = new byte[bufferSize];
            // Stays 100 when index is at or past the file length, which marks the final empty read
            // for the caller.
            var relativePosition = 100L;

            try
            {
                using (FileStream stream = File.OpenRead(fileName))
                {
                    if (index < stream.Length)
                    {
                        // Integer division truncates, and because index is below the length the
                        // result here is always 0 to 99.
                        relativePosition = index * 100 / stream.Length;
                        stream.Seek(index, SeekOrigin.Begin);
                        // A single Read may return fewer bytes than requested; the size check
                        // below copies just what was read.
                        actualBytesRead = stream.Read(block, 0, block.Length);
                    }
                }
                // A full block is returned as it is, and anything shorter is trimmed to the bytes
                // read so the writer never writes trailing zeros.
                if (actualBytesRead >= block.Length)
                {
                    return new GetFileResult(block, (int)relativePosition);
                }
                var lastBytesRead = new byte[actualBytesRead];
                Array.Copy(block, lastBytesRead, lastBytesRead.Length);
                return new GetFileResult(lastBytesRead, (int)relativePosition);
            }
            catch (Exception ex)
            {
                _logger?.LogError("An error has occurred on {0}: {1}", nameof(ReadFile), ex);
            }

            // Reached only after an exception, and the null result tells CopyFile that the read
            // failed.
            return null;
        }

        private ValidationResult RunValidation()
        {
            // The checks do not stop at the first failure; when several fail, the message of the
            // last failing check is the one reported.
            var result = new ValidationResult { IsValid = true };
            foreach (var sourceFile in _sourceFiles)
            {
                // Null, empty and whitespace-only entries are rejected before File.Exists is
                // consulted.
                if (string.IsNullOrWhiteSpace(sourceFile))
                {
                    result.Message = Resources.FileCopy_Validation_SourceStringIsEmpty;
                    result.IsValid = false;
                }
                else if (!File.Exists(sourceFile))
                {
                    result.Message = Resources.FileCopy_Validation_SourceFileDoesNotExist;
                    result.IsValid = false;
                }
            }
            if (string.IsNullOrWhiteSpace(_destinationFolder))
            {
                result.Message = Resources.FileCopy_Validation_DestinationIsEmpty;
                result.IsValid = false;
            }
            // Also runs when the folder string is empty, so an empty destination ends up with the
            // does-not-exist message.
            if (!Directory.Exists(_destinationFolder))
            {
                result.Message = Resources.FileCopy_Validation_DestinationDoesNotExist;
                result.IsValid = false;
            }
            if (!result.IsValid)
            {
                return result;
            }
            try
            {
                // Writing and then deleting a probe file confirms that the destination accepts new
                // files before any copy starts; any exception becomes the validation message.
                var destTestFile = Path.Combine(_destinationFolder, "testfile.txt");
                using (var stream = File.OpenWrite(destTestFile))
                {
                    using (var writer = new StreamWriter(stream))
                    {
                        writer.WriteLine("test");
                    }
                }
                File.Delete(destTestFile);
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                result.IsValid = false;
                return result;
            }
            return result;
        }
        #endregion
    }

    /// <summary>
    /// FileCopyProgress Event Arguments, used to notify the receiver of the current percent complete of the copy.
    /// </summary>
    public class FileCopyProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Percentage of the current file already copied when the block was read, from 0 to 99,
        /// starting again from 0 for each file.
        /// </summary>
        public int PercentComplete { get; }
        public FileCopyProgressEventArgs(int percent)
        {
            PercentComplete = percent;
        }
    }

    /// <summary>
    /// FileCopyFail Event Arguments, used to notify the receiver of a message and exception occurred during the file copy.
    /// </summary>
    public class FileCopyFailedEventArgs : EventArgs
    {
        public string Message { get; }
        public Exception Exception { get; set; }

        public FileCopyFailedEventArgs(string message, Exception ex)
        {
            Message = message;
            Exception = ex;
        }
    }

    /// <summary>
    /// FileCopySuccess Event Arguments, used to notify the receiver of a successful file copy.
    /// </summary>
    public class FileCopySuccessEventArgs : EventArgs
    {
    }
}
