/*
 * Name-based key that also records a type string. Both survive Clone, while the inherited
 * ToGenericObjectKey fills only Name.
 */
using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    internal class HostingServerObjectKey : NamedObjectKey
    {
        internal string Type { get; set; }

        internal HostingServerObjectKey(string type, string name)
            : base(name)
        {
            Type = type;
        }

        public override ObjectKeyBase Clone()
        {
            return new HostingServerObjectKey(Type, Name);
        }
    }
}
