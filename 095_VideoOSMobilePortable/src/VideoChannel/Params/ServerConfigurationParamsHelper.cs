using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Mask bits saying which server configuration parameters were filled, and which ones each call
    /// requires or accepts.
    /// </summary>
    public class ServerConfigurationParamsHelper
    {
        #region Enums

        /// <summary>
        /// Which parameters are actually filled.
        /// </summary>
        public enum ParamMask : uint
        {
            /// <summary>No params are filled</summary>
            Nothing = 0x00000000,
            /// <summary>Slc</summary>
            [Description ("Slc")] Slc = 0x00000001, 
            /// <summary>Site Id</summary>
            [Description ("SiteId")] SiteId = 0x00000002, 
            /// <summary>Server Id</summary>
            [Description ("ServerId")] ServerId = 0x00000004,
            /// <summary>Server endpoints</summary>
            Endpoints = 0x00000008,
            /// <summary>Connection timeout</summary>
            [Description ("Timeout")] Timeout = 0x00000010,
            /// <summary>IsAlive flag</summary>
            [Description ("IsAlive")] IsAlive = 0x00000020,
            /// <summary>Date and time stamp</summary>
            [Description ("Timestamp")] DateTimeStamp = 0x00000040,
            /// <summary>Device id</summary>
            [Description ("DeviceId")] DeviceId = 0x00000080,
            /// <summary>Local ip address</summary>
            [Description ("LocalIp")] LocalIp = 0x00000100,
            /// <summary>Name of the server</summary>
            [Description ("ServerName")] ServerName = 0x00000200,
            /// <summary>
            /// The bit name differs from the wire key given in Description; the key is what goes on
            /// the wire.
            /// </summary>
            [Description ("SmartConnectEnabled")] AbsEnabled = 0x00000400,

            /// <summary>GetServerConfiguration mandatory paramters</summary>
            GetServerConfigurationMandatory = ServerId | DeviceId,
            /// <summary>GetServerConfiguration all paramters</summary>
            GetServerConfigurationPossible = ServerId | Endpoints | Timeout | IsAlive | DeviceId,
            /// <summary>SetServerConfiguration mandatory paramters</summary>
            SetServerConfigurationMandatory = Slc | ServerId | AbsEnabled,
            /// <summary>SetServerConfiguration all paramters</summary>
            SetServerConfigurationPossible = Slc | SiteId | ServerId | Endpoints | Timeout | ServerName | AbsEnabled,

            /// <summary>CheckServerAccessibility mandatory paramters</summary>
            CheckServerAccessibilityMandatory = Slc | ServerId | Endpoints | DateTimeStamp,
            /// <summary>CheckServerAccessibility all paramters</summary>
            CheckServerAccessibilityPossible = CheckServerAccessibilityMandatory,

            /// <summary>All params are filled</summary>
            All = 0x000007FF,
        }
        #endregion Enums
    }
}
