/*
 * Holds one codec's settings as a serializable data contract: a handler number, a description,
 * three optional settings (quality, key frame, data rate) and opaque configuration bytes. Each
 * optional setting has an option flag, an enabled flag and a value, and the constructor copies the
 * enabled flag and value only when that setting's option flag is true.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.AviConfig
{
    [Serializable]
    [DataContract]
    public class AviCodec64
    {
        public AviCodec64(int handler, string description,
            bool qualityOption, bool qualityEnabled, int qualityValue,
            bool keyFrameOption, bool keyFrameEnabled, int keyFrameValue,
            bool dataRateOption, bool dataRateEnabled, int dataRateValue,
            byte[] configData)
        {
            Handler = handler;
            Description = description;

            QualityOption = qualityOption;
            // When qualityOption is false, QualityEnabled and QualityValue keep their defaults of
            // false and 0 whatever was passed; for example (false, true, 75) gives QualityEnabled
            // false and QualityValue 0. Key frame and data rate follow the same rule.
            if (qualityOption)
            {
                QualityEnabled = qualityEnabled;
                QualityValue = qualityValue;
            }

            KeyFrameOption = keyFrameOption;
            if (keyFrameOption)
            {
                KeyFrameEnabled = keyFrameEnabled;
                KeyFrameValue = keyFrameValue;
            }

            DataRateOption = dataRateOption;
            if (dataRateOption)
            {
                DataRateEnabled = dataRateEnabled;
                DataRateValue = dataRateValue;
            }

            ConfigData = configData;
        }

        [DataMember]
        public int Handler { get; private set; }
        [DataMember]
        public string Description { get; private set; }
        /// <summary>
        /// The option flags have private setters, so only the constructor fixes them, while the
        /// enabled flags and values stay publicly settable afterwards with no check against their
        /// option flag.
        /// </summary>
        [DataMember]
        public bool QualityOption { get; private set; }
        [DataMember]
        public bool QualityEnabled { get; set; }
        [DataMember]
        public int QualityValue { get; set; }
        [DataMember]
        public bool KeyFrameOption { get; private set; }
        [DataMember]
        public bool KeyFrameEnabled { get; set; }
        [DataMember]
        public int KeyFrameValue { get; set; }
        [DataMember]
        public bool DataRateOption { get; private set; }
        [DataMember]
        public bool DataRateEnabled { get; set; }
        [DataMember]
        public int DataRateValue { get; set; }
        [DataMember]
        public byte[] ConfigData { get; set; }

        /// <summary>
        /// Returns Description so lists of codecs show their description; this is null if null was
        /// passed in.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }
    }
}
