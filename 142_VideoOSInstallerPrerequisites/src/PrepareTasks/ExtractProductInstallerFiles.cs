/*
 * Extracts chosen embedded files from a product installer executable into the target directory,
 * reporting percent progress. The installer assembly is loaded inside a temporary AppDomain and
 * its public static ExtractEmbeddedFiles method is called by reflection, so the assembly is
 * released when that domain is unloaded afterwards. Progress crosses the domain boundary through a
 * by-reference proxy, and both thrown exceptions and a returned error string become a
 * FileExtractException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using VideoOS.Installer.Common.Exceptions;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Prerequisites.Properties;

namespace VideoOS.Installer.Prerequisites.PrepareTasks
{
    public class ExtractProductInstallerFiles : InstallerTask
    {
        private readonly string _installerFileFullPath;
        private readonly IEnumerable<string> _filesToExtract;

        public override bool RunInHardwareManufacturerMode => true;
        public override bool RunInFinalizeMode => false;

        /// <summary>
        /// Reads only the assembly manifest: a file that is not a managed assembly throws
        /// BadImageFormatException and yields false, while other errors, such as a missing file,
        /// propagate.
        /// </summary>
        public bool IsSupportedInstaller
        {
            get
            {
                try
                {
                    AssemblyName.GetAssemblyName(_installerFileFullPath);

                    return true;
                }
                catch (BadImageFormatException)
                {
                    return false;
                }
            }
        }

        public ExtractProductInstallerFiles(string targetDir, string displayName, string installerFileFullPath, IEnumerable<string> filesToExtract)
        {
            TargetDir = targetDir;
            DisplayName = displayName;
            _installerFileFullPath = installerFileFullPath;
            _filesToExtract = filesToExtract;
        }

        protected override void DoRun()
        {
            // Progress<int> runs this callback through the synchronization context captured here,
            // or the thread pool when there is none, so updates from the extraction domain reach
            // observers there rather than on the extracting thread.
            IProgress<int> progressHandler = new Progress<int>(pct =>
            {
                CurrentProgress = pct;
                NotifyObservers();
            });

            Message = Resources.Message_Unpacking;
            MaximumProgress = 100;

            //Start the file extraction at 0
            progressHandler.Report(0); // an IProgress<int>
            Extract(progressHandler);

            Status = TaskStatus.Completed;
            _result = TaskResult.Success;

            //Make sure it's 100% when we are done!
            progressHandler.Report(100);
            // Notifies directly as well, since the reported 100 is delivered through the Progress
            // callback rather than at once.
            NotifyObservers();
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
            CurrentProgress = 0;
            NotifyObservers();
        }

        private void Extract(IProgress<int> progress)
        {
            var exceptionMessage = "";
            try
            {
                var appDomainSetup = new AppDomainSetup();
                // The child domain shares this base directory so it can resolve the assembly
                // holding MethodInvoker.
                appDomainSetup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;

                var newAppDomain = AppDomain.CreateDomain("Extract installer domain", null, appDomainSetup);

                try
                {
                    // MethodInvoker derives from MarshalByRefObject, so this returns a proxy and
                    // InvokeMethod, including the assembly load, runs inside the child domain.
                    var methodInvoker = (MethodInvoker)newAppDomain.CreateInstanceAndUnwrap(
                        typeof(MethodInvoker).Assembly.FullName,
                        typeof(MethodInvoker).FullName);
                    // Wraps the local progress in a MarshalByRefObject so calls made in the child
                    // domain come back to this domain.
                    var proxy = new ProgressProxy((x) => progress.Report(x));
                    exceptionMessage = methodInvoker.InvokeMethod(_installerFileFullPath, _filesToExtract, TargetDir, proxy);
                }
                finally
                {
                    // Unloading in finally releases the installer assembly even when the call
                    // fails.
                    AppDomain.Unload(newAppDomain);
                }
            }
            catch (Exception e)
            {
                LogManager.Write($"Failed to extract {string.Join(", ", _filesToExtract)} from {_installerFileFullPath}.\r\n{e}", TraceEventType.Error);
                // Any failure, including a missing type or method reported by MethodInvoker, is
                // logged and rethrown with the original as inner exception.
                throw new FileExtractException(e.Message, () => Resources.ErrorExtractingInstallerFiles, e);
            }

            // A non-empty string returned by ExtractEmbeddedFiles is treated as an error message.
            if (!string.IsNullOrEmpty(exceptionMessage))
            {
                LogManager.Write($"Failed to extract {string.Join(", ", _filesToExtract)} from {_installerFileFullPath}. {exceptionMessage}", TraceEventType.Error);
                throw new FileExtractException(exceptionMessage, () => Resources.ErrorExtractingInstallerFiles);
            }
        }

        private class ProgressProxy : MarshalByRefObject, IProgress<int>
        {
            private readonly Action<int> _reportAction;

            public ProgressProxy(Action<int> reportAction)
            {
                _reportAction = reportAction;
            }

            public void Report(int value)
            {
                _reportAction(value);
            }
        }

        private class MethodInvoker : MarshalByRefObject
        {
            public string InvokeMethod(string assemblyPath, IEnumerable<string> filesToExtract, string targetDir, IProgress<int> progress)
            {

                var assembly = Assembly.LoadFrom(assemblyPath);
                var type = assembly.GetType("VideoOS.Installer.Setup.Extract") ?? throw new ArgumentException("Could not find type 'VideoOS.Installer.Setup.Extract'.");
                var method = type.GetMethod("ExtractEmbeddedFiles", BindingFlags.Public | BindingFlags.Static) ?? throw new ArgumentException("Could not find method 'ExtractEmbeddedFiles' in class 'VideoOS.Installer.Setup.Extract'.");
                // The method is static, so the target is null; arguments go in the order files,
                // directory, progress. Exceptions thrown inside it arrive wrapped in
                // TargetInvocationException.
                return (string)method.Invoke(null, new object[] { filesToExtract, targetDir, progress });
            }
        }
    }
}
