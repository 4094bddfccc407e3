using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Expands a file or folder copy into subtasks in PreRun; DoRun copies nothing itself.
    /// </summary>
    public class Win32FileCopyDiscoveryTask : Task
    {
        protected string _sourceName;
        protected string _destName;
        protected Credentials _credentials;
        protected bool _recursive;
        protected bool _overwrite;

        public Credentials Credentials
        {
            get { return _credentials; }
        }

        public string DestName
        {
            get { return _destName; }
        }

        public string SourceName
        {
            get { return _sourceName; }
        }

        public bool Recursive
        {
            get { return _recursive; }
        }

        public bool Overwrite
        {
            get { return _overwrite; }
        }

        /// <summary>
        /// Filled by PreRun; each directory task is added before the first file copied into it.
        /// </summary>
        protected List<Task> _tasks = new List<Task>();

        public List<Task> Tasks
        {
            get { return _tasks; }
        }

        public Win32FileCopyDiscoveryTask(Credentials credentials, string sourceName, string destName, bool overwrite, bool recursive)
            : base()
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.Win32FileCopyDiscoveryTaskCreated(
                    "TOKEN", _id.ToString(),
                    this.GetType().ToString(), string.Empty, string.Empty,
                    DateTime.Now, credentials.ToString(), sourceName, destName);
            _credentials = credentials;
            _sourceName = sourceName;
            _destName = destName;
            _recursive = recursive;
            _overwrite = overwrite;
        }

        /// <summary>
        /// Analyze source paths and create the needed tasks for this operation
        /// </summary>
        protected override void PreRun()
        {
            // Throws if the source is missing, which fails discovery before any subtask exists.
            FileAttributes attr = File.GetAttributes(_sourceName);

            if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
            {
                // Last path segment of the source, e.g. "pkg" for "C:\src\pkg"; it is kept as the
                // top folder at the destination.
                string top = (_sourceName).Substring(_sourceName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                string[] sourceFiles;
                if (_recursive == true)
                {
                    sourceFiles = Directory.GetFiles(_sourceName, "*", SearchOption.AllDirectories);
                }
                else
                {
                    sourceFiles = Directory.GetFiles(_sourceName);
                }

                List<string> createdDirList = new List<string>();

                // With "C:\src\pkg\a\b.txt" the relative part becomes "pkg\a\", so the file lands
                // in dest\pkg\a\b.txt. A trailing separator on the source gives an empty top
                // segment.
                foreach (var sourceFile in sourceFiles)
                {
                    //remove uninteresting chars
                    string sourceCleaned = (sourceFile).Remove(0, _sourceName.Length - top.Length);
                    //remove the filename
                    sourceCleaned = sourceCleaned.Remove(sourceCleaned.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
                    // Each relative folder gets only one make-dir task, however many files it
                    // holds.
                    if (!createdDirList.Contains(sourceCleaned))
                    {
                        Win32MakeDirTask task = new Win32MakeDirTask(_credentials, Path.Combine(_destName, sourceCleaned));
                        task.ContinueOnError = true; //We want to continue even if there is an error
                        task.ShowErrorWithWarningColor = true; //We want to show os errors as warnings if we continue
                        _tasks.Add(task);
                        createdDirList.Add(sourceCleaned);
                    }
                    string destFileName = Path.Combine(Path.Combine(_destName, sourceCleaned), Path.GetFileName(sourceFile));
                    Win32FileCopyTask task2 = new Win32FileCopyTask(_credentials, sourceFile, destFileName, _overwrite);
                    task2.ContinueOnError = true; //We want to continue even if there is an error
                    task2.ShowErrorWithWarningColor = true; //We want to show os errors as warnings if we continue
                    _tasks.Add(task2);
                }
            }
            else
            {
                // A single file is copied straight into the destination folder, with no top folder
                // added.
                string destFile = Path.Combine(_destName, Path.GetFileName(_sourceName));
                Win32FileCopyTask task = new Win32FileCopyTask(_credentials, _sourceName, destFile, _overwrite);
                task.ContinueOnError = true; //We want to continue even if there is an error
                task.ShowErrorWithWarningColor = true; //We want to show os errors as warnings if we continue
                _tasks.Add(task);
            }
        }

        /// <summary>
        /// No file copying in this task only in subtasks
        /// </summary>
        protected override void DoRun()
        {
        }

        protected override void PostRun()
        {
        }
    }
}
