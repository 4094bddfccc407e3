/*
 * Reads one license-request blob from the License table by a fixed row ID. It decrypts the blob
 * with the server's corporate symmetric key and returns it as UTF-8 text.
 */
using System.Text;

namespace VideoOS.Server.DataComponents
{
    internal sealed class DRARIVELLicenseRequestComponent : VmoResourceComponent, IMIPLicenseRequestComponent
    {
        internal DRARIVELLicenseRequestComponent()
        {
        }

        public string QueryDRARIVELLicenseRequest()
        {
            string sql =
@"SELECT [Data] FROM [License] WHERE [IDLicense] = 'B1CB8385-EC7E-492B-B046-1B84E378CB71'";

            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                // A missing row, a NULL value or a non-binary value all make the as-cast give
                // null. In that case the method returns an empty string instead of decrypting.
                var binaryLicenseRequest = ExecuteScalar() as byte[];
                if (binaryLicenseRequest == null)
                {
                    return string.Empty;
                }
                var binaryCert = Server.Instance.CorporateEncryptionSymmetric.DecryptSequence(binaryLicenseRequest);
                return Encoding.UTF8.GetString(binaryCert);
            });
        }
    }
}
