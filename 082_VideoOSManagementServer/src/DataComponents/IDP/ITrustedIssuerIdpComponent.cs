/*
 * Declares create, query, update and delete operations for trusted issuer records, each identified
 * by an integer id and holding an issuer string and an address URI.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server.DataComponents.IDP
{
    interface ITrustedIssuerIdpComponent : IDisposable
    {
        TrustedIssuerData CreateTrustedIssuer(string issuer, Uri address);

        TrustedIssuerData[] QueryTrustedIssuers();

        TrustedIssuerData QueryTrustedIssuerById(int id);

        TrustedIssuerData[] QueryTrustedIssuerByIds(IEnumerable<int> ids);

        TrustedIssuerData UpdateTrustedIssuer(int id, string issuer, Uri address);

        void DeleteTrustedIssuer(int id);
    }
}
