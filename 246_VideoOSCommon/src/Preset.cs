using System;
using System.Xml.Serialization;
using System.Globalization;
using VideoOS.Common.Definition;
using VideoOS.Common.Service.Implementation;
using VideoOS.Common.Util;
using VideoOS.Common.Properties;
using VideoOS.Common.Drivers;

namespace VideoOS.Common
{
    /// <summary>
    /// Represents a PTZ preset.
    /// </summary>
    /// <remarks>
    /// Clients can inspect/modify/remove/add presets through <see cref="VideoOS.Common.Service.Implementation.PresetBase"/>.
    /// </remarks>
    [Serializable]
    public class Preset
    {
        /// <summary>
        /// Initialize a preset with the specified number, name, description and values which make out the size and position of the area marked in a device.
        /// </summary>
        /// <param name="number">The number of the preset.</param>
        /// <param name="name">The name of the preset.</param>
        /// <param name="description">The description of the preset.</param>
        /// <param name="ptzArgs">The <see cref="MoveType.axis"/> arguments that describes the preset.</param>
        /// <param name="devicePreset">Flag signifying if the preset is device-based.</param>
        /// <remarks>The <paramref name="ptzArgs"/> must not be null.</remarks>
        public Preset(int number, string name, string description, PTZArgs ptzArgs, bool devicePreset)
        {
            // Both constructors reject a null ptzArgs, so PTZArgs is never null on an instance.
            if (ptzArgs == null)
                throw new ArgumentException(Resources.PTZArgsNull);

            isDevicePreset = devicePreset;

            isNumbered = true;
            this.number = number;
            this.name = name;
            this.description = description;
            this.ptzargs = ptzArgs;
        }

        /// <summary>
        /// Initialize a preset with the specified name, description and values which make out the size and position of the area marked in a device.
        /// </summary>
        /// <param name="name">The name of the preset.</param>
        /// <param name="description">The description of the preset.</param>
        /// <param name="ptzArgs">The <see cref="MoveType.axis"/> arguments that describes the preset.</param>
        /// <param name="devicePreset">Flag signifying if the preset is device-based.</param>
        /// <remarks>The <paramref name="ptzArgs"/> must not be null.</remarks>
        public Preset(string name, string description, PTZArgs ptzArgs, bool devicePreset)
        {
            if (ptzArgs == null)
                throw new ArgumentException(Resources.PTZArgsNull);

            isDevicePreset = devicePreset;

            isNumbered = false;
            // -1 marks an unnumbered preset; Number throws for it rather than returning -1.
            number = -1;
            this.name = name;
            this.description = description;
            this.ptzargs = ptzArgs;
        }

        /// <summary>
        /// Creates an independent copy of the current instance.
        /// </summary>
        /// <returns>An independent copy.</returns>
        public Preset Clone()
        {
            // The numbered constructor is reused, then isNumbered is restored, so an unnumbered
            // clone keeps number -1. The PTZArgs reference is shared, not copied.
            Preset newPreset = new Preset(number, name, description, ptzargs, isDevicePreset);
            newPreset.isNumbered = this.isNumbered;

            return newPreset;
        }

        /// <summary>
        /// Checks whether the preset is device based.
        /// </summary>
        public bool IsDevicePreset { get { return isDevicePreset; } }

        /// <summary>
        /// Determines if the preset has a number.
        /// </summary>
        public bool IsNumbered { get { return isNumbered; } }

        /// <summary>
        /// Retrieves the preset number.
        /// </summary>
        /// <remarks>
        /// Getter is only supported if <see cref="IsNumbered"/> returns <c>true</c>.
        /// </remarks>
        /// <exception cref="NotSupportedException">Preset number is missing.</exception>
        public int Number { get { if (!isNumbered) throw new NotSupportedException(); return number; } }

        /// <summary>
        /// Retrieves the preset name.
        /// The name is intended for low-level maintenance purposes, typically an abbreviated form.
        /// <seealso cref="DisplayName"/>
        /// </summary>
        public string Name { get { return name; } }

        /// <summary>
        /// Retrieves the preset number or name depending on whether the instance is numbered and the number as a string.
        /// Can be used as a cross-platform way to get an identification string, ie. a key in a list.
        /// </summary>
        public string KeyAsString
        { get { return IsNumbered ? number.ToString(CultureInfo.InvariantCulture) : name; } }

        /// <summary>
        /// Retrieves the preset display name.
        /// The display name is intended to be presented to the user.
        /// <seealso cref="Name"/>
        /// </summary>
        public string DisplayName
        {
            // An empty name falls back to the number, so an unnumbered preset with an empty name
            // shows "-1"; a null name throws.
            get { return name.Length > 0 ? name : number.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Retrieves the preset description.
        /// </summary>
        public string Description { get { return description; } }

        /// <summary>
        /// Retrieves the ptz arguments for the request.
        /// </summary>
        public PTZArgs PTZArgs { get { return ptzargs; } }

        /// <summary>
        /// Instance members.
        /// </summary>
        private bool isDevicePreset;
        private bool isNumbered;
        private int number;
        private string name;
        private string description;
        private PTZArgs ptzargs;
    }
}
