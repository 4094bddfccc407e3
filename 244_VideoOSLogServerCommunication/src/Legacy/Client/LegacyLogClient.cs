/*
 * Talks to an older SOAP log server over WCF: it uploads culture files, reads column values,
 * messages and column names, and writes log entries. The class is its own client factory, so the
 * wrapper built in the constructor calls Create whenever it needs a new client. Every remote call
 * goes through that wrapper, which handles retries and turns WCF errors into
 * CommunicationServiceException codes. The methods here then decide which codes to ignore and turn
 * other failures into log entries and empty or false results. IsLegacyLogServer is a static
 * address check that needs no instance.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.Log;
using VideoOS.LogServer.Communication.CommunicationFactory;
using VideoOS.LogServer.Communication.LegacyLogServer;

namespace VideoOS.LogServer.Communication.Legacy.Client
{
    internal class LegacyLogClient : IClientFactory<LogServicePortTypeClient>
    {
        private readonly Uri _logServerAddress;
        private readonly LegacyClientWrapper<LogServicePortTypeClient> _clientWrapper;
        private readonly ILog _logger;

        public static bool IsLegacyLogServer(Uri logServerAddress)
        {
            if (logServerAddress == null)
            {
                // A null address counts as not legacy instead of throwing.
                return false;
            }

            // Upper-casing makes the match ignore case, so a path ending in logservice.asmx
            // matches the second pattern.
            var uriString = logServerAddress.AbsoluteUri.ToUpperInvariant();
            return uriString.Contains("SOAPEXT.DLL?LOGSERVER") || uriString.Contains("LOGSERVICE.ASMX");
        }

        public LegacyLogClient(Uri logServerAddress, ILog logger)
        {
            // A null logger throws ArgumentException. The address is not checked here and is first
            // used when Create builds an endpoint.
            _logger = logger ?? throw new ArgumentException("logger cannot be null");
            _logServerAddress = logServerAddress;
            // Passing this makes Create the source of every client the wrapper uses. No client
            // exists until the first call.
            _clientWrapper = new LegacyClientWrapper<LogServicePortTypeClient>(this, _logger);
        }

        public LogServicePortTypeClient Create()
        {
            // A new binding and endpoint are built each time, so a replacement client has the same
            // settings as the first one.
            return new LogServicePortTypeClient(GetBinding(), GetEndpointAddress());
        }

        private EndpointAddress GetEndpointAddress()
        {
            return new EndpointAddress(_logServerAddress.AbsoluteUri);
        }

        private static Binding GetBinding()
        {
            return new BasicHttpBinding();
        }

        private static string ReadFile(string fileName)
        {
            return File.ReadAllText(fileName);
        }

        public bool UploadCultureFile(string fileName, bool asynchronous)
        {
            // InvalidResponse and MethodNotSupported count as success, so a server without this
            // operation does not fail the upload. Any other exception is logged and gives false.
            try
            {
                // The file is read on the calling thread even in asynchronous mode, so an
                // unreadable file is caught below and gives false.
                var cultureText = ReadFile(fileName);
                var culture = new SetCulture() { cultureXml = cultureText };
                if (asynchronous)
                {
                    // The method returns true as soon as this task is started; a failure of the
                    // upload itself is only logged inside the task.
                    Task.Run(async () =>
                    {
                        try
                        {
                            await _clientWrapper.CallWithRetryAsync(client => client.SetCultureAsync(culture));
                        }
                        catch (CommunicationServiceException exception) when (
                            exception.CommunicationExceptionMessage == CommunicationExceptionMessage.InvalidResponse ||
                            exception.CommunicationExceptionMessage == CommunicationExceptionMessage.MethodNotSupported)
                        {
                        }
                        catch (Exception e)
                        {
                            _logger.LogError("LegacyLogClient.UploadCultureFile() error: {0}", e);
                        }
                    });
                }
                else
                {
                    _clientWrapper.CallWithRetry(client => client.SetCulture(culture));
                }

            }
            catch (CommunicationServiceException exception) when (
                exception.CommunicationExceptionMessage == CommunicationExceptionMessage.InvalidResponse ||
                exception.CommunicationExceptionMessage == CommunicationExceptionMessage.MethodNotSupported)
            {
            }
            catch (Exception e)
            {
                _logger.LogError("LegacyLogClient.UploadCultureFile() error: {0}", e);
                return false;
            }

            return true;
        }

        public bool UploadCultureFiles(string directory, bool recursive, bool asynchronous)
        {
            var result = true;
            // Only *.lmsg files are uploaded. Every file is tried even after a failure, and the
            // result is false if any upload returned false. Exceptions from Directory.GetFiles
            // reach the caller.
            foreach (var file in Directory.GetFiles(directory, "*.lmsg",recursive?SearchOption.AllDirectories:SearchOption.TopDirectoryOnly))
            {
                if (!UploadCultureFile(file, asynchronous))
                {
                    result = false;
                }
            }

            return result;
        }

        public string[] GetColumnValues(string column, string culture, string table, string filter, int page, int pagesize)
        {
            try
            {
                // A null server result and any exception both give an empty array, so callers
                // never get null.
                return _clientWrapper.CallWithRetry(client => client.GetColumnValues(new GetColumnValues
                {
                    column = column, culture = culture, table = table, filter = filter, page = page, pagesize = pagesize
                })) ?? new string[0];
            }
            catch (Exception e)
            {
                _logger.LogError("LegacyLogClient.GetColumnValues() error: {0}", e);
                return new string[0];
            }
        }

        public LegacyLogServer.Message[] GetLogMessages(string query, string culture, int page, int pagesize)
        {
            try
            {
                // Follows the same empty-array rule as GetColumnValues.
                return _clientWrapper.CallWithRetry(client => client.GetLogMessages(new GetLogMessages
                {
                    query = query, culture = culture, page = page, pagesize = pagesize
                })) ?? new LegacyLogServer.Message[0];
            }
            catch (Exception e)
            {
                _logger.LogError("LegacyLogClient.GetLogMessages() error: {0}", e);
                return new LegacyLogServer.Message[0];
            }
        }

        public string[] GetLogMessageColumnNames(string culture)
        {
            try
            {
                var columns = _clientWrapper.CallWithRetry(client => client.GetLogMessageColumns(new GetLogMessageColumns { culture = culture }));
                // Only each column's name is kept, and a null column list gives an empty array.
                return columns?.Select(c => c.name).ToArray() ?? new string[0];
            }
            catch (Exception e)
            {
                _logger.LogError("LegacyLogClient.GetLogMessageColumns() error: {0}", e);
                return new string[0];
            }
        }

        public void LogWrite(string token,
            string objectType,
            string objectId,
            string objectName,
            string objectLocationId,
            string objectLocationName,
            DateTime timestamp,
            string version,
            string application,
            string component,
            string module,
            string group,
            string category,
            VideoOS.Log.Status status,
            VideoOS.Log.Severity severity,
            string messageId,
            string messageText,
            string messageCulture,
            System.Collections.Hashtable variables,
            System.Collections.Generic.List<LogMessageUserField> fields,
            string userId,
            string userLocation)
        {
            // One entry is sent per call. ReceivedTimeStamp is the current UTC time, separate from
            // the caller's timestamp. Status and Severity are cast by numeric value, so both enum
            // pairs must keep matching values. Variable keys and values must be strings, and these
            // conversions run before the try, so their exceptions reach the caller.
            var entries = new[]
            {
                new LogEntry()
                {
                    Token = token,
                    ObjectType = objectType,
                    ObjectId = objectId,
                    ObjectName = objectName,
                    ObjectLocationId = objectLocationId,
                    ObjectLocationName = objectLocationName,
                    CustomTimeStamp = timestamp,
                    ReceivedTimeStamp = DateTime.UtcNow,
                    Version = version,
                    Application = application,
                    Component = component,
                    Module = module,
                    Group = group,
                    Category = category,
                    Status = (VideoOS.LogServer.Communication.LegacyLogServer.Status)status,
                    Severity = (VideoOS.LogServer.Communication.LegacyLogServer.Severity)severity,
                    MessageId = messageId,
                    MessageText = messageText,
                    MessageCulture = messageCulture,
                    MessageVariables = variables?.Cast<System.Collections.DictionaryEntry>().Select(v => new MessageVariable() { Key = (string) v.Key, Value = (string) v.Value }).ToArray(),
                    UserFields = fields?.Select(f => new UserField() { FieldName = f.FieldName, Type = f.Type, Value = f.Value }).ToArray(),
                    UserId = userId,
                    UserLocation = userLocation,
                }
            };

            // LogWrite2 is tried first. InvalidResponse is ignored, MethodNotSupported falls back
            // to the older LogWrite, and anything else is logged, so no exception from either call
            // reaches the caller.
            try
            {
                _clientWrapper.CallWithRetry(client => client.LogWrite2(entries));
            }
            catch (CommunicationServiceException exception) when (exception.CommunicationExceptionMessage == CommunicationExceptionMessage.InvalidResponse)
            {
            }
            catch (CommunicationServiceException exception) when (exception.CommunicationExceptionMessage == CommunicationExceptionMessage.MethodNotSupported)
            {
                try
                {
                    _clientWrapper.CallWithRetry(client =>
                    {
                        client.LogWrite(entries);
                        // The lambda returns true only to give CallWithRetry a result type, and
                        // the value is discarded.
                        return true;
                    });
                }
                catch (CommunicationServiceException innerException) when (innerException.CommunicationExceptionMessage == CommunicationExceptionMessage.InvalidResponse)
                {
                }
                catch (Exception e)
                {
                    _logger.LogError("LegacyLogClient.LogWrite(), client.LogWrite() error: {0}", e);
                }
            }
            catch (Exception e)
            {
                _logger.LogError("LegacyLogClient.LogWrite(), client.LogWrite2() error: {0}", e);
            }
        }
    }
}
