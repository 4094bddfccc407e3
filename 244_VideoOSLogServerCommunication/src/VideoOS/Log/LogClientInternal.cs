/*
 * Sends log writes, culture-file uploads and log queries to a log server whose address is set
 * through DoSetServer. On each call it picks between the LegacyLogClient path and the ILogWriter
 * path through IsLegacyServer. Both back ends are built lazily from _logServerUri on first use and
 * then kept, so they use the address in effect at that moment. Most entry points check for an
 * address first and, without one, log an error and return empty, zero or false. On the writer
 * path, writes and uploads run under Task.Run without being awaited, so callers return before the
 * server answers and failures reach only _logger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LogServer.Communication;
using VideoOS.LogServer.Communication.Extensions;
using VideoOS.LogServer.Communication.Legacy.Client;
using VideoOS.LogServer.Communication.Legacy.Registration;
using VideoOS.LogServer.Communication.Legacy.Registration.Data;
using VideoOS.LogServer.Communication.Log;
using VideoOS.LogServer.Communication.Writers;
using DrarivelEnvironment = VideoOS.LogServer.Communication.DRARIVEL.EnvironmentWrapper;
using LogWriterServiceReference = VideoOS.LogServer.Communication.LogWriterServiceReference;

namespace VideoOS.Log
{
    /// <summary>
    /// Base of LogClient; it holds the user identity and address state that the derived class sets,
    /// and it routes that class's calls.
    /// </summary>
    public class LogClientInternal : IDisposable
    {
        /// <summary>
        /// Gets / Sets UserId for writing log operation.
        /// </summary>
        protected string UserId { get; set; }

        /// <summary>
        /// Gets/ sets the username for configure log operation.
        /// </summary>
        protected string UserName { get; set; }

        /// <summary>
        /// Gets/ sets the location for
        /// </summary>
        protected string UserLocation { get; set; }

        /// <summary>
        /// Either injected through the internal constructor or created on the first LogWriter read;
        /// disposed in Dispose.
        /// </summary>
        private ILogWriter _logWriter;
        private readonly object _logWriterLock = new object();

        /// <summary>
        /// Double-checked creation: the outer null test skips the lock on the common path, and the
        /// inner test stops two threads that both saw null from creating two writers.
        /// </summary>
        private ILogWriter LogWriter
        {
            get
            {
                if (_logWriter == null)
                {
                    lock(_logWriterLock)
                    {
                        if (_logWriter == null)
                        {
                            // Uses the address set at this moment; a later DoSetServer doesn't
                            // replace a writer that already exists.
                            _logWriter = LogWriterFactory.Create(_logger, _logServerUri);
                        }
                    }
                }

                return _logWriter;
            }
        }

        private readonly VideoOS.Diagnostics.Logging.ILog _logger;
        private Uri _logServerUri;

        private LegacyLogClient _legacyClient;
        private readonly object _legacyClientLock = new object();

        /// <summary>
        /// The same lazy, double-checked scheme as LogWriter, for the legacy protocol client.
        /// </summary>
        private LegacyLogClient LegacyClient
        {
            get
            {
                if (_legacyClient == null)
                {
                    lock(_legacyClientLock)
                    {
                        if (_legacyClient == null)
                        {
                            _legacyClient = new LegacyLogClient(_logServerUri, _logger);
                        }
                    }
                }

                return _legacyClient;
            }
        }

        /// <summary>
        /// Creates an instance of the LogClientInternal
        /// </summary>
        public LogClientInternal()
        {
            _logger = CreateDefaultLogger();
            // Empty strings, so DoLogWrite sees no user set and sends an empty location rather
            // than null.
            UserId = string.Empty;
            UserName = string.Empty;
            UserLocation = string.Empty;
        }

        /// <summary>
        /// Creates a logClientInternal. Added for test but requires a solution to private access in failover mode.
        /// </summary>
        /// <param name="logWriter"></param>
        /// <param name="logger"></param>
        internal LogClientInternal(ILogWriter logWriter, VideoOS.Diagnostics.Logging.ILog logger)
        {
            // Only the logger is required. A null logWriter leaves creation to LogWriter on first
            // use. UserId, UserName and UserLocation stay null here, and the IsNullOrEmpty checks
            // treat null like empty.
            _logger = logger ?? throw new ArgumentException("logger cannot be null");

            _logWriter = logWriter;
        }

        /// <summary>
        /// Whether LogWrite sends entries; the hosts set it from their own log settings (310's
        /// LogClientHandler, 059's Server, 026's event server).
        /// </summary>
        public static bool Enabled { get; set; } = true;

        /// <summary>
        /// If the diagnostics LogManager throws, its exception is swallowed and a TraceLogger is
        /// used, so construction doesn't fail because logging setup does.
        /// </summary>
        private static VideoOS.Diagnostics.Logging.ILog CreateDefaultLogger()
        {
            try
            {
                return Diagnostics.Logging.LogManager.GetLogger("LegacyLogClient");
            }
            catch (Exception)
            {
            }

            return new TraceLogger();
        }

        /// <summary>
        /// The values of a log column, a page at a time; only a legacy log server answers such
        /// queries (the log server is read through its reader service).
        /// </summary>
        internal int DoGetColumnValues(string column, string culture, string table, string filter, int page, int pagesize, out ArrayList result)
        {
            // Created before any check, so callers get an empty list rather than null when no
            // address is set or the server isn't legacy.
            result = new ArrayList();
            if (_logServerUri == null)
            {
                _logger.LogError("GetColumnValues() called without setting valid server address.");
                return 0;
            }

            // A non-legacy server isn't queried; the method then returns 0 with an empty list.
            if (IsLegacyServer())
            {
                result.AddRange(LegacyClient.GetColumnValues(column, culture, table, filter, page, pagesize));
            }
            // The return value equals the number of entries added to result.
            return result.Count;
        }

        /// <summary>
        /// The rows of a log query, a page at a time, each an ArrayList of its values, and the
        /// names of the log's columns; only a legacy log server answers such queries.
        /// </summary>
        internal void DoGetLogMessages(string query, string culture, int page, int pagesize, out ArrayList result, out ArrayList names)
        {
            result = new ArrayList();
            names = new ArrayList();
            if (_logServerUri == null)
            {
                _logger.LogError("GetLogMessages() called without setting valid server address.");
                return;
            }

            if (IsLegacyServer())
            {
                foreach (var message in LegacyClient.GetLogMessages(query, culture, page, pagesize))
                {
                    // Each message becomes one row; a message whose values are null gives an empty
                    // row instead of a null entry.
                    result.Add(new ArrayList(message.values ?? new string[0]));
                }
                // The column names are fetched in a separate call after the rows, for the same
                // culture.
                names.AddRange(LegacyClient.GetLogMessageColumnNames(culture));
            }
        }

        /// <summary>
        /// Sometimes we need to know whether to talk legacy or new.
        /// </summary>
        /// <returns></returns>
        protected bool IsLegacyServer()
        {
            // Worked out from the current address on every call, so a DoSetServer between calls
            // can switch later operations to the other path.
            return LegacyLogClient.IsLegacyLogServer(_logServerUri);
        }

        /// <summary>
        /// Internal logic for setting the log server address.
        /// Should support both normal URLs and Legacy server URLs.
        /// </summary>
        internal void DoSetServer(string server)
        {
            // Null or empty input keeps the previous address and only logs an error.
            if (string.IsNullOrEmpty(server))
            {
                _logger.LogError("LogClientInternal.DoSetServer() called with null or empty server parameter");
                return;
            }

            // An address that contains LegacyLogServer has that text replaced by LogServer, so
            // both spellings parse to the same URI. Contains and Replace are case-sensitive, so
            // other casings pass through unchanged.
            try
            {
                // No translation, LogServer is only configured as LogServer!
                // Backwards compatibility (LegacyLogServer)
                string logServer = server.Contains("LegacyLogServer") ? server.Replace("LegacyLogServer", "LogServer") : server;
                _logServerUri = new Uri(logServer);
            }
            catch (UriFormatException e)
            {
                // On a parse failure, such as a relative string with no scheme, _logServerUri
                // keeps its previous value, or stays null if none was set.
                _logger.LogError("LogClientInternal.DoSetServer() failed: server={0}, exception={1}", server, e);
            }
        }

        /// <summary>
        /// Internal logic for uploading a culture file.
        /// </summary>
        internal bool DoUploadCultureFile(string file, bool asynchronous)
        {
            if (_logServerUri == null)
            {
                _logger.LogError("UploadCultureFile() called without setting valid server address.");
                return false;
            }

            // A missing file returns false without logging, unlike the missing-address case.
            if (string.IsNullOrEmpty(file) || !System.IO.File.Exists(file))
            {
                return false;
            }

            // Only the legacy path honours asynchronous and reports the result of the upload.
            if (IsLegacyServer())
            {
                return LegacyClient.UploadCultureFile(file, asynchronous);
            }

            // New API is always asynchronous
            Task.Run(async () =>
            {
                // The task's bool is dropped; the true returned below means the upload was
                // started, not that it succeeded.
                await DoUploadCultureFileAsync(file);
            });

            return true;
        }

        /// <summary>
        /// Internal logic for uploading a culture file.
        /// </summary>
        internal async Task<bool> DoUploadCultureFileAsync(string file)
        {
            // Reuses the multi-file path with a one-element array.
            return await DoUploadCultureFilesAsync(new[]{file});
        }

        /// <summary>
        /// Internal logic for uploading culture files from the any-culture directory.
        /// </summary>
        internal bool DoUploadCultureFiles(string directory, bool recursive, bool asynchronous)
        {
            if (_logServerUri == null)
            {
                _logger.LogError("UploadCultureFiles() called without setting valid server address.");
                return false;
            }

            if (string.IsNullOrEmpty(directory) || !System.IO.Directory.Exists(directory))
            {
                return false;
            }

            if (IsLegacyServer())
            {
                // recursive and asynchronous pass through to the legacy client unchanged.
                return LegacyClient.UploadCultureFiles(directory, recursive, asynchronous);
            }

            Task.Run(async () =>
            {
                // As with single files, the result is discarded, and true means only that the
                // upload was started.
                await DoUploadCultureFilesAsync(directory, recursive);
            });
            return true;
        }

        internal async Task<bool> DoUploadCultureFilesAsync(string directory, bool recursive)
        {
            // Only *.lmsg files are picked up, and subdirectories are searched only when recursive
            // is true. No matches give an empty list, which RegisterMessagesAsync reports as
            // success.
            var files = Directory.GetFiles(directory, "*.lmsg", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            return await DoUploadCultureFilesAsync(files);
        }

        /// <summary>
        /// All files are parsed before any is sent, so one unreadable or malformed file makes the
        /// whole batch return false with nothing registered.
        /// </summary>
        private async Task<bool> DoUploadCultureFilesAsync(IEnumerable<string> files)
        {
            var list = new List<LegacyMessageXml>();

            foreach (var fileName in files)
            {
                var xmlDocument = ReadFile(fileName);
                if (xmlDocument == null)
                {
                    // Error already logged
                    return false;
                }
                list.Add(xmlDocument);
            }

            try
            {
                return await RegisterMessagesAsync(list);
            }
            catch (CommunicationServiceException)
            {
                // Error already handled
                return false;
            }
        }

        /// <summary>
        /// Internal logic for sending culture file contents in LegacyMessageXml format to the server to be registered.
        /// </summary>
        internal bool DoUploadCultureFileAsByteData(byte[] fileData)
        {
            if (_logServerUri == null)
            {
                _logger.LogError("UploadCultureFile() called without setting valid server address.");
                return false;
            }

            if (fileData == null || fileData.Length == 0)
            {
                return false;
            }

            // There is no legacy branch here: byte data always goes to LogWriter, and, as with
            // file uploads, true means only that the task was started.
            Task.Run(async () =>
            {
                await DoUploadCultureFileAsByteDataAsync(fileData);
            });
            return true;
        }

        /// <summary>
        /// Internal logic for uploading a culture file as a byte array.
        /// </summary>
        private async Task<bool> DoUploadCultureFileAsByteDataAsync(byte[] fileData)
        {
            LegacyMessageXml xmlDocument = null;

            // Making sure the stream is closed after reading
            try
            {
                // The parser reads from a MemoryStream over the caller's array; the using block
                // closes it even when parsing throws.
                using (var stream = new MemoryStream(fileData))
                {
                    xmlDocument = LegacyMessageXmlParser.ExtractMessagesFromXml(stream);
                }
            }
            catch (LegacyMessageXmlParserException e)
            {
                // A parse failure is logged under the ReadFile name, and xmlDocument stays null.
                _logger.LogError("VideoOS.Log.LogClient ReadFile() failed: {0}", e);
            }

            try
            {
                return await RegisterMessagesAsync(new[] { xmlDocument });
            }
            catch (CommunicationServiceException)
            {
                // Error already handled
                return false;
            }
        }

        /// <summary>
        /// Returns the parsed document, or null on any of the caught file or parse errors; only
        /// parse errors are logged, and file-system errors pass silently.
        /// </summary>
        private LegacyMessageXml ReadFile(string file)
        {
            // Making sure the stream is closed after reading
            try
            {
                using (var stream = System.IO.File.OpenRead(file))
                {
                    return LegacyMessageXmlParser.ExtractMessagesFromXml(stream);
                }
            }
            catch (FileNotFoundException)
            {
                // File not found - do not log as they call it really often!
            }

            catch (PathTooLongException)
            {
                // Thrown by File.OpenRead (PathTooLongException)
            }
            catch (UnauthorizedAccessException)
            {
                // Thrown by File.OpenRead (UnauthorizedAccessException)
            }
            catch (NotSupportedException)
            {
                // Thrown by File.OpenRead (NotSupportedException)
            }
            catch (IOException)
            {
                // Thrown by File.OpenRead (IOException)
            }
            catch (LegacyMessageXmlParserException e)
            {
                _logger.LogError("VideoOS.Log.LogClient ReadFile() failed: {0}", e);
            }
            return null;
        }


        /// <summary>
        /// Registers each document's source types, categories and messages through LogWriter, in
        /// that order. A CommunicationServiceException skips the rest of that document's
        /// registrations, marks the result false and moves on to the next document, so the
        /// documents before and after it still register.
        /// </summary>
        private async Task<bool> RegisterMessagesAsync(IEnumerable<LegacyMessageXml> messageXmls)
        {
            var success = true;
            foreach (var messageXml in messageXmls)
            {
                try
                {
                    // When DrarivelEnvironment is initialized and its login settings report a
                    // basic user, the token overloads are used with that login token; in every
                    // other case the plain overloads are used.
                    if (DrarivelEnvironment.IsInitialized)
                    {
                        var environmentWrapper = new DrarivelEnvironment();
                        if (environmentWrapper.LoginSettings.IsBasicUser)
                        {
                            await LogWriter.RegisterSourceTypesTokenAsync(environmentWrapper.LoginSettings.Token, messageXml.ToSourceTypes());
                            await LogWriter.RegisterCategoriesTokenAsync(environmentWrapper.LoginSettings.Token, messageXml.ToCategories());
                            await LogWriter.RegisterLegacyLogMessagesTokenAsync(environmentWrapper.LoginSettings.Token, messageXml.ToLogMessages());
                        }
                        else
                        {
                            await LogWriter.RegisterSourceTypesAsync(messageXml.ToSourceTypes());
                            await LogWriter.RegisterCategoriesAsync(messageXml.ToCategories());
                            await LogWriter.RegisterLegacyLogMessagesAsync(messageXml.ToLogMessages());
                        }
                    }
                    else
                    {
                        await LogWriter.RegisterSourceTypesAsync(messageXml.ToSourceTypes());
                        await LogWriter.RegisterCategoriesAsync(messageXml.ToCategories());
                        await LogWriter.RegisterLegacyLogMessagesAsync(messageXml.ToLogMessages());
                    }
                }
                catch (CommunicationServiceException)
                {
                    // Error already handled
                    success = false;
                }
            }

            // True only if every document registered without a CommunicationServiceException;
            // other exception types propagate out of this method.
            return success;
        }

        /// <summary>
        /// Logic for internal log write.
        /// </summary>
        protected void DoLogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string version, string application, string component, string module, string group, string category, Status status, Severity severity, string messageId, string messageText, string messageCulture, System.Collections.Hashtable variables, List<LogMessageUserField> fields)
        {
            // Enabled is static, so turning it off silences LogWrite for every instance in the
            // process, before the address check and without logging.
            if (!Enabled)
            {
                return;
            }

            if (_logServerUri == null)
            {
                _logger.LogError("LogWrite() called without setting valid server address");
                return;
            }

            // The legacy client receives every argument plus the resolved user: UserId, or
            // UserName when UserId is empty, or the Windows domain and user name when both are
            // empty.
            if (IsLegacyServer())
            {
                LegacyClient.LogWrite(token, objectType, objectId, objectName, objectLocationId, objectLocationName, timestamp, version, application, component, module, group, category, status, severity, messageId, messageText, messageCulture, variables, fields, GetUserOrDefault(string.IsNullOrEmpty(UserId) ? UserName : UserId), UserLocation);
                return;
            }

            // The Hashtable becomes a string dictionary: keys are cast to string, so a non-string
            // key throws InvalidCastException, and non-string values become empty. For example,
            // {Camera: "Front", Count: 3} gives {Camera: "Front", Count: ""}. A null Hashtable
            // gives null parameters.
            var parameters = variables?.Cast<DictionaryEntry>().ToDictionary(d => (string)d.Key, d => d.Value as string ?? string.Empty);
            // Only the token, messageId, variables, timestamp, objectName as the source, user,
            // location, severity and fields reach the writer path. The object type and ids,
            // version, application, component, module, group, category, status, message text and
            // culture are not passed.
            DoLogWrite(token, messageId, parameters, timestamp, objectName, string.IsNullOrEmpty(UserId) ? UserName : UserId, UserLocation, severity, fields);
        }

        /// <summary>
        /// Writes through LogWriter without waiting: it reads four known fields, then starts a task
        /// that sends the line and logs any exception as a warning. The method returns before the
        /// write completes.
        /// </summary>
        internal void DoLogWrite(string token, string messageId, IDictionary<string, string> parameters, DateTime clientTimestamp, string source, string user, string userLocation, Severity severity, List<LogMessageUserField> fields)
        {
            if (_logServerUri == null)
            {
                _logger.LogError("LogWrite() called without setting valid server address");
                return;
            }

            // Each stays null when the matching field is absent.
            string ruleName = null;
            string serviceName = null;
            string eventType = null;
            string permissionType = null;

            if (fields != null)
            {
                foreach (var field in fields)
                {
                    // Field names match regardless of case, so "RuleName" and "rulename" both hit
                    // RULENAME. A null name matches no case, unknown names are ignored, and a
                    // repeated name keeps its last value.
                    switch (field.FieldName?.ToUpperInvariant())
                    {
                        case "RULENAME":
                            ruleName = field.Value;
                            break;
                        case "SERVICENAME":
                            serviceName = field.Value;
                            break;
                        case "EVENTTYPE":
                            eventType = field.Value;
                            break;
                        // The value of AccessGranted becomes the permission type, parsed later by
                        // StringToPermissionType.
                        case "ACCESSGRANTED":
                            permissionType = field.Value;
                            break;
                    }
                }
            }

            // An empty token selects the plain write; otherwise the token overload carries the
            // token.
            if (string.IsNullOrEmpty(token))
            {
                // Call and forget!
                Task.Run(async () =>
                {
                    try
                    {
                        // The timestamp is converted to UTC, and ToUniversalTime treats a DateTime
                        // of Unspecified kind as local time. Severity is cast to LogLevel by its
                        // numeric value, so the two enums must keep matching numbers.
                        await LogWriter.WriteLegacyLoglineAsync(messageId, parameters,
                            clientTimestamp.ToUniversalTime(),
                            source, GetUserOrDefault(user), userLocation, serviceName, ruleName, eventType,
                            (LogWriterServiceReference.LogLevel)severity,
                            StringToPermissionType(permissionType)).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        // Failures never reach the caller, which has already returned; they appear
                        // only as warnings.
                        _logger.LogWarning("Exception thrown while trying to write legacy log line. Error: {0}", e);
                    }
                }).ConfigureAwait(false);
            }
            else
            {
                // Call and forget!
                Task.Run(async () =>
                {
                    try
                    {
                        await LogWriter.WriteLegacyLoglineTokenAsync(token, messageId, parameters,
                            clientTimestamp.ToUniversalTime(),
                            source, GetUserOrDefault(user), userLocation, serviceName, ruleName, eventType,
                            (LogWriterServiceReference.LogLevel)severity,
                            StringToPermissionType(permissionType)).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        _logger.LogWarning("Exception thrown while trying to write legacy log line. Error: {0}", e);
                    }
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Matches the string to a PermissionType member through the Enum.TryParse overload that
        /// doesn't ignore case.
        /// </summary>
        private static LogWriterServiceReference.PermissionType StringToPermissionType(string permissionString)
        {
            var permission = LogWriterServiceReference.PermissionType.Granted;
            Enum.TryParse(permissionString, out permission);
            return permission;
        }

        /// <summary>
        /// A null or empty user falls back to the process identity; for example, domain CORP and
        /// user svc give CORP\svc.
        /// </summary>
        private static string GetUserOrDefault(string user)
        {
            if (string.IsNullOrEmpty(user))
            {
                return Environment.UserDomainName + @"\" + Environment.UserName;
            }

            return user;
        }

        #region IDisposable Support
        private bool disposedValue;

        /// <summary/>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the writer is disposed, and only when it was created or injected.
                    _logWriter?.Dispose();
                }

                // Set even when disposing is false, so later calls do nothing.
                disposedValue = true;
            }
        }

        /// <summary/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
