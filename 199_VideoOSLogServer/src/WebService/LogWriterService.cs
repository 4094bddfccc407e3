/*
 * Receives log categories, source types, message definitions and log lines over WCF, validates the
 * caller, and passes converted storage records to the log writer. Each operation comes in two
 * forms: one validates the caller's credentials, and the Token form validates a token passed as an
 * argument. Every call first logs its name and remote address at debug level, then validates, and
 * writes only after validation returns. The log-line operations also fill in a missing user from
 * the validated identity and a missing location from the caller's remote address.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Authentication;
using VideoOS.LogServer.Extensions;
using VideoOS.LogServer.WebService.DataContracts;
using VideoOS.LogServer.Writers;

namespace VideoOS.LogServer.WebService
{
  /// <summary>
  /// With one shared instance and Multiple concurrency, many requests run on this object at the
  /// same time, so any state added here must be thread-safe; the current fields are readonly and
  /// set only in the constructor.
  /// </summary>
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
  internal class LogWriterService : ILogWriterService, ILogWriterTokenService
  {
    private readonly ILog _logger;
    private readonly ILogWriter _logWriter;
    private readonly IUserAuthenticationWrapper _IUserAuthenticationWrapper;

    /// <summary>
    /// Rejecting null dependencies here makes a misconfigured host fail when the service is built,
    /// not later inside a request.
    /// </summary>
    public LogWriterService(ILog logger, ILogWriter logWriter, IUserAuthenticationWrapper userAuthenticationWrapper)
    {
      _logger = logger ?? throw new ArgumentNullException(nameof(logger));
      _logWriter = logWriter ?? throw new ArgumentNullException(nameof(logWriter));
      _IUserAuthenticationWrapper = userAuthenticationWrapper ?? throw new ArgumentNullException(nameof(userAuthenticationWrapper));
    }

    public async Task<RegisterCategoryResp> RegisterCategoryAsync(RegisterCategoryParams parameters)
    {
      LogMethodCalled();

      _IUserAuthenticationWrapper.ValidateWithCredentials();

      // Select is lazy, so ToStorage runs only as the writer enumerates the sequence. A null
      // Categories collection makes Select throw ArgumentNullException before anything is written.
      await _logWriter.RegisterCategoryAsync(parameters.Categories.Select(l => l.ToStorage()));

      return new RegisterCategoryResp();
    }

    public async Task<RegisterCategoryResp> RegisterCategoryTokenAsync(string token, RegisterCategoryParams parameters)
    {
      LogMethodCalled();

      _IUserAuthenticationWrapper.ValidateWithToken(token);

      await _logWriter.RegisterCategoryAsync(parameters.Categories.Select(l => l.ToStorage()));

      return new RegisterCategoryResp();
    }

    public async Task<RegisterSourceTypeResp> RegisterSourceTypeAsync(RegisterSourceTypeParams parameters)
    {
      LogMethodCalled();

      _IUserAuthenticationWrapper.ValidateWithCredentials();

      await _logWriter.RegisterSourceTypeAsync(parameters.SourceTypes.Select(l => l.ToStorage()));

      return new RegisterSourceTypeResp();
    }

    public async Task<RegisterSourceTypeResp> RegisterSourceTypeTokenAsync(string token, RegisterSourceTypeParams parameters)
    {
      LogMethodCalled();

      _IUserAuthenticationWrapper.ValidateWithToken(token);

      await _logWriter.RegisterSourceTypeAsync(parameters.SourceTypes.Select(l => l.ToStorage()));

      return new RegisterSourceTypeResp();
    }

    public async Task<RegisterLogMessagesResp> RegisterLogMessagesAsync(RegisterLogMessagesParams parameters)
    {
      LogMethodCalled();

      _IUserAuthenticationWrapper.ValidateWithCredentials();

      await _logWriter.RegisterLogMessagesAsync(parameters.LogMessages.Select(l => l.ToStorage()));

      return new RegisterLogMessagesResp();
    }

    public async Task<RegisterLogMessagesResp> RegisterLogMessagesTokenAsync(string token, RegisterLogMessagesParams parameters)
    {
      LogMethodCalled();

      _IUserAuthenticationWrapper.ValidateWithToken(token);

      await _logWriter.RegisterLogMessagesAsync(parameters.LogMessages.Select(l => l.ToStorage()));

      return new RegisterLogMessagesResp();
    }

    public async Task<RegisterLogMessagesResp> RegisterLegacyLogMessagesAsync(RegisterLegacyLogMessagesParams parameters)
    {
      LogMethodCalled();

      _IUserAuthenticationWrapper.ValidateWithCredentials();

      await _logWriter.RegisterLegacyLogMessagesAsync(parameters.LogMessages.Select(l => l.ToStorage()));

      return new RegisterLogMessagesResp();
    }

    public async Task<RegisterLogMessagesResp> RegisterLegacyLogMessagesTokenAsync(string token, RegisterLegacyLogMessagesParams parameters)
    {
      LogMethodCalled();

      _IUserAuthenticationWrapper.ValidateWithToken(token);

      await _logWriter.RegisterLegacyLogMessagesAsync(parameters.LogMessages.Select(l => l.ToStorage()));

      return new RegisterLogMessagesResp();
    }

    public async Task<WriteLoglineResp> WriteLoglineAsync(WriteLoglineParams parameters)
    {
      LogMethodCalled();

      // The identity returned by validation supplies the default user name below.
      var user = _IUserAuthenticationWrapper.ValidateWithCredentials();

      // Only null or empty triggers the default; a whitespace-only user is stored as sent.
      if (string.IsNullOrEmpty(parameters.User))
      {
        // The name is upper-cased with invariant culture, so "admin" is stored as "ADMIN" whatever
        // the server culture.
        parameters.User = user.Name.ToUpperInvariant();
      }

      // The location must be set before ToStorage, because the storage record is built from the
      // parameters as they stand at that point.
      parameters.UserLocation = GetUserLocationOrDefault(parameters.UserLocation);

      await _logWriter.WriteLoglineAsync(parameters.ToStorage());

      return new WriteLoglineResp();
    }

    public async Task<WriteLoglineResp> WriteLoglineTokenAsync(string token, WriteLoglineParams parameters)
    {
      LogMethodCalled();

      var user = _IUserAuthenticationWrapper.ValidateWithToken(token);

      if (string.IsNullOrEmpty(parameters.User))
      {
        parameters.User = user.Name.ToUpperInvariant();
      }

      parameters.UserLocation = GetUserLocationOrDefault(parameters.UserLocation);

      await _logWriter.WriteLoglineAsync(parameters.ToStorage());

      return new WriteLoglineResp();
    }

    public async Task<WriteLoglineResp> WriteLegacyLoglineAsync(WriteLegacyLoglineParams parameters)
    {
      LogMethodCalled();

      var user = _IUserAuthenticationWrapper.ValidateWithCredentials();

      if (string.IsNullOrEmpty(parameters.User))
      {
        parameters.User = user.Name.ToUpperInvariant();
      }

      parameters.UserLocation = GetUserLocationOrDefault(parameters.UserLocation);

      // Legacy log lines go through a separate writer method, although validation and defaulting
      // match the non-legacy path.
      await _logWriter.WriteLegacyLoglineAsync(parameters.ToStorage());

      return new WriteLoglineResp();
    }

    public async Task<WriteLoglineResp> WriteLegacyLoglineTokenAsync(string token, WriteLegacyLoglineParams parameters)
    {
      LogMethodCalled();

      var user = _IUserAuthenticationWrapper.ValidateWithToken(token);

      if (string.IsNullOrEmpty(parameters.User))
      {
        parameters.User = user.Name.ToUpperInvariant();
      }

      parameters.UserLocation = GetUserLocationOrDefault(parameters.UserLocation);

      await _logWriter.WriteLegacyLoglineAsync(parameters.ToStorage());

      return new WriteLoglineResp();
    }
    
    /// <summary>
    /// CallerMemberName fills in the calling method's name, for example "WriteLoglineTokenAsync",
    /// so callers pass no argument.
    /// </summary>
    private void LogMethodCalled([CallerMemberName] string methodName = "")
    {
      // The endpoint lookup runs only when debug logging is on, so disabled logging adds no
      // per-call work.
      if (_logger.IsDebugEnabled)
      {
        var remoteEndpoint = RemoteEndpointAddress();
        _logger.LogDebug("{0}.{1} called from '{2}'", nameof(LogWriterService), methodName, remoteEndpoint);
      }
    }

    /// <summary>
    /// Returns the given location unchanged when it has text; otherwise it falls back to the remote
    /// address.
    /// </summary>
    private static string GetUserLocationOrDefault(string userLocation)
    {
      // if userLocation not specified as parameter, try to get it from incoming request

      if (string.IsNullOrEmpty(userLocation))
      {
        // The fallback is an empty string, never null, when no remote address is available, such
        // as a call made outside a WCF request.
        return RemoteEndpointAddress() ?? string.Empty;
      }

      return userLocation;
    }

    private static string RemoteEndpointAddress()
    {
      // OperationContext.Current is null outside a service call, so the null-conditional check
      // stops the lookup before the property bag is touched.
      var hasMessageProp = OperationContext.Current?.IncomingMessageProperties != null;

      object endpointMessageProperty = null;
      hasMessageProp = hasMessageProp && OperationContext.Current.IncomingMessageProperties.TryGetValue(RemoteEndpointMessageProperty.Name,
        out endpointMessageProperty);

      // Gives the caller's address string, or null when the property is missing or is not a
      // RemoteEndpointMessageProperty.
      return hasMessageProp ? (endpointMessageProperty as RemoteEndpointMessageProperty)?.Address : null;
    }
  }
}
