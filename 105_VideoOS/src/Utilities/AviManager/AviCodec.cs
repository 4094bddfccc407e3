/*
 * Holds one codec's description and its compression options. The identity values (type, handler,
 * name, description, driver, version) are fixed by the constructor and are read-only from outside
 * the assembly, though other code in the assembly can write the internal fields directly. Quality,
 * key frame, data rate and config data can be changed freely. The two Enabled properties are bit
 * views over compressFlags rather than separate fields.
 */
using System;

namespace VideoOS.Utilities.AviManager
{
    [Serializable]
    public class AviCodec : IAviCodec
    {
        internal int type;
        internal int handler;
        internal uint flags;

        internal string name;
        internal string description;
        internal string driver;
        internal int version;
        uint quality;
        /// <summary>
        /// Bit field for compression options: KeyFrameEnabled owns the bit with value 4 and
        /// DataRateEnabled owns the bit with value 2. Setting either one leaves all other bits as
        /// they were.
        /// </summary>
        uint compressFlags;
        internal uint keyFrame;
        internal uint dataRate;
        byte[] configData;

        public int Type
        {
            get { return type; }
        }

        public int Handler
        {
            get { return handler; }
        }

        public uint Flags
        {
            get { return flags; }
            set { flags = value; }
        }

        public string Name
        {
            get { return name; }
        }

        public string Description
        {
            get { return description; }
        }

        public string Driver
        {
            get { return driver; }
        }

        public int Version
        {
            get { return version; }
        }

        public uint Quality
        {
            get { return quality; }
            set { quality = value; }
        }

        public uint CompressFlags
        {
            get { return compressFlags; }
            set { compressFlags = value; }
        }
        public bool KeyFrameEnabled
        {
            // Example: with compressFlags = 6, 6 & 4 = 4, so this returns true. Setting it to
            // false gives 6 & ~4 = 2, which leaves DataRateEnabled still true.
            get { return (compressFlags & 4u) == 4u; }
            set
            {
                if (value == true)
                    compressFlags |= 4u;
                else
                    compressFlags &= ~4u;
            }
        }

        public uint KeyFrame
        {
            get { return keyFrame; }
            set { keyFrame = value; }
        }

        public bool DataRateEnabled
        {
            get { return (compressFlags & 2u) == 2u; }
            set
            {
                if (value == true)
                    compressFlags |= 2u;
                else
                    compressFlags &= ~2u;
            }
        }

        public uint DataRate
        {
            get { return dataRate; }
            set { dataRate = value; }
        }

        public byte[] ConfigData
        {
            get { return configData; }
            set { configData = value; }
        }

        public AviCodec(int type, int handler, uint flags, string name, string description, string driver,
            int version
            )
        {
            this.type = type;
            this.handler = handler;
            this.flags = flags;
            this.name = name;
            this.description = description;
            this.driver = driver;
            this.version = version;
        }

        public override string ToString()
        {
            // Returns the description, so anything that shows a codec as text (such as a list
            // control) shows its description. If the constructor was given a null description,
            // this returns null.
            return description;
        }
    }
}
