/*
 * Identifies an object by a string id that decides IsNull, labels exceptions and fills the Id
 * field of the generic key. The device and task keys build on it.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    internal class SimpleObjectKey : ObjectKeyBase
    {
        [DataMember]
        internal string Id { get; set; }

        internal override bool IsNull
        {
            get
            {
                // A null or empty id makes the key null.
                return String.IsNullOrEmpty(Id);
            }
        }

        internal SimpleObjectKey(string id)
        {
            Id = id;
        }

        public override ObjectKeyBase Clone()
        {
            return new SimpleObjectKey(Id);
        }

        internal override string GetExceptionName()
        {
            return Id.ToString();
        }

        internal override GenericObjectKey ToGenericObjectKey()
        {
            GenericObjectKey key = base.ToGenericObjectKey();
            key.Id = Id;
            return key;
        }
    }
}
