using System;
using System.Configuration;
using System.Globalization;
using System.Threading;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Definition;
using VideoOS.ICPDriver.Proxies.Recorder;
using VideoOS.Platform.Primitives;
using VideoOS.Toolkit;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Controls a physical device.
    /// It handles all communications between the driver and the device.
    /// It enables a user to control and retrieve data from a device.
    /// </summary>
    public sealed class ICPAudioOutputDeviceDriver: ICPMediaDeviceDriverBase, ISpeaker, IBrowseMedia
    {
        /// <summary>
        /// A frame must be longer than this header to carry any audio; a frame of exactly 42 bytes
        /// is rejected as empty.
        /// </summary>
        private const int _packetHeaderLength = 42; //Header length in bytes
        private Timer _disconnectTimer;
        private DirectSpeakerController _speakerController;
        /// <summary>
        /// Stays 100 until the first controller is created, when the app setting is read and
        /// clamped to the range 100 to 10000.
        /// </summary>
        private int _connectionTimeout = 100; //Recorder speaker keep-alive timeout: min-100ms

        /// <summary>
        /// Create instance of device driver
        /// </summary>
        /// <param name="deviceId">The guid that identifies the device instance.</param>
        /// <param name="parent">The parent driver.</param>
        /// <param name="deviceDefinition">The definition object which contains all definitions for the device driver.</param>
        /// <param name="settingsXml">The settings for the device.</param>
        /// <param name="tag">The tag that may contain any custom defined data.</param>
        public ICPAudioOutputDeviceDriver(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            // Created disarmed; PutFrame arms it as a one-shot, so the speaker is closed only
            // after frames stop arriving.
            _disconnectTimer = new Timer(DisconnectRemoteSpreaker, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Used to get the Device Type of this instance.
        /// </summary>
        public override string DeviceType
        {
            get { return "AudioOutput"; }
        }

        /// <summary>
        /// Writes one frame to the speaker.
        /// </summary>
        /// <param name="frame">The frame to write.</param>
        /// <returns>A flag to indicate if the frame was successfully written to the device. (a could not write frame could indicate buffer full)</returns>
        public bool PutFrame(IReadOnlyBuffer frame)
        {
            // Rejects null and header-only frames; returns false rather than throwing so the
            // caller can treat it as a failed write.
            if (frame == null || frame.Length < _packetHeaderLength + 1)
            {
                Log.LogError("ICPAudioOutputDeviceDriver.PutFrame() - Received empty frame.");
                return false;
            }

            try
            {
                InternalState state = DeviceState;
                // Frames sent while the device is in any other state are dropped and false is
                // returned.
                if (state == InternalState.Running || state == InternalState.Started)
                {
                    // The controller is created lazily on the first frame, which is also when the
                    // timeout setting gets read.
                    if (_speakerController == null)
                    {
                        CreateSpeakerController();
                    }
                    //Only connect to speaker if not currently busy
                    if (!_speakerController.Busy && !ConnectRemoteSpeaker())
                    {
                        return false; 
                    }

                    //Restart timer. Will disconnect if no PutFrame() is called in 500 ms.
                    _disconnectTimer.Change(500, Timeout.Infinite); 

                    //We need to convert the IReadOnlyBuffer to a byte array 
                    //because the controller requires an array.
                    byte[] buffer = new byte[frame.Length];
                    frame.CopyTo(0, buffer, 0, frame.Length);
                    _speakerController.SendData(buffer);
                    return true;
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown; every other exception is logged and turned
                // into a false return.
                throw;
            }
            catch (Exception e)
            {
                Log.LogException(e, "ICPAudioOutputDeviceDriver.PutFrame()");
            }
            return false;
        }

        private bool ConnectRemoteSpeaker()
        {
            // Blocks up to _connectionTimeout milliseconds; transmission is started only after a
            // successful connect.
            var isConnected = _speakerController.Connect(_connectionTimeout);
            if (isConnected)
            {
                _speakerController.TransmitStart();
                return isConnected;                
            }
            Log.LogError("ICPAudioOutputDeviceDriver.ConnectRemoteSpeaker() - Could not connect to remote speaker. Remote Speaker ID= " + ICPDeviceId);
            return isConnected;
        }

        private void CreateSpeakerController()
        {
            _speakerController = new DirectSpeakerController(ICPDeviceId, ParentHardware);
            ReadSpeakerTimeoutFromAppConfig();
        }

        /// <summary>
        /// Runs on a timer thread, so it can overlap with PutFrame using the same controller.
        /// </summary>
        private void DisconnectRemoteSpreaker(object argument)
        {
            _speakerController.TransmitStop();
            _speakerController.Close();
        }

        private void ReadSpeakerTimeoutFromAppConfig()
        {
            try
            {
                // A missing or non-numeric value leaves TryParse with 0, which the else branch
                // resets to 100.
                if (int.TryParse(ConfigurationManager.AppSettings["VideoOS.IO.Drivers.ICP.AudioOutputDeviceDriver.ConnectionTimeout"], out _connectionTimeout))
                {
                    // Clamps to the 100 to 10000 range, e.g. 50 becomes 100 and 20000 becomes
                    // 10000.
                    if (_connectionTimeout < 100)
                    {
                        _connectionTimeout = 100; //100 ms is minimum allowed by recorder.
                    }
                    else if (_connectionTimeout > 10000)
                    {
                        _connectionTimeout = 10000; //10 seconds should be more than enough!
                    }
                }
                else
                {
                    _connectionTimeout = 100;
                }
            }
            catch (ConfigurationErrorsException e)
            {
                Log.LogDebug(string.Format(CultureInfo.InvariantCulture,
                    "NorsaTixAudioOutputDeviceDriver.ReadSpeakerTimeoutFromAppConfig() - Unable to read VideoOS.IO.Drivers.ICP.AudioOutputDeviceDriver.ConnectionTimeout setting from configuration. Using default timeout. Exception: {0}",
                    e));
            }
            catch (Exception e)
            {
                Log.LogDebug(string.Format(CultureInfo.InvariantCulture,
                    "NorsaTixAudioOutputDeviceDriver.ReadSpeakerTimeoutFromAppConfig() - Failed: Exception {0}",
                    e));
            }
        }

        /// <summary>
        /// Gets the media browser.
        /// </summary>
        /// <param name="mediaDataType">media data types to browse.</param>
        /// <returns>Media browser to enable playback.</returns>
        public IDriverMediaStorageReader GetMediaBrowser(RequestMediaDataType[] mediaDataType)
        {
            return CreateMediaBrowser(mediaDataType);
        }
    }
}
