using System;
using System.Globalization;
using VideoOS.Common.Definition.Schema;

namespace VideoOS.Common.Definition
{
    /// <summary>
	/// This abstract class represents a Hwid class.
    /// </summary>
    public abstract class Hwid
    {
        /// <summary>
        /// Parses an hwid from a string.
        /// </summary>
        /// <param name="hwid"></param>
        /// <returns></returns>
        public static Hwid ParseHwid(string hwid)
        {
            // The longer prefixes must be tested first, because "hardwareptz" also starts with
            // "hardware" and "deviceptz" also starts with "device".
            if (hwid.StartsWith("hardwareptz"))
                return new HardwarePtzHwid(hwid);
            else if (hwid.StartsWith("hardware"))
                return new HardwareHwid(hwid);
            else if (hwid.StartsWith("deviceptz"))
                return new DevicePtzHwid(hwid);
            else if (hwid.StartsWith("device"))
                return new DeviceHwid(hwid);
            else if (hwid.StartsWith("stream"))
                return new StreamHwid(hwid);

            // An unknown prefix gives null. A null hwid throws NullReferenceException before any
            // test runs.
            return null;
        }

        /// <summary>
        /// Property for accessing the text string of the hwid.
        /// NOTE! Always returns a complete string.
        /// </summary>
        public abstract string Text
        {
            get;
        }
    }

    /// <summary>
    /// This class represents a Hwid for hardware.
    /// </summary>
    public class HardwareHwid : Hwid
    {
        private string _hwid;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hwid">hwid as a complete string.</param>
        public HardwareHwid(string hwid)
        {
            this._hwid = hwid;
        }

        /// <summary>
        /// Property for accessing the text string of the hwid.
        /// Always returns a complete string.
        /// </summary>
        public override string Text
        {
            get
            {
                return this._hwid;
            }
        }
    }

    /// <summary>
    /// This class represents a Hwid for Hardware PTZ.
    /// </summary>
    public class HardwarePtzHwid : Hwid
    {
        private string _hwid;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hwid">hwid as a string.</param>
        public HardwarePtzHwid(string hwid)
        {
            this._hwid = hwid;
        }

        /// <summary>
        /// Property for accessing the text string of the hwid.
        /// Always returns a complete string.
        /// </summary>
        public override string Text
        {
            get
            {
                return this._hwid;
            }
        }
    }

    /// <summary>
    /// This class represents a Hwid for Device.
	/// Basically containing the 3 parts binds together in Hwid.
    /// </summary>
    public class DeviceHwid : Hwid
    {
        private int _type;
        private int _index;

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceHwid()
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hwid">hwid as a string.</param>
        public DeviceHwid(string hwid)
        {
            // Splitting on ':' and '.' turns "device:3.1" into ["device","3","1"], so type is 3
            // and index is 1. Missing parts throw IndexOutOfRangeException, and parts that are not
            // numbers throw FormatException.
            string[] s = hwid.Split(':', '.');
            this._type = Convert.ToInt32(s[1], CultureInfo.InvariantCulture);
            this._index = Convert.ToInt32(s[2], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the type of the device hwid.
        /// </summary>
        /// <value>The type of the device type.</value>
        public DeviceTypeEnum Type
        {
            // The cast does not check the number, so an int with no matching DeviceTypeEnum member
            // still passes.
            get { return (DeviceTypeEnum)(this._type); }
            set { this._type = (int)value; }
        }

        /// <summary>
        /// Gets or sets the device index hwid.
        /// </summary>
        /// <value>The device index.</value>
        public int Index
        {
            get { return this._index; }
            set { this._index = value; }
        }

        /// <summary>
        /// Property for accessing the text string of the hwid.
        /// Always returns a complete string.
        /// </summary>
        public override string Text
        {
            get
            {
                // This gives back the same form it parses, for example type 3 and index 1 give
                // "device:3.1".
                return String.Format(CultureInfo.InvariantCulture, "{0}{1}.{2}", "device:", this._type, this._index);
            }
        }
    }

    /// <summary>
    /// This class represents a Hwid for stream.
	/// Basically containing the 3 parts binds together in Hwid.
    /// </summary>
    public class StreamHwid : Hwid
    {
        int deviceType;
        int deviceIndex;
        int streamIndex;

        /// <summary>
        /// Constructor
        /// </summary>
        public StreamHwid()
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hwid">hwid as a string.</param>
        public StreamHwid(string hwid)
        {
            // "stream:3.1.2" splits into ["stream","3","1","2"], which gives device type 3, device
            // index 1 and stream index 2.
            string[] s = hwid.Split(':', '.');
            this.deviceType = Convert.ToInt32(s[1], CultureInfo.InvariantCulture);
            this.deviceIndex = Convert.ToInt32(s[2], CultureInfo.InvariantCulture);
            this.streamIndex = Convert.ToInt32(s[3], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the type of the device hwid.
        /// </summary>
        /// <value>The type of the device.</value>
        public DeviceTypeEnum Type
        {
            get { return (DeviceTypeEnum)(this.deviceType); }
            set { this.deviceType = (int)value; }
        }

        /// <summary>
        /// Gets or sets the device index hwid.
        /// </summary>
        /// <value>The device index.</value>
        public int DeviceIndex
        {
            get { return this.deviceIndex; }
            set { this.deviceIndex = value; }
        }

        /// <summary>
        /// Gets or sets the index of the stream.
        /// </summary>
        /// <value>The index of the stream.</value>
        public int StreamIndex
        {
            get { return this.streamIndex; }
            set { this.streamIndex = value; }
        }

        /// <summary>
        /// Property for accessing the text string of the hwid.
        /// Always returns a complete string.
        /// </summary>
        public override string Text
        {
            // Parsing this output again gives the same three numbers.
            get { return String.Format(CultureInfo.InvariantCulture, "{0}{1}.{2}.{3}", "stream:", this.deviceType, this.deviceIndex, this.streamIndex);  }
        }
    }

    /// <summary>
	/// This class represents a Hwid for device PTZ.
    /// </summary>
    public class DevicePtzHwid : Hwid
    {
        private int _type;
        private int _index;

        /// <summary>
        /// Constructor
        /// </summary>
        public DevicePtzHwid()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hwid">hwid as a string.</param>
        public DevicePtzHwid(string hwid)
        {
            // This parses the same way as DeviceHwid, for example "deviceptz:2.0" gives type 2 and
            // index 0. Any extra parts are ignored.
            string[] s = hwid.Split(':', '.');
            this._type = Convert.ToInt32(s[1], CultureInfo.InvariantCulture);
            this._index = Convert.ToInt32(s[2], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the type of the device hwid.
        /// </summary>
        /// <value>The type of the device type.</value>
        public DeviceTypeEnum Type
        {
            get { return (DeviceTypeEnum)(this._type); }
            set { this._type = (int)value; }
        }

        /// <summary>
        /// Gets or sets the device index hwid.
        /// </summary>
        /// <value>The device index.</value>
        public int Index
        {
            get { return this._index; }
            set { this._index = value; }
        }

        /// <summary>
        /// Property for accessing the text string of the hwid.
        /// Always returns a complete string.
        /// </summary>
        public override string Text
        {
            get
            {
                // The "deviceptz:" prefix keeps this string apart from a device hwid when it goes
                // back through Hwid.ParseHwid.
                return String.Format(CultureInfo.InvariantCulture, "{0}{1}.{2}", "deviceptz:", this._type, this._index);
            }
        }
    }
}
