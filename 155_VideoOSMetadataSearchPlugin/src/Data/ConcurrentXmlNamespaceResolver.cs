using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.MetadataSearch.Plugin.Configuration;

namespace VideoOS.MetadataSearch.Plugin.Data
{
    /// <summary>
    /// XmlNamespaceResolver based on the Microsoft.Xml.Xsl.XmlNamespaceResolver, where it has been assumed that the namespaces owned by this class
    /// are static once intialized. They will not change during the life of the XmlNamespaceResolver instance, and as a result locks for multithreaded
    /// access have been removed for performance. This resolver is completely read only.
    /// </summary>
    class ConcurrentXmlNamespaceResolver : IXmlNamespaceResolver
    {
        /// <summary>
        /// Prefix to namespace URI map, filled only in the constructor and never changed
        /// afterwards, which is why reads from many threads need no lock.
        /// </summary>
        private readonly Dictionary<string, string> _namespaces;

        public ConcurrentXmlNamespaceResolver(IEnumerable<MetadataSearchNamespace> namespaces)
        {
            if (namespaces == null)
                throw new ArgumentNullException(nameof(namespaces));

            _namespaces = new Dictionary<string, string>();

            // A duplicate prefix makes Dictionary.Add throw, so the configuration must not define
            // the same prefix twice.
            foreach (MetadataSearchNamespace ns in namespaces)
                _namespaces.Add(ns.Prefix, ns.Uri.ToString());
        }

        public IDictionary<string, string> GetNamespacesInScope(XmlNamespaceScope scope)
        {
            // A copy is returned so that callers cannot change the shared map.
            return new Dictionary<string, string>(_namespaces);
        }

        public string LookupNamespace(string prefix)
        {
            if (_namespaces.TryGetValue(prefix, out string uri))
                return uri;
            else
                return null;
        }

        /// <summary>
        /// When several prefixes share a URI, whichever entry the dictionary enumerates first is
        /// returned; an unknown URI gives null.
        /// </summary>
        public string LookupPrefix(string namespaceName)
        {
            return _namespaces.FirstOrDefault(x => x.Value == namespaceName).Key;
        }
    }
}
