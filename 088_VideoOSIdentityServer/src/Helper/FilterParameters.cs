/*
 * Lists, per entity type, the property names a client filter may refer to. FilterModelBinder
 * passes the set for the target type to ExpressionBuilder, and only VmsUser has an entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using VideoOS.IdentityServer.Entities;

namespace VideoOS.IdentityServer.Helper
{
    public static class FilterParameters
    {
        public static readonly IReadOnlyDictionary<Type, HashSet<string>> WhitelistedSearchTermsByType;

        static FilterParameters()
        {
            var hashSets = new Dictionary<Type, HashSet<string>>
            {
                {
                    typeof(VmsUser), new HashSet<string>
                    {
                        "Id", "UserName", "Email", "CanChangePassword", "CreatedDate", "Description", "EmailConfirmed",
                        "LockoutEnd", "ModifiedDate", "PhoneNumber"
                    }
                },
            };

            // ToImmutableDictionary fixes which types have entries, while each value is still the
            // same HashSet instance.
            WhitelistedSearchTermsByType = hashSets.ToImmutableDictionary();
        }
    }
}
