using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Abstract base class for params relevant for a specific type of picker page.
    /// </summary>
    public abstract class PickerParamBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected PickerParamBase()
        {
        }
    }

    /// <summary>
    /// Picker parameters used as input when launching the device picker page.
    /// </summary>
    public class PickerParamDevices : PickerParamBase
    {
        /// <summary>
        /// Recording type of devices (camera, audio in and audio out) in any Recording Server.
        /// None option not enabled
        /// </summary>
        public static PickerParamDevices RecordingDevices
        {
            // Argument order is deviceTypes, useTriggeringDevice, ptzDevicesOnly,
            // edgeStorageDevicesOnly, useNoneDevice, useDevicesFromMetadata, oneDeviceOnly. Here
            // that means the triggering device and metadata devices are on, and every other option
            // is off.
            get { return new PickerParamDevices(new string[] { "Camera", "AudioInput", "AudioOutput" }, true, false, false, false, true, false); }
        }

        /// <summary>
        /// Recording type of devices (camera, audio in and audio out) in any Recording Server or none (empty selection), non selectable options
        /// </summary>
        public static PickerParamDevices RecordingDevicesAndNone
        {
            // Same as RecordingDevices except useNoneDevice is true.
            get { return new PickerParamDevices(new string[] { "Camera", "AudioInput", "AudioOutput" }, true, false, false, true, true, false); }
        }

        /// <summary>
        /// Camera in any Recording Server or none (empty selection), non selectable options
        /// </summary>
        public static PickerParamDevices CameraDevicesAndNone
        {
            get { return new PickerParamDevices(new string[] { "Camera" }, true, false, false, true, true, false); }
        }
        /// <summary>
        /// Audio in any Recording Server or none (empty selection), non selectable options
        /// </summary>
        public static PickerParamDevices AudioDevicesAndNone
        {
            get { return new PickerParamDevices(new string[] { "AudioInput", "AudioOutput" }, true, false, false, true, true, false); }
        }

        /// <summary>
        /// Camera in any Recording Server
        /// </summary>
        public static PickerParamDevices CameraDevices
        {
            get { return new PickerParamDevices(new string[] { "Camera" }, true, false, false, false, true, false); }
        }

        /// <summary>
        /// Spefifically PTZ camera in any Recording Server
        /// </summary>
        public static PickerParamDevices PtzDevices
        {
            // Only ptzDevicesOnly differs from CameraDevices.
            get { return new PickerParamDevices(new string[] { "Camera" }, true, true, false, false, true, false); }
        }

        /// <summary>
        /// only a single PTZ camera can be selected
        /// </summary>
        public static PickerParamDevices PtzDevice
        {
            // Unlike PtzDevices, this leaves out the triggering device and metadata devices and
            // allows only one selection.
            get { return new PickerParamDevices(new string[] { "Camera" }, false, true, false, false, false, true); }
        }

        /// <summary>
        /// Cameras that have Edge Storage
        /// </summary>
        public static PickerParamDevices EdgeStorageDevices
        {
            // edgeStorageDevicesOnly is set and AudioOutput is left out of the device types.
            get { return new PickerParamDevices(new string[] { "Camera", "AudioInput" }, true, false, true, false, true, false); }
        }

        /// <summary>
        /// All device types in any Recording Server
        /// </summary>
        public static PickerParamDevices AllDevices
        {
            // The only preset listing Input and Output; metadata devices are not included.
            get { return new PickerParamDevices(new string[] { "Camera", "AudioInput", "AudioOutput", "Input", "Output" }, true, false, false, false, false, false); }
        }

        /// <summary>
        /// All device types, with not triggering device
        /// </summary>
        public static PickerParamDevices AllDevicesTriggerNotAllowed
        {
            // Differs from AllDevices only in that the triggering device is not offered.
            get { return new PickerParamDevices(new string[] { "Camera", "AudioInput", "AudioOutput", "Input", "Output" }, false, false, false, false, false, false); }
        }

        /// <summary/>
        /// <param name="deviceType"></param>
        /// <param name="useTriggeringDevice"></param>
        /// <param name="ptzDevicesOnly"></param>
        /// <param name="edgeStorageDevicesOnly"></param>
        /// <param name="useNoneDevice"></param>
        /// <param name="useDevicesFromMetadata"></param>
        /// <param name="oneDeviceOnly"></param>
        public PickerParamDevices(string deviceType, bool useTriggeringDevice, bool ptzDevicesOnly, bool edgeStorageDevicesOnly, bool useNoneDevice, bool useDevicesFromMetadata, bool oneDeviceOnly) :
            this(new string[] { deviceType }, useTriggeringDevice, ptzDevicesOnly, edgeStorageDevicesOnly, useNoneDevice, useDevicesFromMetadata, oneDeviceOnly)
        {
        }

        /// <summary/>
        /// <param name="deviceTypes"></param>
        /// <param name="useTriggeringDevice"></param>
        /// <param name="ptzDevicesOnly"></param>
        /// <param name="edgeStorageDevicesOnly"></param>
        /// <param name="useNoneDevice"></param>
        /// <param name="useDevicesFromMetadata"></param>
        /// <param name="oneDeviceOnly"></param>
        public PickerParamDevices(string[] deviceTypes, bool useTriggeringDevice, bool ptzDevicesOnly, bool edgeStorageDevicesOnly, bool useNoneDevice, bool useDevicesFromMetadata, bool oneDeviceOnly)
        {
            // The array is stored as given, not copied, so later changes the caller makes to it
            // show up in DeviceTypes.
            DeviceTypes = deviceTypes;
            UseTriggeringDevice = useTriggeringDevice;
            PtzDevicesOnly = ptzDevicesOnly;
            UseNoneDevice = useNoneDevice;
            UseDevicesFromMetadata = useDevicesFromMetadata;
            OneDeviceOnly = oneDeviceOnly;
            // The constructor takes edgeStorageDevicesOnly fourth, though it is assigned last
            // here.
            EdgeStorageDevicesOnly = edgeStorageDevicesOnly;
        }

        /// <summary>
        /// Array of device types that the picker should list, valid values are:
        /// "Camera"
        /// "AudioInput"
        /// "AudioOutput"
        /// "Input"
        /// "Output"
        /// </summary>
        public string[] DeviceTypes { get; private set; }

        /// <summary>
        /// List triggering device or any other Recording Server device
        /// </summary>
        public bool UseTriggeringDevice { get; private set; }

        /// <summary>
        /// List PTZ-type cameras
        /// </summary>
        public bool PtzDevicesOnly { get; private set; }

        /// <summary>
        /// List the "None" option
        /// </summary>
        public bool UseNoneDevice { get; private set; }

        /// <summary>
        /// Include devices from metadata
        /// </summary>
        public bool UseDevicesFromMetadata { get; private set; }

        /// <summary>
        /// Allow only a single selection
        /// </summary>
        public bool OneDeviceOnly { get; private set; }

        /// <summary>
        /// List Edge Storage enabled cameras and audio devices
        /// </summary>
        public bool EdgeStorageDevicesOnly { get; private set; }
    }

    /// <summary>
    /// Picker parameter used to input minimum and maximum framerate for the framerate-type pickers.
    /// </summary>
    public class PickerParamFramerate : PickerParamBase
    {
        private double _minFramerate;
        private double _maxFramerate;

        /// <summary>
        /// Returns a PickerParamFramerate with minFramerate = 0.01 fps, maxFramerate = 1000 fps
        /// </summary>
        public static PickerParamFramerate Positive
        {
            // Each access returns a new instance, so callers can never share or alter a common
            // default.
            get { return new PickerParamFramerate(0.01, 1000); }
        }

        /// <summary>
        /// Minimum framerate in fps
        /// </summary>
        public double MinFramerate
        {
            get { return _minFramerate; }
        }

        /// <summary>
        /// Maximum framerate in fps
        /// </summary>
        public double MaxFramerate
        {
            get { return _maxFramerate; }
        }

        /// <summary>
        /// Specify minimum and maximum framerate.
        /// If no PickerParamFramerate object is specified with the LinkParam, PickerParamFramerate.Positive is used.
        /// </summary>
        /// <param name="minFramerate">Minimum framerate in fps, must be positive</param>
        /// <param name="maxFramerate">Maximum framerate in fps</param>
        public PickerParamFramerate(double minFramerate, double maxFramerate)
        {
            // Neither constructor checks that min is positive or not above max; both values are
            // stored as given.
            _minFramerate = minFramerate;
            _maxFramerate = maxFramerate;
        }
    }

    /// <summary>
    /// Picker parameter used to input minimum and maximum time for the relative time-type pickers.
    /// </summary>
    public class PickerParamRelativeTime : PickerParamBase
    {
        private int minTime;
        private int maxTime;

        /// <summary>
        /// Returns a PickerParamRelativeTime with minTime = 0, maxTime = Int32.MaxValue
        /// </summary>
        public static PickerParamRelativeTime Positive
        {
            // Uses the full int range on the open side: 0 to Int32.MaxValue here, and
            // Int32.MinValue to 0 for Negative.
            get { return new PickerParamRelativeTime(0, Int32.MaxValue); }
        }

        /// <summary>
        /// Returns a PickerParamRelativeTime with minTime = 1, maxTime = Int32.MaxValue
        /// </summary>
        public static PickerParamRelativeTime PositiveNotZero
        {
            // Differs from Positive only in excluding zero; NegativeNotZero likewise stops at -1.
            get { return new PickerParamRelativeTime(1, Int32.MaxValue); }
        }

        /// <summary>
        /// Returns a PickerParamRelativeTime with minTime = Int32.MinValue, maxTime = 0
        /// </summary>
        public static PickerParamRelativeTime Negative
        {
            get { return new PickerParamRelativeTime(Int32.MinValue, 0); }
        }

        /// <summary>
        /// Returns a PickerParamRelativeTime with minTime = Int32.MinValue, maxTime = -1
        /// </summary>
        public static PickerParamRelativeTime NegativeNotZero
        {
            get { return new PickerParamRelativeTime(Int32.MinValue, -1); }
        }

        /// <summary>
        /// Specify minimum and maximum relative time in seconds
        /// If no PickerParamRelativeTime object is specified with the LinkParam, PickerParamRelativeTime.Positive is used.
        /// </summary>
        /// <param name="minTime">Minimum relative time in seconds</param>
        /// <param name="maxTime">Maximum relative time in seconds</param>
        public PickerParamRelativeTime(int minTime, int maxTime)
        {
            // No check that minTime is not above maxTime.
            this.minTime = minTime;
            this.maxTime = maxTime;
        }

        /// <summary>
        /// Minimum relative time in seconds
        /// </summary>
        public int MinTime
        {
            get { return minTime; }
        }
        /// <summary>
        /// Maximum relative time in seconds
        /// </summary>
        public int MaxTime
        {
            get { return maxTime; }
        }

    }

    /// <summary>
    /// Picker parameter used to specify min/max values for integer and pixel
    /// </summary>
    public class PickerParamInteger : PickerParamBase
    {
        /// <summary>
        /// Specify parameters for the integer and pixel pickers
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="offset"></param>
        public PickerParamInteger(string caption, int min, int max, int offset)
        {
            // Min and Max are stored without any check against each other or against Offset.
            Min = min;
            Max = max;
            Caption = caption;
            Offset = offset;
        }

        /// <summary>
        /// Specify parameters for the integer and pixel pickers
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="offset"></param>
        /// <param name="description"></param>
        public PickerParamInteger(string caption, int min, int max, int offset, string description)
            : this(caption, min, max, offset)
        {
            Description = description;
        }

        /// <summary>
        /// Specify parameters for the integer and pixel pickers
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="offset"></param>
        /// <param name="description"></param>
        /// <param name="rangeDescription"></param>
        public PickerParamInteger(string caption, int min, int max, int offset, string description, string rangeDescription)
            : this(caption, min, max, offset)
        {
            Description = description;
            RangeDescription = rangeDescription;
        }

        /// <summary>
        /// Caption
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// Minimum value
        /// </summary>
        public int Min { get; private set; }

        /// <summary>
        /// Maximum value
        /// </summary>
        public int Max { get; private set; }

        /// <summary>
        /// Offset
        /// </summary>
        public int Offset { get; private set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Range description
        /// </summary>
        public string RangeDescription { get; private set; }
    }

    /// <summary>
    /// Picker parameter used to specify type of text input field
    /// Specify parameters for the text picker
    /// </summary>
    public class PickerParamString : PickerParamBase
    {
        /// <summary>
        /// Text
        /// </summary>
        public string Text;
        /// <summary>
        /// Width of dialog
        /// </summary>
        public int Width;
        /// <summary>
        /// Height of dialog
        /// </summary>
        public int Height;
        /// <summary>
        /// Adjust to fit multiple lines
        /// </summary>
        public bool Resize;
        /// <summary>
        /// Allow multiple lines
        /// </summary>
        public bool MultiLine;

        /// <summary>
        /// Multi line in 400x250 dialog
        /// </summary>
        public static PickerParamString MultiLineString(string text)
        {
            // Resize and MultiLine are both on here, and both off in SingleLineString.
            return new PickerParamString(text, 400, 250, true, true);
        }

        /// <summary>
        /// Single line in 300x100 dialog
        /// </summary>
        public static PickerParamString SingleLineString(string text)
        {
            return new PickerParamString(text, 300, 100, false, false);
        }

        /// <summary/>
        public PickerParamString(string text, int width, int height, bool resize, bool multiLine)
        {
            Text = text;
            Width = width;
            Height = height;
            Resize = resize;
            MultiLine = multiLine;
        }
    }
}
