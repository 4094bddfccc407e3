/*
 * Declares the certificate lookup contract. Callers can fetch one certificate by thumbprint, or
 * list the certificates that pass every supplied predicate, either from a default store or from a
 * given store name and location.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateUtilities
{
    public interface ICertificateProvider
    {
        ICertificate GetCertificate(string thumbprint);

        /// <summary>
        /// Each function acts as a filter, and a certificate is returned only when all of them
        /// return true for it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "That is what we want")]
        IEnumerable<ICertificate> GetValidCertificates(IEnumerable<Func<ICertificate, bool>> validatorFunctions);

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "That is what we want")]
        IEnumerable<ICertificate> GetValidCertificates(StoreName storeName, StoreLocation storeLocation, IEnumerable<Func<ICertificate, bool>> validatorFunctions);
    }
}
