/*
 * Holds the requested settings for a camera and turns the ones that are set into string key/value
 * parameters. Codec choice lives in a DeviceDefinition built with the four accepted codecs, while
 * resolution, frame rate, GOP and quality are plain properties. GenerateDeviceParameters merges
 * both into the caller's dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Data.HardwareDeviceDefinitions;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Definition of the parameters for a camera that has been added to any network.
    /// </summary>
    public class CameraDeviceDefinition
    {
        /// <summary>
        /// Holds Codec and CodecSet; this class only forwards those two members to it.
        /// </summary>
        private readonly DeviceDefinition _deviceDefinition;
        private readonly ISet<string> _resolutionSet = new HashSet<string>();

        /// <summary>
        /// Codecs a camera may use, each with its parameter name; every instance hands this same
        /// shared dictionary to its DeviceDefinition.
        /// </summary>
        private static readonly IDictionary<MediaContent, string> AcceptedCodecs =
            new Dictionary<MediaContent, string>
                {{MediaContent.Jpeg, "Jpeg"}, {MediaContent.Mpeg, "Mpeg"}, {MediaContent.H264, "H264"}, {MediaContent.H265, "H265"}};

        /// <summary>
        /// Create a new <see cref="CameraDeviceDefinition"/>
        /// </summary>
        public CameraDeviceDefinition()
        {
            _deviceDefinition = new DeviceDefinition(AcceptedCodecs);
        }

        /// <summary>
        /// Camera Codec
        /// </summary>
        public MediaContent Codec
        {
            get => _deviceDefinition.Codec;
            set => _deviceDefinition.Codec = value;
        }

        /// <summary>
        /// Camera Codecset
        /// </summary>
        public ISet<MediaContent> CodecSet => _deviceDefinition.CodecSet;

        /// <summary>
        /// Camera Resolution
        /// </summary>
        public string Resolution { get; set; }

        /// <summary>
        /// Camera Resolutionset
        /// </summary>
        public ISet<string> ResolutionSet => _resolutionSet;

        /// <summary>
        /// Camera Fps
        /// </summary>
        public double Fps { get; set; }

        /// <summary>
        /// Camera Fps Range
        /// </summary>
        public Tuple<double, double> FpsRange { get; set; }

        /// <summary>
        /// Camera Gop
        /// </summary>
        public int Gop { get; set; }

        /// <summary>
        /// Camera Gop Range
        /// </summary>
        public Tuple<int, int> GopRange { get; set; }

        /// <summary>
        /// Camera Quality
        /// </summary>
        public int Quality { get; set; }

        /// <summary>
        /// Camera Quality Range
        /// </summary>
        public Tuple<int, int> QualityRange { get; set; }

        /// <summary>
        /// Adds only values that are set: null strings and ranges are skipped, and so are zero
        /// numbers, so an Fps, Gop or Quality of 0 is never written. Because it uses Add, a key
        /// already in the dictionary throws, including on a second call with the same dictionary.
        /// </summary>
        internal void GenerateDeviceParameters(IDictionary<string, string> parameters)
        {
            _deviceDefinition.GenerateDeviceParameters(string.Empty, parameters);
            if (Resolution != null)
                parameters.Add("Resolution", Resolution);

            // Any() guards Aggregate, which throws on an empty set; {"640x480", "1280x720"}
            // becomes "640x480,1280x720", in the set's enumeration order.
            if (ResolutionSet.Any())
                parameters.Add("ResolutionList", ResolutionSet.Aggregate((s1, s2) => s1 + "," + s2));

            // Invariant culture keeps a point as the decimal separator, so 7.5 is written "7.5"
            // under any locale.
            if (Fps != 0)
                parameters.Add("Fps", Fps.ToString(CultureInfo.InvariantCulture));

            // Ranges are written as Item1, a dash, then Item2, for example (5, 30) gives "5-30".
            if (FpsRange != null)
                parameters.Add("FpsRange",
                    string.Format(CultureInfo.InvariantCulture, "{0}-{1}", FpsRange.Item1, FpsRange.Item2));

            if (Gop != 0)
                parameters.Add("Gop", Gop.ToString(CultureInfo.InvariantCulture));

            if (GopRange != null)
                parameters.Add("GopRange",
                    string.Format(CultureInfo.InvariantCulture, "{0}-{1}", GopRange.Item1, GopRange.Item2));

            if (Quality != 0)
                parameters.Add("Quality", Quality.ToString(CultureInfo.InvariantCulture));

            if (QualityRange != null)
                parameters.Add("QualityRange",
                    string.Format(CultureInfo.InvariantCulture, "{0}-{1}", QualityRange.Item1, QualityRange.Item2));
        }
    }
}
