/*
 * Turns a certificate group's filter strings into predicates for selecting certificates. Each
 * string is matched by substring against four certificate property names, so one string can add
 * several predicates and a name repeated across strings adds duplicates. A group with no filter
 * strings gets all four checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    internal static class FilterProvider
    {
        public static IEnumerable<Func<T, bool>> GetFilters<T>(CertificateGroup certificateGroup) where T : ICertificate
        {
            // A non-empty list that matches no property name yields an empty filter list, not the
            // defaults.
            if(certificateGroup.FilterStrings.Any())
            {
                var filters = new List<Func<T, bool>>();
                foreach (var filterString in certificateGroup.FilterStrings)
                {
                    if (filterString.Contains(nameof(ICertificate.ValidFrom)))
                    {
                        // Both dates are converted to UTC so the comparison with DateTime.UtcNow
                        // does not depend on the certificate's DateTimeKind.
                        filters.Add(x => x.ValidFrom.ToUniversalTime() <= DateTime.UtcNow);
                    }

                    if (filterString.Contains(nameof(ICertificate.ValidUntil)))
                    {
                        filters.Add(x => x.ValidUntil.ToUniversalTime() > DateTime.UtcNow);
                    }

                    if (filterString.Contains(nameof(ICertificate.HasPrivateKey)))
                    {
                        filters.Add(x => x.HasPrivateKey);
                    }

                    if (filterString.Contains(nameof(ICertificate.ServerAuthentication)))
                    {
                        filters.Add(x => x.ServerAuthentication);
                    }
                }
                return filters;
            }
            // Default set: the certificate is currently within its validity window, holds a
            // private key and allows server authentication.
            return new List<Func<T, bool>>
                       {
                           x => x.ValidFrom.ToUniversalTime() <= DateTime.UtcNow,
                           x => x.ValidUntil.ToUniversalTime() > DateTime.UtcNow,
                           x => x.HasPrivateKey,
                           x => x.ServerAuthentication
                       };
        }
    }
}
