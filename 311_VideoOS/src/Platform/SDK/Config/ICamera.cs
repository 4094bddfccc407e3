/*
 * Declares what the SDK expects of a camera: identity, stream and PTZ settings, rights, related
 * devices, the viewer configuration XML and PTZ commands; CameraOnServer implements it for a
 * camera on a recording server.
 */
using System;
using VideoOS.Platform.SDK.Interface;
using System.Xml;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A camera of the SDK's configuration: its streams, presets and PTZ, its related microphone, speaker, metadata devices and outputs.
    /// </summary>
    internal interface ICamera : IStreamDevice
    {
        bool IsEncrypted { get; set; }
        string Id { get; }
        UserDefinedEventCollection Events { get; }
        Ptz PtzSettings { get; }
        int Channel { get; }
        string Shortcut { get; }
        /// <summary>
        /// The only settable related device; in CameraOnServer an assigned value takes precedence
        /// over the device mappings.
        /// </summary>
        IMicrophone Microphone { get; set; }
        Speaker Speaker { get; }
        System.Collections.Generic.IEnumerable<IMetadataDevice> RelatedMetadataDevices { get; }
        OutputDeviceCollection Outputs { get; }
        /// <summary>
        /// Returns a camera element holding the toolkit source for the given stream, the connection
        /// details and the user rights; Guid.Empty leaves the stream id out.
        /// </summary>
        XmlDocument ConfigurationXml(Guid streamId);
        PresetCollection Presets { get; }
        CameraSecurity CameraAccess { get; }
        bool MulticastEnabled { get; }
        bool Browsable { get; }
        VideoOS.Platform.Util.StreamType[] GetStreamTypes();
        void MoveToPreset(string presetName);
        void PtzMoveRelative(PtzMoveRelativeTypes moveRelative);
        void PtzMoveRelative(PtzMoveRelativeTypes moveRelative, double speed, double step);
        void PtzMoveAbsolute(double pan, double tilt, double zoom);
        void PtzMoveAbsolute(PTZArgs ptzArgs);
        PTZArgs PtzGetAbsolutePosition();
        void PtzMoveHome();
        void PtzMoveStart(PTZArgs ptzArgs);
        void PtzAuxOn(int auxNumber);
        void PtzAuxOff(int auxNumber);
        /// <summary>
        /// In CameraOnServer, stop, centre, rectangle, home and relative moves throw
        /// NotSupportedException.
        /// </summary>
        void PtzMoveStop();
        void PtzCenter(double refWidth, double refHeight, double centerX, double centerY, double zoom);
        void PtzRectangle(double refWidth, double refHeight, double left, double top, double bottom, double right);
        bool IpixEnabled { get; }
        bool EdgeSupported { get; }
        PanoramicLens PanoramicLens { get; }
        string GetIpixData();
        string GetPanoramicLensData();
        string GetPanoramicLensDataForXpco();
    }
}
