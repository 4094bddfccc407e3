/*
 * Answers browse-navigation and PTZ-control commands for one image-server connection. The end,
 * next-sequence and previous-sequence handlers first check browse permission. They then move the
 * shared MediaStorageReader cursor, read one media block, and send it either as a single frame
 * (through FrameBrowseLayer) or as a whole GOP. Storage errors become an HTTP 400 through one
 * shared helper. The PTZ handlers check a device permission and read the caller's integer PTZ
 * priority before calling the PtzProvider. After a move they write matching entries to both the
 * LogManager and the AuditAndSystemLogger. All handlers rely on connection state set earlier:
 * _activeSTI, _requestedFeedId, _device and the reader's current position.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Metrics;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Integration.Rest.WebService;
using VideoOS.Recorder.Properties;
using System;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Xml;
using VideoOS.Recorder.ObjectModel;

#nullable enable
namespace VideoOS.Recorder.WebServer
{
  /// <summary>
  /// Handles incoming commands to the web server, executes them
  /// and writes back response to web connection stream. 
  /// </summary>
  internal partial class ImageServerRequestHandler : IRequestHandler
  {
    /// <summary>
    /// Positions the reader on the last stored data and returns it. If browsing is denied, the
    /// client gets a null-data reply carrying its request id instead.
    /// </summary>
    private void HandleEnd(XmlElement methodcall)
    {
      Logger.LogDebug("HandleEnd");
      // A missing requestid element makes the indexer return null, so reading InnerText throws
      // NullReferenceException before any permission check.
      string? str = methodcall["requestid"]!.InnerText;
      if (!_recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(
            _activeSTI,
            _deviceSecurityBrowse,
            _requestedFeedId,
            out bool terminateSession
          ))
      {
        DoBrowseDenied(str, terminateSession);
        return;
      }

      // With no compressionrate element the rate is 100, and ReencodeToJpeg then returns false
      // unless _alwaysStdJpeg is set.
      int requestCompressionRate = ReadRequestCompressionRate(methodcall);
      bool flag = ReencodeToJpeg(requestCompressionRate);
      if (_connection.IsTraceEnabled)
      {
        _connection.TraceWriteDebug("Goto Last");
      }

      try
      {
        IMediaResponse? mediaResponse = null;
        try
        {
          // Data is read only when MoveLast reports success. Otherwise mediaResponse stays null
          // and the GOP writer below is called with null.
          bool isLast = MediaStorageReader.MoveLast();
          if (isLast)
          {
            mediaResponse = MediaStorageReader.ReadMediaData();
          }

          // The frame-only path needs data and either the browse layer or JPEG re-encoding. Every
          // other case, including no data, goes to the GOP response.
          if (mediaResponse != null && (_useBrowseLayer | flag))
          {
            FrameBrowseLayer.FrameInfo frame = FrameBrowseLayer.HandleEnd(mediaResponse.Gop, mediaResponse.DtPrev, mediaResponse.DtNext, mediaResponse.RecordSeqNo, mediaResponse.MotionLevel);
            WriteBrowseFrameOnlyResponse(str, requestCompressionRate, frame);
          }
          else
          {
            WriteBrowseGopResponse(str, mediaResponse);
          }
        }
        finally
        {
          // Runs after the response is written, and also when writing throws, so the media buffers
          // are released on every path.
          mediaResponse?.Dispose();
        }
      }
      catch (MediaStorageReaderException ex)
      {
        HandleMediaStorageReaderException("EndCommand error", ex);
      }
    }

    /// <summary>
    /// Finds the recording sequence after a client-supplied time, or after the reader's current
    /// position when no time is given. If nothing can be read, the reply falls back to the last
    /// stored data.
    /// </summary>
    private void HandleNextSequence(XmlElement methodcall)
    {
      Logger.LogDebug("HandleNextSequence");
      string? str = methodcall["requestid"]!.InnerText;
      if (!_recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(
            _activeSTI,
            _deviceSecurityBrowse,
            _requestedFeedId,
            out bool terminateSession
          ))
      {
        DoBrowseDenied(str, terminateSession);
        return;
      }

      int requestCompressionRate = ReadRequestCompressionRate(methodcall);
      bool flag = ReencodeToJpeg(requestCompressionRate);
      // These defaults are used only by the trace text when the request carries no time element.
      DateTime dateTime = new DateTime(0L);
      long rejectSeqNo = 0L;
      XmlElement? method = methodcall["time"];
      if (method != null)
      {
        string s = method.InnerText;
        // Bad or out-of-range text throws FormatException or OverflowException here, outside the
        // try, so the storage-error handler does not see it.
        rejectSeqNo = Convert.ToInt64(s, CultureInfo.InvariantCulture);
        dateTime = ConvertEpochTime.EpochTime2DateTime(rejectSeqNo);
      }

      if (_connection.IsTraceEnabled)
      {
        if (method != null)
        {
          string debugText = string.Format(CultureInfo.InvariantCulture, "NextSeq: {0:yyyy-MM-dd HH:mm:ss.fff} ({1})", dateTime, rejectSeqNo);
          _connection.TraceWriteDebug(debugText);
        }
        else
        {
          _connection.TraceWriteDebug("NextSeq: (no time)");
        }
      }

      try
      {
        bool rejectMove = false;
        IMediaResponse? mediaResponse = null;
        try
        {
          if (method != null)
          {
            // When MoveTo succeeds the reader then steps one sequence further. The reply is
            // therefore the sequence after the position MoveTo found, not that position itself.
            rejectMove = MediaStorageReader.MoveTo(dateTime, RequestMediaSearchCriteria.Next);
            if (rejectMove)
            {
              rejectMove = MediaStorageReader.MoveNextSequence();
            }
            else
            {
              // If MoveTo finds nothing for the time, the reader restarts at the first stored data
              // instead.
              rejectMove = MediaStorageReader.MoveFirst();
            }

            if (rejectMove)
            {
              mediaResponse = MediaStorageReader.ReadMediaData();
            }
          }
          else
          {
            rejectMove = MediaStorageReader.MoveNextSequence();
            if (rejectMove)
            {
              mediaResponse = MediaStorageReader.ReadMediaData();
            }
          }

          // Covers both a failed move and a read that returned null. The client then receives the
          // newest data instead of an empty reply.
          if (mediaResponse == null)
          {
            rejectMove = MediaStorageReader.MoveLast();
            if (rejectMove)
            {
              mediaResponse = MediaStorageReader.ReadMediaData();
            }
          }

          if (mediaResponse != null && (_useBrowseLayer | flag))
          {
            // The same HandleNext call with false is used by the previous-sequence handler below.
            FrameBrowseLayer.FrameInfo frame = FrameBrowseLayer.HandleNext(mediaResponse.Gop, mediaResponse.DtPrev, mediaResponse.DtNext, mediaResponse.RecordSeqNo, mediaResponse.MotionLevel, false);
            WriteBrowseFrameOnlyResponse(str, requestCompressionRate, frame);
          }
          else
          {
            WriteBrowseGopResponse(str, mediaResponse);
          }
        }
        finally
        {
          mediaResponse?.Dispose();
        }
      }
      catch (MediaStorageReaderException ex)
      {
        HandleMediaStorageReaderException("NextSequenceCommand error", ex);
      }
    }

    /// <summary>
    /// Mirror of HandleNextSequence that walks backwards. Without a time it steps back one sequence
    /// from the current position, and with nothing readable it falls back to the first stored data.
    /// </summary>
    private void HandlePreviousSequence(XmlElement methodcall)
    {
      Logger.LogDebug("HandlePreviousSequence");
      string? str = methodcall["requestid"]!.InnerText;
      if (!_recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(
            _activeSTI,
            _deviceSecurityBrowse,
            _requestedFeedId,
            out bool terminateSession
          ))
      {
        DoBrowseDenied(str, terminateSession);
        return;
      }

      int requestCompressionRate = ReadRequestCompressionRate(methodcall);
      bool flag = ReencodeToJpeg(requestCompressionRate);
      DateTime dateTime = new DateTime(0L);
      long rejectSeqNo = 0L;
      XmlElement? method = methodcall["time"];
      if (method != null)
      {
        string s = method.InnerText;
        rejectSeqNo = Convert.ToInt64(s, CultureInfo.InvariantCulture);
        dateTime = ConvertEpochTime.EpochTime2DateTime(rejectSeqNo);
      }

      if (_connection.IsTraceEnabled)
      {
        if (method != null)
        {
          string debugText = string.Format(CultureInfo.InvariantCulture, "PrevSeq: {0:yyyy-MM-dd HH:mm:ss.fff} ({1})", dateTime, rejectSeqNo);
          _connection.TraceWriteDebug(debugText);
        }
        else
        {
          _connection.TraceWriteDebug("PrevSeq: (no time)");
        }
      }

      try
      {
        bool rejectMove = false;
        IMediaResponse? mediaResponse = null;
        try
        {
          if (method != null)
          {
            // When MoveTo succeeds the reader then steps one sequence back, so the reply comes
            // from the sequence before the position MoveTo found.
            rejectMove = MediaStorageReader.MoveTo(dateTime, RequestMediaSearchCriteria.Previous);
            if (rejectMove)
            {
              rejectMove = MediaStorageReader.MovePreviousSequence();
            }
            else
            {
              // When the time search fails, the reader goes to the last data, back one sequence,
              // then forward one. It lands where MoveNextSequence places it after the previous
              // sequence, not on the last frame. With only one sequence, MovePreviousSequence
              // fails, nothing is read, and the MoveFirst fallback below applies.
              rejectMove = MediaStorageReader.MoveLast();
              if (rejectMove)
              {
                rejectMove = MediaStorageReader.MovePreviousSequence();
                if (rejectMove)
                {
                  rejectMove = MediaStorageReader.MoveNextSequence();
                }
              }
            }

            if (rejectMove)
            {
              mediaResponse = MediaStorageReader.ReadMediaData();
            }
          }
          else
          {
            rejectMove = MediaStorageReader.MovePreviousSequence();
            if (rejectMove)
            {
              mediaResponse = MediaStorageReader.ReadMediaData();
            }
          }

          // Fallback for a failed move or empty read, so the client still gets the oldest data.
          if (mediaResponse == null)
          {
            rejectMove = MediaStorageReader.MoveFirst();
            if (rejectMove)
            {
              mediaResponse = MediaStorageReader.ReadMediaData();
            }
          }

          if (mediaResponse != null && (_useBrowseLayer | flag))
          {
            FrameBrowseLayer.FrameInfo frame = FrameBrowseLayer.HandleNext(mediaResponse.Gop, mediaResponse.DtPrev, mediaResponse.DtNext, mediaResponse.RecordSeqNo, mediaResponse.MotionLevel, false);
            WriteBrowseFrameOnlyResponse(str, requestCompressionRate, frame);
          }
          else
          {
            WriteBrowseGopResponse(str, mediaResponse);
          }
        }
        finally
        {
          mediaResponse?.Dispose();
        }
      }
      catch (MediaStorageReaderException ex)
      {
        HandleMediaStorageReaderException("PreviousSequenceCommand error", ex);
      }
    }

    /// <summary>
    /// Shared exit for storage failures: logs a warning, then always throws an HTTP 400. When the
    /// exception asks for WaitOnRetry, the calling thread first blocks for 3 seconds, which delays
    /// the error reply.
    /// </summary>
    private static void HandleMediaStorageReaderException(string msg, MediaStorageReaderException ex)
    {
      Logger.LogWarning("{Msg}: {Exception}", msg, ex);
      if (ex.WaitOnRetry)
      {
        Thread.Sleep(TimeSpan.FromSeconds(3.0));
      }

      throw new WebHttpException(400, ExceptionMessage.ErrorReadingMedia());
    }

    /// <summary>
    /// Forwards to the ulong overload after a cast.
    /// </summary>
    private void IncBrowsePerformaceCounters(int dataSize, int frameCount = 1)
    {
      IncBrowsePerformaceCounters((ulong)dataSize, frameCount);
    }

    /// <summary>
    /// Updates both the per-connection counters, which may be null and are skipped then, and the
    /// web-server-wide counters. Each call adds frameCount to the FPS counters, one to the GOP
    /// counters and dataSize to the BPS counters; for example, a 5-frame block of 40000 bytes adds
    /// 5, 1 and 40000.
    /// </summary>
    private void IncBrowsePerformaceCounters(ulong dataSize, int frameCount = 1)
    {
      _pcFPSHandleGoto?.IncrementBy(frameCount);
      _pcGOPHandleGoto?.Increment();
      _pcBPSHandleGoto?.IncrementBy((long)dataSize);
      _webServerPerformanceCounters.FpsHandleGoto?.IncrementBy(frameCount);
      _webServerPerformanceCounters.GopHandleGoto?.Increment();
      _webServerPerformanceCounters.BpsHandleGoto?.IncrementBy((long)dataSize);
    }

    /// <summary>
    /// Live-feed counterpart: each call counts one frame and dataSize bytes, with no GOP counter.
    /// </summary>
    private void IncLivePerformanceCounters(ulong dataSize)
    {
      _pcFPSLiveFeed?.Increment();
      _pcBPSLiveFeed?.IncrementBy((long)dataSize);
      _webServerPerformanceCounters.FpsLiveFeed?.Increment();
      _webServerPerformanceCounters.BpsLiveFeed?.IncrementBy((long)dataSize);
    }

    /// <summary>
    /// Writes the denial to the audit log, closes the connection only when the security check asked
    /// for it, and still answers the request id with null data.
    /// </summary>
    private void DoBrowseDenied(string requestid, bool terminateSession)
    {
      AuditLogBrowseDenied();
      if (terminateSession)
      {
        _connection.SignalClose();
      }

      WriteBrowseNullDataToStream(requestid);
    }

    /// <summary>
    /// Returns true when no time restriction applies, or when the data lies wholly inside the
    /// allowed window. Both bounds are inclusive. For example, with a window of 10:00 to 11:00,
    /// data from 10:30 to 11:30 gives false because its end is past _timeLimitEnd.
    /// </summary>
    private bool CheckTimeRestriction(DateTime dataStartTime, DateTime dataEndTime)
    {
      bool flag = true;
      if (_timeRestricted && (dataStartTime < _timeLimitStart || _timeLimitEnd < dataEndTime))
      {
        flag = false;
      }

      return flag;
    }

    /// <summary>
    /// Only the exact, case-sensitive text "yes" turns this on; a missing element or any other text
    /// gives false.
    /// </summary>
    private static bool HandleSequenceNumber(XmlElement methodcall)
    {
      bool flag = false;
      XmlElement? xmlElement = methodcall["includesequencenumber"];
      if (xmlElement != null)
      {
        flag = xmlElement.InnerText == "yes";
      }

      return flag;
    }

    /// <summary>
    /// Returns 100 when no compressionrate element is present. Non-numeric text throws
    /// FormatException to the caller.
    /// </summary>
    private static int ReadRequestCompressionRate(XmlElement methodcall)
    {
      int num = 100;
      XmlElement? xmlElement = methodcall["compressionrate"];
      if (xmlElement != null)
      {
        num = Convert.ToInt32(xmlElement.InnerText, CultureInfo.InvariantCulture);
      }

      return num;
    }

    /// <summary>
    /// Let client hint on what jpeg compression to use.
    /// If _alwaysStdJpeg is true use this instead (for backwards compatibility)
    /// </summary>
    public bool ReencodeToJpeg(int compressionRate)
    {
      // For example, a rate of 75 gives true; a rate of 100 gives false unless _alwaysStdJpeg
      // forces re-encoding.
      return compressionRate != 100 || _alwaysStdJpeg;
    }

    /// <summary>
    /// Handles the plain PTZ command: "home" or a relative step in one of the named directions or
    /// zoom. Without a session, DEVICEPTZCONTROL permission or a priority value, the client only
    /// gets an empty ptz acknowledgement and the camera is not moved.
    /// </summary>
    private void HandlePtz(XmlElement methodcall)
    {
      string? str = methodcall["requestid"]!.InnerText;
      if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZCONTROL", _requestedFeedId))
      {
        WriteMethodResponse(str, "ptz", null);
      }
      else
      {
        // The priority is fetched as a boxed int and passed to every PTZ call. A null result means
        // no priority is defined for this user and device, which blocks the move.
        object? attributeValue = _recorderEnvironment.SecurityProvider.GetDeviceAttributeValue(typeof(int), _activeSTI.Identity, "DEVICEPTZPRIORITY", _requestedFeedId);
        if (attributeValue == null)
        {
          WriteMethodResponse(str, "ptz", null);
        }
        else
        {
          try
          {
            string innerText = methodcall["ptzcommand"]!.InnerText;
            if (innerText == "home")
            {
              _recorderEnvironment.PtzProvider.MoveHome(_requestedFeedId, (int)attributeValue, _activeSTI.Identity, _connection.RemoteIPAddress);
              // The audit entries are written only for a known, started device. The entry goes to
              // both the LogManager and the AuditAndSystemLogger, so any new audit field must be
              // added in both calls.
              if (_device != null && _device.IsStarted)
              {
                LogEntryAudit logEntryAudit = LogEntryAuditFactory.AuditPtzMoveHome(_requestedFeedId, _device.Name, RecorderInfo.DisplayName, _activeSTI.Identity.DomainAccountName, _connection.RemoteIPAddress);
                _recorderEnvironment.LogManager.AddLogEntry(logEntryAudit);
                LogEntryId auditPtzMoveHome = LogEntryId.AuditPtzMoveHome;
                string name = _device.Name;
                string displayName = RecorderInfo.DisplayName;
                ResourceType resourceType = ResourceType.Device;
                SourceType sourceType = SourceType.User;
                string remoteIpaddress = _connection.RemoteIPAddress;
                string domainAccountName = _activeSTI.Identity.DomainAccountName;
                AuditType auditType = AuditType.MoveDeviceOperation;
                AccessGranted accessGranted = AccessGranted.Granted;
                _recorderEnvironment.AuditAndSystemLogger.Log(auditPtzMoveHome, _requestedFeedId, name, displayName, resourceType, sourceType, remoteIpaddress, domainAccountName, auditType, accessGranted, () => LogDefinitions.AuditPTZMoveHome);
              }
            }
            else
            {
              // Home is only the default for logging. A command text that matches no case leaves
              // the relative arguments untouched, yet MoveRelative is still called and the audit
              // reports Home.
              MoveDirection moveDirection1 = MoveDirection.Home;
              PtzRelativeArgs ptzRelativeArgs = new PtzRelativeArgs();
              switch (innerText)
              {
                case "up":
                  ptzRelativeArgs.MoveUp();
                  moveDirection1 = MoveDirection.Up;
                  break;
                case "down":
                  ptzRelativeArgs.MoveDown();
                  moveDirection1 = MoveDirection.Down;
                  break;
                case "left":
                  ptzRelativeArgs.MoveLeft();
                  moveDirection1 = MoveDirection.Left;
                  break;
                case "right":
                  ptzRelativeArgs.MoveRight();
                  moveDirection1 = MoveDirection.Right;
                  break;
                case "upleft":
                  ptzRelativeArgs.MoveUpLeft();
                  moveDirection1 = MoveDirection.LeftUp;
                  break;
                case "upright":
                  ptzRelativeArgs.MoveUpRight();
                  moveDirection1 = MoveDirection.RightUp;
                  break;
                case "downleft":
                  ptzRelativeArgs.MoveDownLeft();
                  moveDirection1 = MoveDirection.LeftDown;
                  break;
                case "downright":
                  ptzRelativeArgs.MoveDownRight();
                  moveDirection1 = MoveDirection.RightDown;
                  break;
                case "zoomin":
                  ptzRelativeArgs.MoveZoomIn();
                  moveDirection1 = MoveDirection.ZoomIn;
                  break;
                case "zoomout":
                  ptzRelativeArgs.MoveZoomOut();
                  moveDirection1 = MoveDirection.ZoomOut;
                  break;
              }

              // The relative move is sent with the caller's priority, identity and address, which
              // the provider receives together with the feed id.
              _recorderEnvironment.PtzProvider.MoveRelative(_requestedFeedId, (int)attributeValue, ptzRelativeArgs, _activeSTI.Identity, _connection.RemoteIPAddress);
              if (_device != null && _device.IsStarted)
              {
                LogEntryAudit logEntryAudit = LogEntryAuditFactory.AuditPtzMoveZoomButtonsActivated(_requestedFeedId, _device.Name, LogManagerBase.CreatePtzMoveDirectionResourceString(moveDirection1), RecorderInfo.DisplayName, _activeSTI.Identity.DomainAccountName, _connection.RemoteIPAddress);
                _recorderEnvironment.LogManager.AddLogEntry(logEntryAudit);
                LogEntryId auditPtzMoveZoomButtonsActivated = LogEntryId.AuditPtzMoveZoomButtonsActivated;
                string name = _device.Name;
                string displayName = RecorderInfo.DisplayName;
                ResourceType resourceType = ResourceType.Device;
                SourceType sourceType = SourceType.User;
                string remoteIpaddress = _connection.RemoteIPAddress;
                string domainAccountName = _activeSTI.Identity.DomainAccountName;
                AuditType auditType = AuditType.MoveDeviceOperation;
                AccessGranted accessGranted = AccessGranted.Granted;
                _recorderEnvironment.AuditAndSystemLogger.Log(auditPtzMoveZoomButtonsActivated, _requestedFeedId, name, displayName, resourceType, sourceType, remoteIpaddress, domainAccountName, auditType, accessGranted, () => LogDefinitions.AuditPTZMoveZoomButtonsActivated, LogManagerBase.CreatePtzMoveDirectionResourceString(moveDirection1));
              }
            }
          }
          catch (PtzException)
          {
          }

          // Reached after a successful move and after a swallowed PtzException, so the client
          // always gets the same empty acknowledgement.
          WriteMethodResponse(str, "ptz", null);
        }
      }
    }

    /// <summary>
    /// Centres the camera on a point given in a reference frame size, with an optional zoom.
    /// Permission or priority failures and PtzException all end in the same empty ptzcenter
    /// acknowledgement.
    /// </summary>
    private void HandlePtzCenter(XmlElement methodcall)
    {
      string? str = methodcall["requestid"]!.InnerText;
      try
      {
        if (_activeSTI != null && _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZCONTROL", _requestedFeedId))
        {
          object? attributeValue = _recorderEnvironment.SecurityProvider.GetDeviceAttributeValue(typeof(int), _activeSTI.Identity, "DEVICEPTZPRIORITY", _requestedFeedId);
          if (attributeValue != null)
          {
            // A missing element or non-numeric text throws an exception other than PtzException.
            // That exception escapes this method and no acknowledgement is written.
            double num1 = double.Parse(methodcall["refwidth"]!.InnerText, NumberFormatInfo.InvariantInfo);
            double num2 = double.Parse(methodcall["refheight"]!.InnerText, NumberFormatInfo.InvariantInfo);
            double x = double.Parse(methodcall["centerx"]!.InnerText, NumberFormatInfo.InvariantInfo);
            double y = double.Parse(methodcall["centery"]!.InnerText, NumberFormatInfo.InvariantInfo);
            // The zoom arrives scaled by 1000; for example, 2500 becomes 2.5. A negative result is
            // logged below as "zoom not specified".
            double zoom = double.Parse(methodcall["zoom"]!.InnerText, NumberFormatInfo.InvariantInfo) / 1000.0;
            _recorderEnvironment.PtzProvider.CenterOnPositionInView(_requestedFeedId, (int)attributeValue, x, y, num1, num2, zoom, _activeSTI.Identity, _connection.RemoteIPAddress);
            // Unlike the other PTZ handlers, this audit requires only a known device, not a
            // started one.
            if (_device != null)
            {
              string str1 = zoom < 0.0 ? Resources.PtzZoomLevelNotSpecified : zoom.ToString(CultureInfo.InvariantCulture);
              LogEntryAudit logEntryAudit = LogEntryAuditFactory.AuditPtzMoveCenterZoomAbsolutePositioned(_requestedFeedId, _device.Name, num1.ToString(CultureInfo.InvariantCulture), num2.ToString(CultureInfo.InvariantCulture), x.ToString(CultureInfo.InvariantCulture), y.ToString(CultureInfo.InvariantCulture), str1, RecorderInfo.DisplayName, _activeSTI.Identity.DomainAccountName, _connection.RemoteIPAddress);
              _recorderEnvironment.LogManager.AddLogEntry(logEntryAudit);
              LogEntryId zoomAbsolutePositioned = LogEntryId.AuditPtzMoveCenterZoomAbsolutePositioned;
              string name = _device.Name;
              string displayName = RecorderInfo.DisplayName;
              ResourceType resourceType = ResourceType.Device;
              SourceType sourceType = SourceType.User;
              string remoteIpaddress = _connection.RemoteIPAddress;
              string domainAccountName = _activeSTI.Identity.DomainAccountName;
              AuditType auditType = AuditType.MoveDeviceOperation;
              AccessGranted accessGranted = AccessGranted.Granted;
              _recorderEnvironment.AuditAndSystemLogger.Log(zoomAbsolutePositioned, _requestedFeedId, name, displayName, resourceType, sourceType, remoteIpaddress, domainAccountName, auditType, accessGranted, () => LogDefinitions.AuditPTZMoveCenterZoomAbsolutePositioned, num1.ToString(CultureInfo.InvariantCulture), num2.ToString(CultureInfo.InvariantCulture), x.ToString(CultureInfo.InvariantCulture), y.ToString(CultureInfo.InvariantCulture), str1);
            }
          }
        }
      }
      catch (PtzException)
      {
      }

      WriteMethodResponse(str, "ptzcenter", null);
    }

    /// <summary>
    /// Zooms the camera onto a rectangle given with the reference width and height, with the same
    /// permission, priority and acknowledgement rules as HandlePtzCenter.
    /// </summary>
    private void HandlePtzRectangle(XmlElement methodcall)
    {
      string? str = methodcall["requestid"]!.InnerText;
      try
      {
        if (_activeSTI != null && _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZCONTROL", _requestedFeedId))
        {
          object? attributeValue = _recorderEnvironment.SecurityProvider.GetDeviceAttributeValue(typeof(int), _activeSTI.Identity, "DEVICEPTZPRIORITY", _requestedFeedId);
          if (attributeValue != null)
          {
            double num1 = double.Parse(methodcall["refwidth"]!.InnerText, NumberFormatInfo.InvariantInfo);
            double num2 = double.Parse(methodcall["refheight"]!.InnerText, NumberFormatInfo.InvariantInfo);
            double left = double.Parse(methodcall["left"]!.InnerText, NumberFormatInfo.InvariantInfo);
            double top = double.Parse(methodcall["top"]!.InnerText, NumberFormatInfo.InvariantInfo);
            double right = double.Parse(methodcall["right"]!.InnerText, NumberFormatInfo.InvariantInfo);
            double bottom = double.Parse(methodcall["bottom"]!.InnerText, NumberFormatInfo.InvariantInfo);
            // The provider takes the corners as left, top, right, bottom, while the audit calls
            // below take left, right, top, bottom. Keep the two orders distinct when editing.
            _recorderEnvironment.PtzProvider.CenterAndZoomToRectangle(_requestedFeedId, (int)attributeValue, left, top, right, bottom, num1, num2, _activeSTI.Identity, _connection.RemoteIPAddress);
            if (_device != null && _device.IsStarted)
            {
              LogEntryAudit logEntryAudit = LogEntryAuditFactory.AuditPtzRectangleZoom(_requestedFeedId, _device.Name, num1.ToString(CultureInfo.InvariantCulture), num2.ToString(CultureInfo.InvariantCulture), left.ToString(CultureInfo.InvariantCulture), right.ToString(CultureInfo.InvariantCulture), top.ToString(CultureInfo.InvariantCulture), bottom.ToString(CultureInfo.InvariantCulture), RecorderInfo.DisplayName, _activeSTI.Identity.DomainAccountName, _connection.RemoteIPAddress);
              _recorderEnvironment.LogManager.AddLogEntry(logEntryAudit);
              LogEntryId ptzRectangleZoom = LogEntryId.AuditPtzRectangleZoom;
              string name = _device.Name;
              string displayName = RecorderInfo.DisplayName;
              ResourceType resourceType = ResourceType.Device;
              SourceType sourceType = SourceType.User;
              string remoteIpaddress = _connection.RemoteIPAddress;
              string domainAccountName = _activeSTI.Identity.DomainAccountName;
              AuditType auditType = AuditType.MoveDeviceOperation;
              AccessGranted accessGranted = AccessGranted.Granted;
              _recorderEnvironment.AuditAndSystemLogger.Log(ptzRectangleZoom, _requestedFeedId, name, displayName, resourceType, sourceType, remoteIpaddress, domainAccountName, auditType, accessGranted, () => LogDefinitions.AuditPTZRectangleZoom, num1.ToString(CultureInfo.InvariantCulture), num2.ToString(CultureInfo.InvariantCulture), left.ToString(CultureInfo.InvariantCulture), right.ToString(CultureInfo.InvariantCulture), top.ToString(CultureInfo.InvariantCulture), bottom.ToString(CultureInfo.InvariantCulture));
            }
          }
        }
      }
      catch (PtzException)
      {
      }

      WriteMethodResponse(str, "ptzrectangle", null);
    }

    /// <summary>
    /// Sends each child of the commandlist element to the joystick interface as raw inner XML, in
    /// document order. A PTZ session is registered once at least one command has gone through.
    /// </summary>
    private void HandlePtzCommand(XmlElement methodcall)
    {
      string? str = methodcall["requestid"]!.InnerText;
      try
      {
        if (_activeSTI != null && _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZCONTROL", _requestedFeedId))
        {
          object? attributeValue = _recorderEnvironment.SecurityProvider.GetDeviceAttributeValue(typeof(int), _activeSTI.Identity, "DEVICEPTZPRIORITY", _requestedFeedId);
          if (attributeValue != null)
          {
            bool flag = false;
            try
            {
              XmlNodeList childNodes = methodcall["commandlist"]!.ChildNodes;
              foreach (XmlNode xmlNode in childNodes)
              {
                string xml = xmlNode.InnerXml;
                _recorderEnvironment.PtzProvider.MoveJoystick(_requestedFeedId, (int)attributeValue, xml, _activeSTI.Identity, _connection.RemoteIPAddress);
                // Set after a command succeeds, so a failure on the first command registers no
                // session.
                flag = true;
              }
            }
            finally
            {
              // Runs in finally, so a session is registered even when a later command throws after
              // an earlier one succeeded. An empty or missing list registers nothing.
              if (flag && _device != null && _device.IsStarted)
              {
                PtzSessionLogger.Instance.RegisterPtzSessionInfo(_recorderEnvironment, _activeSTI.Identity.DomainAccountName, _device.Id, (int)attributeValue, _connection.RemoteIPAddress, _device.Name, RecorderInfo.DisplayName);
              }
            }
          }
        }
      }
      catch (PtzException)
      {
      }

      WriteMethodResponse(str, "ptzcommand", null);
    }

    /// <summary>
    /// Moves the camera to a named preset. Unlike the other PTZ handlers, a device that is not
    /// started or has no PTZ support throws an HTTP 400 instead of returning an empty
    /// acknowledgement. PtzException is not caught here, so provider failures also escape.
    /// </summary>
    private void HandlePreset(XmlElement methodcall)
    {
      string? str = methodcall["requestid"]!.InnerText;
      // Presets use their own DEVICEPTZPRESETS permission, but the same DEVICEPTZPRIORITY
      // attribute as the move commands.
      if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZPRESETS", _requestedFeedId))
      {
        WriteMethodResponse(str, "preset", null);
      }
      else
      {
        object? attributeValue = _recorderEnvironment.SecurityProvider.GetDeviceAttributeValue(typeof(int), _activeSTI.Identity, "DEVICEPTZPRIORITY", _requestedFeedId);
        if (attributeValue == null)
        {
          WriteMethodResponse(str, "preset", null);
        }
        else
        {
          // These checks make _device non-null and started for the rest of the method, which the
          // audit code below relies on.
          if (_device != null && _device.IsStarted)
          {
            if (!_device.IsPtzDevice)
            {
              throw new WebHttpException(400, ExceptionMessage.DeviceNotPtzDevice(_requestedFeedId.ToString()));
            }
          }
          else
          {
            throw new WebHttpException(400, ExceptionMessage.DeviceNotFound(_requestedFeedId.ToString()));
          }

          string str1 = methodcall["presetname"]!.InnerText;
          // A name ending in a bracketed number, such as "Entrance [#3]", is reduced to "3" before
          // it is passed on. A bare "[#3]" does not match, because at least one character must
          // come before the bracket.
          System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(str1, "^.+\\[#(\\d+)\\]$");
          if (match.Success)
          {
            str1 = match.Groups[1].Value;
          }

          _recorderEnvironment.PtzProvider.GotoPreset(_requestedFeedId, (int)attributeValue, str1, _activeSTI.Identity, _connection.RemoteIPAddress);
          string operationDesc = str1;
          // For preset-capable devices, the audit shows the preset's own name from the
          // PresetHandler instead of the requested text.
          if (_device != null && _device.IsPresetDevice)
          {
            PtzPreset preset = _device.PresetHandler.GetPreset(str1);
            operationDesc = preset.Name;
          }

          LogEntryAudit logEntryAudit = LogEntryAuditFactory.AuditPtzMoveToPresetPosition(_requestedFeedId, _device.Name, operationDesc, RecorderInfo.DisplayName, _activeSTI.Identity.DomainAccountName, _connection.RemoteIPAddress);
          _recorderEnvironment.LogManager.AddLogEntry(logEntryAudit);
          LogEntryId preset1 = LogEntryId.AuditPtzMoveToPresetPosition;
          string name = _device.Name;
          string displayName = RecorderInfo.DisplayName;
          ResourceType resourceType = ResourceType.Device;
          SourceType sourceType = SourceType.User;
          string remoteIpaddress = _connection.RemoteIPAddress;
          string domainAccountName = _activeSTI.Identity.DomainAccountName;
          AuditType auditType = AuditType.MoveDeviceOperation;
          AccessGranted accessGranted = AccessGranted.Granted;
          _recorderEnvironment.AuditAndSystemLogger.Log(preset1, _requestedFeedId, name, displayName, resourceType, sourceType, remoteIpaddress, domainAccountName, auditType, accessGranted, () => LogDefinitions.AuditPTZMoveToPresetPosition, operationDesc);
          // The acknowledgement is written only after the move and both audit entries have
          // completed.
          WriteMethodResponse(str, "preset", null);
        }
      }
    }
  }
}
