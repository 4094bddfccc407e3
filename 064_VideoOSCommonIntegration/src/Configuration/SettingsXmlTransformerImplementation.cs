using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using VideoOS.Utilities.Validation;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Class to encrypt and decrypt values of the xml stored in the configuration database.
    /// </summary>
    internal class SettingsXmlTransformerImplementation : ISettingsXmlTransformer
    {
        /// <summary>
        /// The encrypted settings ids
        /// </summary>
        private readonly HashSet<string> _encryptedSettingsIds;
        /// <summary>
        /// The encryption marker
        /// </summary>
        private readonly string _encryptionMarker;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsXmlTransformerImplementation"/> class.
        /// </summary>
        /// <param name="encryptedSettingsIds">The encrypted settings ids.</param>
        /// <param name="encryptionMarker">The encryption marker.</param>
        public SettingsXmlTransformerImplementation(HashSet<string> encryptedSettingsIds, string encryptionMarker)
        {
            _encryptedSettingsIds = encryptedSettingsIds;
            _encryptionMarker = encryptionMarker;
        }

        /// <summary>
        /// Encrypts the specified settings xml.
        /// </summary>
        /// <param name="settingsXml">The settings XML.</param>
        /// <param name="encryptFunc">The encrypt function.</param>
        /// <returns>The encrypted xml string.</returns>
        public string Encrypt(string settingsXml, System.Func<string, string> encryptFunc)
        {
            settingsXml.NullCheck(nameof(settingsXml));
            encryptFunc.NullCheck(nameof(encryptFunc));

            return RewriteXml(settingsXml, encryptFunc, RewriteKind.Encrypt);
        }

        /// <summary>
        /// Decrypts the specified settings xml.
        /// </summary>
        /// <param name="settingsXml">The settings XML.</param>
        /// <param name="decryptFunc">The decrypt function.</param>
        /// <returns>The decrypted xml string.</returns>
        public string Decrypt(string settingsXml, System.Func<string, string> decryptFunc)
        {
            settingsXml.NullCheck(nameof(settingsXml));
            decryptFunc.NullCheck(nameof(decryptFunc));
            
            return RewriteXml(settingsXml, decryptFunc, RewriteKind.Decrypt);
        }

        /// <summary>
        /// Transforms the specified settings xml.
        /// </summary>
        /// <param name="settingsXml">The settings XML.</param>
        /// <param name="transformFunc">The transform function.</param>
        /// <returns>The transformed xml string.</returns>
        public string Transform(string settingsXml, System.Func<string, string> transformFunc)
        {
            settingsXml.NullCheck(nameof(settingsXml));
            transformFunc.NullCheck(nameof(transformFunc));

            return RewriteXml(settingsXml, transformFunc, RewriteKind.Transform);
        }

        /// <summary>
        /// Rewrites the XML.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="valueTransformFunc">The value transform function.</param>
        /// <param name="kind">The kind.</param>
        /// <returns>The transformed xml string.</returns>
        private string RewriteXml(string source, System.Func<string, string> valueTransformFunc, RewriteKind kind)
        {
            // Null or empty input is returned as is, before any parsing, so an empty value never
            // reaches the XML reader.
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }

            // This is a cheap, case-insensitive substring pre-check for any configured type id. A
            // miss returns the source untouched, including its line breaks; a hit can still find
            // no matching setting.
            if (!ContainsEncryptedSettings(source))
            {
                return source;
            }

            // The substitution positions come from LinePosition, which counts from the start of
            // the current line. With every newline removed the whole document is one line, so a
            // column doubles as a string offset. As a side effect, the returned XML has no line
            // breaks.
            if (source.IndexOf('\r') >= 0 || source.IndexOf('\n') >= 0)
            {
                source = source.Replace("\r", "").Replace("\n", "");
            }

            List<(int position, string newValue, string oldvalue)> substitutions = FindSubstitutions(source, valueTransformFunc, kind);

            return PerformSubstitutions(source, substitutions);
        }

        /// <summary>
        /// Finds the substitutions.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="valueTransformFunc">The value transform function.</param>
        /// <param name="kind">The kind.</param>
        /// <returns>List of substitutions.</returns>
        private List<(int position, string newValue, string oldvalue)> FindSubstitutions(string source, System.Func<string, string> valueTransformFunc, RewriteKind kind)
        {
            var substitutions = new List<(int position, string newValue, string oldvalue)>();

            using (var stringReader = new StringReader(source))
            {
                var xmlReaderSettings = new XmlReaderSettings { IgnoreWhitespace = true, CheckCharacters = false, ValidationType = ValidationType.None };
                using (XmlReader reader = XmlReader.Create(stringReader, xmlReaderSettings))
                {

                    // Offsets depend on IXmlLineInfo, so a reader without line info cannot be used
                    // at all.
                    if (!(reader is IXmlLineInfo lineInfo) || !lineInfo.HasLineInfo())
                    {
                        throw new System.NotSupportedException("The hardware settings XML reader does not implement line info.");
                    }
                    while (reader.ReadToFollowing("setting"))
                    {
                        //  Skip to the next "setting" element if the "typeid" is not one that has an encryptable setting value.
                        if (!(reader.MoveToAttribute("typeid") && _encryptedSettingsIds.Contains(reader.Value) && reader.MoveToElement()))
                        {
                            continue;
                        }

                        if (!(reader.ReadToDescendant("value")))
                        {
                            continue;
                        }

                        // This steps from the value start tag onto its content. An empty value
                        // element gives nothing to rewrite.
                        if (!(reader.Read()))
                        {
                            continue;
                        }

                        //  Get the position of the value node. No more reader activity from here on, please...
                        int startPosition = lineInfo.LinePosition;
                        bool isText = reader.NodeType == XmlNodeType.Text;

                        //  Read the settings value
                        var settingsValue = (string)reader.ReadContentAs(typeof(string), null);

                        if (string.IsNullOrEmpty(settingsValue))
                        {
                            continue;
                        }

                        //  Skip it if it's not encrypted
                        if (kind == RewriteKind.Decrypt && !settingsValue.StartsWith(_encryptionMarker, System.StringComparison.Ordinal))
                        {
                            continue;
                        }

                        string newValue;
                        switch (kind)
                        {
                            case RewriteKind.Encrypt:
                                newValue = _encryptionMarker + valueTransformFunc(settingsValue);
                                break;
                            case RewriteKind.Decrypt:
                                // The marker prefix is stripped before decryption. For example, a
                                // marker of length 4 on a 20-character value passes 16 characters
                                // to the decrypt function.
                                newValue = valueTransformFunc(settingsValue.Substring(_encryptionMarker.Length));
                                break;
                            case RewriteKind.Transform:
                            default:
                                newValue = valueTransformFunc(settingsValue);
                                break;
                        }

                        // The tuple stores the 0-based offset, the replacement text and the
                        // original text. The original text's length decides how many source
                        // characters get skipped.
                        if (isText)
                        {
                            newValue = newValue.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
                            settingsValue = source.Substring(startPosition - 1, source.IndexOf('<', startPosition - 1) - (startPosition - 1));
                        }

                        substitutions.Add((startPosition - 1, newValue, settingsValue));

                        // This stops early once there are as many substitutions as configured ids.
                        // That assumes each id appears at most once; if a document holds more
                        // matching settings, the later ones are left unchanged.
                        if (substitutions.Count == _encryptedSettingsIds.Count)
                        {
                            break;
                        }
                    }
                }
            }

            return substitutions;
        }

        /// <summary>
        /// Performs the substitutions.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="substitutions">The substitutions.</param>
        /// <returns>The original string with substitutions performed.</returns>
        private static string PerformSubstitutions(string source, List<(int position, string newValue, string oldvalue)> substitutions)
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            using (var stringReaderWithPosition = new StringReaderWithPosition(source))
            {
                foreach ((int position, string newValue, string oldvalue) substitution in substitutions)
                {
                    int startPosition = substitution.position;
                    string newValue = substitution.newValue;
                    string oldvalue = substitution.oldvalue;

                    // Substitutions are in document order, so each offset is at or after the
                    // reader's current position, and charsToCopy is never negative for well-formed
                    // input.
                    int charsToCopy = startPosition - stringReaderWithPosition.Position;

                    // The buffer is sized for both the copy and the skip, so one allocation serves
                    // both reads.
                    var buffer = new char[System.Math.Max(charsToCopy, oldvalue.Length)];

                    //  Copy everything from the source, up till the setting value we want to update.
                    stringReaderWithPosition.Read(buffer, 0, charsToCopy);
                    stringWriter.Write(buffer, 0, charsToCopy);

                    //  Skip over the original value
                    stringReaderWithPosition.Read(buffer, 0, oldvalue.Length);

                    //  Emit the new value
                    stringWriter.Write(newValue);
                }

                //  Copy everything else.
                stringWriter.Write(stringReaderWithPosition.ReadToEnd());
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// String reader class that keeps the read position.
        /// </summary>
        private class StringReaderWithPosition : StringReader
        {
            /// <summary>
            /// The read position
            /// </summary>
            private int _readPosition;

            /// <summary>
            /// Gets the position.
            /// </summary>
            public int Position => this._readPosition;

            /// <summary>
            /// Initializes a new instance of the <see cref="StringReaderWithPosition"/> class.
            /// </summary>
            /// <param name="s">Source string.</param>
            public StringReaderWithPosition(string s) : base(s)
            {
            }

            /// <summary>
            /// Reads characters into the specified buffer.
            /// </summary>
            /// <param name="buffer">The buffer.</param>
            /// <param name="index">The index.</param>
            /// <param name="count">The count.</param>
            /// <returns>The number of characters read.</returns>
            public override int Read(char[] buffer, int index, int count)
            {
                int charsRead = base.Read(buffer, index, count);
                this._readPosition += charsRead;
                return charsRead;
            }

            /// <summary>
            /// Reads this instance.
            /// </summary>
            /// <returns>The value returned by the base reader.</returns>
            public override int Read()
            {
                // The single-character Read returns a character code, or -1 at the end, not a
                // count. Adding it to the position only matters if this overload is ever called;
                // PerformSubstitutions calls only the buffered Read and ReadToEnd.
                int charsRead = base.Read();
                this._readPosition += charsRead;
                return charsRead;
            }
        }

        /// <summary>
        /// Enum to transform the XML element choice
        /// </summary>
        private enum RewriteKind
        {
            Encrypt,
            Decrypt,
            Transform
        }

        /// <summary>
        /// Checks for encrypted settings.
        /// </summary>
        /// <param name="unencryptedSettingsXml">The unencrypted settings XML.</param>
        /// <returns>If is an encrypted setting.</returns>
        private bool ContainsEncryptedSettings(string unencryptedSettingsXml)
        {
            foreach (string id in _encryptedSettingsIds)
            {
                // The match is case-insensitive anywhere in the text, so an id appearing in
                // unrelated content also counts as a hit.
                if (unencryptedSettingsXml.IndexOf(id, System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
