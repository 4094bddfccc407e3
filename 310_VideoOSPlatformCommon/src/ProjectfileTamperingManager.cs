/*
 * Stores a hash of an XML document's content in a TamperingKey attribute on the root element, and
 * later checks the document against that hash. AssignTamperingKey and DetectTampering both go
 * through Compute. Compute first removes the attribute from the passed document, so the hash
 * covers everything else. AssignTamperingKey writes the attribute back with the new hash.
 * DetectTampering does not restore it, so the document it was given ends up without its
 * TamperingKey.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;

namespace VideoOS.Platform.Common
{
    internal class ProjectfileTamperingManager
    {
        private const string _attributeName = "TamperingKey";

        public ProjectfileTamperingManager()
        { }

        /// <summary>
        /// Detects whether the project has been tampered with.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns>Tampered if the stored hash does not match (project will not load), Untampered if it matches, NotPossible if no hash is stored</returns>
        public TamperingValidation DetectTampering(XmlDocument doc)
        {
            // GetAttribute returns an empty string when the attribute is absent, which the next
            // check turns into NotPossible.
            string initialHashIfAny = Extract(doc);
            //If the hash is empty there is nothing to compare against, tampering check not possible
            if (string.IsNullOrWhiteSpace(initialHashIfAny))
            {
                return TamperingValidation.NotPossible;
            }

            string computedHash = Compute(doc);
            // Ordinal comparison of two Base64 strings. Any difference in the serialized content
            // makes the hashes differ and gives Tampered.
            if (initialHashIfAny == computedHash)
            {
                return TamperingValidation.Untampered;
            }
            return TamperingValidation.Tampered;
        }

        /// <summary>
        /// Assigns an up-to-date hash in the project file.
        /// </summary>
        /// <param name="doc">Any xml document. It does not necessarily need to be a project configuration file; the hash is stored in the TamperingKey attribute of the root element</param>
        public void AssignTamperingKey(XmlDocument doc)
        {
            string hash = Compute(doc);
            SetHash(doc, hash);
        }

        private static string Compute(XmlDocument doc)
        {
            string result = null;
            //Remove the key on the root element prior to computing the hash.
            //Whether or not it's equal to another hash is based on the data in the xml file, not the hash itself.
            doc.DocumentElement.RemoveAttribute(_attributeName);

            result = ComputeSha256(doc);
            return result;
        }

        private static string ComputeSha256(XmlDocument doc)
        {
            using (var ms = new MemoryStream())
            {
                // Serializes the whole document into memory and hashes those bytes. The digest is
                // returned as Base64 text so it can sit in an XML attribute.
                var writer = XmlWriter.Create(ms);
                doc.WriteTo(writer);
                ms.Position = 0;
                return Convert.ToBase64String(SHA1.Create().ComputeHash(ms));
            }
        }

        private static string Extract(XmlDocument doc)
        {
            return doc.DocumentElement.GetAttribute(_attributeName);
        }

        private static void SetHash(XmlDocument doc, string hash)
        {
            doc.DocumentElement.SetAttribute(_attributeName, hash);
        }
    }
}
