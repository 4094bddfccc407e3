/*
 * Bundles what a client needs to reach an image server for one camera: addresses, credentials,
 * engine name, connection mode flag and the camera's id, name and Guid.
 */
using System;
using System.Collections;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Information required to connect to an imageserver to receive video, used for smart client push video.
    /// </summary>
    [Serializable]    
    public class ImageServerInfo
    {
        public string address;
        public string loginAddress;
        public bool xmlConnect;
        public string user;
        public string password;
        public string engineName;

        public string cameraId;
        public string cameraName;
        public Guid cameraGuid;

        /// <summary>
        /// The constructor never sets properties, so it stays null until a caller assigns a table.
        /// </summary>
        public Hashtable properties;

        public ImageServerInfo(string address, string loginAddress, string user, string password, string engineName, bool xmlConnect, string cameraId, string cameraName, Guid cameraGuid)
        {
            this.address = address;
            this.loginAddress = loginAddress;
            this.user = user;
            this.password = password;
            this.engineName = engineName;
            this.xmlConnect = xmlConnect;
            this.cameraId = cameraId;
            this.cameraName = cameraName;
            this.cameraGuid = cameraGuid;
        }
    }
}
