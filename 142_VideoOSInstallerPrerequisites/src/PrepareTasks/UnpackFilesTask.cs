using System.Collections.Generic;
using System.IO;
using System.Reflection;
using VideoOS.SoftwareManager.Core.Cab;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Prerequisites.Log;
using VideoOS.Installer.Prerequisites.Properties;

namespace VideoOS.Installer.Prerequisites.PrepareTasks
{
    /// <summary>
    /// Unpacks media.cab files to all files task.
    /// </summary>
    public class UnpackFilesTask : UnpackTask
    {
        /// <summary>
        /// Set by the constructor but never read by DoRun, which always extracts the whole archive.
        /// </summary>
        private List<string> _filesToExtract;

        /// <summary>
        /// The constructor for <see cref="UnpackFilesTask"/>
        /// </summary>
        /// <param name="targetDir">Directory to unpack files to.</param>
        /// <param name="files">Files to extract from cab archive.</param>
        public UnpackFilesTask(string targetDir, List<string> files) : base()
        {
            // Replaces the handler already created by the base constructor.
            _cabHandler = new CabHandler();
            MaximumProgress = 0;
            _targetDir = targetDir;
            _filesToExtract = files;
        }

        #region Implementation of Task

        /// <summary>
        /// Method that execute the main functionlity for the task. (Where the action of the task happens)
        /// </summary>
        protected override void DoRun()
        {
            // This name is combined with the assembly folder before extraction, so it does not
            // depend on the process's current directory.
            var cabFileName = "media.cab";

            Message = string.Format(Resources.Message_Unpacking);

            // The handler reports file counts and names back through GetProgress and GetMessage
            // during extraction.
            _cabHandler.SetProgressCallbacks(GetProgress, GetMessage);

            MaximumProgress = 1;
            NotifyObservers();
            MaximumProgress = 0;
            try
            {
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                LogManager.Write(string.Format("{0} {1}", LogStrings.Message_Unpacking, cabFileName + " into " + dir));
                _cabHandler.ExtractAll(Path.Combine(dir, cabFileName), _targetDir);
            }
            catch (CabException ex)
            {
                LogManager.Write(ex.TypeAndMessage(), ex.StackTrace, System.Diagnostics.TraceEventType.Error);
            }
            MaximumProgress = 0;
            Status = TaskStatus.Completed;
            _result = TaskResult.Success;
            NotifyObservers();
        }

        /// <summary>
        /// Method that do any post work after DoRun has ended.
        /// </summary>
        protected override void PostRun()
        {
        }
    }

    #endregion Implementation of Task
}
