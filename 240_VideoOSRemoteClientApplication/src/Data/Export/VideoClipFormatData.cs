/*
 * Options for the video/audio clip export: which streams, output container, timestamp, frame-rate
 * reduction, codec, and slides before and after the clip. They are serialized as XML attributes
 * plus optional SelectedCodec, PreSlides and PostSlides child elements. Each option setter raises
 * the base size-change event. ReadXml does not reset first, so it layers what the XML holds onto
 * the current values, and an unparsable format or output type falls back to VideoAudio or AVI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.RemoteClient.Application.Data.Export.Formats;
using VideoOS.UI.Common.WPF.VideoText;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// Used for data about the Video and Audio clip format
    /// </summary>
    public class VideoClipFormatData : FormatDataBase, IXmlSerializable
    {
        /// <summary>
        /// Which streams the clip contains. The default is VideoAudio; None is no format chosen (the export UI's
        /// format converters enable their option for it as for VideoAudio).
        /// </summary>
        public enum Format
        {
            VideoOnly,
            AudioOnly,
            VideoAudio,
            None
        }
        /// <summary>
        /// Container of the written file; AVI is both the constructor default and the fallback when
        /// reading.
        /// </summary>
        public enum OutputTypes
        {
            AVI,
            MKV
        }

        private VideoClipFormatData.Format _selectedFormat;
        private bool _addTimeStamp;
        private bool _reducedFrameRate;
        private VideoClipFormatData.OutputTypes _outputType;

        private const string SelectedFormatXmlName = "SelectedFormat";
        private const string IncludeFormatXmlName = "IncludeFormat";
        private const string SelectedCodecXmlName = "SelectedCodec";
        private const string AddTimeStampXmlName = "AddTimeStamp";
        /// <summary>
        /// Stored with inverted meaning: the attribute holds the negation of ReducedFrameRate, so
        /// FullFrameRate=True reads back as ReducedFrameRate false.
        /// </summary>
        private const string FullFrameRateXmlName = "FullFrameRate";
        private const string DigitalZoomXmlName = "DigitalZoom";
        private const string PreSlidesXmlName = "PreSlides";
        private const string PostSlidesXmlName = "PostSlides";
        private const string SlideXmlName = "Slide";
        private const string SelectedOutputTypeXmlName = "SelectedOutputType";

        public VideoClipFormatData.Format SelectedFormat
        {
            get { return _selectedFormat; }
            set
            {
                _selectedFormat = value;
                FireExportSizePropertyChanged();
            }
        }

        public bool AddTimeStamp
        {
            get { return _addTimeStamp; }

            set
            {
                _addTimeStamp = value;
                FireExportSizePropertyChanged();
            }
        }

        public bool ReducedFrameRate
        {
            get { return _reducedFrameRate; }

            set
            {
                _reducedFrameRate = value;
                FireExportSizePropertyChanged();
            }
        }

        public VideoClipFormatData.OutputTypes SelectedOutputType
        {
            get { return _outputType; }
            set
            {
                _outputType = value;
                FireExportSizePropertyChanged();
            }
        }

        public List<SlideData> PreSlides { get; private set; }
        public List<SlideData> PostSlides { get; private set; }

        /// <summary>
        /// Plain property, so assigning a codec raises no size-change event; WriteXml emits its
        /// element only when it is non-null.
        /// </summary>
        public AviCodecData SelectedCodec { get; set; }

        /// <summary>
        /// _outputType is set through the field, while the other defaults go through the
        /// event-raising setters; no handler is attached yet in either case.
        /// </summary>
        public VideoClipFormatData()
        {
            AddTimeStamp = false;
            ReducedFrameRate = false;
            SelectedFormat = Format.VideoAudio;

            PreSlides = new List<SlideData>();
            PostSlides = new List<SlideData>();

            _outputType = OutputTypes.AVI;
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            string elementName = reader.LocalName;
            reader.MoveToFirstAttribute();  // Need of attributes, set elements to null as default above.
            do
            {
                if (reader.LocalName == SelectedFormatXmlName)
                {
                    // This Enum.TryParse overload is case-sensitive, unlike the player format's
                    // strength, so a lower-case name falls back to VideoAudio.
                    if (Enum.TryParse(reader.Value, out Format value))
                        SelectedFormat = value;
                    else
                        SelectedFormat = Format.VideoAudio;
                }
                else if (reader.LocalName == IncludeFormatXmlName)
                    IncludeFormat = bool.Parse(reader.Value);
                else if (reader.LocalName == AddTimeStampXmlName)
                    AddTimeStamp = bool.Parse(reader.Value);
                else if (reader.LocalName == FullFrameRateXmlName)
                    ReducedFrameRate = !bool.Parse(reader.Value);
                else if (reader.LocalName == SelectedOutputTypeXmlName)
                {
                    if (Enum.TryParse(reader.Value, out OutputTypes value))
                        SelectedOutputType = value;
                    else
                        SelectedOutputType = OutputTypes.AVI;
                }
            } while (reader.MoveToNextAttribute());
            reader.MoveToElement();     // Back from reading attributes

            // Child elements go to their own readers: the codec to a fresh AviCodecData, and
            // slides through SlideSerializer into PreSlides and PostSlides. Other nodes are
            // skipped until this element's end tag.
            do
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == elementName && reader.IsEmptyElement)
                {
                    break;
                }

                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName == SelectedCodecXmlName)
                    {
                        AviCodecData codec = new AviCodecData();
                        codec.ReadXml(reader);
                        SelectedCodec = codec;
                    }
                    else if (reader.LocalName == PreSlidesXmlName)
                    {
                        SlideSerializer.ReadSlideListXml(reader, PreSlides);
                    }
                    else if (reader.LocalName == PostSlidesXmlName)
                    {
                        SlideSerializer.ReadSlideListXml(reader, PostSlides);
                    }
                }

                // Checked separately rather than as an else branch, so the node type is evaluated
                // afresh after a child reader has moved the reader.
                if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == elementName)
                {
                    break;  // we are done with this ExportFormatData part...
                }
            } while (reader.Read());
        }

        /// <summary>
        /// ReadXml looks attributes up by name, so their order here does not matter. The slide
        /// lists are always passed to SlideSerializer, even when empty.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString(SelectedFormatXmlName, SelectedFormat.ToString());
            writer.WriteAttributeString(IncludeFormatXmlName, IncludeFormat.ToString());
            writer.WriteAttributeString(AddTimeStampXmlName, AddTimeStamp.ToString());
            writer.WriteAttributeString(FullFrameRateXmlName, (!ReducedFrameRate).ToString());
            writer.WriteAttributeString(SelectedOutputTypeXmlName, SelectedOutputType.ToString());

            if (SelectedCodec != null)
            {
                writer.WriteStartElement(SelectedCodecXmlName);
                SelectedCodec.WriteXml(writer);
                writer.WriteEndElement();
            }

            SlideSerializer.WriteXml(writer, PreSlides, PostSlides);
        }
    }
}
