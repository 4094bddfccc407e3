/*
 * A per-user map from name to a boolean with dictionary-style access and XML load and save.
 * VisualElementAccessManager uses it as each element's cache of users granted read access,
 * removing an entry rather than setting it false.
 */
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public interface IAccessListStorage
    {
        void Add(string name, bool value);

        bool Remove(string name);

        int Count { get; }

        bool Any { get; }

        void Clear();

        bool this[string name] { get; set; }

        bool TryGetValue(string name, out bool value);

        bool ContainsKey(string name);

        Dictionary<string, bool>.Enumerator GetEnumerator();

        void LoadXML(XmlElement node);

        string GetXML(string rootName);
    }
}
