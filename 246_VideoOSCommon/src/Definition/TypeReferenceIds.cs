using System;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// Holds the <see cref="System.Guid"/> id's (property id's) of all reserved property id's on ItemTypes.<br/>
    /// 
    /// A reserved property id is a property id that will look up a corresponding string in an resource in each vendor dll 
    /// so it can be localized.
    /// 
    /// A device that supports a generic feature will register the ItemType with a reservedpropertyid that can be found in Calbevia server
    /// metadata, and supply a value in that property. The value will correspond to an entry in a resources, with named properties correspoding to the reservedid being looked up by the 
    /// vendor dll which object is being registered in the Calbevia server.
    /// In the Calbevia server the ItemType often includes the corresponding propertynames as documented with the reserved id in this class. 
    /// 
    /// </summary>
    public static class TypeReferenceIds
    {
        /// <summary>
        /// The product id is found on the <see cref="ItemTypeDefinition"/> "Hardware" and will contain the
        /// product name of the device.
        /// </summary>
        public static readonly Guid ProductId = new Guid("DAF813F8-2E02-4AE5-9F0F-B0FB203D3CB6");


        /// <summary>
        /// The MAC address of the device is found on <see cref="ItemTypeDefinition"/> "Hardware" and will contain
        /// the MAC (Media Access Control) Address of the device.
        /// </summary>
        public static readonly Guid MacAddress = new Guid("F9D27CE8-8FA9-4b91-8C85-3E80DE7EF0AB");



        /// <summary>
        /// The firmware version of the device is found on <see cref="ItemTypeDefinition"/> "Hardware" and will contain
        /// the version number that the devices provide.
        /// </summary>
        public static readonly Guid FirmwareVersion = new Guid("FC714851-E998-4738-A140-F4FF20E99DEB");

        /// <summary>
        /// The serial number of the device is found on <see cref="ItemTypeDefinition"/> "Hardware" and will contain
        /// the serial number of the device.
        /// </summary>
        public static readonly Guid SerialNumber = new Guid("F1DED00E-9614-475F-A6F7-BA29FCA8DE39");



        #region Reserved Ids

        /// <summary>
        /// Frame rate of device in video streaming mode.
        /// ItemType default value: 10
        /// </summary>
        public static readonly Guid FPS = new Guid("6527C12A-06F1-4F58-A2FE-6640C61707E0");

        /// <summary>
        /// Alert event server IP address (found on <see cref="ItemTypeDefinition"/> event type "System").
        /// ItemType default value: 0.0.0.0
        /// </summary>
        public static readonly Guid AlertEventServerIP = new Guid("5ADCDA37-78B3-4AB9-93E5-966EDE722FA3");

        /// <summary>
        /// Alert event server port (found on <see cref="ItemTypeDefinition"/> event type "System").
        /// ItemType default value: 0
        /// </summary>
        public static readonly Guid AlertEventServerPort = new Guid("922AAF32-821A-4E24-A646-72A4AE592364");

        /// <summary>
        /// FTP event server IP address (found on <see cref="ItemTypeDefinition"/> event type "System").
        /// ItemType default value: 0.0.0.0
        /// </summary>
        public static readonly Guid FtpEventServerIP = new Guid("B520F818-978D-4869-8237-DE804DCBE4C3");

        /// <summary>
        /// FTP event server port (found on <see cref="ItemTypeDefinition"/> event type "System").
        /// ItemType default value: 0
        /// </summary>
        public static readonly Guid FtpEventServerPort = new Guid("B335744D-478F-428F-99AB-F8D1C27EA736");

        /// <summary>
        /// SMTP event server IP address (found on <see cref="ItemTypeDefinition"/> event type "System").
        /// ItemType default value: 0.0.0.0
        /// </summary>
        public static readonly Guid SmtpEventServerIP = new Guid("18BF9B14-D675-40A1-B57D-90A03272468A");

        /// <summary>
        /// SMTP event server port (found on <see cref="ItemTypeDefinition"/> event type "System").
        /// ItemType default value: 0
        /// </summary>
        public static readonly Guid SmtpEventServerPort = new Guid("5F614912-4C46-453E-9043-3BFC15321E56");

        /// <summary>
        /// Hardware input state (found on <see cref="ItemTypeDefinition"/> event type "Input").
        /// ItemType default value: Off
        /// </summary>
        public static readonly Guid InputState = new Guid("1623532F-0A78-46EE-ADE5-874532A43E27");

        /// <summary>
        /// Hardware input trigger event on positive level transition (found on <see cref="ItemTypeDefinition"/> event type "Input").
        /// ItemType default value: false
        /// </summary>
        public static readonly Guid InputRiseTrigger = new Guid("17FED4CC-304B-4945-9210-BC208DB26698");

        /// <summary>
        /// Video analytics event type (found on <see cref="ItemTypeDefinition"/> event type "Video analytics").
        /// ItemType default value: "Event"
        /// </summary>
        public static readonly Guid EventType = new Guid("35ED3E0B-FEC1-4A14-8CF2-BA5FDE69A6D4");

        /// <summary>
        /// Video analytics result data type. Defines the kind of information written into the string part of the result. Can be coordinates, path data or mask data.
        /// (found on <see cref="ItemTypeDefinition"/> event type "Video analytics").
        /// ItemType default value: "None"
        /// </summary>
        public static readonly Guid EventResultData = new Guid("3FE6D5F7-161A-434F-93BE-BB4B8413D958");

        /// <summary>
        /// If set the device support PTZ automatically.  The value to this is a device id referring to another device that 
        /// supports PTZ.  Any information that references the PTZ capabilities are retrieved from the referring device.
        /// The constants PTZUsePtzDeviceID, PTZIpix, PTZHomeSupport, PTZDiagonalSupport, PTZEnabled, PTZPresetConfiguration, PTZPan, PTZTilt, PTZZoom,
        /// PTZDeviceID, PTZProtocol have no meaning when the properties are available for a device with property UsePTZControllDeviceID.
        /// (found on <see cref="ItemTypeDefinition"/> "Streaming" and on stream 0).
        /// ItemType default value: not set
        /// </summary>
        public static readonly Guid PTZUsePtzDeviceID = new Guid("928DB1BC-C69F-4ADB-9249-BCEB65229DF2");

        /// <summary>
        /// If set to "true" the hardware PTZ interface is enabled.
        /// (found on <see cref="ItemTypeDefinition"/> "PTZ").
        /// ItemType default value: "false"
        /// </summary>
        public static readonly Guid PTZEnabled = new Guid("338D6DB1-160E-4CAC-A5D4-3FCF8068A955");

        /// <summary>
        /// If set to "true" the PTZ functions can be performed by fast center-click camera interface.
        /// (found on <see cref="ItemTypeDefinition"/> "PTZ").
        /// ItemType default value: "false"
        /// </summary>
        public static readonly Guid PTZCenterOnPositionInView = new Guid("7244099B-01E8-4EAF-A4EE-AD0BBD9E8C9A");

        /// <summary>
        /// The value specifies the type of Zoom to rectangle.
        /// The value can be None, PreventOutsideZoom or Full.
        /// (found on <see cref="ItemTypeDefinition"/> "PTZ").
        /// ItemType default value: "None"
        /// </summary>
        public static readonly Guid PTZCenterAndZoomToRectangle = new Guid("6B14D041-4C03-4656-9EB9-65D7428D18E9");

        /// <summary>
        /// If set to "true" the PTZ control is capable of "Home" operation. In DRARIVEL Plugins the support for the Home operation is
        /// implicit with <see cref="VideoOS.Common.PTZ.Profile.HomePosition"/> and therefore this reserved ID is no longer needed.
        /// (found on <see cref="ItemTypeDefinition"/> "PTZ").
        /// ItemType default value: "false"
        /// </summary>
        public static readonly Guid PTZHomeSupport = new Guid("EDDCA939-2A8B-4A76-A38B-F03E0971CFB3");

        /// <summary>
        /// If set to "true" the PTZ control is capable of "DoDiagonal" operation. In DRARIVEL Plugins the support for the DoDiagonal operation is
        /// implicit with <see cref="VideoOS.Common.PTZ.Profile.DoDiagonal"/> and therefore this reserved ID is no longer needed.
        /// (found on <see cref="ItemTypeDefinition"/> "PTZ").
        /// false is the default Value of this property.
        /// ItemType default value: "false"
        /// </summary>
        public static readonly Guid PTZDiagonalSupport = new Guid("ED4074A4-6332-49C1-B369-900CC11D2277");

        /// <summary>
        /// If set to "true" the PTZ control is an IPIX camera.
        /// (found on <see cref="ItemTypeDefinition"/> "PTZ").
        /// ItemType default value: "false"
        /// </summary>
        public static readonly Guid PTZIpix = new Guid("1FA5E449-0528-4DD7-938B-DC6C59AA3ADF");

        /// <summary>
        /// Describes the continuous PTZ capabilities regarding the pan movements.
        /// (found on <see cref="ItemTypeDefinition"/> "PTZ").
        /// ItemType default value: " Camera1= false; Camera2=true; Camera3=false; Camera4=false; Camera5=false; Camera6=false; Camera7=false; Camera8=false; Camera9=false;"
        /// </summary>
        public static readonly Guid PTZPan = new Guid("A7C77DAC-A453-49B9-8B5B-F62032F68889");

        /// <summary>
        /// Describes the continuous PTZ capabilities regarding the tilt movements.
        /// (found on <see cref="ItemTypeDefinition"/> "PTZ").
        /// ItemType default value: " Camera1= false; Camera2=true; Camera3=false; Camera4=false; Camera5=false; Camera6=false; Camera7=false; Camera8=false; Camera9=false;"
        /// </summary>
        public static readonly Guid PTZTilt = new Guid("3DF02E10-0E76-4861-BCB2-BF6E4A9852D0");

        /// <summary>
        /// Describes the continuous PTZ capabilities regarding the zoom movements.
        /// (found on <see cref="ItemTypeDefinition"/> "PTZ").
        /// ItemType default value: " Camera1= false; Camera2=true; Camera3=false; Camera4=false; Camera5=false; Camera6=false; Camera7=false; Camera8=false; Camera9=false;"
        /// </summary>
        public static readonly Guid PTZZoom = new Guid("C8DBA1DB-F29B-414E-B4CA-B0D24B63E17E");

        /// <summary>
        /// Describes the address of the device if applicable.
        /// (found on <see cref="ItemTypeDefinition"/> "Hardware").
        /// ItemType default value: "1"
        /// </summary>
        public static readonly Guid PTZDeviceID = new Guid("7E93C295-8B92-4849-A16C-BC12EA20CCF7"); // optional

        /// <summary>
        /// Specifies which PTZ transmitter is to be used for PTZ control.
        /// (found on <see cref="ItemTypeDefinition"/> "Hardware").
        /// ItemType default value: "COM2"
        /// </summary>
        public static readonly Guid PTZCOMPort = new Guid("D7BB6DA1-C454-4415-A52F-876C723667D2"); // optional

        /// <summary>
        /// Specifies which PTZ protocol is used by the camera.
        /// (found on <see cref="ItemTypeDefinition"/> "Hardware").
        /// ItemType default value: "SamsungSPG600"
        /// </summary>
        public static readonly Guid PTZProtocol = new Guid("A31C4DDD-1041-4769-AD70-45D73484C441"); // optional

        /// <summary>
        /// The value should be 'PtzPresetConfigurationType', a struct that describes which presetconfiguration is used. When editing Type you must provide all relevant information correct.
        /// The AddPreset and RemovePreset support determines which SetPreset and RemovePreset operations are supported.  
        /// DRARIVEL does not support all types of SetPresets and RemovePreset operations so the plugin cannot be certain that the device supports the operations as defined at the UI.
        /// (found on <see cref="ItemTypeDefinition"/> "PTZ").
        /// 
        /// </summary>
        public static readonly Guid PTZPresetConfiguration = new Guid("26DD6402-87DD-4507-B613-C515A1C856CB");
        #endregion
    }
}
