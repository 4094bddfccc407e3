/*
 * Stores compressor settings (five integers and an optional byte array) and converts them to and
 * from XML. ToXml writes a Compressor element with one child element per property, and FromXml
 * reads that shape back. FromXml matches child names without regard to case and skips children it
 * does not recognise. It leaves any property whose child is missing at its default value: zero for
 * the integers and null for ConfigData.
 */
using System;
using System.CodeDom.Compiler;
using System.Xml;

namespace VideoOS.Common.Integration.AviConfig
{
    /// <summary>
    /// Class CompressorData.
    /// </summary>
    public sealed class CompressorData
    {
        /// <summary>
        /// Gets or sets the handler.
        /// </summary>
        /// <value>The handler.</value>
        public int Handler { get; set; }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>The flags.</value>
        public int Flags { get; set; }

        /// <summary>
        /// Gets or sets the quality.
        /// </summary>
        /// <value>The quality.</value>
        public int Quality { get; set; }

        /// <summary>
        /// Gets or sets the rate of data.
        /// </summary>
        /// <value>The rate of data.</value>
        public int DataRate { get; set; }

        /// <summary>
        /// Gets or sets the key frames.
        /// </summary>
        /// <value>The key frames.</value>
        public int KeyFrames { get; set; }

        /// <summary>
        /// Gets or sets the configuration data.
        /// </summary>
        /// <value>The configuration data.</value>
        public byte[] ConfigData { get; set; }

        /// <summary>
        /// The caller must have the writer positioned where an element is allowed. This method
        /// opens and closes its own Compressor element, so the output is self-contained.
        /// </summary>
        internal void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Compressor");
            // XmlConvert writes integers in culture-invariant form, so FromXml's invariant parse
            // reads them back the same way.
            writer.WriteElementString("Handler", XmlConvert.ToString(Handler));
            writer.WriteElementString("Flags", XmlConvert.ToString(Flags));
            writer.WriteElementString("Quality", XmlConvert.ToString(Quality));
            writer.WriteElementString("DataRate", XmlConvert.ToString(DataRate));
            writer.WriteElementString("KeyFrames", XmlConvert.ToString(KeyFrames));
            // A null ConfigData is written as an empty element rather than being left out.
            writer.WriteElementString("ConfigDataBase64", ConfigData==null?string.Empty:Convert.ToBase64String(ConfigData));
            writer.WriteEndElement();
        }

        internal static CompressorData FromXml(XmlReader reader)
        {
            CompressorData cd = new CompressorData();
            // This must be read before Read() moves the reader off the start tag. An empty
            // Compressor element has no end tag, so ReadEndElement would fail for it.
            bool empty = reader.IsEmptyElement;
            reader.Read();

            if (!empty)
            {
                // The loop runs only while the reader sits on a child start tag. It stops at the
                // closing tag or at any non-element node.
                while (reader.NodeType == XmlNodeType.Element)
                {
                    string local = reader.Name;
                    if (local != null)
                    {
                        // OrdinalIgnoreCase lets "handler" or "HANDLER" match as well.
                        if (System.String.Equals(local, "Handler", StringComparison.OrdinalIgnoreCase))
                        {
                            // Text that is not an integer throws FormatException, and a value
                            // outside the int range throws OverflowException.
                            cd.Handler =
                                Convert.ToInt32(Helper.StringFromXml(reader), System.Globalization.NumberFormatInfo.InvariantInfo);
                        }
                        else if (System.String.Equals(local, "Flags", StringComparison.OrdinalIgnoreCase))
                        {
                            cd.Flags =
                                Convert.ToInt32(Helper.StringFromXml(reader), System.Globalization.NumberFormatInfo.InvariantInfo);
                        }
                        else if (System.String.Equals(local, "Quality", StringComparison.OrdinalIgnoreCase))
                        {
                            cd.Quality =
                                Convert.ToInt32(Helper.StringFromXml(reader), System.Globalization.NumberFormatInfo.InvariantInfo);
                        }

                        else if (System.String.Equals(local, "DataRate", StringComparison.OrdinalIgnoreCase))
                        {
                            cd.DataRate =
                                Convert.ToInt32(Helper.StringFromXml(reader), System.Globalization.NumberFormatInfo.InvariantInfo);
                        }
                        else if (System.String.Equals(local, "KeyFrames", StringComparison.OrdinalIgnoreCase))
                        {
                            cd.KeyFrames =
                                Convert.ToInt32(Helper.StringFromXml(reader), System.Globalization.NumberFormatInfo.InvariantInfo);
                        }
                        else if (System.String.Equals(local, "ConfigDataBase64", StringComparison.OrdinalIgnoreCase))
                        {
                            // Text that is not valid Base64 throws FormatException.
                            cd.ConfigData = Convert.FromBase64String(Helper.StringFromXml(reader)); 
                        }
                        else
                        {
                            // An unrecognised element is not parsed. Moving one node on keeps the
                            // loop from seeing the same element again.
                            reader.Read();
                        }
                    }
                    else
                    {
                        reader.Read();
                    }
                }

                // This consumes the closing Compressor tag, so the reader ends just past this
                // element for the caller.
                reader.ReadEndElement();
            }
            return cd;
        }
    }
}
