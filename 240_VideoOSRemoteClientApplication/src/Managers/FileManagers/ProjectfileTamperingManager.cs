/*
 * Stores a hash of a project XML document as the TamperingKey attribute on its root, and checks a
 * document against the hash it carries. Compute first removes that attribute so the hash never
 * covers its own value. Because of this, both AssignTamperingKey and DetectTampering change the
 * document passed in.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;

namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    internal class ProjectfileTamperingManager
    {
        private const string _attributeName = "TamperingKey";

        public ProjectfileTamperingManager()
        {
        }

        /// <summary>
        /// Extract must run before Compute, which strips the attribute. Afterwards the document no
        /// longer carries the key. A document without the attribute yields an empty stored key,
        /// which cannot equal a base64 hash.
        /// </summary>
        public bool DetectTampering(XmlDocument doc)
        {
            string storedKey = Extract(doc);
            string computedKey = Compute(doc);
            return storedKey != computedKey;
        }

        public void AssignTamperingKey(XmlDocument doc)
        {
            string key = Compute(doc);
            SetHash(doc, key);
        }

        private string Compute(XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;
            root.RemoveAttribute(_attributeName);
            return ComputeSha256(doc);
        }

        /// <summary>
        /// Serializes the document into memory, rewinds, and returns the SHA-1 hash of those bytes
        /// as base64.
        /// </summary>
        private string ComputeSha256(XmlDocument doc)
        {
            using (var stream = new MemoryStream())
            {
                XmlWriter writer = XmlWriter.Create(stream);
                doc.WriteTo(writer);
                stream.Position = 0;
                var hashAlgorithm = new SHA1CryptoServiceProvider();
                byte[] hash = hashAlgorithm.ComputeHash(stream);
                return Convert.ToBase64String(hash);
            }
        }

        private string Extract(XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;
            return root.GetAttribute(_attributeName);
        }

        private void SetHash(XmlDocument doc, string hash)
        {
            XmlElement root = doc.DocumentElement;
            root.SetAttribute(_attributeName, hash);
        }
    }
}
