using System;
using System.IO;
using System.Reflection;
using VideoOS.SoftwareManager.Core.Cab;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Prerequisites.Log;
using VideoOS.Installer.Prerequisites.Properties;

namespace VideoOS.Installer.Prerequisites.PrepareTasks
{
    /// <summary>
    /// Unpacks media.cab archive to target directory.
    /// </summary>
    public class UnpackTask : InstallerTask
    {
        /// <summary>
        /// Cab interface to do operation with
        /// </summary>
        protected CabHandler _cabHandler;

        /// <summary>
        /// Target directory to unpack media.cab
        /// </summary>
        protected string _targetDir;

        /// <summary>
        /// The constructor for default <see cref="UnpackTask"/>
        /// </summary>
        public UnpackTask() : base()
        {
            _cabHandler = new CabHandler();
        }

        /// <summary>
        /// The constructor to unpack files to target directory
        /// </summary>
        /// <param name="targetDir">Target direcrtory to unpack to.</param>
        public UnpackTask(string targetDir) : base()
        {
            _cabHandler = new CabHandler();
            MaximumProgress = 0;
            _targetDir = targetDir;
        }

        #region Implementation of Task
        /// <summary>
        /// The same unpack step is used in hardware manufacturer mode but skipped during finalize.
        /// </summary>
        public override bool RunInHardwareManufacturerMode
        {
            get { return true; }
        }

        public override bool RunInFinalizeMode
        {
            get { return false; }
        }

        /// <summary>
        /// Method that execute the main functionlity for the task. (Where the action of the task happens)
        /// </summary>
        protected override void DoRun()
        {
            var cabFileName = "media.cab";

            Message = string.Format(Resources.Message_Unpacking);

            // The callbacks have to be registered before ExtractAll, otherwise no progress reaches
            // observers.
            _cabHandler.SetProgressCallbacks(GetProgress, GetMessage);

            MaximumProgress = 1;
            NotifyObservers();
            MaximumProgress = 0;
            try
            {
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                LogManager.Write(string.Format("{0} {1}", LogStrings.Message_Unpacking, cabFileName + " into " + dir));
                // The archive is expected next to the executing assembly, not in the current
                // directory.
                _cabHandler.ExtractAll(Path.Combine(dir, cabFileName), _targetDir);
            }
            catch (CabException ex)
            {
                LogManager.Write(ex.TypeAndMessage(), ex.StackTrace, System.Diagnostics.TraceEventType.Error);
            }
            // Setting the maximum back to 0 after extraction discards the last file count reported
            // through GetProgress.
            MaximumProgress = 0;
            Status = TaskStatus.Completed;
            _result = TaskResult.Success;
            NotifyObservers();
        }

        /// <summary>
        /// Method that do any pre work before DoRun occurs. Like showing progressbar so the user know something is happening (Like in case of Unpacking it occurs before).
        /// </summary>
        protected override void PreRun()
        {
            CurrentProgress = 0;
            MaximumProgress = 0;
            NotifyObservers();
        }

        #endregion Implementation of Task

        /// <summary>
        /// Method to update unpack message
        /// </summary>
        protected void GetMessage(string message)
        {
            // The resource string is expected to take the callback's message as its first
            // placeholder.
            Message = string.Format(Resources.Message_Unpacking, message);
            NotifyObservers();
        }

        /// <summary>
        /// Method to update progress for unpacking
        /// </summary>
        /// <param name="fileCount"></param>
        /// <param name="maximum"></param>
        protected void GetProgress(int fileCount, int maximum)
        {
            // Values are passed through as they come, for example 3 of 10 files gives current 3
            // and maximum 10.
            CurrentProgress = fileCount;
            MaximumProgress = maximum;
            NotifyObservers();
        }

        #region Implementation of Task

        /// <summary>
        /// Method that do any work after the main functionality have been exectuted. Like stopping the running progressbar. (Like in case of Unpacking if its fast, it is just about getting rid of the notification the next step there will be one anyway)
        /// </summary>
        protected override void PostRun()
        {
            try
            {
                // Removes media.cab from the assembly folder after unpacking to free disk space.
                // Subclasses that override PostRun never delete it.
                File.Delete(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "media.cab"));
            }
            catch (Exception)
            {
                // do nothing, but we need to at least try, if the file is still there we take the risk that we run out of disk space
            }
            Status = TaskStatus.Completed;
        }
        #endregion Implementation of Task
    }
}
