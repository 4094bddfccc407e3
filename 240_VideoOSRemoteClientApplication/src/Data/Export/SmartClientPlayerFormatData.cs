/*
 * Holds the options for the player-format export: player inclusion, re-export lock, encryption
 * with strength and password, signing, and a comment list headed by a project comment. It reads
 * and writes them as XML attributes plus an optional GlobalComment element. Size-relevant setters
 * and comment updates raise the base size-change event. ReadXml first resets to the same defaults
 * the constructor applies, so absent attributes never keep earlier values. Of the comments, only
 * the project comment's text is persisted, and only when AlwaysIncludeThisProjectComment is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.RemoteClient.Application.Data.Export.resources;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.VideoText;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// Used for data about the Recorders format
    /// </summary>
    public class SmartClientPlayerFormatData : FormatDataBase, IXmlSerializable
    {
        private bool _includePlayer;
        private bool _encryptData;
        private bool _signData;
        private EncryptionStrength _encryptionStrength;

        private const string IncludeFormatXmlName = "IncludeFormat";
        private const string IncludePlayerXmlName = "IncludePlayer";
        private const string LockForReExportXmlName = "LockForReExport";
        private const string EncryptDataXmlName = "EncryptData";
        private const string EncryptionStrengthXmlName = "EncryptionStrengthFips";
        private const string SignDataXmlName = "SignData";
        private const string GlobalCommentXmlName = "GlobalComment";

        /// <summary>
        /// Neither WriteXml nor ReadXml touches it, so it never appears in the serialized settings.
        /// </summary>
        public string EncryptionPassword { get; set; }

        public bool IncludePlayer
        {
            get { return _includePlayer; }

            set
            {
                _includePlayer = value;
                FireExportSizePropertyChanged();
            }
        }

        public bool SignData
        {
            get { return _signData; }
            set
            {
                _signData = value;
                FireExportSizePropertyChanged();
            }
        }

        public bool EncryptData
        {
            get { return _encryptData; }

            set
            {
                _encryptData = value;
                FireExportSizePropertyChanged();
            }
        }

        public EncryptionStrength EncryptionStrength
        {
            get { return _encryptionStrength; }

            set
            {
                _encryptionStrength = value;
                FireExportSizePropertyChanged();
            }
        }

        /// <summary>
        /// Plain auto-property: unlike the encryption and signing setters, changing it raises no
        /// size-change event.
        /// </summary>
        public bool LockForReExport { get; set; }

        public Collection<CommentData> Comments { get; private set; }

        public bool AlwaysIncludeThisProjectComment { get; set; }

        /// <summary>
        /// Comments must exist before RevertToDefaults runs, because that method clears it and adds
        /// the default project comment.
        /// </summary>
        public SmartClientPlayerFormatData()
        {
            // Just initialize
            Comments = new Collection<CommentData>();
            
            RevertToDefaults();
        }

        public CommentData FindCommentById(string id)
        {
            // The loop returns on the first match, so with duplicate ids only the earliest comment
            // is found; null when none matches.
            var filteredComments = from comment in this.Comments where id == comment.Id select comment;
            foreach (CommentData comment in filteredComments)
            {
                return comment;
            }
            return null;
        }

        public CommentData FindFirstComment(CommentDataType commentType)
        {
            // Enum.HasFlag uses commentType as a mask: a comment matches when all bits of its own
            // type are set in commentType. A combined mask therefore finds any of its types, and a
            // zero-valued comment type matches every mask.
            var filteredComments = from comment in this.Comments where commentType.HasFlag(comment.CommentType) select comment;
            foreach (CommentData comment in filteredComments)
            {
                return comment;
            }
            return null;
        }

        /// <summary>
        /// Evaluate whether or not any of the comments found in this SmartClientPlayerFormatData object has
        /// contents.
        /// </summary>
        public bool HasComment
        {
            get
            {
                // True once any comment has non-empty text; the default project comment starts
                // empty, so a fresh instance reports false.
                if (Comments != null)
                {
                    // Ensure the comments list = non-null
                    foreach (CommentData comment in Comments)
                    {
                        if (!string.IsNullOrEmpty(comment.Text))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Lazy: the filter runs on each enumeration, so later additions show up, and changing
        /// Comments while enumerating makes the underlying list throw.
        /// </summary>
        public IEnumerable<CommentData> FindComments(CommentDataType commentType)
        {
            var filteredComments = from comment in this.Comments where commentType.HasFlag(comment.CommentType) select comment;
            foreach (CommentData comment in filteredComments)
            {
                yield return comment;
            }
        }

        /// <summary>
        /// Matches by Id and overwrites DisplayName and Text on every match, keeping the existing
        /// instances. With no match, the input object itself is added. The size-change event fires
        /// either way.
        /// </summary>
        public void UpdateOrAddComment(CommentData input)
        {
            var filteredComments = from existingComment in this.Comments where existingComment.Id == input.Id select existingComment;
            bool wasUpdated = false;
            foreach (CommentData fromFindAll in filteredComments)
            {
                fromFindAll.DisplayName = input.DisplayName;
                fromFindAll.Text = input.Text;
                wasUpdated = true;
            }
            if (!wasUpdated)
            {
                this.Comments.Add(input);
            }
            FireExportSizePropertyChanged();
        }

        /// <summary>
        /// Defaults are player included, no lock, no encryption or signing, AES256, and a single
        /// empty project comment that is not forced into the XML.
        /// </summary>
        private void RevertToDefaults()
        {
            IncludePlayer = true;
            LockForReExport = false;
            EncryptData = false;
            SignData = false;
            this.EncryptionStrength = EncryptionStrength.AES256;
            Comments.Clear();
            CommentData autoComment = CommentData.CreateProjectComment(Strings.ExportJobProjectCommentDisplayName, "");
            Comments.Add(autoComment);
            AlwaysIncludeThisProjectComment = false;
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects the reader on the format's start element; its name is remembered so the matching
        /// end tag can be recognised.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Apply defaults to any setting not configured in xml stream
            RevertToDefaults();

            string elementName = reader.LocalName;
            // Attributes are handled before any child, and unknown names are ignored. bool.Parse
            // accepts True or False in any case and throws on anything else, while a strength name
            // is matched case-insensitively and falls back to AES256 when unparsable.
            reader.MoveToFirstAttribute();  // Need of attributes, set elements to null as default above.
            do
            {
                if (reader.LocalName == IncludeFormatXmlName)
                    IncludeFormat = (bool.Parse(reader.Value));
                else if (reader.LocalName == IncludePlayerXmlName)
                    IncludePlayer = (bool.Parse(reader.Value));
                else if (reader.LocalName == LockForReExportXmlName)
                    LockForReExport = bool.Parse(reader.Value);
                else if (reader.LocalName == EncryptDataXmlName)
                    EncryptData = bool.Parse(reader.Value);
                else if (reader.LocalName == EncryptionStrengthXmlName)
                    EncryptionStrength = Enum.TryParse(reader.Value, true, out EncryptionStrength result) ? result : EncryptionStrength.AES256;
                else if (reader.LocalName == SignDataXmlName)
                    SignData = bool.Parse(reader.Value);
            } while (reader.MoveToNextAttribute());
            reader.MoveToElement();     // Back from reading attributes

            // Walks nodes until this element's own end tag, or stops at once when the element is
            // self-closing.
            do
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == elementName && reader.IsEmptyElement)
                {
                    break;
                }

                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName == GlobalCommentXmlName)
                    {
                        // ReadString returns the element's text or CDATA content. Blank text
                        // empties the project comment and keeps it out of later writes.
                        var text = reader.ReadString();
                        UpdateProjectComment(text);
                        AlwaysIncludeThisProjectComment = !String.IsNullOrWhiteSpace(text);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == elementName)
                {
                    break; // we are done with this ExportFormatData part...
                }

                // Read next node in xml reader stream.
            } while (reader.Read());
        }

        private void UpdateProjectComment(string text)
        {
            var filteredComments = from comment in this.Comments where comment.IsProjectComment select comment;
            foreach (CommentData input in filteredComments)
            {
                input.Text = text;
            }
        }

        /// <summary>
        /// bool.ToString writes True or False, which bool.Parse in ReadXml reads back; the strength
        /// is written by enum name.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString(IncludeFormatXmlName, IncludeFormat.ToString());
            writer.WriteAttributeString(IncludePlayerXmlName, IncludePlayer.ToString());
            writer.WriteAttributeString(LockForReExportXmlName, LockForReExport.ToString());
            writer.WriteAttributeString(EncryptDataXmlName, EncryptData.ToString());
            writer.WriteAttributeString(EncryptionStrengthXmlName, Enum.GetName(typeof(EncryptionStrength), EncryptionStrength));
            writer.WriteAttributeString(SignDataXmlName, SignData.ToString());
            // Written as CDATA so the text needs no escaping. The element is skipped when the
            // project comment is missing or blank, even with the flag set.
            if (AlwaysIncludeThisProjectComment)
            {
                var comment = Comments.FirstOrDefault(c => c.IsProjectComment);
                if (!string.IsNullOrWhiteSpace(comment?.Text))
                {
                    writer.WriteStartElement(GlobalCommentXmlName);
                    writer.WriteCData(comment.Text);
                    writer.WriteEndElement();
                }
            }
        }
    }
}
