// Plain stand-in for VideoOS.MergeTool, the maker's video merge engine, which no part holds and no registry
// serves. It holds the members that the client's merged-video export calls; a job merges nothing: Run marks
// each source file NotConsidered, logs that no merge engine is present and answers ResultCode.Failed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.MergeTool.Overlay;

namespace VideoOS.MergeTool
{
    public enum LogLevel { Debug, Information, Warning, Error }

    public interface ILogger
    {
        LogLevel LogLevel { get; }
        void LogDebug(string entry, params object[] args);
        void LogError(string entry, params object[] args);
        void LogInformation(string entry, params object[] args);
        void LogWarning(string entry, params object[] args);
    }

    public static class GlobalConfiguration
    {
        public static DirectoryInfo FFmpegInstallFolder { get; set; }
    }

    public enum FileStatus { Pending, Exported, TranscodeFailed, TranscodeCancelled, NotConsidered }

    public class SourceFile
    {
        public SourceFile(FileInfo file) { File = file; }
        public FileInfo File { get; }
        public object Tag { get; set; }
        public DateTime StartTime { get; set; }
        public List<IOverlay> Overlays { get; } = new List<IOverlay>();
        public FileStatus FileStatus { get; set; } = FileStatus.Pending;
    }

    public class TargetFile
    {
        public TargetFile(FileInfo file) { File = file; }
        public FileInfo File { get; }
    }

    public enum ResultCode { Success, Failed, Cancel, UnrecoverableError, CriticalError }

    public class Result
    {
        public Result(IEnumerable<SourceFile> sourceFiles, ResultCode resultCode)
        {
            SourceFiles = sourceFiles;
            ResultCode = resultCode;
        }
        public IEnumerable<SourceFile> SourceFiles { get; }
        public ResultCode ResultCode { get; }
    }

    public enum JobState { Loading, Ready, TranscodingVideo, TranscodingAudio, Merging, CleaningUp, Done }

    public class StateChangedEventArgs : EventArgs
    {
        public JobState PreState { get; set; }
        public JobState PostState { get; set; }
    }

    public class TranscodeProgressEventArgs : EventArgs
    {
        public int CurrentIndex { get; set; }
        public int TotalCount { get; set; }
        public int CurrentProgress { get; set; }
        public int TotalProgress { get; set; }
    }

    public interface IJob : IDisposable
    {
        event EventHandler<StateChangedEventArgs> StateChanged;
        event EventHandler<TranscodeProgressEventArgs> TranscodeProgress;
        Result Run();
        void Cancel();
    }

    /// <summary>A merge job that merges nothing and says so.</summary>
    internal class UnavailableJob : IJob
    {
        private readonly List<SourceFile> _sourceFiles;
        private readonly ILogger _logger;
        private bool _cancelled;

        public UnavailableJob(IEnumerable<SourceFile> sourceFiles, ILogger logger)
        {
            _sourceFiles = sourceFiles.ToList();
            _logger = logger;
        }

        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<TranscodeProgressEventArgs> TranscodeProgress;

        public Result Run()
        {
            if (_cancelled)
                return new Result(_sourceFiles, ResultCode.Cancel);
            foreach (var sourceFile in _sourceFiles)
                sourceFile.FileStatus = FileStatus.NotConsidered;
            _logger?.LogError("No video merge engine in this build: {0} file(s) not merged", _sourceFiles.Count);
            return new Result(_sourceFiles, ResultCode.Failed);
        }

        public void Cancel() { _cancelled = true; }

        public void Dispose() { }
    }
}

namespace VideoOS.MergeTool.Concatenate
{
    public static class Manager
    {
        public static IJob CreateConcatenateJob(IEnumerable<SourceFile> sourceFiles, TargetFile target, DirectoryInfo workingFolder, IEnumerable<IOverlay> overlays, Options.IOptions options, ILogger logger)
            => new UnavailableJob(sourceFiles, logger);

        public static IJob CreateConcatenateJob(IEnumerable<SourceFile> sourceFiles, TargetFile target, DirectoryInfo workingFolder, Options.IOptions options, ILogger logger)
            => new UnavailableJob(sourceFiles, logger);
    }
}

namespace VideoOS.MergeTool.Adaptive
{
    public static class Manager
    {
        public static IJob CreateAdaptiveJob(IEnumerable<SourceFile> sourceFiles, TargetFile target, DirectoryInfo workingFolder, IEnumerable<IOverlay> overlays, Options.IOptions options, ILogger logger)
            => new UnavailableJob(sourceFiles, logger);

        public static IJob CreateAdaptiveJob(IEnumerable<SourceFile> sourceFiles, TargetFile target, DirectoryInfo workingFolder, Options.IOptions options, ILogger logger)
            => new UnavailableJob(sourceFiles, logger);
    }
}
