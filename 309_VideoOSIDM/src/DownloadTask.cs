/*
 * Downloads the installer file whose address the web service returns for the chosen language and
 * the current region, saving it in the temp folder. DoRun retries after every web or read error
 * and resumes with an HTTP range request from the bytes already written, starting over when
 * resuming is not possible. Pause and cancel are seen by polling Status between reads, and
 * progress goes to observers on a 0–10000 scale. DownloadPath is left set for the suite to hand to
 * the next task.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Globalization;

using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;

using VideoOS.Installer.Core.Task;

using VideoOS.IDM.IDM2LocalService;
using VideoOS.IDM.Properties;
using System.Net;

namespace VideoOS.IDM
{
    public class DownloadTask : InstallerTask
    {
        private volatile string _languageId;
        private WebService _webService;
        /// <summary>
        /// Written by the thread running DoRun and read by IsDownloading from other threads;
        /// volatile makes those reads see the latest value.
        /// </summary>
        private volatile bool _connected;

        public string DownloadPath { get; private set; }

        public DownloadTask(WebService webService, string languageId) : base()
        {
            _webService = webService;
            _languageId = languageId;

            CurrentProgress = 0;
            // Each unit is a hundredth of a percent, so 5000 means half the file.
            MaximumProgress = 10000;

        }

        protected override void DoRun()
        {
            // Buffers in KB
            int m_BufferSize = 1024;

            try
            {
                // Log Install info
                LogManager.Write(Resources.Log_Download_Started, TraceEventType.Information);
                // A null or empty address leads to the error branch below rather than an
                // exception.
                string fileUri = _webService.GetFile(_languageId, RegionInfo.CurrentRegion.ToString());

                if (!String.IsNullOrEmpty(fileUri))
                {
                    // The text after the last slash becomes the local file name, e.g.
                    // .../setup.exe gives setup.exe; with no slash, LastIndexOf gives -1 and the
                    // whole string is used.
                    string fileName = fileUri.Substring(fileUri.LastIndexOf("/") + 1);
                    Uri uri = new Uri(fileUri);

                    if (uri != null)
                    {
                        // Create a temporary file of the unique name
                        DownloadPath = Path.Combine(Path.GetTempPath(), fileName);
                        // File.Create truncates any existing file of this name, and the stream
                        // stays open across retries so that resumed data is appended after the
                        // bytes already written.
                        using (FileStream fsLocalFile = File.Create(DownloadPath))
                        {
                            long totalDownloadedByte = 0;

                            bool completed = false;
                            // Only the first failure is logged, so retries every half second
                            // during an outage do not flood the log.
                            bool loggedFirstConnectionFail = false;
                            // One pass per connection attempt; the loop ends only when a response
                            // has been read to its end, when the task is terminated, or when a
                            // non-web exception escapes.
                            do
                            {
                                // If this task is paused, wait for it to be resumed
                                if (Status == TaskStatus.Paused)
                                {
                                    Thread.Sleep(500);
                                    continue;
                                }
                                // If this task has been cancelled, abort completely without waiting for a result
                                if (Status == TaskStatus.Terminating)
                                    return;

                                try
                                {
                                    // Open a web request and response
                                    // Prepare the web request
                                    WebRequest webreq = System.Net.WebRequest.Create(uri);
                                    webreq.Proxy = _webService.Proxy;
                                    webreq.Timeout = _webService.Timeout;
                                    
                                    // If shouldn't resume - reset progress and temp file
                                    if (totalDownloadedByte > 0)
                                    {
                                        // Alternative not very clean way of ensuring that resuming actually works
                                        if ((webreq is HttpWebRequest) && totalDownloadedByte <= int.MaxValue)
                                        {
                                            ((HttpWebRequest)webreq).AddRange((int)totalDownloadedByte);
                                        }
                                        else
                                        {
                                            // Reset resume position
                                            totalDownloadedByte = 0;
                                            // Reached for non-HTTP requests, or past int.MaxValue
                                            // bytes (about 2 GB), which AddRange(int) cannot
                                            // express; the partial file is truncated and the
                                            // download starts over.
                                            fsLocalFile.SetLength(0);

                                            // Update progress
                                            CurrentProgress = 0;
                                            NotifyObservers();
                                        }
                                    }

                                    // Get response, check content length and get stream
                                    WebResponse webres = webreq.GetResponse();
                                    // Cleared again by any web error, so IsDownloading is false
                                    // while retrying.
                                    _connected = true;

                                    // If the server ignored the requested range, start the file over
                                    if (totalDownloadedByte > 0 && webres is HttpWebResponse && ((HttpWebResponse)webres).StatusCode != HttpStatusCode.PartialContent)
                                    {
                                        // Any status other than 206 Partial Content means the body
                                        // is the whole file, so the bytes already written are
                                        // discarded to avoid duplicating the start.
                                        totalDownloadedByte = 0;
                                        fsLocalFile.SetLength(0);
                                        CurrentProgress = 0;
                                        NotifyObservers();
                                    }

                                    // Get content length for this download ...
                                    // and re-calculate file length by adding to bytes downloaded
                                    long fileLength = webres.ContentLength + totalDownloadedByte;
                                    // fileLength above adds back the bytes already held, because a
                                    // 206 reply's ContentLength counts only the rest: 400,000
                                    // written plus 600,000 remaining gives 1,000,000.
                                    using (Stream streamReadFromServer = webres.GetResponseStream())
                                    {
                                        // A 10 second read timeout makes a stalled connection
                                        // throw an IOException instead of blocking, and the read
                                        // below turns that into a retry.
                                        streamReadFromServer.ReadTimeout = 10000; // 10 sec
                                        int size = 0;
                                        // Buffer for strorage of bytes that are read and pointer to position 0 in buffer storage
                                        byte[] buffer = new byte[m_BufferSize];
                                        // Read returns 0 only at end of stream; that final pass
                                        // writes nothing and notifies once more before the loop
                                        // ends.
                                        do
                                        {
                                            // If this task is paused, wait for it to be resumed
                                            while (Status == TaskStatus.Paused)
                                            {
                                                // A pause here waits while holding the open response
                                                // stream, then reads on from it.
                                                Thread.Sleep(500);
                                            }
                                            // If this task has been cancelled, abort completely without waiting for a result (cleanup will be done in PostRun)
                                            if (Status == TaskStatus.Terminating)
                                                return;

                                            // Start reading bytes - will throw exception - handled below
                                            try
                                            {
                                                size = streamReadFromServer.Read(buffer, 0, m_BufferSize);
                                            }
                                            catch (IOException ioEx)
                                            {
                                                // Rewrapping as a WebException sends read failures
                                                // to the retry handler below, which keeps
                                                // totalDownloadedByte so the next attempt resumes.
                                                throw new WebException(ioEx.Message, ioEx);
                                            }

                                            // Write actual number of bytes read to the temporary file
                                            fsLocalFile.Write(buffer, 0, size);

                                            // Re-Calculate downloded bytes and percentage
                                            totalDownloadedByte += size;
                                            // Example: 250,000 of 1,000,000 bytes gives 0.25 ×
                                            // 10000 = 2500; Math.Max keeps progress at 1 or more
                                            // once reading has begun.
                                            CurrentProgress = Math.Max((int)Math.Round((float)totalDownloadedByte / (float)fileLength * MaximumProgress), 1);

                                            Message = string.Format(Resources.Download_Progress, GenerateFileSizeString(totalDownloadedByte), GenerateFileSizeString(fileLength));
                                            NotifyObservers();
                                        } while (size > 0);

                                        completed = true;
                                    }
                                }
                                catch (WebException ex)
                                {
                                    // Progress stays where it was; after half a second the retry
                                    // loop tries again and resumes from the bytes kept.
                                    _connected = false;
                                    Message = Resources.Download_ConnectionLost;
                                    NotifyObservers();

                                    if (!loggedFirstConnectionFail)
                                    {
                                        var message = string.Format("{0}{1}\n{2}", Resources.Log_Failed_To_Download, ex.Message, ex.StackTrace);
                                        LogManager.Write(message, TraceEventType.Error);

                                        loggedFirstConnectionFail = true;
                                    }

                                    Thread.Sleep(500);
                                }
                            } while (!completed);
                        }

                        Message = Resources.Download_Complete;
                        NotifyObservers();

                        LogManager.Write(Resources.Log_Download_Succeeded, TraceEventType.Information);
                    }
                }
                else
                {
                    // Without a file address, the task ends without throwing: the result is set to
                    // Error, LastError holds the failure message, and progress is forced to the
                    // maximum.
                    LogManager.Write(Resources.Log_Failed_To_Download_No_File, TraceEventType.Error);
                    Message = Resources.Download_Failed;

                    CurrentProgress = MaximumProgress;
                    NotifyObservers();

                    LastError = new Exception(Message);
                    _result = TaskResult.Error;
                }
            }
            catch (Exception ex)
            {
                // Other failures are logged, shown with full progress and rethrown with their
                // original stack.
                var message = string.Format("{0}{1}\n{2}", Resources.Log_Failed_To_Download, ex.Message, ex.StackTrace);
                LogManager.Write(message, TraceEventType.Error);

                Message = Resources.Download_Failed;

                CurrentProgress = MaximumProgress;
                NotifyObservers();

                throw;
            }
        }

        internal bool IsDownloading()
        {
            // False before the first response, during retries and while paused.
            return _connected && Status == TaskStatus.Running;
        }

        private string GenerateFileSizeString(long fileSize)
        {
            // Picks the highest binary unit the size reaches: 1,572,864 bytes is at least 1024 ×
            // 1024 but under 1024³, so it is divided by 1,048,576 and shown as 1.50 with the MB
            // text (the F format uses the culture's default decimals).
            const double ONE_KB = 1024;
            const double ONE_MB = ONE_KB * ONE_KB;
            const double ONE_GB = ONE_MB * ONE_KB;

            if (fileSize < ONE_KB)
            {
                return string.Format(Resources.DownloadSize_Bytes, fileSize);
            }
            else if (fileSize < ONE_MB)
            {
                var number = fileSize / ONE_KB;
                return string.Format(Resources.DownloadSize_KB, number.ToString("F"));
            }
            else if (fileSize < ONE_GB)
            {
                var number = fileSize / ONE_MB;
                return string.Format(Resources.DownloadSize_MB, number.ToString("F"));
            }
            else
            {
                var number = fileSize / ONE_GB;
                return string.Format(Resources.DownloadSize_GB, number.ToString("F"));
            }
        }
    }
}
