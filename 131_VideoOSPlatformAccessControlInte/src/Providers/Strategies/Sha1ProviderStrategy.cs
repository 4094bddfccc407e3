/*
 * Produces GUIDs by handing the namespace and names to GuidUtil.Create, and uses icon keys
 * unchanged. Instances compare equal by type, so a strategy set keeps at most one of them.
 */
using System;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Providers.Strategies
{
    public class Sha1ProviderStrategy : IGuidProviderStrategy
    {
        public Guid Create(Guid namespaceId, params string[] names)
        {
            if (names == null)
                throw new ArgumentNullException(nameof(names));
            return GuidUtil.Create(namespaceId, names);
        }

        public string GetIconKey(string externalIconKey)
        {
            // Unlike the MD5 strategy, this adds no prefix, so the key that gets hashed is the
            // external key itself.
            return externalIconKey ?? throw new ArgumentNullException(nameof(externalIconKey));
        }

        public override int GetHashCode()
        {
            return typeof(Sha1ProviderStrategy).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is Sha1ProviderStrategy sha1ProviderStrategy && sha1ProviderStrategy.GetType() == GetType();
        }
    }
}
