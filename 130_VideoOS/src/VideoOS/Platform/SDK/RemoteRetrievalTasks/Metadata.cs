/*
 * Builds and parses the small XML string stored with each remote retrieval task. CreateMetadata
 * writes one RetrievalMetadata element holding the escaped user name, a UTC creation time and a
 * new GUID. GetUser reads the UserName attribute back from the root element.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security;
using System.Xml;

namespace VideoOS.Platform.SDK.RemoteRetrievalTasks
{
    internal static class Metadata
    {
        /// <summary>
        /// The user name is XML-escaped before it is inserted into this format.
        /// </summary>
        private static string _metadataFormat = @"<RetrievalMetadata UserName=""{0}"" Created=""{1}"" Identifier=""{2}""><RelatedTasks /></RetrievalMetadata>";

        [SuppressMessage("Microsoft.Usage", "CA2202")]
        internal static string GetUser(string metadata)
        {
            string user = string.Empty;
            if (!string.IsNullOrEmpty(metadata))
            {
                using (StringReader stringReader = new StringReader(metadata))
                using (XmlReader xmlReader = XmlReader.Create(stringReader))
                {
                    // Malformed XML throws XmlException while the reader moves to the root; it is
                    // swallowed, so the result stays empty.
                    try
                    {
                        // MoveToContent skips the declaration and whitespace to reach the root. A
                        // value is taken only when that root is RetrievalMetadata and carries
                        // UserName; any other root gives an empty string.
                        if (xmlReader.MoveToContent() == XmlNodeType.Element &&
                            xmlReader.LocalName == "RetrievalMetadata" &&
                            xmlReader["UserName"] != null)
                        {
                            user = xmlReader["UserName"];
                        }
                    }
                    catch (XmlException) //read of xml failed, cannot resolve user
                    {
                    }
                }
            }
            return user;
        }

        internal static string CreateMetadata(string user, DateTime created)
        {
            // For example, user "a<b" is inserted as "a&lt;b". Because each call makes a new GUID,
            // two calls with the same user and time still produce different strings.
            return string.Format(CultureInfo.InvariantCulture,
                _metadataFormat,
                SecurityElement.Escape(user),
                XmlConvert.ToString(created, XmlDateTimeSerializationMode.Utc),
                Guid.NewGuid());
        }
    }
}
