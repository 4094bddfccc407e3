/*
 * Turns claims into generic objects that carry only three named string properties, one object per
 * claim.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.BusinessObjects.ManagementServer
{
    internal static class EntityConvert
    {
        /// <summary>
        /// A null claim yields null rather than an empty object. The provider id is stored in its
        /// string form, and every other constructor argument of the result is null.
        /// </summary>
        public static GenericObject2 ConvertToGenericObject2(Claim claim)
        {
            if (claim == null)
            {
                return null;
            }

            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("ClaimProvider", claim.LoginProviderId.ToString()));
            properties.Add(new ObjectProperty2("ClaimName", claim.Name));
            properties.Add(new ObjectProperty2("ClaimValue", claim.Value));
            return new GenericObject2(null, null, properties.ToArray(), null);
        }

        /// <summary>
        /// The array keeps the input order and length, so a null claim shows up as a null entry at
        /// the same position.
        /// </summary>
        public static GenericObject2[] ConvertToGenericObject2s(IEnumerable<Claim> claims)
        {
            List<GenericObject2> genericObject2s = new List<GenericObject2>();
            foreach (var claim in claims)
            {
                genericObject2s.Add(ConvertToGenericObject2(claim));
            }
            return genericObject2s.ToArray();
        }
    }
}
