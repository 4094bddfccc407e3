using System;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Util
{
/// <summary>
/// Provides common commands used in Media and Metadata SDK's
/// </summary>
public class InternalCommandService
{
    /// <summary>
    /// Allows you to set an special implementation of the InternalCommandService object.
    /// </summary>
    /// <remarks>
    /// Used by the PRIBEZO. Normally not used by plugins.
    /// It is common to replace _instance with a derived class in a static constructor
    /// and then use the Instance property to set it.
    /// </remarks>
    public static InternalCommandService Instance
    {
        // Returns whatever was last assigned, so a derived service installed through the setter
        // replaces this default for every caller that goes through Instance.
        get { return _instance; }
        // Nothing stops null from being assigned here; the methods that forward through Instance
        // would then throw a NullReferenceException instead of a DRARIVELException.
        set { _instance = value; }
    }
    /// <summary>
    /// Starts as this base class, so until something else is installed, every call ends in
    /// HandleNotImplemented or in a fixed default value.
    /// </summary>
    private static InternalCommandService _instance = new InternalCommandService();

    /// <summary>
    /// Gets a value indicating whether the service was correct initialized.
    /// </summary>
    /// <value><c>true</c> if service was initialized; otherwise, <c>false</c>.</value>
    public virtual bool Initialized
    {
        // Always false in this base class; only a derived service that really works should report
        // true.
        get { return false; }
    }

    /// <summary>
    /// Gets available sequence types for the specified device.
    /// </summary>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <returns>Available types or null if an error occurred</returns>
    public virtual SequenceType[] SequencesGetTypes(FQID deviceFQID)
    {
        // Always throws, so the return below is reached only when a derived class overrides this
        // method.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets available sequence types for the specified device.
    /// </summary>
    /// <param name="resultCallbackHandler">Delegate that will receive the results</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="asyncState">The async state.</param>
    public virtual void AsyncSequencesGetTypes(FQID deviceFQID, object asyncState, AsyncCallbackHandler resultCallbackHandler)
    {
        // The callback is never invoked because HandleNotImplemented throws first; callers get the
        // exception on their own thread and no asynchronous result.
        HandleNotImplemented();
    }

    /// <summary>
    /// Delegate description for asynchronous SequencesGetAroundWithSpan
    /// </summary>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="asyncState">An object provided by the caller of SequencesGetAroundWithSpan that is returned with the result.</param>
    /// <param name="resultCallbackHandler">Delegate that will receive the results</param>
    /// <param name="sequenceType">Type of the sequence.</param>
    /// <param name="centerTime">The center time.</param>
    /// <param name="maxTimeBefore">The max time before.</param>
    /// <param name="maxCountBefore">The max count before.</param>
    /// <param name="maxTimeAfter">The max time after.</param>
    /// <param name="maxCountAfter">The max count after.</param>
    public virtual void AsyncSequencesGetAroundWithSpan(FQID deviceFQID, object asyncState, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, AsyncCallbackHandler resultCallbackHandler)
    {
        // Throws at once instead of returning through resultCallbackHandler, so asyncState is
        // never handed back.
        HandleNotImplemented();
    }

    /// <summary>
    /// Gets sequence entries near the specified time from the specified device.
    /// </summary>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="sequenceType">Type of the sequence.</param>
    /// <param name="centerTime">The center time.</param>
    /// <param name="maxTimeBefore">The max time before.</param>
    /// <param name="maxCountBefore">The max count before.</param>
    /// <param name="maxTimeAfter">The max time after.</param>
    /// <param name="maxCountAfter">The max count after.</param>
    /// <returns>Array of any available records around the specified time or null if an error occurred</returns>
    public virtual SequenceEntry[] SequencesGetAroundWithSpan(FQID deviceFQID, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
    {
        // Throws in every case here; the null return is kept only so the method compiles, and it
        // matches the documented error result for overrides.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets sequence entries near the specified time from the specified device.
    /// </summary>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="sequenceType">Type of the sequence.</param>
    /// <param name="centerTime">The center time.</param>
    /// <param name="maxTimeBefore">The max time before.</param>
    /// <param name="maxCountBefore">The max count before.</param>
    /// <param name="maxTimeAfter">The max time after.</param>
    /// <param name="maxCountAfter">The max count after.</param>
    /// <param name="throwException">if set to <c>true</c> any error will throw a DRARIVELException, otherwise an error will return null</param>
    /// <returns>
    /// Array of any available records around the specified time
    /// </returns>
    public virtual SequenceEntry[] SequencesGetAroundWithSpan(FQID deviceFQID, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore,
                                                              TimeSpan maxTimeAfter, int maxCountAfter, bool throwException)
    {
        // throwException is ignored; error behaviour is whatever the seven-argument overload does,
        // which in this base class is always a throw.
        return SequencesGetAroundWithSpan(deviceFQID, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
    }

    /// <summary>
    /// Connects to the device to export images.
    /// </summary>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <returns>If device connection were successful a sessionId will be returned, otherwise null will be returned.</returns>
    public virtual object ImageExporterConnect(FQID deviceFQID)
    {
        // The session id returned by overrides is an opaque object that later ImageExporter calls
        // take back as sessionId.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Connects to the device asking for images retrieved to be scaled to the specified width and height.
    /// </summary>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <returns>If device connection were successful a sessionId will be returned, otherwise null will be returned.</returns>
    public virtual object ImageExporterConnect(FQID deviceFQID, int width, int height)
    {
        // Scaled connect with no format; the keepAspectRatio and fillSpace overloads fall back to
        // this one.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Connects to the device asking for images retrieved to be scaled to the specified width and height.
    /// </summary>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="format">Bitmap format to be used.</param>
    /// <returns>If device connection were successful a sessionId will be returned, otherwise null will be returned.</returns>
    public virtual object ImageExporterConnect(FQID deviceFQID, int width, int height, BitmapFormat format)
    {
        // Bitmap-format connect; the overload that also takes aspect and fill flags drops those
        // flags and forwards here.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Connect to specified media server storage archive asking for images retrieved to be scaled to the specified width and height.
    /// </summary>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="keepAspectRatio">if set to <c>true</c> the image will keep the aspect ratio by adding background color areas.</param>
    /// <param name="fillSpace">if set to <c>true</c> the image will be expanded to always fill the space specified by the given width and height.</param>
    /// <returns>If device connection were successful a sessionId will be returned, otherwise null will be returned.</returns>
    public virtual object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace)
    {
        // Goes through Instance rather than this, so a replacement service installed later handles
        // the call. keepAspectRatio and fillSpace are dropped.
        return Instance.ImageExporterConnect(deviceFQID, width, height);
    }

    /// <summary>
    /// Connect to specified media server storage archive asking for images retrieved to be scaled to the specified width and height.
    /// </summary>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="keepAspectRatio">if set to <c>true</c> the image will keep the aspect ratio by adding background color areas.</param>
    /// <param name="fillSpace">if set to <c>true</c> the image will be expanded to always fill the space specified by the given width and height.</param>
    /// <param name="allowUspcaling">If set to <c>false</c> images will not be scaled up in size beyond the originally received image size.</param>
    /// <returns>
    /// If device connection were successful a sessionId will be returned, otherwise null will be returned.
    /// </returns>
    public virtual object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace, bool allowUspcaling)
    {
        // allowUspcaling is dropped; the call forwards to the five-argument overload on Instance,
        // which in turn forwards to the three-argument one.
        return Instance.ImageExporterConnect(deviceFQID, width, height, keepAspectRatio, fillSpace);
    }

    /// <summary>
    /// Connect to specified media server storage archive asking for images retrieved to be scaled to the specified width and height.
    /// </summary>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="keepAspectRatio">if set to <c>true</c> the image will keep the aspect ratio by adding background color areas.</param>
    /// <param name="fillSpace">if set to <c>true</c> the image will be expanded to always fill the space specified by the given width and height.</param>
    /// <param name="format">Bitmap format to be used.</param>
    /// <returns>If device connection were successful a sessionId will be returned, otherwise null will be returned.</returns>
    public virtual object ImageExporterConnect(FQID deviceFQID, int width, int height, bool keepAspectRatio, bool fillSpace, BitmapFormat format)
    {
        // keepAspectRatio and fillSpace are dropped; only the size and format reach the
        // four-argument overload on Instance.
        return Instance.ImageExporterConnect(deviceFQID, width, height, format);
    }

    /// <summary>
    /// Connects to the media server requesting export images with given parameters.
    /// </summary>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="media">A string describing exactly what should be delivered. (Generally: Basic or Extended)</param>
    /// <param name="requestSignatures">if set to <c>true</c> digital signatures will be sent along with the data.</param>
    /// <returns>If device connection were successful a sessionId will be returned, otherwise null will be returned.</returns>
    public virtual object ImageExporterConnect(FQID deviceFQID, String media, bool requestSignatures)
    {
        // The media string and the signature flag are not forwarded anywhere in this base class;
        // an override has to handle them.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Connects to the device to export PCM audio.
    /// </summary>
    /// <param name="pcmAudioConnectParameters">The PCM audio connect parameters.</param>
    /// <returns>If device connection were successful a sessionId will be returned, otherwise null will be returned.</returns>
    public virtual object PcmAudioConnect(InternalMediaService.PcmAudioConnectParams pcmAudioConnectParameters)
    {
        // Takes PCM settings as one parameters object; the defaults come from the
        // PcmAudioConnectParams constructor (1 channel, 8000 Hz, 16 bits).
        HandleNotImplemented();
        return null;
    }


    /// <summary>
    /// Disconnects the specified session.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    public virtual void ImageExporterDisconnect(Object sessionId)
    {
        // Throws even for a null or unknown session id, so cleanup code calling this on the base
        // service has to expect a DRARIVELException.
        HandleNotImplemented();
    }

    /// <summary>
    /// Gets an image from the specified device and time.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>JPEGData receive, or null if none could be received</returns>
    public virtual JPEGData ImageExporterJPEGGetAt(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Exact-time lookup; the Nearest and AtOrBefore variants differ only in how a time between
        // two frames is matched.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets an image from the specified device (closest to the time provided).
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>JPEGData receive, or null if none could be received</returns>
    public virtual JPEGData ImageExporterJPEGGetNearest(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Nearest may pick a frame before or after time, whereas AtOrBefore never looks past time.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets an image from the specified device and closest to the specified time as long as that is before or exact in time.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>JPEGData receive, or null if none could be received</returns>
    public virtual JPEGData ImageExporterJPEGGetAtOrBefore(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Throws here; an override returns null when no frame exists at or before time.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Runs a specified command and returns result in a JPEGData object.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="command">The command.</param>
    /// <returns>JPEGData receive, or null if none could be received</returns>
    /// Current commands are: "Next", "Previous" and "Wait"
    public virtual JPEGData ImageExporterCommand(Object sessionId, string command)
    {
        // The command is passed as a plain string; in this class "Next" and "Previous" are the
        // only values used by the other methods.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Specifies new time and direction to be used for continued GetAt or calls to the method ImageExporterCommand.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="time">Timestamp value.</param>
    /// <param name="direction">Direction value.</param>
    public virtual void ImageExporterGoTo(Object sessionId, System.DateTime time, string direction)
    {
        // Sets the playback position that later Command calls step from; it returns nothing, so
        // failure can only be signalled by an exception.
        HandleNotImplemented();
    }

    /// <summary>
    /// Specifies new time and direction to be used for continued GetAt or calls to the method ImageExporterCommand.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="time">Timestamp value.</param>
    /// <param name="direction">Direction value.</param>
    public virtual Boolean ImageExporterGoTo2(Object sessionId, System.DateTime time, string direction)
    {
        // Forwarded through Instance, so an overridden ImageExporterGoTo runs here; any exception
        // it throws propagates out of this method.
        Instance.ImageExporterGoTo(sessionId, time, direction);
        // Always returns true once ImageExporterGoTo returns without throwing; the result does not
        // come from the server.
        return true; // Ok value returned - not really verified.
    }

    /// <summary>
    /// Gets an image from the specified device and time.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>BitmapData receive, or null if none could be received</returns>
    public virtual BitmapData ImageExporterBitmapGetAt(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Same lookup as ImageExporterJPEGGetAt, but returns decoded bitmap data.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets an image from the specified device (closest to the time provided).
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>BitmapData receive, or null if none could be received</returns>
    public virtual BitmapData ImageExporterBitmapGetNearest(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Bitmap version of the nearest-frame lookup.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets an image from the specified device and closest to the specified time as long as that is before or exact in time.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>BitmapData receive, or null if none could be received</returns>
    public virtual BitmapData ImageExporterBitmapGetAtOrBefore(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Bitmap version of the at-or-before lookup.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Runs a specified command and returns result in a JPEGData object.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="command">The command.</param>
    /// <returns>BitmapData receive, or null if none could be received</returns>
    /// Current commands are: "Next", "Previous" and "Wait"
    public virtual BitmapData ImageExporterBitmapCommand(Object sessionId, string command)
    {
        // Bitmap version of ImageExporterCommand; it takes the same command strings.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets images from the specified device and time (closest to the time provided).
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    public virtual RawVideoSourceDataList ImageExporterRawGetAt(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Without the header flag; GetBefore and GetAfter call this to position the session before
        // stepping.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets images from the specified device and time (closest to the time provided).
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <param name="withHeader">if set to <c>true</c> include the video header.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    public virtual RawVideoSourceDataList ImageExporterRawGetAt(Object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
    {
        // Header variant; the withHeader overloads of GetBefore and GetAfter position the session
        // through this method.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets raw images from the specified device (closest to the time provided).
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    public virtual RawVideoSourceDataList ImageExporterRawGetNearest(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Raw nearest-frame lookup without the header.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets raw images from the specified device (closest to the time provided).
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <param name="withHeader">if set to <c>true</c> include the video header.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    public virtual RawVideoSourceDataList ImageExporterRawGetNearest(Object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
    {
        // Raw nearest-frame lookup with the header flag.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets raw images from the specified device and closest to the specified time as long as that is before or exact in time.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    public virtual RawVideoSourceDataList ImageExporterRawGetAtOrBefore(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Raw at-or-before lookup without the header.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets raw image from the specified device and closest to the specified time as long as that is before or exact in time.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <param name="withHeader">if set to <c>true</c> include the video header.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    public virtual RawVideoSourceDataList ImageExporterRawGetAtOrBefore(Object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
    {
        // Raw at-or-before lookup with the header flag.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Runs a specified command and returns result in a RawVideoSourceData object.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="command">The command.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    /// Current commands are: "Next", "Previous" and "Wait"
    public virtual RawVideoSourceDataList ImageExporterRawCommand(Object sessionId, string command)
    {
        // Used by GetBefore and GetAfter with "Previous" and "Next" after the session has been
        // positioned.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Runs a specified command and returns result in a RawVideoSourceData object.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="command">The command.</param>
    /// <param name="withHeader">includes video header.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    /// Current commands are: "Next", "Previous" and "Wait"
    public virtual RawVideoSourceDataList ImageExporterRawCommand(Object sessionId, string command, bool withHeader)
    {
        // Header variant of the raw command.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets previous raw images from the specified device.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    public virtual RawVideoSourceDataList ImageExporterRawGetBefore(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Called only to move the session to time; its result is discarded. If it throws, the step
        // below never runs.
        Instance.ImageExporterRawGetAt(sessionId, deviceFQID, time);

        // Steps back one position from the frame just fetched, so the result is the one before
        // time, not the one at time.
        return Instance.ImageExporterRawCommand(sessionId, "Previous");
    }

    /// <summary>
    /// Gets previous raw images from the specified device.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <param name="withHeader">includes video header.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    public virtual RawVideoSourceDataList ImageExporterRawGetBefore(Object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
    {
        // Positions with the same withHeader flag as the step below, so both calls ask for the
        // same data shape.
        Instance.ImageExporterRawGetAt(sessionId, deviceFQID, time, withHeader);

        // Returns the frame before the positioned one, including the header when withHeader is
        // set.
        return Instance.ImageExporterRawCommand(sessionId, "Previous", withHeader);
    }

    /// <summary>
    /// Gets next raw images from the specified device.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    public virtual RawVideoSourceDataList ImageExporterRawGetAfter(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Positions the session at time; the returned data is thrown away.
        Instance.ImageExporterRawGetAt(sessionId, deviceFQID, time);

        // Steps forward from the positioned frame, so the result is strictly after the frame found
        // at time.
        return Instance.ImageExporterRawCommand(sessionId, "Next");
    }

    /// <summary>
    /// Gets the next raw images from the specified device.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <param name="withHeader">includes video header.</param>
    /// <returns>RawVideoSourceDataList receive, or null if none could be received</returns>
    public virtual RawVideoSourceDataList ImageExporterRawGetAfter(Object sessionId, FQID deviceFQID, DateTime time, bool withHeader)
    {
        // Positions with the header flag before stepping forward.
        Instance.ImageExporterRawGetAt(sessionId, deviceFQID, time, withHeader);

        // Next frame after the positioned one, with the header when withHeader is set.
        return Instance.ImageExporterRawCommand(sessionId, "Next", withHeader);
    }

    /// <summary>
    /// Gets a recording PCM audio session from the specified device and time.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>PcmAudioDataList receive, or null if none could be received</returns>
    public virtual PcmAudioDataList PcmAudioGetAt(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Audio counterpart of the exact-time lookup.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets a recording PCM audio session from the specified device (closest to the time provided).
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>PcmAudioDataList receive, or null if none could be received</returns>
    public virtual PcmAudioDataList PcmAudioGetNearest(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Audio nearest-sample lookup.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets a recording PCM audio session from the specified device and closest to the specified time as long as that is before or exact in time.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="deviceFQID">The device FQID.</param>
    /// <param name="time">The timestamp.</param>
    /// <returns>PcmAudioDataList receive, or null if none could be received</returns>
    public virtual PcmAudioDataList PcmAudioGetAtOrBefore(Object sessionId, FQID deviceFQID, DateTime time)
    {
        // Audio at-or-before lookup.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Runs a specified command and returns result in a PcmAudioDataList object.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="command">The command.</param>
    /// <returns>PcmAudioDataList object containing the result.</returns>
    /// Current commands are: "Next", "Previous"
    public virtual PcmAudioDataList PcmAudioCommand(Object sessionId, string command)
    {
        // Audio step command; per the doc, "Wait" is not among its commands.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Sets the security credentials to be used on subsequent calls for the session.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="token">The credentials to use.</param>
    public virtual void SetNewToken(Object sessionId, string token)
    {
        // Throws here, so a token refresh on the base service fails instead of being silently
        // ignored.
        HandleNotImplemented();
    }

    /// <summary>
    /// Sets a flag whether to show or mask masked areas in the current image.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="lifted">A boolean stating if masked partial areas should be shown in images (true) or not (false).</param>
    public virtual void SetRemovableMasksLifted(Object sessionId, bool lifted)
    {
        // does nothing in this environment
    }

    /// <summary>
    /// Sets the image after geometrical compensation (de-warping). There are two sides (width and height) planned
    /// for user control. If you specify 0 for either width or height, the corresponding native side of the transformed
    /// image will be calculated proportionally to the specific side that you specified.
    /// If you specify a value for the width and a value for the height where the proportion is not kept (as in the image
    /// is being distorted), the image will not be compensated for geometrical distortion. Either side is clamped to limits
    /// of [100, 1920 ]. If the specified size on either side would exceed 1920 on that side, then the image will not be
    /// transformed.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="width">The width to be applied to the image.</param>
    /// <param name="height">The height to be applied to the image.</param>
    public virtual void SetWidthHeight(Object sessionId, int width, int height)
    {
        // Throws, which differs from SetCustomData and SetDecoderWidthHeight; those quietly do
        // nothing.
        HandleNotImplemented();
    }

    /// <summary>
    /// Sets the width height.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="allowUpscaling">If set to <c>false</c> images will not be scaled up in size beyond the originally received image size.</param>
    public virtual void SetWidthHeight(Object sessionId, int width, int height, bool allowUpscaling)
    {
        // allowUpscaling is dropped; the call forwards to the three-argument overload on Instance.
        Instance.SetWidthHeight(sessionId, width, height);
    }

    /// <summary>
    /// Sets the crop rectangle.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public virtual void SetCropRectangle(Object sessionId, double x, double y, double width, double height)
    {
        // Throws in the base service; crop values are not checked here.
        HandleNotImplemented();
    }

    /// <summary>
    /// Sets the compression.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="quality">The quality to be applied to the image.</param>
    public virtual void SetCompression(Object sessionId, int quality)
    {
        // Throws in the base service; quality is not range-checked here.
        HandleNotImplemented();
    }
    /// <summary>
    /// Sets custom data that can be retrieved from the video.
    /// </summary>
    /// <param name="sessionId">Session id.</param>
    /// <param name="customData">The custom data that should be added.</param>
    public virtual void SetCustomData(Object sessionId, object customData)
    {
    }

    /// <summary>
    /// Sets the decoder value for width and height. This will make the throughput less hard on the server underlying layers.
    /// It will not affect the size any image if setWidthHeight have been called.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public virtual void SetDecoderWidthHeight(Object sessionId, int width, int height)
    {
    }

    //============== Export functionality ===========

    /// <summary>
    /// Creates the DBExporter object.
    /// </summary>
    /// <returns>An object used to instruct the server to assemble a DB file.</returns>
    /// A specified server/device should be connected before calling methods on this object.
    /// The interface description is currently only internal, as this feature is -not- generally supported!
    public virtual IDBExporter CreateDBExporter()
    {
        // Throws here, so the null return is reachable only from an override.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Creates the DBExporter object.
    /// </summary>
    /// <param name="blkFormat">if set to <c>true</c> something.</param>
    /// <returns>An object used to instruct the server to assemble a DB file.</returns>
    /// A specified server/device should be connected before calling methods on this object.
    /// The interface description is currently only internal, as this feature is -not- generally supported!
    public virtual IDBExporter CreateDBExporter(Boolean blkFormat)
    {
        // Throws here; blkFormat is not inspected.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Creates the AVIExporter object.
    /// </summary>
    /// <returns>An object used to instruct the server to assemble a AVI file.</returns>
    /// A specified server/device should be connected before calling methods on this object.
    /// The interface description is currently only internal, as this feature is -not- generally supported!
    public virtual IAVIExporter CreateAVIExporter()
    {
        // Throws here; the null return is reachable only from an override.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Creates the WAVExporter object.
    /// </summary>
    /// <returns>An object used to instruct the server to assemble a WAV file.</returns>
    /// A specified server/device should be connected before calling methods on this object.
    /// The interface description is currently only internal, as this feature is -not- generally supported!
    public virtual IWAVExporter CreateWAVExporter()
    {
        // Throws here; the null return is reachable only from an override.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Creates the MKVExporter object.
    /// </summary>
    /// <returns>An object used to instruct the server to assemble a MKV file.</returns>
    /// A specified server/device should be connected before calling methods on this object.
    /// The interface description is currently only internal, as this feature is -not- generally supported!
    public virtual IMKVExporter CreateMKVExporter()
    {
        // Throws here; the null return is reachable only from an override.
        HandleNotImplemented();
        return null;
    }

    ///<summary>
    /// create the ViewAndLayoutItem item of WorkSpace Plugin.
    ///</summary>
    ///<remarks>
    /// This is used only by the Client, but is defined here for correct use of the client. 
    ///</remarks>
    public virtual ViewAndLayoutItem CreateWorkSpaceViewAndLayoutItem(Guid workSpacePluginId)
    {
        // Returns null without throwing, unlike most members, so callers must handle null
        // themselves.
        return null;
    }

    /// <summary>
    /// Starts smart search.
    /// </summary>
    /// <param name="deviceFQID">FQID of the device (a camera) to do smart search for.</param>
    /// <param name="searchBeginTime">The search begin time given in the server time zone. When searching in time forward 'backward' flag is set to false) search begin time should be bigger than search end time.</param>
    /// When searching in reversed time (i.e. 'backward' flag is set to true) search begin time should be smaller than search end time.
    /// <param name="searchEndTime">The search end time given in the server time zone.</param>
    /// <param name="sensitivity">Sensitivity in percents.</param>
    /// <param name="searchInterval">Interval is the time interval between frames to do search on.</param>
    /// <param name="searchMask">Search mask.</param>
    /// <param name="ignoreInitialMotion">if set to <c>true</c> ignore initial motion.</param>
    /// <param name="resultMotionMaskSize">Indicate the size of the motion mask matrix that should be returned with the results.</param>
    /// <param name="throwExceptions">if set to <c>true</c> throw exceptions instead of returning a value in case of error.</param>
    public virtual Guid SmartSearchStart(FQID deviceFQID, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity,
                         TimeSpan searchInterval, SmartSearchMask searchMask, bool ignoreInitialMotion,
                         SmartSearchSize resultMotionMaskSize, bool throwExceptions)
    {
        // Throws whatever throwExceptions is; Guid.Empty would be the no-search result if this
        // line were reached.
        HandleNotImplemented();
        return Guid.Empty;
    }

    /// <summary>
    /// Cancels the smart search.
    /// </summary>
    /// <param name="deviceFQID">FQID of the device the smart search is started for.</param>
    /// <param name="smartSearchId">The smart search id.</param>
    /// <param name="throwExceptions">if set to <c>true</c> throw exceptions instead of returning a value in case of error.</param>
    public virtual void SmartSearchCancel(FQID deviceFQID, Guid smartSearchId, bool throwExceptions)
    {
        // Throws whatever throwExceptions is.
        HandleNotImplemented();
    }

    /// <summary>
    /// Gets the smart search status.
    /// </summary>
    /// <param name="deviceFQID">FQID of the device the smart search is started for.</param>
    /// <param name="smartSearchId">The smart search id.</param>
    /// <param name="throwExceptions">if set to <c>true</c> throw exceptions instead of returning a value in case of error.</param>
    /// <returns>The smart search status.</returns>
    public virtual SmartSearchStatus SmartSearchGetStatus(FQID deviceFQID, Guid smartSearchId, bool throwExceptions)
    {
        // Throws whatever throwExceptions is; null stands for no status.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Gets the smart search result.
    /// </summary>
    /// <param name="deviceFQID">FQID of the device the smart search is started for.</param>
    /// <param name="smartSearchId">The smart search id.</param>
    /// <param name="continueSearch">if set to <c>true</c> continue search.</param>
    /// <param name="throwExceptions">if set to <c>true</c> throw exceptions instead of returning a value in case of error.</param>
    /// <returns>The smart search result.</returns>
    public virtual SmartSearchResult SmartSearchGetResult(FQID deviceFQID, Guid smartSearchId, bool continueSearch, bool throwExceptions)
    {
        // Throws whatever throwExceptions is; null stands for no result.
        HandleNotImplemented();
        return null;
    }

    /// <summary>
    /// Shared by every unimplemented member; it always throws and never returns normally.
    /// </summary>
    private static void HandleNotImplemented()
    {
        // In a standalone process the usual cause is that Export initialization was never run, so
        // the message names that call.
        if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Standalone)
        {
            // Logs before throwing so the cause is recorded even if the caller catches and hides
            // the exception.
            EnvironmentManager.Instance.Log(true, "TryLoad", "VideoOS.Platform.SDK.Export.Environment.Initialize() not called.", null);
            // The message text must stay in step with the logged text above.
            throw new DRARIVELException(@"VideoOS.Platform.SDK.Export.Environment.Initialize() not called.");
        }

        // Any other environment type gets the generic message, because calling initialization
        // would not help there.
        throw new DRARIVELException(@"Method not supported for this Environment");
    }
}
}
