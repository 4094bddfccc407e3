using System;
using System.Collections.Generic;

using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Extensibility.Implementation;
using Microsoft.Extensions.Logging;

namespace VideoOS.Telemetry
{
  /// <summary>
  /// Sends telemetry only while the enabler reports it is enabled; every Track method swallows and
  /// logs its own failures so callers are never interrupted.
  /// </summary>
  public class TelemetryManager : ITelemetryManager
  {
    private readonly ILogger _logger;
    private readonly ITelemetryKeyProvider _telemetryKeyProvider;
    private readonly ITelemetryEnabler _telemetryEnabler;
    private TelemetryClient _telemetryClient;
    /// <summary>
    /// Each factory wraps the next processor; they are added to the chain in array order.
    /// </summary>
    private Func<ITelemetryProcessor, ITelemetryProcessor>[] _telemetryProcessorFactories;
    private bool _initalized;
    private object _threadLock = new object();

    /// <summary>
    /// Public callers always get the privacy processor in the chain.
    /// </summary>
    public TelemetryManager(ILogger logger, ITelemetryKeyProvider telemetryKeyProvider, ITelemetryEnabler telemetryEnabler) : this(logger, telemetryKeyProvider, telemetryEnabler, next => new PrivacyTelemetryProcessor(next))
    {
    }

    /// <summary>
    /// Callers inside the assembly can supply other processors; passing none or null leaves the
    /// chain without the privacy processor.
    /// </summary>
    internal TelemetryManager(ILogger logger, ITelemetryKeyProvider telemetryKeyProvider, ITelemetryEnabler telemetryEnabler, params Func<ITelemetryProcessor, ITelemetryProcessor>[] telemetryProcessorFactories)
    {
      _logger = logger;
      _telemetryKeyProvider = telemetryKeyProvider ?? throw new ArgumentNullException(nameof(telemetryKeyProvider));
      _telemetryEnabler = telemetryEnabler ?? throw new ArgumentNullException(nameof(telemetryEnabler));
      _telemetryProcessorFactories = telemetryProcessorFactories;
    }

    /// <summary>
    /// Creates the client lazily on first tracked item, so no connection string is read while
    /// telemetry stays disabled.
    /// </summary>
    internal void InitializeTelemetryClient()
    {
      // Fast path without the lock once setup has finished.
      if (_initalized)
      {
        return;
      }
      lock (_threadLock)
      {
        // Re-checked under the lock so two racing threads build only one client.
        if (_telemetryClient != null)
        {
          return;
        }
        TelemetryConfiguration telemetryConfiguration = new TelemetryConfiguration();
        // The provider is consulted once; later key changes do not affect an existing client.
        telemetryConfiguration.ConnectionString = _telemetryKeyProvider.GetKey();

        if (_telemetryProcessorFactories != null)
        {
          foreach (Func<ITelemetryProcessor, ITelemetryProcessor> telemetryProcessorFactory in _telemetryProcessorFactories)
          {
            telemetryConfiguration.DefaultTelemetrySink.TelemetryProcessorChainBuilder.Use(telemetryProcessorFactory);
          }
          telemetryConfiguration.DefaultTelemetrySink.TelemetryProcessorChainBuilder.Build();
        }

        // The client is created only after the processor chain is configured.
        _telemetryClient = new TelemetryClient(telemetryConfiguration);

        // A random session id per manager groups this run's items without tying them to a user or
        // machine.
        _telemetryClient.Context.Session.Id = Guid.NewGuid().ToString();
        // Turns off the library's own debug trace output for the whole process.
        TelemetryDebugWriter.IsTracingDisabled = true;
        // Set last, so the unlocked fast path only skips once the client is fully configured.
        _initalized = true;
        _logger?.LogDebug("Telemetry manager initialized with session id: {SessionId}", _telemetryClient.Context.Session.Id);
      }
    }

    /// <summary>
    /// Track Availability.
    ///  The Track methods are asynchronous; therefore, the exception handling only catches initial population issues.
    /// </summary>
    /// <param name="name">name of the test that this availability result represents.</param>
    /// <param name="timeStamp">time when the availability was captured.</param>
    /// <param name="duration">amount of time that it took to perform the availability test.</param>
    /// <param name="runLocation">name of the location where this availability test was run from.</param>
    /// <param name="success">boolean value indicating the success or failure of the availability test. </param>
    /// <param name="message">availability run results message.</param>
    /// <param name="properties">additional properties.</param>
    public void TrackAvailability(string name, DateTimeOffset timeStamp, TimeSpan duration, string runLocation, bool success, string message = null, IDictionary<string, string> properties = null)
    {
      try
      {
        // Checked on every call, so enabling or disabling takes effect immediately without
        // rebuilding the client.
        if (!_telemetryEnabler.IsTelemetryEnabled)
        {
          return;
        }

        InitializeTelemetryClient();
        _telemetryClient.TrackAvailability(name, timeStamp, duration, runLocation, success, message, properties, null);
        _logger?.LogDebug("Telemetry Track Availability: name:{Name}, timeStamp:{TimeStamp}, duration:{Duration}, runLocation:{RunLocation}, success:{Success}, message:{Message}, properties:{{{Properties}}}", name, timeStamp, duration, runLocation, success, message, DictionaryToString(properties));
      }
      catch (Exception ex)
      {
        _logger?.LogError(ex, "TrackAvailability failed");
      }
    }

    /// <summary>
    /// Track Dependency.
    /// </summary>
    /// <param name="dependencyTypeName">Type of the dependency.</param>
    /// <param name="dependencyName">Name of the dependency.</param>
    /// <param name="data">Command initiated by this dependency call. Examples are SQL statement and HTTP URL's with all query parameters.</param>
    /// <param name="startTime">The time when the dependency was called.</param>
    /// <param name="duration">The time taken by the external dependency to handle the call.</param>
    /// <param name="success">True if the dependency call was handled successfully.</param>
    /// <param name="properties">Named string values you can use to search and filter your telemetry items in the portal.</param>
    public void TrackDependency(string dependencyTypeName, string dependencyName, string data, DateTimeOffset startTime, TimeSpan duration, bool success, IDictionary<string, string> properties = null)
    {
      try
      {
        if (!_telemetryEnabler.IsTelemetryEnabled)
        {
          return;
        }

        InitializeTelemetryClient();

        DependencyTelemetry telemetryMessage = new DependencyTelemetry
        {
          Name = dependencyName,
          Type = dependencyTypeName,
          Data = data,
          Timestamp = startTime,
          Duration = duration,
          Success = success
        };

        if (properties != null)
        {
          foreach (KeyValuePair<string, string> item in properties)
          {
            // Add throws on a duplicate key; the catch below then logs it and the item is not
            // sent.
            telemetryMessage.Properties.Add(item);
          }
        }

        _telemetryClient.TrackDependency(telemetryMessage);
        _logger?.LogDebug("Telemetry Track Dependency: dependencyTypeName:{TypeName}, dependencyName:{Name}, data:{Data}, startTime:{StartTime}, duration:{Duration}, success:{Success}, properties:{{{Properties}}}", dependencyTypeName, dependencyName, data, startTime, duration, success, DictionaryToString(properties));
      }
      catch (Exception ex)
      {
        _logger?.LogError(ex, "Track Dependency failed");
      }
    }

    /// <summary>
    /// Track Event.
    /// </summary>
    /// <param name="eventName">Name for this event.</param>
    /// <param name="properties">Additional properties (can be null).</param>
    /// <param name="metrics">Additional Metrics (can be null).</param>
    public void TrackEvent(string eventName, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
    {
      try
      {
        if (!_telemetryEnabler.IsTelemetryEnabled)
        {
          return;
        }

        InitializeTelemetryClient();
        _telemetryClient.TrackEvent(eventName, properties, metrics);
        _logger?.LogDebug("Telemetry Track Event: eventName:{Name}, properties:{{{Properties}}}, metrics:{{{Metrics}}}", eventName, DictionaryToString(properties), DictionaryToString(metrics));
      }
      catch (Exception ex)
      {
        _logger?.LogError(ex, "Track Event failed");
      }
    }

    /// <summary>
    /// Track Exception.  The exception message is replaced by a generic message.
    /// </summary>
    /// <param name="exception">Exception.</param>
    /// <param name="properties">Additional properties (can be null).</param>
    /// <param name="metrics">Additional Metrics (can be null).</param>
    public void TrackException(Exception exception, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
    {
      try
      {
        if (!_telemetryEnabler.IsTelemetryEnabled)
        {
          return;
        }

        InitializeTelemetryClient();

        // A null exception throws here and is only logged by the catch.
        ExceptionDetailsInfo exceptionDetailsInfo = new ExceptionDetailsInfo(exception.GetHashCode(),
          0,  //outer id identifying this or an outer exception
          exception.GetType().FullName,
          StringConstants.ExceptionGenericMessage,   // privacy: generic message instead of exception.Message
          false, // has full stack information
          exception.StackTrace,
          new List<StackFrame>());

        // Empty collections are passed because this constructor is given the dictionaries directly
        // rather than copying them.
        ExceptionTelemetry telemetryMessage = new ExceptionTelemetry(new List<ExceptionDetailsInfo>() { exceptionDetailsInfo }, SeverityLevel.Error, string.Empty,
          properties ?? new Dictionary<string, string>(), metrics ?? new Dictionary<string, double>());

        _telemetryClient.TrackException(telemetryMessage);
        _logger?.LogDebug("Telemetry Track Exception: exceptionDetailsInfo:{ExceptionDetails}, " +
            "properties:{{{Properties}}}, metrics:{{{Metrics}}}", exceptionDetailsInfo, DictionaryToString(properties), DictionaryToString(metrics));
      }
      catch (Exception ex)
      {
        _logger?.LogError(ex, "Track Exception failed");
      }
    }

    /// <summary>
    /// Track Metric of a certain feature/functionality for aggregation on the backend.
    /// </summary>
    /// <param name="name">Name metric.</param>
    /// <param name="value">Metric value.</param>
    /// <param name="properties">Metric properties.</param>
    public void TrackMetric(string name, double value, IDictionary<string, string> properties = null)
    {
      try
      {
        if (!_telemetryEnabler.IsTelemetryEnabled)
        {
          return;
        }

        InitializeTelemetryClient();
        _telemetryClient.TrackMetric(name, value, properties);
        _logger?.LogDebug("Telemetry Track Metric: name:{Name}, value:{Value}, properties:{{{Properties}}}", name, value, DictionaryToString(properties));
      }
      catch (Exception ex)
      {
        _logger?.LogError(ex, "Track Metric failed");
      }
    }

    /// <summary>
    /// Track Page View.
    /// Track the page view duration and count.
    /// </summary>
    /// <param name="name">Name page view.</param>
    /// <param name="id">Page view ID.</param>
    /// <param name="duration">Page view duration.</param>
    /// <param name="properties">Page view properties.</param>
    /// <param name="metrics">Page view metrics.</param>
    public void TrackPageView(string name, string id = null, TimeSpan? duration = null, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
    {
      try
      {
        if (!_telemetryEnabler.IsTelemetryEnabled)
        {
          return;
        }

        InitializeTelemetryClient();
        PageViewTelemetry telemetryMessage = new PageViewTelemetry(name);
        // An empty id is ignored so the library's own generated id is kept.
        if (!String.IsNullOrEmpty(id))
        {
          telemetryMessage.Id = id;
        }

        if (duration != null)
        {
          telemetryMessage.Duration = duration.Value;
        }

        if (properties != null)
        {
          foreach (KeyValuePair<string, string> item in properties)
          {
            telemetryMessage.Properties?.Add(item.Key, item.Value);
          }
        }

        if (metrics != null)
        {
          foreach (KeyValuePair<string, double> item in metrics)
          {
            telemetryMessage.Metrics?.Add(item.Key, item.Value);
          }
        }

        _telemetryClient.TrackPageView(telemetryMessage);

        _logger?.LogDebug("Telemetry Track Page View: name:{Name}, id: {Id}, duration: {Duration}, properties:{{{Properties}}}, metrics:{{{Metrics}}}", name, id, duration, DictionaryToString(properties), DictionaryToString(metrics));
      }
      catch (Exception ex)
      {
        _logger?.LogError(ex, "Track Page View failed");
      }
    }

    /// <summary>
    /// Track Page View.
    /// </summary>
    /// <param name="name">Name event.</param>
    /// <param name="id">Event ID.</param>
    /// <param name="duration">Event duration.</param>
    public void TrackPageView(string name, string id, TimeSpan duration)
    {
      try
      {
        if (!_telemetryEnabler.IsTelemetryEnabled)
        {
          return;
        }

        // Delegates to the full overload, which repeats the enabled check and initializes the
        // client.
        TrackPageView(name, id, duration, null, null);
      }
      catch (Exception ex)
      {
        _logger?.LogError(ex, "Track Page View failed");
      }
    }

    /// <summary>
    /// Track Request.
    /// </summary>
    /// <param name="name">Name request.</param>
    /// <param name="startTime">Request start time.</param>
    /// <param name="duration">Request duration.</param>
    /// <param name="responseCode">Request response code.</param>
    /// <param name="success">Request success indicator.</param>
    /// <param name="properties">Request properties.</param>
    public void TrackRequest(string name, DateTimeOffset startTime, TimeSpan duration,
      string responseCode, bool success, IDictionary<string, string> properties = null)
    {
      try
      {
        if (!_telemetryEnabler.IsTelemetryEnabled)
        {
          return;
        }

        InitializeTelemetryClient();

        RequestTelemetry telemetryMessage = new RequestTelemetry
        {
          Name = name,
          Timestamp = startTime,
          Duration = duration,
          ResponseCode = responseCode,
          Success = success
        };

        if (properties != null)
        {
          foreach (KeyValuePair<string, string> item in properties)
          {
            // Duplicate keys throw here, are logged, and the request is not sent.
            telemetryMessage.Properties.Add(item);
          }
        }

        _telemetryClient.TrackRequest(telemetryMessage);
        _logger?.LogDebug("Telemetry Track Request: name:{Name}, startTime:{StartTime}, duration:{Duration}, responseCode:{ResponseCode}, success:{Success}, properties: {Properties}", name, startTime, duration, responseCode, success, DictionaryToString(properties));
      }
      catch (Exception ex)
      {
        _logger?.LogError(ex, "Track Request failed");
      }
    }

    /// <summary>
    /// Track a user trace message.
    /// </summary>
    /// <param name="message">Trace message.</param>
    /// <param name="properties">Trace message properties.</param>
    public void TrackTrace(string message, IDictionary<string, string> properties)
    {
      try
      {
        if (!_telemetryEnabler.IsTelemetryEnabled)
        {
          return;
        }

        InitializeTelemetryClient();
        _telemetryClient.TrackTrace(message, properties);
        _logger?.LogDebug("Telemetry Track Trace: message:{Message}, properties:{{{Properties}}}", message, DictionaryToString(properties));
      }
      catch (Exception ex)
      {
        _logger?.LogError(ex, "Track Trace failed");
      }
    }

    /// <summary>
    /// Flush Telemetry for the current session.
    /// </summary>
    public void Flush()
    {
      // Flush never creates a client; before the first tracked item there is nothing to send.
      try
      {
        if (_telemetryClient == null)
        {
          return;
        }

        _telemetryClient.Flush();
        _logger?.LogDebug("Telemetry Flush");
      }
      catch (Exception ex)
      {
        _logger?.LogError(ex, "Flush failed");
      }
    }

    /// <summary>
    /// Converts a dictionary to a more friendly string representation.
    /// </summary>
    /// <param name="dict"></param>
    /// <returns></returns>
    private static string DictionaryToString(IDictionary<string, string> dict)
    {
      if (dict == null)
      {
        return string.Empty;
      }

      // Each pair prints as [key, value]; for example {a:1,b:2} becomes "[a, 1],[b, 2]".
      return string.Join(",", dict);
    }

    private static string DictionaryToString(IDictionary<string, double> dict)
    {
      if (dict == null)
      {
        return string.Empty;
      }

      return string.Join(",", dict);
    }
  }
}
