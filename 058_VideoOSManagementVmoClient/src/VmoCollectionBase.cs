/*
 * Untyped base that lets a parent object match a child's type against ContentType and forward it
 * to the right collection's add or remove.
 */
using System;

namespace VideoOS.Management.VmoClient
{
    public abstract class VmoCollectionBase
    {
        internal abstract void AddVmoObject(VmoObject vmoObject);

        internal abstract void RemoveVmoObject(VmoObject vmoObject);

        internal abstract Type ContentType
        {
            get;
        }
    }
}
