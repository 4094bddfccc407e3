using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Configuration.Section
{
    //   <Logging>
    //     <add key="LogLevel" value="2"/>
    //     <add key="LoggingDaysToKeep" value="2"/>
    //     <add key="LoggingFilePath" value="2"/>
    //   </Logging>
    public class LoggingSection : IConfigSection
    {
        public LoggingSection()
        {
            LogLevel = LogContent.Communication;
        }

        #region Configuration properties

        private string _logLevel;

        /// <summary>
        /// Stored as text and parsed on every read; a missing, non-numeric or undefined number
        /// yields Communication, and only a parse exception is logged.
        /// </summary>
        public LogContent LogLevel
        {
            get
            {
                LogContent result = LogContent.Communication;
                try
                {
                    // IsDefined with an int checks the numeric value, so names like "Communication"
                    // fail int.Parse and fall back.
                    if (Enum.IsDefined(typeof(LogContent), int.Parse(_logLevel)))
                    {
                        result = (LogContent)Enum.Parse(typeof(LogContent), _logLevel);
                    }
                }
                catch (Exception ex)
                {
                    Portable.Log.Log.Exception(ex);
                }
                return result;
            }
            private set { _logLevel = ((int)value).ToString(); }
        }

        private int _daysToKeepLogging;

        public int DaysToKeepLogging
        {
            get { return _daysToKeepLogging; }
            private set { _daysToKeepLogging = value; }
        }

        private string _logFilePath;
        /// <summary>
        /// Override path of the log folder
        /// </summary>
        public string LogFilePath
        {
            get { return _logFilePath; }
            private set { _logFilePath = value; }
        }
        #endregion

        #region IConfigSection Members

        public string SectionName
        {
            get { return "Logging"; }
        }

        public const string NameLogLevel = "LogLevel";

        public const string NameDaysToKeepLog = "LoggingDaysToKeep";

        public const string NameLogFilePath = "LoggingFilePath";

        public bool InitFromCollection(System.Collections.Specialized.NameValueCollection section)
        {
            bool result = true;
            try
            {
                // Empty string when the key is missing, so the getter then falls back to
                // Communication.
                _logLevel = CharactersSanitizer.Sanitized(section[NameLogLevel]) ?? String.Empty;
                // A missing or non-numeric value sets the days to 0, since TryParse writes 0 on
                // failure.
                int.TryParse(CharactersSanitizer.Sanitized(section[NameDaysToKeepLog]), out _daysToKeepLogging);
                _logFilePath = CharactersSanitizer.SanitizeFolder(section[NameLogFilePath]);
            }
            catch (Exception ex)
            {
                Portable.Log.Log.Exception(ex);
                result = false;
            }
            return result;
        }

        public bool ConvToCollection(System.Collections.Specialized.NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                // Writes the raw text back, so an invalid level read from the collection is saved
                // unchanged.
                serverSection[NameLogLevel] = _logLevel;
                serverSection[NameDaysToKeepLog] = _daysToKeepLogging.ToString();
                serverSection[NameLogFilePath] = _logFilePath;
            }
            catch (Exception ex)
            {
                Portable.Log.Log.Exception(ex);
                result = false;
            }
            return result;
        }
        #endregion
    }
}
