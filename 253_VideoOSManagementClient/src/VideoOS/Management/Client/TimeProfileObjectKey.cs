/*
 * Adds a type string to a name key. Clone preserves both, but conversion through the inherited
 * ToGenericObjectKey sets only Name.
 */
using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    internal class TimeProfileObjectKey : NamedObjectKey
    {
        internal string Type { get; set; }

        internal TimeProfileObjectKey(string type, string name)
            : base(name)
        {
            Type = type;
        }

        public override ObjectKeyBase Clone()
        {
            return new TimeProfileObjectKey(Type, Name);
        }
    }
}
