using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.ComponentModel;
using System.Configuration.Install;

namespace Calbevia.AxWrapper {
    /// <summary>
    /// Runs during install, rollback and uninstall to register or unregister this assembly for COM
    /// by running RegAsm.exe.
    /// </summary>
    [RunInstaller(true)]
    public class AssemblyInstaller : Installer {
        #region Class information data members
        /// <summary>
        /// Class log prefix
        /// </summary>
        private const string CLASS_LOGPREFIX = "[AssemblyInstaller] ";
        #endregion
        #region Class data members
        // Required designer variable.
        private IContainer components = null;
        #endregion
        #region Class public methods and operators
        /// <summary>
        /// Constructor
        /// </summary>
        public AssemblyInstaller() {
            InitializeComponent();
        }
        #endregion
        #region Installer overrides
        /// <summary>
        /// Overrides the installer method to registers the assembly.
        /// </summary>
        /// <param name="stateSaver">Defines an <see cref="T:System.Collections.IDictionary"/> used to save information needed to perform a commit, rollback, or uninstall operation.</param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Install(System.Collections.IDictionary stateSaver) {
            base.Install(stateSaver);
        }
        /// <summary>
        /// Overrides the commit method to call the base method.
        /// </summary>
        /// <param name="savedState">Defines an <see cref="T:System.Collections.IDictionary"/> that contains the state of the computer after the installation was complete.</param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Commit(System.Collections.IDictionary savedState) {
            // Registration happens only at commit, after the base commit, so a rollback never
            // meets a half-registered assembly.
            base.Commit(savedState);
            Assembly asm = Assembly.GetExecutingAssembly();
            LogMessage("Calling RegAsmHelper.RegisterAssembly: {0}", asm);
            if (!RegAsmHelper.RegisterAssembly(asm)) {
                throw new InstallException("RegAsm.exe failed to register the assembly for COM: " + asm);
            }
        }
        /// <summary>
        /// Overrides the roll back method to unregister the assembly.
        /// </summary>
        /// <param name="savedState"></param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Rollback(System.Collections.IDictionary savedState) {
            // Unregistration comes before the base rollback, so the assembly is still on disk when
            // RegAsm.exe runs against it.
            Assembly asm = Assembly.GetExecutingAssembly();
            LogMessage("Calling RegAsmHelper.UnregisterAssembly: {0}", asm);
            if (!RegAsmHelper.UnregisterAssembly(asm)) {
                LogMessage("RegAsm.exe failed to unregister the assembly for COM: {0}", asm);
            }
            base.Rollback(savedState);
        }
        /// <summary>
        /// Overrides the uninstall method to unregister the assembly.
        /// </summary>
        /// <param name="savedState">Defines an <see cref="T:System.Collections.IDictionary"/> that contains the state of the computer after the installation was complete.</param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Uninstall(System.Collections.IDictionary savedState) {
            // Unregistration comes before the base uninstall, which may remove the file that
            // RegAsm.exe has to load.
            Assembly asm = Assembly.GetExecutingAssembly();
            LogMessage("Calling RegAsmHelper.UnregisterAssembly: {0}", asm);
            if (!RegAsmHelper.UnregisterAssembly(asm)) {
                LogMessage("RegAsm.exe failed to unregister the assembly for COM: {0}", asm);
            }
            base.Uninstall(savedState);
        }
        /// <summary>
        /// Logs a message to the installation log.
        /// </summary>
        /// <param name="format">A compound format string similar to <see cref="M:String.Format(string, object[])"/>.</param>
        /// <param name="args">An object array that contains zero or more objects to format.</param>
        private void LogMessage(string format, params object[] args) {
            // Context can be null when the installer is not driven by an install context, and then
            // logging is skipped.
            if (Context != null) {
                Context.LogMessage(CLASS_LOGPREFIX + string.Format(format, args));
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
        #endregion
        #endregion
        private static class RegAsmHelper {
            #region Enums
            [Flags]
            public enum RegAsmFlags {
                None = 0,
                SetCodeBase = 1,
                ExportTypeLib = 1 << 1
            }
            #endregion

            /// <summary>
            /// Uses the RegAsm.exe of the runtime now executing, so registration targets the same
            /// framework version and bitness as the installer process.
            /// </summary>
            static public string RegAsmPath => Path.Combine(
                        RuntimeEnvironment.GetRuntimeDirectory(),
                        "RegAsm.exe");

            /// <summary>
            /// Upper bound on how long each RegAsm.exe run may take before Run gives up waiting.
            /// </summary>
            static public TimeSpan Timeout => TimeSpan.FromSeconds(30.0d);

            static public bool RegisterAssembly(Assembly assembly) {
                var assemblyPath = assembly.Location;
                var assemblyName = Path.GetFileName(assemblyPath);
                var assemblyDirectory = Path.GetDirectoryName(assemblyPath);

                // /codebase records the full path of the assembly, so it need not be in the GAC.
                // /tlb also exports and registers a type library.
                string args = "/nologo" +
                              " /codebase" +
                              " /tlb" +
                              string.Format(@" ""{0}""", assemblyName);

                return Run(args, assemblyDirectory);
            }

            static public bool UnregisterAssembly(Assembly assembly) {
                var assemblyPath = assembly.Location;
                var assemblyName = Path.GetFileName(assemblyPath);
                var assemblyDirectory = Path.GetDirectoryName(assemblyPath);

                string args = "/nologo /unregister";
                args += " /codebase";

                var tlbPath = Path.ChangeExtension(assemblyPath, ".tlb");
                // /tlb is only added when a type library sits next to the assembly, so RegAsm.exe
                // is not asked to unregister a library that was never exported.
                if (File.Exists(tlbPath))
                    args += " /tlb";

                args += string.Format(@" ""{0}""", assemblyName);
                return Run(args, assemblyDirectory);
            }

            static private bool Run(string args, string workingDir) {
                ProcessStartInfo psi = new ProcessStartInfo(RegAsmPath, args);
                psi.WorkingDirectory = workingDir;
                psi.WindowStyle = ProcessWindowStyle.Hidden;

                bool exited = false;
                try {
                    using (Process p = Process.Start(psi)) {
                        // Returns true only if RegAsm.exe exits within the timeout with exit code
                        // 0, so a failed registration does not count as success.
                        exited = p.WaitForExit((int)Timeout.TotalMilliseconds) && p.ExitCode == 0;
                    }
                }
                catch (Exception ex) {  // Catch Process exceptions.
                    Trace.WriteLine("RegAsm.exe could not be run: " + ex);
                }

                return exited;
            }
        }
    }
}
