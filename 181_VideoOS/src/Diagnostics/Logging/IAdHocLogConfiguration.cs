/*
 * Per-process switches, file names, logger name and base folder that LogConfigurationProvider
 * merges with the persisted JSON to pick the targets.
 */
namespace VideoOS.Diagnostics.Logging
{
    public interface IAdHocLogConfiguration
    {
        string LogBaseFolder { get; }
        string FileLogName { get; }
        string AdditionalFileLogName { get;  }
        bool LogToFileLog { get;  }
        bool LogToConsoleLog { get;  }
        bool LogToAdditionalFileLog { get;  }
        string AdditionalFileTargetLoggerName { get; }
    }
}
