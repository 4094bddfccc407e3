/*
 * Pairs a name key with a type string. Clone copies both, but ToGenericObjectKey is inherited, so
 * the generic key carries only the name.
 */
using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    internal class HostedHardwareObjectKey : NamedObjectKey
    {
        internal string Type { get; set; }

        internal HostedHardwareObjectKey(string type, string name)
            : base(name)
        {
            Type = type;
        }

        public override ObjectKeyBase Clone()
        {
            return new HostedHardwareObjectKey(Type, Name);
        }
    }
}
