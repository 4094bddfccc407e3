/*
 * Caches a DataSet in an XML file and reloads it, but only when the file's Cache root element
 * carries productVersion, schemaHash and assembly attributes equal to the values given to the
 * constructor. WriteDataSetToCache encrypts the dataset's XML through XmlEncryptionHelper with
 * DataProtection, reads it into a fresh typed dataset from ConstructDataSetFromName, and writes it
 * under the Cache element. LoadDataSetFromCache reverses this: it reads the encrypted content,
 * decrypts it and reloads the caller's dataset. ComputeSchemaHash gives a Base64 SHA-512 of a
 * dataset's XML schema, the kind of value compared against the schemaHash attribute.
 */
extern alias CommonIntegration;

using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Xml;

using VideoOS.Common;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Recorder
{
    /// <summary>
    /// This class operates on a dataset witht the help of an XML-Document.
    /// </summary>
    internal sealed class DataSetCacheAccessor : IDataSetCacheAccessor
    {
        /// <summary>
        /// Writer and reader share these names, so changing one changes the file format and
        /// existing cache files stop matching.
        /// </summary>
        private static class DataSetCacheXmlNames
        {
            public const string CacheElementName = "Cache";
            public const string ProductVersionAttributeName = "productVersion";
            public const string SchemaHashAttributeName = "schemaHash";
            public const string AsseblyAttributeName = "assembly";
        }

        public string FileName { get; private set; }
        public string ProductVersion { get; private set; }
        public string SchemaHash { get; private set; }
        public string AssemblyPath { get; private set; }

        public DataSetCacheAccessor(string fileName, string productVersion, string schemaHash, string assemblyPath)
        {
            this.FileName = fileName;
            this.ProductVersion = productVersion;
            this.SchemaHash = schemaHash;
            this.AssemblyPath = assemblyPath;
        }

        public static string ComputeSchemaHash(DataSet dataSet)
        {
            if (dataSet == null)
            {
                throw new ArgumentNullException("dataSet");
            }

            string xmlSchemaString = null;
            using (MemoryStream memStream = new MemoryStream())
            {
                using (var myHashAlg = SHA512.Create())
                {
                    // Write the Xml-Schema and compute the sha-hash on the schema string.
                    dataSet.WriteXmlSchema(memStream);
                    // WriteXmlSchema leaves the stream positioned at its end; without rewinding,
                    // ComputeHash would read nothing and every schema would give the same hash.
                    memStream.Seek(0, SeekOrigin.Begin);
                    byte[] byteValue = myHashAlg.ComputeHash(memStream);

                    // SHA-512 yields 64 bytes, which become an 88-character Base64 string.
                    xmlSchemaString = Convert.ToBase64String(byteValue, Base64FormattingOptions.None);
                }
            }

            return xmlSchemaString;
        }

        public bool LoadDataSetFromCache(DataSet dataSet)
        {
            // Is the cache file present?
            if (!File.Exists(this.FileName))
            {
                // Not present, it is not loaded at the moment
                return false;
            }

            // The reader is disposed once the core method returns, whether or not the cache
            // matched.
            using (XmlReader reader = XmlReader.Create(this.FileName))
            {
                return this.LoadDataSetFromCacheCore(dataSet, reader);
            }
        }

        private bool LoadDataSetFromCacheCore(DataSet dataSet, XmlReader reader)
        {
            bool loaded = false;
            // Accepts a reader already on the Cache element or skips forward to the first one; if
            // neither holds, nothing is read and false is returned.
            if (reader.IsStartElement() && (reader.Name == DataSetCacheXmlNames.CacheElementName || reader.ReadToFollowing(DataSetCacheXmlNames.CacheElementName)))
            {
                if (reader.HasAttributes)
                {
                    // Read Version, SchemaHash and AssemblyLocation Attribute.
                    string productVersionValue = string.Empty;
                    string schemaHashValue = string.Empty;
                    string assemblyPathValue = string.Empty;
                    // The match test runs after each attribute is read, so it can only succeed
                    // once all three collected values equal the expected ones; the break then
                    // stops the scan.
                    while (reader.MoveToNextAttribute())
                    {
                        if (string.Equals(reader.Name, DataSetCacheXmlNames.ProductVersionAttributeName, StringComparison.Ordinal))
                        {
                            productVersionValue = reader.Value;
                        }

                        if (string.Equals(reader.Name, DataSetCacheXmlNames.SchemaHashAttributeName, StringComparison.Ordinal))
                        {
                            schemaHashValue = reader.Value;
                        }

                        if (string.Equals(reader.Name, DataSetCacheXmlNames.AsseblyAttributeName, StringComparison.Ordinal))
                        {
                            assemblyPathValue = reader.Value;
                        }

                        // Is this the right cache?
                        if (string.Equals(productVersionValue, this.ProductVersion, StringComparison.Ordinal) && 
                            string.Equals(schemaHashValue, this.SchemaHash, StringComparison.Ordinal) &&
                            string.Equals(assemblyPathValue, this.AssemblyPath, StringComparison.Ordinal))
                        {
                            // Returns the reader from the attribute to the Cache element so
                            // ReadXml starts from the element.
                            reader.MoveToElement();
                            
                            dataSet.ReadXml(reader, XmlReadMode.Auto);
                            // The data just read still holds encrypted content; it is turned back
                            // into XML, decrypted, and the dataset is cleared and refilled from
                            // the plain text.
                            string decryptedDataSetXmlString = Common.Integration.Configuration.XmlEncryptionHelper.DecryptConfigurationDataSet(dataSet.GetXml(), DecryptUsingDataProtection);

                            using (System.IO.StringReader stringReader = new System.IO.StringReader(decryptedDataSetXmlString))
                            {
                                dataSet.Clear();
                                dataSet.ReadXml(stringReader, XmlReadMode.Auto);
                            }
                            // Marks the loaded rows as unchanged so a later GetChanges does not
                            // report them as added.
                            dataSet.AcceptChanges();
                            // A matching cache whose tables are all empty still counts as not
                            // loaded.
                            loaded = DataSetHasData(dataSet);
                            break;
                        }
                    }
                }
            }

            // False when the file has no Cache element, no attributes, or attributes that do not
            // match.
            return loaded;
        }

        public void WriteDataSetToCache(DataSet dataSet)
        {
            if (dataSet == null)
            {
                return;
            }

            // Verify the existence of the path
            string filePath = Path.GetDirectoryName(this.FileName);
            // Creates the cache directory on first write.
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }

            // Construct a new and empty DataSet of the necessary class.
            DataSet constructedDataSet = ConstructDataSetFromName(dataSet.DataSetName);

            // This function only caches specific DataSets (see ConstructDataSetFromName). If we cannot construct and empty dataset of the right derived type, we should not write a cache file.
            if (constructedDataSet == null)
            {
                // Only ConfigurationDataSet and SecurityDataSet produce a cache file; any other
                // DataSetName leaves the existing file untouched.
                return;
            }

            // The encrypted XML goes into the new dataset, so the written copy holds encrypted
            // values while the caller's dataset is left as it was.
            string xmlText = Common.Integration.Configuration.XmlEncryptionHelper.EncryptConfigurationDataSet(dataSet.GetXml(), EncryptUsingDataProtection);
            using (System.IO.StringReader stringReader = new System.IO.StringReader(xmlText))
            {
                constructedDataSet.ReadXml(stringReader, XmlReadMode.Auto);
            }

            // Write the XML.
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Encoding = System.Text.UTF8Encoding.Unicode;
            // StreamWriter overwrites any existing cache file.
            using (StreamWriter streamWriter = new StreamWriter(this.FileName))
            using(XmlWriter xmlWriter = XmlWriter.Create(streamWriter, xmlSettings))
            {
                // Writes an XML declaration with standalone="yes".
                xmlWriter.WriteStartDocument(true);
                xmlWriter.WriteStartElement(DataSetCacheXmlNames.CacheElementName);
                xmlWriter.WriteAttributeString(DataSetCacheXmlNames.ProductVersionAttributeName, this.ProductVersion);
                xmlWriter.WriteAttributeString(DataSetCacheXmlNames.SchemaHashAttributeName, this.SchemaHash);
                xmlWriter.WriteAttributeString(DataSetCacheXmlNames.AsseblyAttributeName, this.AssemblyPath);

                // Only data is written, no schema; on load the typed dataset's own schema
                // interprets it.
                constructedDataSet.WriteXml(xmlWriter, XmlWriteMode.IgnoreSchema);

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }
        }

         /// <summary>
        /// This function will construct a new and empty DataSet depending on the input parameter.
        /// We cannot use the Clone()-function for the DataSet since should be an empty DataSet.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static DataSet ConstructDataSetFromName(string name)
        {
            // Returns null for any other name, including null.
            DataSet dataSet = null;
            if (string.Equals(name, "ConfigurationDataSet", StringComparison.Ordinal))
            {
                dataSet = new ConfigurationDataSet();
            }
            else if (string.Equals(name, "SecurityDataSet", StringComparison.Ordinal))
            {
                dataSet = new SecurityDataSet();
            }
            
            return dataSet;
        }

        /// <summary>
        /// The salt argument is not used; the signature fits the callback XmlEncryptionHelper
        /// takes.
        /// </summary>
        public static string EncryptUsingDataProtection(string data, byte[] salt)
        {
            return CommonIntegration::VideoOS.Common.DataProtection.Protect(data);
        }

        public static string DecryptUsingDataProtection(string data, byte[] salt)
        {
            return CommonIntegration::VideoOS.Common.DataProtection.Unprotect(data);
        }

        /// <summary>
        /// Does nothing when the file is absent.
        /// </summary>
        public void DeleteCache()
        {
            if (File.Exists(this.FileName))
            {
                File.Delete(this.FileName);
            }
        }

        /// <summary>
        /// Does this dataset have data in it?
        /// </summary>
        /// <param name="dataSet">Dataset to test.</param>
        /// <returns>True if the data has data in it...</returns>
        private static bool DataSetHasData(DataSet dataSet)
        {
            // Returns true at the first table that has a row; a dataset with no tables gives
            // false.
            foreach (DataTable table in dataSet.Tables)
            {
                if (table.Rows.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
