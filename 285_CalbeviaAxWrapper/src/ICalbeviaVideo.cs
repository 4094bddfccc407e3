using System;
using System.Runtime.InteropServices;
namespace Calbevia.AxWrapper {
    /// <summary>
    /// Dispatch interface for the video control. Its DispIds are grouped by range: 0x2000 for
    /// session, 0x3000 for camera, 0x4000 for microphone and 0x5000 for commands. New members
    /// should keep to their group's range.
    /// </summary>
    [ComVisible(true)]
    [Guid("c4d17d0a-07e9-4815-9416-7e73a79ab6f2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICalbeviaVideo {

        #region Methods
        #region ToString

        /// <summary>
        /// String representation of the current <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/>
        /// </summary>
        [DispId(0x0)]
        string ToString();

        #endregion

        #region Close

        /// <summary>
        /// Manually close <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> 
        /// </summary>
        [DispId(0x1)]
        void Close();

        #endregion

        #region CreateServerSession

        /// <summary>
        /// Manually creates an instance of <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> 
        /// set to the same Calbevia Enterprise server as this instance of 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/>
        /// </summary>
        [DispId(0x2000)]
        ICalbeviaSession CreateServerSession();
        #endregion

        #region Disconnect

        /// <summary>
        /// Disconnects the current instance of the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> COM object from a Calbevia Enterprise
        /// and releases the associated ICalbeviaSession.
        /// </summary>
        [DispId(0x2002)]
        void Disconnect();
        #endregion
        #endregion

        #region Properties
        #region IsDisposed

        /// <summary>
        /// Returns <see cref="System.Boolean"/> value when Dispose() has been called successfully (regardless if called physically or programmatically)
        /// </summary>
        [DispId(0x800)]
        bool IsDisposed { get; }

        #endregion

        #region IsHandleCreated

        /// <summary>
        /// Gets a value indicating whether the control has been created.
        /// </summary>
        [DispId(0x801)]
        bool IsHandleCreated { get; }
	
        #endregion

        #region EnableEvents

        /// <summary>
        /// Gets or sets a value whether events are enabled from the current instance of the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> COM object from a Calbevia Enterprise
        /// </summary>
        [DispId(0x802)]
        bool EnableEvents { get; set; }
	
        #endregion

        #region Session

        /// <summary>
        /// Gets or sets the current <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> instance
        /// to be used for all video commands sent to the current instance of the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/>.
        /// </summary>
        [DispId(0x1000)]
        ICalbeviaSession Session { get; set; }

        #endregion

        #region Camera

        /// <summary>
        /// Gets or sets the camera object active in the current 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> instance.
        /// </summary>
        [DispId(0x1001)]
        Models.ICameraInfo Camera { get; set; }
	
        #endregion
        #endregion

        #region Methods
        #region DisconnectCamera

        /// <summary>
        /// Disconnects the camera video from either a Live or Playback source and disposes of the current
        /// instance of the <see cref="Calbevia.AxWrapper.Models.ICameraInfo"/> COM object.
        /// </summary>
        [DispId(0x3000)]
        void DisconnectCamera();

        #endregion
        #region SetLiveCamera

        /// <summary>
        /// Loads a Live view from the current 
        /// <see cref="Calbevia.AxWrapper.Models.ICameraInfo"/> in the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/>
        /// object and sets it to the active camera for the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> instance.
        /// </summary>
        /// <param name="cameraObject">Camera Object Reference</param>
        [DispId(0x3001)]
        void SetLiveCamera(Models.ICameraInfo cameraObject);

        #endregion

        #region SetLiveCameraById

        /// <summary>
        /// Loads a Live view from the current 
        /// <see cref="Calbevia.AxWrapper.Models.ICameraInfo"/> in the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/>
        /// object and sets it to the active camera for the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> instance.
        /// </summary>
        /// <param name="guid">Camera by Id String</param>
        [DispId(0x3002)]
        void SetLiveCameraById(string guid);
        
        #endregion

        #region SetPlaybackCamera

        /// <summary>
        /// Loads a Playback view from the current 
        /// <see cref="Calbevia.AxWrapper.Models.ICameraInfo"/> object in the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/>
        /// and sets it to the active camera for the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> instance.
        /// </summary>
        /// <param name="cameraObject">Camera Information Object</param>
        /// <param name="playbackTime">Date and Time Point Nearest to Display</param>
        [DispId(0x3003)]
        void SetPlaybackCamera(Models.ICameraInfo cameraObject, DateTime playbackTime);

        #endregion

        #region SetPlaybackCameraById

        /// <summary>
        /// Loads a Playback view from the current 
        /// <see cref="Calbevia.AxWrapper.Models.ICameraInfo"/> object in the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/>
        /// and sets it to the active camera for the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> instance.
        /// </summary>
        /// <param name="guid">Camera Information by Id String</param>
        /// <param name="playbackTime">Date and Time Point Nearest to Display</param>
        [DispId(0x3004)]
        void SetPlaybackCameraById(string guid, DateTime playbackTime);

        #endregion
        #region DisconnectMicrophone

        /// <summary>
        /// Disconnects the audio from either a live or playback source and disposes of the current
        /// instance of the <see cref="Calbevia.AxWrapper.Models.IMicrophoneInfo"/> COM object.
        /// </summary>
        [DispId(0x4000)]
        void DisconnectMicrophone();
        #endregion

        #region SetLiveMicrophone

        /// <summary>
        /// Loads a Live view from the current 
        /// <see cref="Calbevia.AxWrapper.Models.IMicrophoneInfo"/> in the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/>
        /// and sets it to the active microphone for the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> instance.
        /// </summary>
        /// <param name="microphoneObject">Microphone Information Object</param>
        [DispId(0x4001)]
        void SetLiveMicrophone(Models.IMicrophoneInfo microphoneObject);
        #endregion

        #region SetLiveMicrophoneById

        /// <summary>
        /// Loads a Live view from the current 
        /// <see cref="Calbevia.AxWrapper.Models.IMicrophoneInfo"/> in the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/>
        /// and sets it to the active microphone for the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> instance.
        /// </summary>
        /// <param name="guid">Microphone Information by Id String</param>
        [DispId(0x4002)]
        void SetLiveMicrophoneById(string guid);

        #endregion

        #region SetPlybackMicrophone

        /// <summary>
        /// Loads a Playback view from the current 
        /// <see cref="Calbevia.AxWrapper.Models.IMicrophoneInfo"/> in the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/>
        /// and sets it to the active microphone for the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> instance.
        /// </summary>
        /// <param name="microphoneObject">Microphone Information Object</param>
        /// <param name="playbackTime">Date Time Point Closest to Load</param>
        [DispId(0x4003)]
        void SetPlaybackMicrophone(Models.IMicrophoneInfo microphoneObject, DateTime playbackTime);
	
        #endregion

        #region SetPlybackMicrophoneById
	
        /// <summary>
        /// Loads a Playback view from the current 
        /// <see cref="Calbevia.AxWrapper.Models.IMicrophoneInfo"/> in the 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/>
        /// and sets it to the active microphone for the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> instance.
        /// </summary>
        /// <param name="guid">Microphone Information by Id String</param>
        /// <param name="playbackTime">Date Time Point Closest to Load</param>
        [DispId(0x4004)]
        void SetPlaybackMicrophoneById(string guid, DateTime playbackTime);
        #endregion

        #region ProcessCommand

        /// <summary>
        /// Opens a communication channel to and processes a command passed to the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> instance.
        /// </summary>
        /// <param name="commandString">Command String</param>
        [DispId(0x5000)]
        object ProcessCommand(string commandString, object data);

        /// <summary>
        /// Opens a communication channel to and processes a command passed from the video control 
        /// to the host of the video control the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaVideo"/> control instance.
        /// </summary>
        /// <param name="commandString">Command String</param>
        [DispId(0x5001)]
        void ProcessVideoCommand(string commandString);
        #endregion
        #endregion
    }
}
