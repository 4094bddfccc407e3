/*
 * Identifies an object by name: the name decides IsNull, serves as the label in exceptions and
 * fills the Name field of the generic key.
 */
using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    internal class NamedObjectKey : ObjectKeyBase
    {
        internal string Name { get; set; }

        internal override bool IsNull
        {
            get
            {
                // Both a null and an empty name count as a null key.
                return (String.IsNullOrEmpty(Name));
            }
        }

        internal NamedObjectKey(string name)
        {
            Name = name;
        }

        public override ObjectKeyBase Clone()
        {
            return new NamedObjectKey(Name);
        }

        internal override string GetExceptionName()
        {
            return Name;
        }

        internal override GenericObjectKey ToGenericObjectKey()
        {
            GenericObjectKey key = base.ToGenericObjectKey();
            key.Name = Name;
            return key;
        }
    }
}
