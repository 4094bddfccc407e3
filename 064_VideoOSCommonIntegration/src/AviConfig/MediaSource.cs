/*
 * Defines the nested parts of the export configuration (media sources, JPEG parameters and AVI
 * parameters). Each part has an internal ToXml that writes one element and an internal static
 * FromXml that reads one. Every FromXml follows the same pattern: note whether the element is
 * empty, step past its start tag, loop over the child elements matching names case-insensitively,
 * skip anything else with one Read, then consume the end tag. Each leaves the reader just after
 * its element, so the caller's loop can continue. MediaSources keeps video and audio in separate
 * lists and sorts read sources into them by the MediaType string.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Common.Integration.AviConfig
{
    public sealed class MediaSources
    {
        /// <summary>
        /// Both lists keep insertion order. ToXml writes every video source before any audio
        /// source, so after a round trip the sources are grouped by type.
        /// </summary>
        private List<MediaSource> videoSources = new List<MediaSource>();
        private List<MediaSource> audioSources = new List<MediaSource>();
        /// <summary>
        /// Returns only the first video source, or null when there is none; further video sources
        /// are still written by ToXml but are not reachable here.
        /// </summary>
        public MediaSource VideoSource
        {
            get
            {
                if (videoSources.Count > 0)
                    return videoSources[0];
                else
                    return null;
            }
        }
        public IEnumerable<MediaSource> AudioSources
        {
            get
            {
                return audioSources;
            }
        }
        /// <summary>
        /// MediaType is not checked here. After a round trip through XML, the source is placed by
        /// its MediaType instead of by the list it was added to.
        /// </summary>
        public void AddVideoSource(MediaSource mediaSource)
        {
            videoSources.Add(mediaSource);
        }
        public void AddVideoSource(Guid deviceId, string address)
        {
            // Sets MediaType to exactly "Video", the string FromXml compares against when it sorts
            // sources.
            videoSources.Add(new MediaSource { DeviceId = deviceId, MediaType = "Video", Address = address });
        }
        public void AddAudioSource(MediaSource mediaSource)
        {
            audioSources.Add(mediaSource);
        }
        public void AddAudioSource(Guid deviceId, string address)
        {
            audioSources.Add(new MediaSource { DeviceId = deviceId, MediaType = "Audio", Address = address });
        }
        internal void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("MediaSources");
            foreach (MediaSource item in videoSources)
            {
                item.ToXml(writer);
            }
            foreach (MediaSource item in audioSources)
            {
                item.ToXml(writer);
            }
            writer.WriteEndElement();
        }
        /// <summary>
        /// Expects the reader on the MediaSources start tag.
        /// </summary>
        internal static MediaSources FromXml(XmlReader reader)
        {
            MediaSources result = new MediaSources();
            // IsEmptyElement must be read before Read moves off the start tag. An empty element
            // such as <MediaSources/> has no end tag, so ReadEndElement is skipped for it.
            bool empty = reader.IsEmptyElement;
            reader.Read();
            if (!empty)
            {
                while (reader.NodeType == XmlNodeType.Element)
                {
                    if (string.Equals(reader.Name, "MediaSource", StringComparison.OrdinalIgnoreCase))
                    {
                        MediaSource mediaSource = MediaSource.FromXml(reader);
                        // This comparison is ordinal and case-sensitive, unlike the element-name
                        // matching. A source whose MediaType is, for example, "video" or "Other"
                        // is read and then dropped.
                        if (mediaSource.MediaType == "Video")
                            result.AddVideoSource(mediaSource);
                        else if (mediaSource.MediaType == "Audio")
                            result.AddAudioSource(mediaSource);
                    }
                    else
                    {
                        reader.Read();
                    }
                }
                reader.ReadEndElement();
            }
            return result;
        }
    }
    public sealed class MediaSource
    {

        public Guid DeviceId { get; set; }
        public string MediaType { get; set; }
        public string Address { get; set; }

        internal void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("MediaSource");
            // XmlConvert writes the Guid in its hyphenated form, which the Guid constructor in
            // FromXml parses back.
            writer.WriteElementString("DeviceId", XmlConvert.ToString(DeviceId));
            writer.WriteElementString("MediaType", MediaType);
            writer.WriteElementString("Address", Address);
            writer.WriteEndElement();
        }
        internal static MediaSource FromXml(XmlReader reader)
        {
            MediaSource result = new MediaSource();
            bool empty = reader.IsEmptyElement;
            reader.Read();
            if (!empty)
            {
                while (reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.Name;
                    if (string.Equals(name, "DeviceId", StringComparison.OrdinalIgnoreCase))
                        result.DeviceId = new Guid(Helper.StringFromXml(reader));
                    else if (string.Equals(name, "MediaType", StringComparison.OrdinalIgnoreCase))
                        result.MediaType = Helper.StringFromXml(reader);
                    else if (string.Equals(name, "Address", StringComparison.OrdinalIgnoreCase))
                        result.Address = Helper.StringFromXml(reader);
                    else
                        reader.Read();
                }
                reader.ReadEndElement();
            }
            return result;
        }
    }
    public sealed class JpgData
    {
        /// <summary>
        /// Start time, number of images and the gap between images in milliseconds.
        /// </summary>
        public DateTime StartTimeUtc { get; set; }
        public int NoOfImages { get; set; }
        public int TimeBtwMs { get; set; }
        internal void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Jpg");
            // In Utc mode, a local time is converted to UTC before it is written, and reading with
            // the same mode returns a value of kind Utc.
            writer.WriteElementString("StartTimeUtc", XmlConvert.ToString(StartTimeUtc, XmlDateTimeSerializationMode.Utc));
            writer.WriteElementString("NoOfImages", XmlConvert.ToString(NoOfImages));
            writer.WriteElementString("TimeBtwMs", XmlConvert.ToString(TimeBtwMs));
            writer.WriteEndElement();
        }
        internal static JpgData FromXml(XmlReader reader)
        {
            JpgData result = new JpgData();
            bool empty = reader.IsEmptyElement;
            reader.Read();
            if (!empty)
            {
                while (reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.Name;
                    if (string.Equals(name, "StartTimeUtc", StringComparison.OrdinalIgnoreCase))
                        result.StartTimeUtc = XmlConvert.ToDateTime(Helper.StringFromXml(reader), XmlDateTimeSerializationMode.Utc);
                    else if (string.Equals(name, "NoOfImages", StringComparison.OrdinalIgnoreCase))
                        result.NoOfImages = XmlConvert.ToInt32(Helper.StringFromXml(reader));
                    else if (string.Equals(name, "TimeBtwMs", StringComparison.OrdinalIgnoreCase))
                        result.TimeBtwMs = XmlConvert.ToInt32(Helper.StringFromXml(reader));
                    else
                        reader.Read();
                }
                reader.ReadEndElement();
            }
            return result;
        }
    }
    public sealed class AviData
    {
        public DateTime StartTimeUtc { get; set; }
        public DateTime EndTimeUtc { get; set; }
        public double Framerate { get; set; }
        public string OutputFile { get; set; }
        public CompressorData Compressor { get; set; }
        /// <summary>
        /// Compressor is created up front so that ToXml can call it; an Avi element without a
        /// Compressor child keeps this default.
        /// </summary>
        public AviData()
        {
            Compressor = new CompressorData();
        }
        internal void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Avi");
            writer.WriteElementString("StartTimeUtc", XmlConvert.ToString(StartTimeUtc, XmlDateTimeSerializationMode.Utc));
            writer.WriteElementString("EndTimeUtc", XmlConvert.ToString(EndTimeUtc, XmlDateTimeSerializationMode.Utc));
            writer.WriteElementString("Framerate", XmlConvert.ToString(Framerate));
            writer.WriteElementString("OutputFile", OutputFile);
            Compressor.ToXml(writer);
            writer.WriteEndElement();
        }
        internal static AviData FromXml(XmlReader reader)
        {
            AviData result = new AviData();
            bool empty = reader.IsEmptyElement;
            reader.Read();
            if (!empty)
            {
                while (reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.Name;
                    if (string.Equals(name, "StartTimeUtc", StringComparison.OrdinalIgnoreCase))
                        result.StartTimeUtc = XmlConvert.ToDateTime(Helper.StringFromXml(reader), XmlDateTimeSerializationMode.Utc);
                    else if (string.Equals(name, "EndTimeUtc", StringComparison.OrdinalIgnoreCase))
                        result.EndTimeUtc = XmlConvert.ToDateTime(Helper.StringFromXml(reader), XmlDateTimeSerializationMode.Utc);
                    else if (string.Equals(name, "Framerate", StringComparison.OrdinalIgnoreCase))
                        result.Framerate = XmlConvert.ToDouble(Helper.StringFromXml(reader));
                    else if (string.Equals(name, "OutputFile", StringComparison.OrdinalIgnoreCase))
                        result.OutputFile = Helper.StringFromXml(reader);
                    else if (string.Equals(name, "Compressor", StringComparison.OrdinalIgnoreCase))
                        result.Compressor = CompressorData.FromXml(reader);
                    else
                        reader.Read();
                }
                reader.ReadEndElement();
            }
            return result;
        }
    }
}
