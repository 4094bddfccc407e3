/*
 * Writes log messages to one file per day under the common application data folder, and deletes
 * files older than a configured number of days. The first getLoggingInstance call creates the
 * singleton and chooses the subfolder for client or event-server use; later calls return the same
 * object. printOut serializes writes with a lock, moves to a new day's file after 23:59:59, and
 * runs cleanup each time the day changes. It switches to a second file name after an access error
 * and retries once after any other error.
 */
using System;
using System.IO;
using System.Text;

namespace SELRANO.SmartDesk.Alarm.Logging
{
    /// <summary>
    /// This class writes log messages and also cleans up the log folder
    /// </summary>
    public class Logging
    {
        /// <summary>
        /// The flag on the first call picks the folder; later flags are ignored.
        /// </summary>
        private static Logging loggerObject = null;
        /// <summary>
        /// Starts as true so the constructor always creates the directory; setting DebugMode to
        /// false afterwards only stops writes.
        /// </summary>
        private bool _DebugMode = true;
        private string logDirectory;
        private int _KeepLogFilesForDays = 5;
        private bool _FileFromOtherProcess = false;
        private bool _Retrying = false;
        /// <summary>
        /// Holds the end of the current log day; its default value is MinValue, so the first
        /// printOut always starts a day and runs cleanup.
        /// </summary>
        private DateTime currentDateTime;
        /// <summary>
        /// The trailing backslash is needed because the file name is appended directly; with client
        /// empty, the directory ends in "Logs\" instead.
        /// </summary>
        public static string eventServer = @"EventServer\";
        public static string client = @"";

        /// <summary>
        /// Constructor is private to keep it as singleton => instance only by 
        /// getLoggingInstance() possible to use
        /// </summary>
        /// <param name="application"></param>
        private Logging(string application)
        {
            if (_DebugMode)
            {
                this.logDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\BrateVik\SELRANO.SmartAlarm.Desk\Logs\" + application;
                if (!Directory.Exists(logDirectory))
                {
                    Directory.CreateDirectory(logDirectory);
                }
            }
        }
        /// <summary>
        /// get the Singleton instance of logging class
        /// </summary>
        /// <returns></returns>
        public static Logging getLoggingInstance(bool isClientApplication)
        {

            if (loggerObject == null)
            {
                if (isClientApplication)
                {
                    loggerObject = new Logging(client);
                }
                else
                {
                    loggerObject = new Logging(eventServer);
                }
            }
            return loggerObject;
        }
        /// <summary>
        /// set the debug mode flag, logging is only done in debug mode
        /// </summary>
        public bool DebugMode
        {
            set
            {
                this._DebugMode = value;
            }
        }

        public int KeepLogFiles
        {
            set
            {
                this._KeepLogFilesForDays = value;
            }
        }


        /// <summary>
        /// print a message to the current logfile, if isLog is true the time 
        /// stamp is not printed (to be used for a section that is not a single line)
        /// </summary>
        /// <param name="toPrint"></param>
        /// <param name="isLog"></param>
        public void printOut(string toPrint, bool isLog)
        {
            
            if (this._DebugMode)
            {
                lock (this)
                {

                    // For example, the first message at 10:15 sets the end to 23:59:59 of that
                    // day; the first message after midnight finds it past and moves to the next
                    // day's file.
                    if (currentDateTime == null || currentDateTime < DateTime.Now)
                    {
                        currentDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                        this.cleanUpLogfiles();
                    }
                    string logFileName;
                    // Once set, the flag stays true for the life of the object, so every later
                    // message goes to the _log_npr file.
                    if (!_FileFromOtherProcess)
                    {
                        logFileName = currentDateTime.ToString("yyyyMMdd") + "_log.txt";
                    }
                    else
                    {
                        logFileName = currentDateTime.ToString("yyyyMMdd") + "_log_npr.txt";
                    }
                    string daleipfad = logDirectory + logFileName;
                    String date = DateTime.Now.ToString();
                    try
                    {
                        // Opens in append mode, and every message starts with CRLF, so a new file
                        // begins with an empty line; isLog leaves out the timestamp and tab.
                        using (StreamWriter sw = new StreamWriter(daleipfad, true, Encoding.UTF8))
                        {
                            if (isLog)
                                sw.Write("\r\n" + toPrint);
                            else
                                sw.Write("\r\n" + date + "\t" + toPrint);
                            sw.Flush();
                            sw.Close();
                        }
                    }
                    catch (UnauthorizedAccessException )
                    {
                        //The seems to happen, if working with a different user => SELRANO.License.ID is still running
                        //Switch to different FileName and try again.
                        if (!_FileFromOtherProcess)
                        {
                            // The flag is set before the recursive call, so a second access error
                            // does not recurse again.
                            _FileFromOtherProcess = true;
                            printOut(toPrint, isLog);
                        }
                    }
                    catch (Exception ex)
                    {
                        // _Retrying allows one extra attempt per failure; the recursive calls
                        // re-enter the lock, which works because Monitor locks are reentrant on
                        // the same thread, and finally clears the guard.
                        if (!_Retrying)
                        {
                            _Retrying = true;
                            try
                            {
                                printOut(ex.Message + " try again...", true);
                                printOut(toPrint, isLog);
                            }
                            finally
                            {
                                _Retrying = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// clean up the log folder, and delete any file older 
        /// than KeepLogFileForDays
        /// </summary>
        private void cleanUpLogfiles()
        {

            try
            {
                // The cutoff includes the time of day; at 14:00 on day 10 with 5 days kept, the
                // cutoff is day 5 at 14:00, so the day-5 file (dated midnight) is deleted and the
                // day-6 file is kept.
                DateTime deleteBeforeDate = DateTime.Now.AddDays(this._KeepLogFilesForDays * -1);

                // Specify the directory you want to manipulate.
                DirectoryInfo di = new DirectoryInfo(logDirectory);
                foreach (FileInfo fi in di.GetFiles())
                {
                    // Only the first 8 characters are parsed as yyyyMMdd, so _log_npr files are
                    // also dated and cleaned; a file name that does not start with a date throws
                    // and ends the whole loop.
                    string dateFileName = fi.Name.Replace("_log.txt", "");
                    int year, month, day;
                    year = int.Parse(dateFileName.Substring(0, 4));
                    month = int.Parse(dateFileName.Substring(4, 2));
                    day = int.Parse(dateFileName.Substring(6, 2));
                    DateTime fileDate = new DateTime(year, month, day);

                    if (fileDate < deleteBeforeDate)
                    {
                        fi.Delete();
                    }
                }
            }
            catch (Exception)
            { 
                //if anything fails, just leave it aloen and continue.

            }


        }


    }//End of class Logging
}
