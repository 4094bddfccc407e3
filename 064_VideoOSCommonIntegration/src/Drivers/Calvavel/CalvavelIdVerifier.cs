using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Common.Integration.Drivers.Calvavel
{
    /// <summary>
    /// This is how you do the verification on whether the current integration is a re-branded version of the CALVAVEL Cloud.
    /// Call the method in the <see cref="IGuidVerifier.IsMatchingGuid"/>.
    /// </summary>
    public class CalvavelIdVerifier : IGuidVerifier
    {
        /// <summary>
        /// Lower-case hex SHA-256 digest of the expected id, 64 characters long. The id itself is
        /// not kept here.
        /// </summary>
        private readonly string Hash = "2fb2e97823db1404a948d2eb7d3e990b260b0cc314ad148886fc029a7a4b54ba";

        /// <summary>
        /// Verify that the guid, when hashed using the same algorithm as was used at design time will thn produce the same result.
        /// You do not need to understand what the process here, you just need to pass the supposed CALVAVEL Cloud Guid and the branded version of this id will react as this was the CALVAVEL Cloud Guid id.
        /// </summary>
        /// <param name="id">The guid to create a relative insignificant hashed string from</param>
        /// <returns>true if this is found to be the right guid, otherwise false</returns>
        public bool IsMatchingGuid(Guid id)
        {
            // Plain ordinal comparison, so the digest must be lower-case hex, as built below.
            return Hash == ComputeSha256Hash(id);
        }

        private static string ComputeSha256Hash(Guid id)
        {
            using (SHA256 sha256Hash = SHA256.Create())
            {
                // Hashes the 16 bytes of Guid.ToByteArray, whose first three fields are
                // little-endian. Hashing the guid's text would give a different digest.
                byte[] data = sha256Hash.ComputeHash(id.ToByteArray());
                var builderString = new StringBuilder();
                for (int i = 0; i < data.Length; i++)
                    builderString.Append(data [i].ToString("x2", CultureInfo.InvariantCulture));

                return builderString.ToString();
            }
        }
    }
}
