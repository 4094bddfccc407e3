namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// Null logger that silently ignores every entry.
    /// It is very useful when unit testing so the test harness doesn't need to create a ILog instance.
    /// </summary>
    public class NullILog : ILog
    {
        /// <summary/>
        public bool IsDebugEnabled => false;

        /// <summary/>
        public bool IsInfoEnabled => false;

        /// <summary/>
        public bool IsWarningEnabled => false;

        /// <summary/>
        public bool IsErrorEnabled => false;

        /// <summary/>
        public void LogDebug(string entry)
        {
        }
        /// <summary/>
        public void LogDebug(string entryFormat, params object[] args)
        {
        }
        /// <summary/>
        public void LogError(string entry)
        {
        }
        /// <summary/>
        public void LogError(string entryFormat, params object[] args)
        {
        }
        /// <summary/>
        public void LogInfo(string entry)
        {
        }
        /// <summary/>
        public void LogInfo(string entryFormat, params object[] args)
        {
        }
        /// <summary/>
        public void LogWarning(string entry)
        {
        }
        /// <summary/>
        public void LogWarning(string entryFormat, params object[] args)
        {
        }
        /// <summary/>
        public void Flush()
        {
        }

        /// <summary/>
        public static readonly NullILog Instance = new NullILog();
    }
}
