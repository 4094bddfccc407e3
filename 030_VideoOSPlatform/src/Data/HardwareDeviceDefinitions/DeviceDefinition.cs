/*
 * Holds a device's default codec and its set of supported codecs, both checked against an
 * accepted-codec table given by the subclass. The table maps each MediaContent to the text used in
 * parameters. GenerateDeviceParameters writes these as prefixed name/value pairs, and subclasses
 * add their own entries after calling the base.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.Data.HardwareDeviceDefinitions
{
    /// <summary>
    /// This class describe common attributes of hardware device.
    /// </summary>
    public class DeviceDefinition
    {
        private MediaContent _codec;
        private readonly ISet<MediaContent> _codecSet = new HashSet<MediaContent>();
        private readonly IDictionary<MediaContent, string> _acceptedCodecs;

        /// <summary>
        /// Constructor creates DeviceDefinition with abstract field.
        /// </summary>
        public DeviceDefinition(IDictionary<MediaContent, string> acceptedCodecs)
        {
            _acceptedCodecs = acceptedCodecs;
        }

        /// <summary>
        /// Device default codec.
        /// </summary>
        public MediaContent Codec
        {
            get { return _codec; }
            set
            {
                // Setting a codec outside the accepted table throws at once. So _codec only holds
                // an accepted codec, or the enum's default until it is first set.
                if (!_acceptedCodecs.ContainsKey(value))
                {
                    throw new System.ArgumentOutOfRangeException(value.ToString());
                }
                _codec = value;
            }
        }

        /// <summary>
        /// Device supported codecs.
        /// </summary>
        public ISet<MediaContent> CodecSet
        {
            get { return _codecSet; }
        }

        internal virtual void GenerateDeviceParameters(string prefix, IDictionary<string, string> parameters)
        {
            // CodecSet is a plain set that callers can add to freely, so its members are only
            // validated here, before anything is written to parameters.
            if (CodecSet.Any(codec => !_acceptedCodecs.ContainsKey(codec)))
            {
                throw new System.InvalidOperationException("Codec list contains at least one non-supported codec");
            }

            if (Codec != MediaContent.None)
            {
                parameters.Add(prefix + "Codec", _acceptedCodecs[Codec]);
            }

            if (CodecSet.Any())
            {
                // Joins the codec names with commas in the set's enumeration order; for example,
                // Pcm and Audio give "Pcm,Audio". Aggregate needs a non-empty sequence, which the
                // Any check guarantees.
                parameters.Add(prefix + "CodecList", CodecSet.Select(codec => _acceptedCodecs[codec]).Aggregate((s1, s2) => s1 + "," + s2));
            }
        }
    }
}
