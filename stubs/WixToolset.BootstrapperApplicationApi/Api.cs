// Stand-in for WixToolset.BootstrapperApplicationApi: the engine interface, command, base class
// and event arguments of a WiX v6 bootstrapper application, as the patch bootstrapper (067) calls
// them. Burn, which starts such a program and raises these events over its pipe, is not here:
// ManagedBootstrapperApplication.Run reports that no engine started the program.
using System;
using System.Collections.Generic;

namespace WixToolset.BootstrapperApplicationApi
{
    /// <summary>
    /// WiX's LaunchAction has further members, such as Help and Layout, so the numeric values of
    /// these members differ from WiX's.
    /// </summary>
    public enum LaunchAction { Unknown, Uninstall, Install, Modify, Repair }

    public enum Display { Unknown, Embedded, None, Passive, Full }

    public enum LogLevel { None, Standard, Verbose, Debug, Error }

    /// <summary>
    /// WiX's Result also has members such as Abort, Retry, Ignore, Yes and No, which this stub
    /// leaves out.
    /// </summary>
    public enum Result { Error = -1, None = 0, Ok = 1, Cancel = 2 }

    public enum RelatedOperation { None, Downgrade, MinorUpdate, MajorUpgrade, Remove }

    public enum ErrorType { WindowsInstaller, ExePackage, Apply }

    public enum ActionState { None, Uninstall, Install, Modify, Repair }

    public enum PackageState { Unknown, Absent, Present }

    public enum BOOTSTRAPPER_MSI_FILE_VERSIONING { Missing, Older, All }

    /// <summary>The engine that runs the bundle, as a bootstrapper application calls it.</summary>
    public interface IEngine
    {
        /// <summary>
        /// WiX's IEngine declares many more members than this, such as GetVariableNumeric and
        /// SetVariableNumeric.
        /// </summary>
        void Detect();

        void Plan(LaunchAction action);

        bool Elevate(IntPtr hwndParent);

        void Apply(IntPtr hwndParent);

        void Log(LogLevel level, string message);

        void Quit(int exitCode);

        bool ContainsVariable(string name);

        string GetVariableString(string name);

        void SetVariableString(string name, string value, bool formatted);
    }

    /// <summary>How the bundle was started.</summary>
    public interface IBootstrapperCommand
    {
        LaunchAction Action { get; }

        Display Display { get; }

        string CommandLine { get; }
    }

    /// <summary>The bundle's bootstrapper application manifest.</summary>
    public interface IBootstrapperApplicationData
    {
    }

    public class BootstrapperApplicationData : IBootstrapperApplicationData
    {
    }

    public interface IBootstrapperApplication
    {
    }

    public class CreateEventArgs : EventArgs
    {
        public CreateEventArgs(IEngine engine, IBootstrapperCommand command)
        {
            Engine = engine;
            Command = command;
        }

        public IEngine Engine { get; }

        public IBootstrapperCommand Command { get; }
    }

    public abstract class StatusEventArgs : EventArgs
    {
        protected StatusEventArgs(int status)
        {
            Status = status;
        }

        /// <summary>An HRESULT: negative on failure.</summary>
        public int Status { get; }
    }

    public class ApplyBeginEventArgs : EventArgs
    {
    }

    public class ApplyCompleteEventArgs : StatusEventArgs
    {
        public ApplyCompleteEventArgs(int status)
            : base(status)
        {
        }
    }

    public class CacheAcquireBeginEventArgs : EventArgs
    {
    }

    public class CacheAcquireCompleteEventArgs : EventArgs
    {
    }

    public class CacheAcquireProgressEventArgs : EventArgs
    {
    }

    public class CacheBeginEventArgs : EventArgs
    {
    }

    public class CacheCompleteEventArgs : EventArgs
    {
    }

    public class CachePackageBeginEventArgs : EventArgs
    {
    }

    public class CachePackageCompleteEventArgs : EventArgs
    {
    }

    public class CacheVerifyBeginEventArgs : EventArgs
    {
    }

    public class CacheVerifyCompleteEventArgs : EventArgs
    {
    }

    public class DetectBeginEventArgs : EventArgs
    {
    }

    public class DetectCompatibleMsiPackageEventArgs : EventArgs
    {
    }

    public class DetectCompleteEventArgs : StatusEventArgs
    {
        public DetectCompleteEventArgs(int status)
            : base(status)
        {
        }
    }

    public class DetectForwardCompatibleBundleEventArgs : EventArgs
    {
    }

    public class DetectMsiFeatureEventArgs : EventArgs
    {
    }

    public class DetectPackageBeginEventArgs : EventArgs
    {
    }

    public class DetectPackageCompleteEventArgs : EventArgs
    {
        public DetectPackageCompleteEventArgs(string packageId, int status, PackageState state)
        {
            PackageId = packageId;
            Status = status;
            State = state;
        }

        public string PackageId { get; }

        public int Status { get; }

        public PackageState State { get; }
    }

    public class DetectRelatedBundleEventArgs : EventArgs
    {
        public DetectRelatedBundleEventArgs(string productCode, string version)
        {
            ProductCode = productCode;
            Version = version;
        }

        public string ProductCode { get; }

        public string Version { get; }
    }

    public class DetectRelatedMsiPackageEventArgs : EventArgs
    {
        public DetectRelatedMsiPackageEventArgs(string productCode, string version, RelatedOperation operation)
        {
            ProductCode = productCode;
            Version = version;
            Operation = operation;
        }

        public string ProductCode { get; }

        public string Version { get; }

        public RelatedOperation Operation { get; }

        public bool Cancel { get; set; }
    }

    public class DetectUpdateEventArgs : EventArgs
    {
    }

    public class DetectUpdateBeginEventArgs : EventArgs
    {
    }

    public class DetectUpdateCompleteEventArgs : EventArgs
    {
    }

    public class ElevateBeginEventArgs : EventArgs
    {
    }

    public class ElevateCompleteEventArgs : EventArgs
    {
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(ErrorType errorType, string packageId, int errorCode, string errorMessage, int uiHint, string[] data, Result recommendation, Result result)
        {
            ErrorType = errorType;
            PackageId = packageId;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            // The uiHint, data and recommendation arguments are taken but not kept, while WiX's
            // ErrorEventArgs exposes them as UIHint, Data and Recommendation.
            Result = result;
        }

        public ErrorType ErrorType { get; }

        public string PackageId { get; }

        public int ErrorCode { get; }

        public string ErrorMessage { get; }

        public Result Result { get; set; }
    }

    public class ExecuteBeginEventArgs : EventArgs
    {
    }

    public class ExecuteCompleteEventArgs : EventArgs
    {
    }

    public class ExecuteFilesInUseEventArgs : EventArgs
    {
        public ExecuteFilesInUseEventArgs(string packageId, string source, IEnumerable<string> files)
        {
            PackageId = packageId;
            Source = source;
            Files = files;
        }

        public string PackageId { get; }

        public string Source { get; }

        public IEnumerable<string> Files { get; }

        public Result Result { get; set; }
    }

    public class ExecuteMsiMessageEventArgs : EventArgs
    {
        public ExecuteMsiMessageEventArgs(string packageId, string message)
        {
            PackageId = packageId;
            Message = message;
        }

        public string PackageId { get; }

        public string Message { get; }
    }

    public class ExecutePackageBeginEventArgs : EventArgs
    {
        public ExecutePackageBeginEventArgs(string packageId)
        {
            PackageId = packageId;
        }

        public string PackageId { get; }
    }

    /// <summary>
    /// This class is empty here, while WiX's ExecutePackageCompleteEventArgs carries the package id
    /// and status. The other empty argument classes in this stub likewise drop the data WiX gives
    /// them.
    /// </summary>
    public class ExecutePackageCompleteEventArgs : EventArgs
    {
    }

    public class ExecutePatchTargetEventArgs : EventArgs
    {
    }

    public class ExecuteProgressEventArgs : EventArgs
    {
        public ExecuteProgressEventArgs(string packageId, int overallPercentage)
        {
            PackageId = packageId;
            OverallPercentage = overallPercentage;
        }

        public string PackageId { get; }

        public int OverallPercentage { get; }
    }

    public class LaunchApprovedExeBeginEventArgs : EventArgs
    {
    }

    public class LaunchApprovedExeCompleteEventArgs : EventArgs
    {
    }

    public class PlanBeginEventArgs : EventArgs
    {
    }

    public class PlanCompatibleMsiPackageBeginEventArgs : EventArgs
    {
    }

    public class PlanCompleteEventArgs : StatusEventArgs
    {
        public PlanCompleteEventArgs(int status)
            : base(status)
        {
        }
    }

    public class PlanMsiFeatureEventArgs : EventArgs
    {
    }

    public class PlanPackageBeginEventArgs : EventArgs
    {
    }

    public class PlanPackageCompleteEventArgs : EventArgs
    {
    }

    public class PlanRelatedBundleEventArgs : EventArgs
    {
    }

    public class PlanMsiPackageEventArgs : EventArgs
    {
        public PlanMsiPackageEventArgs(string packageId, ActionState action)
        {
            PackageId = packageId;
            Action = action;
        }

        public string PackageId { get; }

        public ActionState Action { get; }

        public BOOTSTRAPPER_MSI_FILE_VERSIONING FileVersioning { get; set; }
    }

    public class PlanCompatibleMsiPackageCompleteEventArgs : EventArgs
    {
    }

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int overallPercentage)
        {
            OverallPercentage = overallPercentage;
        }

        public int OverallPercentage { get; }
    }

    public class RegisterBeginEventArgs : EventArgs
    {
    }

    public class RegisterCompleteEventArgs : EventArgs
    {
    }

    public class ShutdownEventArgs : EventArgs
    {
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class UnregisterBeginEventArgs : EventArgs
    {
    }

    public class UnregisterCompleteEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The base of a bootstrapper application: the engine's events, and OnCreate before Run.
    /// </summary>
    public abstract class BootstrapperApplication : IBootstrapperApplication
    {
        protected IEngine engine;

        /// <summary>
        /// This stub has none of the OnApplyBegin-style methods that raise these events in WiX's
        /// base class, so a handler attached to any of them is never called.
        /// </summary>
        public event EventHandler<ApplyBeginEventArgs> ApplyBegin;

        public event EventHandler<ApplyCompleteEventArgs> ApplyComplete;

        public event EventHandler<CacheAcquireBeginEventArgs> CacheAcquireBegin;

        public event EventHandler<CacheAcquireCompleteEventArgs> CacheAcquireComplete;

        public event EventHandler<CacheAcquireProgressEventArgs> CacheAcquireProgress;

        public event EventHandler<CacheBeginEventArgs> CacheBegin;

        public event EventHandler<CacheCompleteEventArgs> CacheComplete;

        public event EventHandler<CachePackageBeginEventArgs> CachePackageBegin;

        public event EventHandler<CachePackageCompleteEventArgs> CachePackageComplete;

        public event EventHandler<CacheVerifyBeginEventArgs> CacheVerifyBegin;

        public event EventHandler<CacheVerifyCompleteEventArgs> CacheVerifyComplete;

        public event EventHandler<DetectBeginEventArgs> DetectBegin;

        public event EventHandler<DetectCompatibleMsiPackageEventArgs> DetectCompatibleMsiPackage;

        public event EventHandler<DetectCompleteEventArgs> DetectComplete;

        public event EventHandler<DetectForwardCompatibleBundleEventArgs> DetectForwardCompatibleBundle;

        public event EventHandler<DetectMsiFeatureEventArgs> DetectMsiFeature;

        public event EventHandler<DetectPackageBeginEventArgs> DetectPackageBegin;

        public event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete;

        public event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;

        public event EventHandler<DetectRelatedMsiPackageEventArgs> DetectRelatedMsiPackage;

        public event EventHandler<DetectUpdateEventArgs> DetectUpdate;

        public event EventHandler<DetectUpdateBeginEventArgs> DetectUpdateBegin;

        public event EventHandler<DetectUpdateCompleteEventArgs> DetectUpdateComplete;

        public event EventHandler<ElevateBeginEventArgs> ElevateBegin;

        public event EventHandler<ElevateCompleteEventArgs> ElevateComplete;

        public event EventHandler<ErrorEventArgs> Error;

        public event EventHandler<ExecuteBeginEventArgs> ExecuteBegin;

        public event EventHandler<ExecuteCompleteEventArgs> ExecuteComplete;

        public event EventHandler<ExecuteFilesInUseEventArgs> ExecuteFilesInUse;

        public event EventHandler<ExecuteMsiMessageEventArgs> ExecuteMsiMessage;

        public event EventHandler<ExecutePackageBeginEventArgs> ExecutePackageBegin;

        public event EventHandler<ExecutePackageCompleteEventArgs> ExecutePackageComplete;

        public event EventHandler<ExecutePatchTargetEventArgs> ExecutePatchTarget;

        public event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;

        public event EventHandler<LaunchApprovedExeBeginEventArgs> LaunchApprovedExeBegin;

        public event EventHandler<LaunchApprovedExeCompleteEventArgs> LaunchApprovedExeComplete;

        public event EventHandler<PlanBeginEventArgs> PlanBegin;

        public event EventHandler<PlanCompatibleMsiPackageBeginEventArgs> PlanCompatibleMsiPackageBegin;

        public event EventHandler<PlanCompleteEventArgs> PlanComplete;

        public event EventHandler<PlanMsiFeatureEventArgs> PlanMsiFeature;

        public event EventHandler<PlanPackageBeginEventArgs> PlanPackageBegin;

        public event EventHandler<PlanPackageCompleteEventArgs> PlanPackageComplete;

        public event EventHandler<PlanRelatedBundleEventArgs> PlanRelatedBundle;

        public event EventHandler<PlanMsiPackageEventArgs> PlanMsiPackage;

        public event EventHandler<PlanCompatibleMsiPackageCompleteEventArgs> PlanCompatibleMsiPackageComplete;

        public event EventHandler<ProgressEventArgs> Progress;

        public event EventHandler<RegisterBeginEventArgs> RegisterBegin;

        public event EventHandler<RegisterCompleteEventArgs> RegisterComplete;

        public event EventHandler<ShutdownEventArgs> Shutdown;

        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler<UnregisterBeginEventArgs> UnregisterBegin;

        public event EventHandler<UnregisterCompleteEventArgs> UnregisterComplete;

        protected abstract void Run();

        protected virtual void OnCreate(CreateEventArgs args)
        {
            engine = args.Engine;
        }
    }

    public static class ManagedBootstrapperApplication
    {
        /// <summary>
        /// Burn starts the program with the pipe it talks over; without it there is no engine.
        /// </summary>
        public static void Run(IBootstrapperApplication application)
        {
            // The application argument is never used, so its OnCreate and Run are never reached.
            // WiX instead connects to the engine and then calls them.
            throw new InvalidOperationException("No Burn engine started this bootstrapper application.");
        }
    }
}
