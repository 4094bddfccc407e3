using System;
using System.Diagnostics;
using System.Globalization;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Properties;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Represents an individual Ptz preset, either defined on the device or per user.
    /// </summary>
    [DebuggerDisplay("PtzPreset: {Name}; {Key}; {Id}")]
    public class PtzPreset
    {
        /// <summary>
        /// This holds -1 for presets that are not numbered; read it through Number, which throws in
        /// that case.
        /// </summary>
        private int number;

        /// <summary>
        /// Create a Panomorph PTZ preset for an absolute preset identified by Id.
        /// </summary>
        /// <param name="id">Guid for the preset.</param>
        /// <param name="name">The name of the preset.</param>
        /// <param name="description">The description of the preset.</param>
        /// <param name="ptzArgs">Ptz arguments to set when preset is activated.</param>
        /// <param name="defaultPreset">True if preset is to be marked as default.</param>
        /// <param name="locked">True if preset is locked.</param>
        /// <returns>The created preset object.</returns>
        public static PtzPreset CreateAbsolutePreset(
            Guid id,
            string name,
            string description,
            PtzArgs ptzArgs,
            bool defaultPreset,
            bool locked)
        {
            // Create the preset
            string key = id.ToString();
            // The key is the Guid's default string form, which makes it unique per id. The preset
            // is marked as not from the device and not numbered.
            return new PtzPreset(id, key, name, description, ptzArgs, false, defaultPreset, locked);
        }

        /// <summary>
        /// Create PtzPreset fetched from VMS. Do not use to create a new preset.
        /// </summary>
        /// <param name="id">Guid for the preset.</param>
        /// <param name="name">The name of the preset.</param>
        /// <param name="description">The description of the preset.</param>
        /// <param name="defaultPreset">True if preset is to be marked as default.</param>
        /// <param name="locked">True if preset is locked.</param>
        /// <returns>The created preset object.</returns>
        public static PtzPreset CreateNamedDevicePreset(
            Guid id,
            string name,
            string description,
            bool defaultPreset,
            bool locked)
        {
            // Create the preset
            string key = name;
            // The key is the preset name, so device presets with the same name get the same key.
            return new PtzPreset(id, key, name, description, new PtzArgs(), true, defaultPreset, locked);
        }

        /// <summary>
        /// Create PtzPreset fetched from VMS. Do not use to create a new preset.
        /// </summary>
        /// <param name="id">Guid for the preset.</param>
        /// <param name="number">The number of the preset.</param>
        /// <param name="name">The name of the preset.</param>
        /// <param name="description">The description of the preset.</param>
        /// <param name="defaultPreset">True if preset is to be marked as default.</param>
        /// <param name="locked">True if preset is locked.</param>
        /// <returns>The created preset object.</returns>
        public static PtzPreset CreateNumberedDevicePreset(
            Guid id,
            int number,
            string name,
            string description,
            bool defaultPreset,
            bool locked)
        {
            // Create the preset
            var key = number.ToString(CultureInfo.InvariantCulture);
            // The key is the number in invariant culture. For example, number 5 gives "5",
            // whatever the UI culture.
            return new PtzPreset(id, key, number, name, description, new PtzArgs(), true, defaultPreset, locked);
        }

        /// <summary>
        /// This constructor always sets IsNumbered to true. Clone resets it afterwards.
        /// </summary>
        internal PtzPreset(Guid id, string key, int number, string name, string description, PtzArgs ptzArgs, bool devicePreset, bool defaultPreset, bool locked)
        {
            if (ptzArgs == null)
            {
                // PtzArgs must not be null. Every factory passes an instance, and EqualsTo relies
                // on that.
                throw new ArgumentException(Resources.PtzArgsNull);
            }

            this.Id = id;
            this.Key = key;
            this.IsDevicePreset = devicePreset;
            this.IsDefault = defaultPreset;
            this.IsNumbered = true;
            this.number = number;
            this.Name = name;
            this.Description = description;
            this.PtzArgs = ptzArgs;
            this.Locked = locked;
        }

        /// <summary>
        /// Used by driver code to create new preset instances
        /// </summary>
        /// <param name="id">The preset ID</param>
        /// <param name="key">The descriptor "key" which was given in the XML configuration</param>
        /// <param name="name">The name of the preset</param>
        /// <param name="description">The detailed description</param>
        /// <param name="ptzArgs">The PTZ arguments</param>
        /// <param name="devicePreset">A value indicating whether this is a device preset or a client user one</param>
        /// <param name="defaultPreset">A value indicating whether this preset is the default preset</param>
        /// <param name="locked">A value indicating whether this preset is locked so regular clients can not edit </param>
        internal PtzPreset(Guid id, string key, string name, string description, PtzArgs ptzArgs, bool devicePreset, bool defaultPreset, bool locked)
        {
            if (ptzArgs == null)
            {
                throw new ArgumentException(Resources.PtzArgsNull);
            }

            this.Id = id;
            this.Key = key;
            this.IsDevicePreset = devicePreset;
            this.IsDefault = defaultPreset;
            this.IsNumbered = false;
            this.number = -1;
            this.Name = name;
            this.Description = description;
            this.PtzArgs = ptzArgs;
            this.Locked = locked;
        }

        /// <summary>
        /// Creates a deep clone of this preset object.
        /// </summary>
        public PtzPreset Clone()
        {
            PtzArgs ptzArgs = this.PtzArgs.Clone();
            // The numbered constructor is used even for presets that are not numbered, so that the
            // number field is copied. The next line then restores the real IsNumbered.
            PtzPreset preset = new PtzPreset(Id, Key, number, Name, Description, ptzArgs, IsDevicePreset, IsDefault, Locked);
            preset.IsNumbered = IsNumbered;
            return preset;
        }

        /// <summary>
        /// The Guid identifying the preset
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// The configuration key that uniquely identifies the preset
        /// MUST NOT be used for localization lookup - this is a configuration value!
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// A value indicating whether this preset has been defined by the device
        /// </summary>
        public bool IsDevicePreset { get; private set; }

        /// <summary>
        /// A value indicating whether this preset has been configured to be the default preset
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Returns true if preset is using a numbering scheme and therefore does not depend on name
        /// </summary>
        public bool IsNumbered { get; private set; }

        /// <summary>
        /// Returns the preset number if the particular device is using numbered media presets.
        /// </summary>
        public int Number
        {
            get
            {
                if (!IsNumbered)
                {
                    // Check IsNumbered first. Reading Number on a named or absolute preset always
                    // throws.
                    throw new NotSupportedException();
                }
                return this.number;
            }
        }

        /// <summary>
        /// The name of the preset - could be null or empty
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The description of the preset - could be null or empty
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Is the preset locked? Regular client users can not edit locked presets.
        /// </summary>
        public bool Locked { get; set; }

        /// <summary>
        /// Additional data for the preset - used to locate the preset
        /// </summary>
        public PtzArgs PtzArgs { get; private set; }

        /// <summary>
        /// Compare if two presets are equal
        /// </summary>
        /// <param name="other">other preset to compare to</param>
        /// <returns>true, if they are equal</returns>
        public bool EqualsTo(PtzPreset other)
        {
            if (other == null)
                return false;

            if (!Id.Equals(other.Id))
                return false;

            if (!AreEqual(Description, other.Description))
                return false;

            if (!IsDefault.Equals(other.IsDefault))
                return false;

            if (!AreEqual(Name, other.Name))
                return false;

            if (!Locked.Equals(other.Locked))
                return false;

            if (!IsDevicePreset.Equals(other.IsDevicePreset))
                return false;

            if (!IsNumbered.Equals(other.IsNumbered))
                return false;

            // Number is compared only here, after IsNumbered has been checked on both sides, so
            // the getter cannot throw.
            if (IsNumbered)
            {
                if (!Number.Equals(other.Number))
                    return false;
            }

            if ((PtzArgs == null && other.PtzArgs != null) || (PtzArgs != null && other.PtzArgs == null))
            {
                return false;
            }

            if (PtzArgs != null || other.PtzArgs != null)
            {
                // Args are compared by their serialized XML, so two args that hold the same values
                // but serialize differently count as unequal.
                string thisArgs = PtzArgs.SaveAsXml();
                string otherArgs = other.PtzArgs.SaveAsXml();

                if (!thisArgs.Equals(otherArgs))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Two nulls count as equal. The comparison is ordinal and case-sensitive.
        /// </summary>
        private static bool AreEqual(string a, string b)
        {
            if (a == null && b == null)
                return true;

            if ((a == null && b != null) || (a != null && b == null))
                return false;

            return a.Equals(b);
        }
    }
}
