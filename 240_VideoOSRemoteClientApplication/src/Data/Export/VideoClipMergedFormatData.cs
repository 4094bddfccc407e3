using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using JetBrains.Annotations;

using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo;
using VideoOS.UI.Common.WPF.VideoText;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// This class defines the possible options available to the end-user when generating a combined/merged video file. 
    /// Holds additional data and meta data that is specific to the exported Merged video clip format.
    /// </summary>
    public class VideoClipMergedFormatData : FormatDataBase, IXmlSerializable
    {
        /// <summary>
        /// The XML attribute names below are the persisted format. Renaming one makes previously
        /// saved settings load with that option left at its constructor value.
        /// </summary>
        private const string SelectedFormatXmlName = "SelectedFormat";
        private const string IncludeFormatXmlName = "IncludeFormat";
        private const string SelectedResolutionXmlName = "SelectedResolution";
        private const string SelectedConstantRateFactorXmlName = "SelectedCRFPreset";
        private const string SelectedFpsXmlName = "SelectedFps";
        /// <summary>
        /// This spelling is what saved files contain, so it must stay as written or stored output
        /// types stop being recognised on load.
        /// </summary>
        private const string SelectedMergedMediaOutputTypeXmlName = "SelectedMergMediaOutputype";
        private const string AddPaddingXmlName = "AddPadding";
        private const string PreventUpscalingXmlName = "PreventUpscaling";
        private const string IncludeCameraNamesXmlName = "IncludeCameraNames";
        private const string IncludeTimestampsXmlName = "IncludeTimestamps";
        private const string SelectedSequenceTypeXmlName = "SelectedSequenceType";


        /// <summary>
        /// Gets or sets selected merged format and thereby the format which will be used in the combined output video file when the user exports.
        /// </summary>
        /// <value>The selected format.</value>
        public MergedMediaFormat SelectedFormat { get; set; }

        /// <summary>
        /// Whether the user has chosen to allow or prevent upscaling of the combined output video above the cameras own native resolution 
        /// </summary>
        public bool PreventUpscaling { get; set; }

        /// <summary>
        /// Whether the user has chosen to adding or not the video to preserve aspect ratio 
        /// </summary>
        public bool AddPadding { get; set; } 

        /// <summary>
        /// Whether the user has chosen to include or not timestamps in its export 
        /// </summary>
        public bool IncludeTimestamps { get; set; }

        /// <summary>
        /// Whether the user has chosen to include or not names of cameras in its export 
        /// </summary>
        public bool IncludeCameraNames { get; set; }

        /// <summary>
        /// Gets or sets the constant rate factor to control the video compression quality and file size.
        /// </summary>
        /// <value>The constant rate factor preset.</value>
        public CRFPreset SelectedCRFPreset { get; set; }

        /// <summary>
        ///  Gets or sets the selected video resolution of the combined video.
        /// </summary>
        /// <value>The resolution.</value>
        public Resolutions SelectedResolution
        {
            // This is a plain auto-property with no range check. Any Resolutions value, including
            // one parsed from XML, is stored as given.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the selected frames per second configured for exported video clip.
        /// </summary>
        /// <value>The selected fps.</value>
        public FramesPerSecond SelectedFps { get; set; }

        /// <summary>
        /// Gets or sets the selected media output type for merged video.
        /// The type of desired media file to create.
        /// </summary>
        /// <value>The type of the output.</value>
        public MergedMediaOutputType SelectedOutputType { get; set; }

        /// <summary>
        /// Gets or sets the order in which the videos will be displayed in the combined video.
        /// </summary>
        /// <value>The selected sequence type.</value>
        public SequenceType SelectedSequenceType { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="VideoClipMergedFormatData"/> class.
        /// </summary>
        public VideoClipMergedFormatData()
        {
            // These defaults are what a fresh instance exports with. ReadXml only overwrites the
            // options whose attributes are present, so an attribute missing from the XML keeps the
            // value set here.
            PreventUpscaling = false;
            AddPadding = false;
            IncludeTimestamps = false;
            IncludeCameraNames = false;

            SelectedOutputType = MergedMediaOutputType.MP4;
            SelectedFormat = MergedMediaFormat.VideoAudio;
            SelectedResolution = Resolutions.HD;
            SelectedFps = FramesPerSecond.fps30;
            SelectedCRFPreset = CRFPreset.Medium;
            SelectedSequenceType = SequenceType.Sequential;
        }

        #region IXmlSerializable Members
        /// <summary>
        /// The schema is unused by the XmlSerializer path when null is returned. The attribute
        /// keeps static analysis from flagging the method as unreferenced.
        /// </summary>
        [UsedImplicitly]
        public XmlSchema GetSchema() => null;

        /// <summary>
        /// Reads every option from attributes of the current element and leaves the reader
        /// positioned back on that element. Attributes whose names are not listed are skipped
        /// silently.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Captured before the reader moves onto the attributes, because LocalName changes to
            // each attribute's name while looping.
            string outerTypeName = reader.LocalName;

            // The do/while runs its body once even if this call finds no attribute. In that case
            // LocalName is still the element name, which matches none of the branches, so nothing
            // is set.
            reader.MoveToFirstAttribute();
            do
            {

                if (reader.LocalName == SelectedFormatXmlName)
                {
                    // An unknown or renamed enum value does not throw. It falls back to a fixed
                    // value so that older or hand-edited settings still load.
                    if (Enum.TryParse(reader.Value, out MergedMediaFormat value))
                    {
                        SelectedFormat = value;
                    }
                    else
                    {
                        SelectedFormat = MergedMediaFormat.VideoAudio;
                    }
                }
                else if (reader.LocalName == IncludeFormatXmlName)
                {
                    // Unlike the enum options, the booleans use bool.Parse. A value other than
                    // "True" or "False" (case-insensitive) throws a FormatException and aborts the
                    // whole read.
                    IncludeFormat = bool.Parse(reader.Value);
                }
                else if (reader.LocalName == SelectedResolutionXmlName)
                {
                    if (Enum.TryParse(reader.Value, out Resolutions value))
                    {
                        SelectedResolution = value;
                    }
                    else
                    {
                        // This fallback is FullHD, while the constructor default is HD. A
                        // resolution that is present but unparsable therefore ends up differing
                        // from a missing one.
                        SelectedResolution = Resolutions.FullHD;
                    }
                }
                else if (reader.LocalName == SelectedConstantRateFactorXmlName)
                {
                    if (Enum.TryParse(reader.Value, out CRFPreset cRFPreset))
                    {
                        SelectedCRFPreset = cRFPreset;
                    }
                    else
                    {
                        SelectedCRFPreset = CRFPreset.Medium;
                    }
                }
                else if (reader.LocalName == SelectedFpsXmlName)
                {
                    if (Enum.TryParse(reader.Value, out FramesPerSecond framePerSecond))
                    {
                        SelectedFps = framePerSecond;
                    }
                    else
                    {
                        SelectedFps = FramesPerSecond.fps30;
                    }
                }
                else if (reader.LocalName == SelectedMergedMediaOutputTypeXmlName)
                {
                    if (Enum.TryParse(reader.Value, out MergedMediaOutputType mediaOutputType))
                    {
                        SelectedOutputType = mediaOutputType;
                    }
                    else
                    {
                        SelectedOutputType = MergedMediaOutputType.MP4;
                    }
                }
                else if (reader.LocalName == AddPaddingXmlName)
                {
                    AddPadding = bool.Parse(reader.Value);
                }
                else if (reader.LocalName == PreventUpscalingXmlName)
                {
                    PreventUpscaling = bool.Parse(reader.Value);
                }
                else if (reader.LocalName == IncludeCameraNamesXmlName)
                {
                    IncludeCameraNames = bool.Parse(reader.Value);
                }
                else if (reader.LocalName == IncludeTimestampsXmlName)
                {
                    IncludeTimestamps = bool.Parse(reader.Value);
                }
                else if (reader.LocalName == SelectedSequenceTypeXmlName)
                {
                    if (Enum.TryParse(reader.Value, out SequenceType sequenceType))
                    {
                        SelectedSequenceType = sequenceType;
                    }
                    else
                    {
                        SelectedSequenceType = SequenceType.Sequential;
                    }
                }
            } while (reader.MoveToNextAttribute());
            // This returns the reader to the owning element so the caller's serializer can
            // continue from a consistent position.
            reader.MoveToElement();
        }

        /// <summary>
        /// Writes the options as attributes of the element the caller has already opened. ReadXml
        /// accepts them in any order, so this order is not significant. Enum and bool values are
        /// written with ToString, which produces the same names that Enum.TryParse and bool.Parse
        /// accept on read.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString(SelectedFormatXmlName, SelectedFormat.ToString());
            writer.WriteAttributeString(IncludeFormatXmlName, IncludeFormat.ToString());
            writer.WriteAttributeString(SelectedFpsXmlName, SelectedFps.ToString());
            writer.WriteAttributeString(SelectedResolutionXmlName, SelectedResolution.ToString());
            writer.WriteAttributeString(SelectedConstantRateFactorXmlName, SelectedCRFPreset.ToString());
            writer.WriteAttributeString(SelectedMergedMediaOutputTypeXmlName, SelectedOutputType.ToString());
            writer.WriteAttributeString(PreventUpscalingXmlName, PreventUpscaling.ToString());
            writer.WriteAttributeString(AddPaddingXmlName, AddPadding.ToString());
            writer.WriteAttributeString(IncludeCameraNamesXmlName, IncludeCameraNames.ToString());
            writer.WriteAttributeString(IncludeTimestampsXmlName, IncludeTimestamps.ToString());
            writer.WriteAttributeString(SelectedSequenceTypeXmlName, SelectedSequenceType.ToString());
        }

        #endregion
    }
}
