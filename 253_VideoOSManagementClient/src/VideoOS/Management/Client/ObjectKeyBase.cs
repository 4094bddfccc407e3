/*
 * Root of the key hierarchy. Subclass conversions call ToGenericObjectKey here first to get an
 * empty GenericObjectKey, then set their own fields on it.
 */
using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public class ObjectKeyBase
    {
        internal virtual bool IsNull
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Performs a deep copy of the object.
        /// </summary>
        public virtual ObjectKeyBase Clone()
        {
            return new ObjectKeyBase();
        }

        /// <summary>
        /// Without an override this throws, so only subclasses can supply an exception label.
        /// </summary>
        internal virtual string GetExceptionName()
        {
            throw new NotImplementedException();
        }

        internal virtual GenericObjectKey ToGenericObjectKey()
        {
            return new GenericObjectKey();
        }
    }
}
