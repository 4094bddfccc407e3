/*
 * Declares the model contract that returns certificate data found in a given certificate store
 * name and location.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using VideoOS.Common.Integration;

namespace VideoOS.Common.Controls
{
    internal interface ICertificateSelectionControlModel
    {
        IEnumerable<CertificateData> GetCertificates(StoreName storeName, StoreLocation storeLocation);
    }
}
