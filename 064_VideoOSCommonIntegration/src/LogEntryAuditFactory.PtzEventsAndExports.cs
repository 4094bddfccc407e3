/*
 * Builds audit log entries for PTZ control, output and event activation, and recording exports,
 * one static factory method per kind of action. Each method calls the LogEntryAudit constructor
 * with a fixed LogEntryId, SourceType.Server, an AuditType group (Ptz, IOAndEvents or Export) and
 * an AccessGranted value, then sets Description and usually Arguments through an object
 * initializer. The methods share no state and may be called in any order. Each call returns a new
 * entry, and none of them logs or sends anything itself. Export methods format their start and end
 * times with one fixed invariant pattern, so the text stays the same on every machine culture.
 */
using System;
using System.Globalization;

namespace VideoOS.Common.Integration;

public static partial class LogEntryAuditFactory
{
  /// <summary>
  /// Records a granted PTZ session. Unlike the preset and patrol methods, it takes both userName
  /// and userCredentials: only userName reaches the Description and Arguments, while
  /// userCredentials goes to the constructor.
  /// </summary>
  public static LogEntryAudit AuditPtzNewSessionGranted(
    Guid deviceId,
    string cameraName,
    string recordingServerName,
    string userName,
    string userCredentials,
    string locationIPAddress)
  {
    // cameraName is passed in two constructor positions, and deviceId goes in as its default
    // hyphenated Guid text. A null userName prints as empty text in the interpolated Description
    // but stays null inside Arguments.
    return new LogEntryAudit(LogEntryId.AuditPtzNewSessionGranted, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted, [])
    {
      Description = $"New PTZ session was started by user {userName}",
      Arguments = [userName]
    };
  }

  /// <summary>
  /// Has the same parameters and entry layout as AuditPtzNewSessionGranted. The only differences
  /// are the LogEntryId, AccessGranted.Denied and the Description text.
  /// </summary>
  public static LogEntryAudit AuditPtzNewSessionDenied(
    Guid deviceId,
    string cameraName,
    string recordingServerName,
    string userName,
    string userCredentials,
    string locationIPAddress)
  {
    // AccessGranted.Denied sets this entry apart from the granted-session entry, whose other
    // constructor values are the same. A filter on access outcome therefore sees these two as a
    // pair.
    return new LogEntryAudit(LogEntryId.AuditPtzNewSessionDenied, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Denied, [])
    {
      Description = $"New PTZ session was denied user {userName}",
      Arguments = [userName]
    };
  }

  /// <summary>
  /// The preset methods take no userName. The acting user appears only through userCredentials, and
  /// the preset name is the one value in Arguments.
  /// </summary>
  public static LogEntryAudit AuditPtzPresetCreated(
    Guid deviceId,
    string cameraName,
    string presetName,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // The Description quotes presetName in single quotes, and Arguments holds the same string
    // unquoted. Any change to the message must keep the two in step.
    return new LogEntryAudit(LogEntryId.AuditPtzPresetCreated, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted, [])
    {
      Description = $"PTZ preset position '{presetName}' was created",
      Arguments = [presetName]
    };
  }

  /// <summary>
  /// Follows the same layout as AuditPtzPresetCreated. Only the LogEntryId and the verb in the
  /// Description differ.
  /// </summary>
  public static LogEntryAudit AuditPtzPresetChanged(
    Guid deviceId,
    string cameraName,
    string presetName,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // Arguments again holds only presetName, so a consumer that fills a template from Arguments
    // has one slot here.
    return new LogEntryAudit(LogEntryId.AuditPtzPresetChanged, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted, [])
    {
      Description = $"PTZ preset position '{presetName}' was changed",
      Arguments = [presetName]
    };
  }

  /// <summary>
  /// This entry still uses AccessGranted.Granted; the preset factory methods build no denied
  /// entries.
  /// </summary>
  public static LogEntryAudit AuditPtzPresetDeleted(
    Guid deviceId,
    string cameraName,
    string presetName,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // The Description says "removed" while the LogEntryId says deleted. Tools that search text and
    // tools that search ids will match on different words.
    return new LogEntryAudit(LogEntryId.AuditPtzPresetDeleted, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted, [])
    {
      Description = $"PTZ preset position '{presetName}' was removed",
      Arguments = [presetName]
    };
  }

  /// <summary>
  /// The patrol-profile methods use the lower-case parameter patrollingprofilename. They build the
  /// same entry shape as the preset methods, with Ptz as the audit type.
  /// </summary>
  public static LogEntryAudit AuditPtzPatrollingProfileCreated(
    Guid deviceId,
    string cameraName,
    string patrollingprofilename,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // The profile name fills both the quoted Description and the single Arguments element.
    return new LogEntryAudit(LogEntryId.AuditPtzPatrollingProfileCreated, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted, [])
    {
      Description = $"Patrolling profile '{patrollingprofilename}' was created",
      Arguments = [patrollingprofilename]
    };
  }

  /// <summary>
  /// This is the single-line signature form of the patrol-profile methods. The parameter order is
  /// the same as in AuditPtzPatrollingProfileCreated, so positional callers can swap between them.
  /// </summary>
  public static LogEntryAudit AuditPtzPatrollingProfileChanged(Guid deviceId, string cameraName, string patrollingprofilename, string recordingServerName, string userCredentials, string locationIPAddress)
  {
    // The constructor call matches the created variant except for the LogEntryId.
    return new LogEntryAudit(LogEntryId.AuditPtzPatrollingProfileChanged, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted, [])
    {
      Description = $"Patrolling profile '{patrollingprofilename}' was changed",
      Arguments = [patrollingprofilename]
    };
  }

  /// <summary>
  /// Completes the create, change and delete set for patrol profiles. Each of the three methods
  /// builds one entry per call.
  /// </summary>
  public static LogEntryAudit AuditPtzPatrollingProfileDeleted(Guid deviceId, string cameraName, string patrollingprofilename, string recordingServerName, string userCredentials, string locationIPAddress)
  {
    // "deleted" is used here, while the preset removal message says "removed".
    return new LogEntryAudit(LogEntryId.AuditPtzPatrollingProfileDeleted, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted, [])
    {
      Description = $"Patrolling profile '{patrollingprofilename}' was deleted",
      Arguments = [patrollingprofilename]
    };
  }

  /// <summary>
  /// Output entries switch to ResourceType.Output and AuditType.IOAndEvents. outputName takes both
  /// name positions that cameraName fills in the PTZ methods.
  /// </summary>
  public static LogEntryAudit AuditOutputActivated(
    Guid deviceId,
    string outputName,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // The output's Guid is formatted with the default Guid format, in the same way as the camera
    // ids above.
    return new LogEntryAudit(LogEntryId.AuditOutputActivated, locationIPAddress, SourceType.Server, outputName, userCredentials, ResourceType.Output, outputName, recordingServerName, deviceId.ToString(), AuditType.IOAndEvents, AccessGranted.Granted, [])
    {
      Description = $"Output '{outputName}' activated",
      Arguments = [outputName]
    };
  }

  /// <summary>
  /// Despite the shared stem with AuditOutputActivated, this method builds a denial: its message
  /// reports that time-based security blocked the output.
  /// </summary>
  public static LogEntryAudit AuditOutputActivatedTimeBased(
    Guid deviceId,
    string outputName,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // This is the one output method that passes AccessGranted.Denied. The other values in the call
    // are the same as in AuditOutputActivated.
    return new LogEntryAudit(LogEntryId.AuditOutputActivatedTimeBased, locationIPAddress, SourceType.Server, outputName, userCredentials, ResourceType.Output, outputName, recordingServerName, deviceId.ToString(), AuditType.IOAndEvents, AccessGranted.Denied, [])
    {
      Description = $"Activating output '{outputName}' denied due to time based security restrictions",
      Arguments = [outputName]
    };
  }

  /// <summary>
  /// User-defined event entries take eventId and managementServerName. These fill the positions
  /// that hold deviceId and recordingServerName in the device methods.
  /// </summary>
  public static LogEntryAudit AuditUserDefinedEventActivated(
    Guid eventId,
    string userDefinedEventName,
    string managementServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // The argument order matches the device methods, so the constructor gets the management server
    // name in the position other methods use for the recording server.
    return new LogEntryAudit(LogEntryId.AuditUserDefinedEventActivated, locationIPAddress, SourceType.Server, userDefinedEventName, userCredentials, ResourceType.UserDefinedEvents, userDefinedEventName, managementServerName, eventId.ToString(), AuditType.IOAndEvents, AccessGranted.Granted, [])
    {
      Description = $"User-defined event '{userDefinedEventName}' activated",
      Arguments = [userDefinedEventName]
    };
  }

  /// <summary>
  /// The denied counterpart of AuditUserDefinedEventActivated, for activations blocked by
  /// time-based security.
  /// </summary>
  public static LogEntryAudit AuditUserDefinedEventActivatedTimeBased(
    Guid eventId,
    string userDefinedEventName,
    string managementServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // The Description begins "Activation user-defined event" rather than "Activating". Anything
    // that matches on this text has to use this exact wording.
    return new LogEntryAudit(LogEntryId.AuditUserDefinedEventActivatedTimeBased, locationIPAddress, SourceType.Server, userDefinedEventName, userCredentials, ResourceType.UserDefinedEvents, userDefinedEventName, managementServerName, eventId.ToString(), AuditType.IOAndEvents, AccessGranted.Denied, [])
    {
      Description = $"Activation user-defined event '{userDefinedEventName}' denied due to time based security restrictions",
      Arguments = [userDefinedEventName]
    };
  }

  /// <summary>
  /// dataSourceNames arrives as one string, joined beforehand by the caller. It is stored as given
  /// in both name positions and in Arguments.
  /// </summary>
  public static LogEntryAudit AuditGenericEventsActivated(
    string dataSourceNames,
    string userCredentials,
    string locationIPAddress)
  {
    // No server name or id is passed in, so string.Empty and Guid.Empty.ToString() fill those
    // constructor positions.
    return new LogEntryAudit(LogEntryId.AuditGenericEventsActivated, locationIPAddress, SourceType.Server, dataSourceNames, userCredentials, ResourceType.GenericEvents, dataSourceNames, string.Empty, Guid.Empty.ToString(), AuditType.IOAndEvents, AccessGranted.Granted, [])
    {
      Description = $"Generic events activated. Data sources enabled: {dataSourceNames}",
      Arguments = [dataSourceNames]
    };
  }

  /// <summary>
  /// Takes no names at all. The Description claims every data source is disabled, and the method
  /// does not check that.
  /// </summary>
  public static LogEntryAudit AuditGenericEventsDeactivated(
    string userCredentials,
    string locationIPAddress)
  {
    // No Arguments initializer is given, so the entry keeps whatever default LogEntryAudit gives
    // that property. The name positions receive string.Empty.
    return new LogEntryAudit(LogEntryId.AuditGenericEventsDeactivated, locationIPAddress, SourceType.Server, string.Empty, userCredentials, ResourceType.GenericEvents, string.Empty, string.Empty, Guid.Empty.ToString(), AuditType.IOAndEvents, AccessGranted.Granted, [])
    {
      Description = "Generic events deactivated. All data sources are disabled."
    };
  }

  /// <summary>
  /// Has the same parameter order and ResourceType as AuditUserDefinedEventActivated but its own
  /// LogEntryId. The two can be told apart only by id or by message text.
  /// </summary>
  public static LogEntryAudit AuditUserTriggeredEvent(
    Guid eventId,
    string eventName,
    string managementServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // This Description is the only one in the event group that ends with a full stop.
    return new LogEntryAudit(LogEntryId.AuditUserTriggeredEvent, locationIPAddress, SourceType.Server, eventName, userCredentials, ResourceType.UserDefinedEvents, eventName, managementServerName, eventId.ToString(), AuditType.IOAndEvents, AccessGranted.Granted, [])
    {
      Description = $"The user-defined event '{eventName}' was triggered.",
      Arguments = [eventName]
    };
  }

  /// <summary>
  /// The export methods take the start and end of the exported span as DateTime values. Each one
  /// turns them into text inside the entry, and records the camera with AuditType.Export.
  /// </summary>
  public static LogEntryAudit AuditExportCameraToAvi(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // The format "yyyy-MM-dd HH:mm:ss" with InvariantCulture uses a 24-hour clock and drops
    // fractions of a second and any time zone. For example, a time of 3:07:09.750 PM prints as
    // 15:07:09. Each time is formatted twice, once for the Description and once for Arguments, so
    // a change to the pattern must be made in all four places.
    return new LogEntryAudit(LogEntryId.AuditExportCameraToAvi, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"AVI export started. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// Has the same parameters as the AVI export. Only the LogEntryId and the Description wording
  /// mark this as an unencrypted database export.
  /// </summary>
  public static LogEntryAudit AuditExportCameraToDBNoEncryption(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // DateTime.Kind is not part of the pattern, so local and UTC times that hold the same clock
    // reading produce the same text.
    return new LogEntryAudit(LogEntryId.AuditExportCameraToDBNoEncryption, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"Database export started. No encryption. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// The encrypted database export differs from the unencrypted one only in its LogEntryId and in
  /// "With encryption" in the message.
  /// </summary>
  public static LogEntryAudit AuditExportCameraToDBWithEncryption(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // Arguments lists the start time first and the end time second, the same order as the two
    // quoted times in the Description.
    return new LogEntryAudit(LogEntryId.AuditExportCameraToDBWithEncryption, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"Database export started. With encryption. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// Cancelled exports take no time span. The entry carries only the device and the fixed text
  /// "Export cancelled.".
  /// </summary>
  public static LogEntryAudit AuditExportCameraCancelled(
    Guid deviceId,
    string deviceName,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // No Arguments are set here, unlike the other camera export methods.
    return new LogEntryAudit(LogEntryId.AuditExportCameraCancelled, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = "Export cancelled."
    };
  }

  /// <summary>
  /// Takes the same span as the start methods, so a completed entry can be paired with its start
  /// entry by device id and matching time text.
  /// </summary>
  public static LogEntryAudit AuditExportCameraCompleted(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // Nothing checks that sequenceStart comes before sequenceEnd. Both are printed in the order
    // given.
    return new LogEntryAudit(LogEntryId.AuditExportCameraCompleted, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"Export completed. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// The microphone export methods copy the camera ones and change only ResourceType to Microphone
  /// and the LogEntryId.
  /// </summary>
  public static LogEntryAudit AuditExportMicrophoneToAvi(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // The Description text is the same as the camera AVI message, so the device type can only be
    // read from the ResourceType or the LogEntryId.
    return new LogEntryAudit(LogEntryId.AuditExportMicrophoneToAvi, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"AVI export started. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// This is the microphone form of the unencrypted database export.
  /// </summary>
  public static LogEntryAudit AuditExportMicrophoneToDBNoEncryption(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // Uses the same time pattern and the same double formatting per time as the camera methods.
    return new LogEntryAudit(LogEntryId.AuditExportMicrophoneToDBNoEncryption, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"Database export started. No encryption. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// This is the microphone form of the encrypted database export.
  /// </summary>
  public static LogEntryAudit AuditExportMicrophoneToDBWithEncryption(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // ResourceType.Microphone is the only value besides the LogEntryId that differs from the
    // camera version of this call.
    return new LogEntryAudit(LogEntryId.AuditExportMicrophoneToDBWithEncryption, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"Database export started. With encryption. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// The microphone cancellation takes no times and sets no Arguments.
  /// </summary>
  public static LogEntryAudit AuditExportMicrophoneCancelled(
    Guid deviceId,
    string deviceName,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // Uses the same fixed Description as the camera and speaker cancellations.
    return new LogEntryAudit(LogEntryId.AuditExportMicrophoneCancelled, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = "Export cancelled."
    };
  }

  /// <summary>
  /// The microphone completion entry, built with the same span formatting as the start entries.
  /// </summary>
  public static LogEntryAudit AuditExportMicrophoneCompleted(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // Arguments again holds the two formatted times, start first.
    return new LogEntryAudit(LogEntryId.AuditExportMicrophoneCompleted, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"Export completed. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// The speaker export methods repeat the camera set with ResourceType.Speaker.
  /// </summary>
  public static LogEntryAudit AuditExportSpeakerToAvi(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // Only the LogEntryId and ResourceType differ from the camera and microphone AVI calls.
    return new LogEntryAudit(LogEntryId.AuditExportSpeakerToAvi, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"AVI export started. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// This is the speaker form of the unencrypted database export.
  /// </summary>
  public static LogEntryAudit AuditExportSpeakerToDBNoEncryption(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // The times use the invariant pattern, so the output does not change with the server culture.
    return new LogEntryAudit(LogEntryId.AuditExportSpeakerToDBNoEncryption, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"Database export started. No encryption. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// This is the speaker form of the encrypted database export.
  /// </summary>
  public static LogEntryAudit AuditExportSpeakerToDBWithEncryption(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // Same layout as the other encrypted exports: two formatted times in Description and in
    // Arguments.
    return new LogEntryAudit(LogEntryId.AuditExportSpeakerToDBWithEncryption, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"Database export started. With encryption. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// The speaker cancellation takes no times and sets no Arguments.
  /// </summary>
  public static LogEntryAudit AuditExportSpeakerCancelled(
    Guid deviceId,
    string deviceName,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // The Description is the fixed text shared by all three cancellation methods.
    return new LogEntryAudit(LogEntryId.AuditExportSpeakerCancelled, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = "Export cancelled."
    };
  }

  /// <summary>
  /// The speaker completion entry, with the span formatted as in the other export methods.
  /// </summary>
  public static LogEntryAudit AuditExportSpeakerCompleted(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // This Description ends with a full stop after the closing quote, while the camera and
    // microphone completion messages do not. Text comparisons across device types must allow for
    // that.
    return new LogEntryAudit(LogEntryId.AuditExportSpeakerCompleted, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"Export completed. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'.",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }

  /// <summary>
  /// The metadata methods here cover only the unencrypted database export, with
  /// ResourceType.Metadata.
  /// </summary>
  public static LogEntryAudit AuditExportMetadataToDBNoEncryption(
    Guid deviceId,
    string deviceName,
    DateTime sequenceStart,
    DateTime sequenceEnd,
    string recordingServerName,
    string userCredentials,
    string locationIPAddress)
  {
    // Same constructor layout and time formatting as the other database exports. The device name
    // fills both name positions.
    return new LogEntryAudit(LogEntryId.AuditExportMetadataToDBNoEncryption, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted, [])
    {
      Description = $"Database export started. No encryption. Sequence '{sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}' to '{sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}'",
      Arguments = [
        sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)]
    };
  }
}
