/*
 * Reads certificates from Windows certificate stores and wraps each one in Certificate.
 * GetCertificate fetches a single certificate by thumbprint from the local machine personal store.
 * GetValidCertificates stacks caller-supplied predicates as successive Where filters over every
 * certificate in a store. Its short overload defaults to that same local machine personal store.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateUtilities
{
    public class CertificateProvider : ICertificateProvider
    {
        public ICertificate GetCertificate(string thumbprint)
        {
            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadOnly);
                // Passing false for validOnly means expired or untrusted certificates are still
                // found. The method returns null when nothing matches.
                var certificates = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                return certificates?.Cast<X509Certificate2>().Select(x => new Certificate(x)).FirstOrDefault();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "That's the only reasonable way to do it, beside creating a dedicated interface that encapsulates the collection.")]
        public IEnumerable<ICertificate> GetValidCertificates(IEnumerable<Func<ICertificate, bool>> validatorFunctions )
        {
            // Delegates to the store overload using the local machine personal store.
            return GetValidCertificates(StoreName.My, StoreLocation.LocalMachine, validatorFunctions);
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "That's the only reasonable way to do it, beside creating a dedicated interface that encapsulates the collection.")]
        public IEnumerable<ICertificate> GetValidCertificates(StoreName storeName, StoreLocation storeLocation, IEnumerable<Func<ICertificate, bool>> validatorFunctions )
        {
            // A null list is treated as no filters, so every certificate in the store is returned.
            if (validatorFunctions == null)
            {
                validatorFunctions = new List<Func<ICertificate, bool>>();
            }
            using (var store = new X509Store(storeName, storeLocation))
            {
                // OpenExistingOnly makes opening fail rather than create a store that does not
                // exist.
                store.Open(OpenFlags.OpenExistingOnly);

                IEnumerable<ICertificate> validCertificates = store.Certificates.Cast<X509Certificate2>().Select(x => new Certificate(x));
                foreach (var validatorFunction in validatorFunctions)
                {
                    // A certificate is kept only if it passes every predicate, tested in list
                    // order and stopping at the first false. The filters run when the caller
                    // enumerates the result, not here.
                    validCertificates = validCertificates.Where(validatorFunction);
                }

                return validCertificates;
            }
        }
        
    }
}
