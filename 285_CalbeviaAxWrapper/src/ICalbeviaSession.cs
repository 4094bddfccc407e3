using System;
using System.Runtime.InteropServices;
namespace Calbevia.AxWrapper {
    /// <summary>
    /// Dispatch interface for scripting hosts. DispIds are the binding contract, so changing or
    /// reusing one breaks hosts that bind to the existing numbers.
    /// </summary>
    [ComVisible(true)]
    [Guid("e42b9dd3-7911-49ba-92eb-a8b6b7138365")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICalbeviaSession {

        #region Methods

        #region ToString

        /// <summary>
        /// String representation of the current <see cref="Calbevia.AxWrapper.ICalbeviaSession"/>
        /// </summary>
        [DispId(0x0)]
        string ToString();

        #endregion

        #region Close(void)

        /// <summary>
        /// Manually close <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> 
        /// </summary>
        [DispId(0x1)]
        void Close();

        #endregion
        #endregion

        #region Properties

        #region IsDisposed

        /// <summary>
        /// Returns <see cref="System.Boolean"/> value when Dispose() has been called successfully (regardless if called physically or programmatically)
        /// </summary>
        [DispId(0x800)]
        bool IsDisposed { get;  }

        #endregion

        #region IsLoggedIn

        /// <summary>
        /// Gets a Value resolving whether or not the current 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> instance is connected to an 
        /// authenticated Calbevia Enterprise Server.
        /// </summary>
        [DispId(0x1000)]
        bool IsLoggedIn { get; }

        #endregion

        #region ServerInfo

        /// <summary>
        /// Gets the server information object from the current 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> instance.
        /// </summary>
        [DispId(0x1001)]
        new Models.IServerInfo ServerInfo { get; }

        #endregion

        #region Recorders

        /// <summary>
        /// Gets the Collection Of Recorders from the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> instance.
        /// </summary>
        [DispId(0x1002)]
        Models.IRecorderCollection Recorders { get; }

        #endregion

        #region MonitorEvents

        /// <summary>
        /// Gets or sets a flag to the CalbeviaSession receiver that monitors for incoming 
        /// <see cref="Calbevia.Surveillance.Events.CameraEvent"/> messages.
        /// </summary>
        [DispId(0x1003)]
        bool MonitorEvents { get; set; }

        #endregion
        #endregion

        #region Methods
        #region CreateLoginInfo

        /// <summary>
        /// Manufactures an <see cref="Calbevia.AxWrapper.Models.IServerInfo"/> COM compatible 
        /// object using the setting defined for the CalbeviaSession module.
        /// </summary>
        /// <returns>Combined Server Information</returns>
        [DispId(0x2001)]
        Models.IServerInfo CreateLoginInfo();

        #endregion

        #region Login

        /// <summary>
        /// Performs a synchronous configuration of the current 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> instance to a Calbevia Enterprise
        /// Server.
        /// </summary>
        /// <param name="info">Server Information</param>
        /// <returns>Current Login State</returns>
        [DispId(0x2002)]
        LoginStatus Login(Models.IServerInfo info);

        #endregion

        #region LoginAsync

        /// <summary>
        /// Performs an asynchronous connection of the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> instance to a Calbevia Enterprise
        /// Server.
        /// </summary>
        /// <param name="info">Server information</param>
        /// <returns>Task Object</returns>
        [DispId(0x2003)]
        ILoginEventArgs LoginAsync(Models.IServerInfo info);

        #endregion

        #region LoginAsync2

        /// <summary>
        /// Performs an asynchronous connection of the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> instance to a Calbevia Enterprise
        /// Server and provides a user state object for the call back.
        /// </summary>
        /// <param name="info">Server information</param>
        /// <param name="state">User State Object</param>
        /// <returns>Task Object</returns>
        [DispId(0x2004)]
        ILoginEventArgs LoginAsync2(Models.IServerInfo info, object state);

        #endregion

        #region Logout

        /// <summary>
        /// Performs a synchronous disconnect of the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> instance from a Calbevia Enterprise
        /// Server.
        /// </summary>
        [DispId(0x2005)]
        void Logout();

        #endregion

        #region LogoutAsync

        /// <summary>
        /// Performs an asynchronous disconnect of the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> instance from a Calbevia Enterprise
        /// Server.
        /// </summary>
        /// <returns>Task Object</returns>
        [DispId(0x2006)]
        ILoginEventArgs LogoutAsync();

        #endregion

        #region LogoutAsync

        /// <summary>
        /// Performs an asynchronous disconnect of the current
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> instance from a Calbevia Enterprise
        /// Server and provides a user state object for the call back.
        /// </summary>
        /// <param name="state">User state object</param>
        /// <returns>Task Object</returns>
        [DispId(0x2007)]
        ILoginEventArgs LogoutAsync2(object state);

        #endregion

        #region GetSystemInfoXml

        /// <summary>
        /// Performs a synchronous call to the Calbevia Enterprise Management server to 
        /// retrieve the system information XML.
        /// </summary>
        /// <param name="info">Server Information</param>
        /// <returns>System Information</returns>
        [DispId(0x2008)]
        string GetSystemInfoXml(Models.IServerInfo info);

        #endregion

        #region GetSystemInfoXMLAsync

        /// <summary>
        /// Performs an asynchronous call to the Calbevia Enterprise Management server to 
        /// retrieve the system information XML.
        /// </summary>
        /// <param name="info">Server Information</param>
        /// <returns>Async State</returns>
        [DispId(0x2009)]
        ISystemInfoXmlEventArgs GetSystemInfoXmlAsync(Models.IServerInfo info);

        #endregion

        #region GetSystemInfoXMLAsync2

        /// <summary>
        /// Performs an asynchronous call to the Calbevia Enterprise Management server to 
        /// retrieve the system information XML.
        /// </summary>
        /// <param name="info">Server Information</param>
        /// <param name="state">User State</param>
        /// <returns>Async State</returns>
        [DispId(0x200a)]
        ISystemInfoXmlEventArgs GetSystemInfoXmlAsync2(Models.IServerInfo info, object state);

        #endregion
        
        #region GetRecorderById

        /// <summary>
        /// Gets an exisiting recorder <see cref="Calbevia.AxWrapper.Models.IRecorderInfo"/> 
        /// object from the current 
        /// <see cref="Calbevia.AxWrapper.Models.IRecorderCollection"/>
        /// via the Recorder Id property.
        /// </summary>
        /// <param name="guid">Recorder Id String</param>
        /// <returns>Recorder Information Object</returns>
        [DispId(0x2010)]
        Models.IRecorderInfo GetRecorderById(string guid);

        #endregion

        #region GetCameraById

        /// <summary>
        /// Gets an exisiting camera <see cref="Calbevia.AxWrapper.Models.ICameraInfo"/> 
        /// object from the current 
        /// <see cref="Calbevia.AxWrapper.Models.IRecorderCollection"/>
        /// via the camera Id property.
        /// </summary>
        /// <param name="guid">Camera Id String</param>
        /// <returns>Camera Information Object</returns>
        [DispId(0x2011)]
        Models.ICameraInfo GetCameraById(string guid);

        #endregion

        #region GetCamerasByRecorderId

        /// <summary>
        /// Gets a collection of existing 
        /// <see cref="Calbevia.AxWrapper.Models.ICameraInfo"/> objects 
        /// from the current
        /// <see cref="Calbevia.AxWrapper.Models.IRecorderCollection"/>
        /// that have the matching recorder Id property.
        /// </summary>
        /// <param name="guid">Recorder Id Guid</param>
        /// <returns>Camera Collection</returns>
        [DispId(0x2012)]
        Models.ICameraCollection GetCamerasByRecorderId(string guid);

        #endregion

        #region GetCamerasByRecorderName

        /// <summary>
        /// Gets a collection of existing 
        /// <see cref="Calbevia.AxWrapper.Models.ICameraInfo"/> objects 
        /// from the current
        /// <see cref="Calbevia.AxWrapper.Models.IRecorderCollection"/>
        /// that have the matching recorder Name property.
        /// </summary>
        /// <param name="recorderName">Recorder Name String</param>
        /// <returns>Camera Collection</returns>
        [DispId(0x2013)]
        Models.ICameraCollection GetCamerasByRecorderName(string recorderName);

        #endregion

        #region ProcessCommand

        /// <summary>
        /// Opens a low level channel to the current 
        /// <see cref="Calbevia.AxWrapper.ICalbeviaSession"/> instance.
        /// </summary>
        /// <param name="commandString">Command String</param>
        /// <param name="data">Data Argument</param>
        /// <returns>Response Data</returns>
        [DispId(0x8000)]
        object ProcessCommand(string commandString, object data);
        #endregion
        #endregion
    }
}
