using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using VideoOS.Utilities.Cryptography;
using VideoOS.Common.Crypto;
using VideoOS.Common.Utilities.Cryptography;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Serialization, file I/O and encryption helpers shared by the discovery settings types. File
    /// and parse failures are wrapped in LoadXmlException or SaveXmlException.
    /// </summary>
    internal static class XmlSerializationHelper
    {
        /// <summary>
        /// Deserialize an xml string (UTF-8 encoded).
        /// </summary>
        /// <typeparam name="T">The type of the class to be deserialized to.</typeparam>
        /// <param name="xml">The xml string to be deserialized.</param>
        /// <returns>The deserialized object of type T.</returns>
        public static T FromXml<T>(string xml)
        {
            // A new serializer is created on every call; XmlSerializer with the type-only
            // constructor caches its generated assembly.
            var ser = new XmlSerializer(typeof(T));
            var sr = new StringReader(xml);

            return (T)ser.Deserialize(sr);
        }

        /// <summary>
        /// Serialize a class to the an xml string (UTF-8 encoded).
        /// </summary>
        /// <typeparam name="T">The type of the class to be serialized.</typeparam>
        /// <param name="object">The class to be serialized.</param>
        /// <returns>The xml string containing the serialized class.</returns>
        public static string ToXml<T>(T @object)
        {

            // The thread culture is switched to invariant during serialization and restored in the
            // finally block, even if serialization throws.
            CultureInfo currentculture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(T));
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // An empty prefix mapped to an empty namespace stops the xsi and xsd declarations
                // from being added to the root element.
                ns.Add(string.Empty, string.Empty); // no namespace references for distributed scan service

                using (MemoryStream ms = new MemoryStream())
                {
                    ser.Serialize(ms, @object, ns);
                    // The bytes are decoded as UTF-8 to match XmlSerializer's default stream
                    // encoding. The xml declaration is kept in the returned string.
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currentculture;
            }
            
        }

        /// <summary>
        /// Loads an xml file and deserialize to class of type T
        /// </summary>
        /// <typeparam name="T">The type of the class to be deserialized to.</typeparam>
        /// <param name="fileName">The file name holding the xml</param>
        /// <returns>An instance of class of type T</returns>
        /// <exception cref="LoadXmlException">If something goes wrong</exception>
        public static T LoadXml<T>(string fileName)
        {
            string xmlString = LoadXmlString(fileName);

            try
            {
                // XmlSerializer reports malformed or mismatched xml as InvalidOperationException,
                // which is wrapped so that callers only need to catch LoadXmlException.
                return FromXml<T>(xmlString);
            }
            catch (InvalidOperationException ex)
            {
                throw new LoadXmlException("Failed to deserialize xml", ex);
            }
        }

        /// <summary>
        /// Loads an xml file to string
        /// </summary>
        /// <param name="fileName">The file name holding the xml</param>
        /// <returns>An xml string</returns>
        /// <exception cref="LoadXmlException">If something goes wrong</exception>
        public static string LoadXmlString(string fileName)
        {
            try
            {
                // File.ReadAllText detects the encoding from a byte order mark and otherwise reads
                // UTF-8.
                return File.ReadAllText(fileName);
            }
            catch (ArgumentNullException ex)
            {
                throw new LoadXmlException("Failed to load xml from disk", ex);
            }
            catch (ArgumentException ex)
            {
                throw new LoadXmlException("Failed to load xml from disk", ex);
            }
            catch (PathTooLongException ex)
            {
                throw new LoadXmlException("Failed to load xml from disk", ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new LoadXmlException("Failed to load xml from disk", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new LoadXmlException("Failed to load xml from disk", ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new LoadXmlException("Failed to load xml from disk", ex);
            }
            catch (IOException ex)
            {
                throw new LoadXmlException("Failed to load xml from disk", ex);
            }
            catch (NotSupportedException ex)
            {
                throw new LoadXmlException("Failed to load xml from disk", ex);
            }
            catch (System.Security.SecurityException ex)
            {
                throw new LoadXmlException("Failed to load xml from disk", ex);
            }
        }

        /// <summary>
        /// Serializes an object to an xml file.
        /// </summary>
        /// <typeparam name="T">The type of the class save.</typeparam>
        /// <param name="object">The instance with the settings to be serialized and saved.</param>
        /// <param name="fileName">The file name where the xml content should be saved.</param>
        /// <exception cref="SaveXmlException">If something goes wrong</exception>
        public static void SaveXml<T>(T @object, string fileName)
        {
            string xmlString;
            try
            {
                xmlString = ToXml(@object);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SaveXmlException("Failed to serialize xml", ex);
            }

            SaveXmlString(fileName, xmlString);
        }

        /// <summary>
        /// Saves a xml string to file.
        /// </summary>
        /// <param name="fileName">The file name where the xml content should be saved</param>
        /// <param name="xml">The xml string that should be saved</param>
        /// <exception cref="SaveXmlException">If something goes wrong</exception>
        public static void SaveXmlString(string fileName, string xml)
        {
            try
            {
                // Overwrites any existing file. File.WriteAllText writes UTF-8 without a byte
                // order mark.
                File.WriteAllText(fileName, xml);
            }
            catch (ArgumentNullException ex)
            {
                throw new SaveXmlException("Failed write xml to disk", ex);
            }
            catch (ArgumentException ex)
            {
                throw new SaveXmlException("Failed write xml to disk", ex);
            }
            catch (PathTooLongException ex)
            {
                throw new SaveXmlException("Failed write xml to disk", ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new SaveXmlException("Failed write xml to disk", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new SaveXmlException("Failed write xml to disk", ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new SaveXmlException("Failed write xml to disk", ex);
            }
            catch (IOException ex)
            {
                throw new SaveXmlException("Failed write xml to disk", ex);
            }
            catch (NotSupportedException ex)
            {
                throw new SaveXmlException("Failed write xml to disk", ex);
            }
            catch (System.Security.SecurityException ex)
            {
                throw new SaveXmlException("Failed write xml to disk", ex);
            }
        }


        public static string Encrypt(string s, ISymmetricEncryption symmetricEncryption)
        {
            return symmetricEncryption.EncryptToBase64String(s);
        }

        public static string Decrypt(string s, ISymmetricEncryption symmetricEncryption)
        {
            return symmetricEncryption.DecryptFromBase64String(s);
        }

        /// <summary>
        /// Throws FormatException if the input is not valid Base64; this is not wrapped in
        /// LoadXmlException.
        /// </summary>
        public static string LegacyDecrypt(string s)
        {
            return CreateEncryptionHelper().DecryptStringData(Convert.FromBase64String(s));
        }

        private static EncryptionHelper CreateEncryptionHelper()
        {
            return new EncryptionHelper(@"<?xml version=""1.0"" encoding=""utf-16""?><SymmetricAlgorithmConfiguration><Algorithm>DES</Algorithm><Key>LEGACY_KEY_PLACEHOLDER</Key><IV>LEGACY_IV_PLACEHOLDER</IV><Compression>None</Compression></SymmetricAlgorithmConfiguration>");
        }
    }
    /// <summary>
    /// Indicates an exception related to xml loading.
    /// </summary>
    [Serializable]
    public class LoadXmlException : Exception
    {
        /// <summary>
        /// Create a LoadXmlException Instance.
        /// </summary>
        public LoadXmlException()
        {
        }

        /// <summary>
        /// Create a LoadXmlException Instance.
        /// </summary>
        /// <param name="message"></param>
        public LoadXmlException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Create a LoadXmlException Instance.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public LoadXmlException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Create a LoadXmlException Instance.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LoadXmlException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Indicates an exception related to xml saving.
    /// </summary>
    [Serializable]
    public class SaveXmlException : Exception
    {
        /// <summary>
        /// Create a SaveXmlException Instance.
        /// </summary>
        public SaveXmlException()
        {
        }

        /// <summary>
        /// Create a SaveXmlException Instance.
        /// </summary>
        /// <param name="message"></param>
        public SaveXmlException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Create a SaveXmlException Instance.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public SaveXmlException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Create a SaveXmlException Instance.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SaveXmlException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }      
}
