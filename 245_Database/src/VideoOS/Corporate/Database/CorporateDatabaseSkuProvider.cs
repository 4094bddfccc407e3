/*
 * Reads the SKU of an existing management server database. It fetches one row from the License
 * table, decrypts its Data column by whichever scheme fits the column type and master key, reads
 * the SKU from the license XML and maps it to a VmsDbType. An absent row, a binary column with no
 * master key, an empty decryption result or a missing License table each yield Unknown instead of
 * an error. Database passes an instance to UpdateRunner for the MS database run and for
 * validation.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Common.Crypto;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.SharedComponent;
using VideoOS.Common.Utilities.Cryptography;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.SqlUpdate.Core.Services;
using VideoOS.Utilities.Database;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Corporate.Database
{
    public class CorporateDatabaseSkuProvider : IDatabaseSkuProvider
    {
        private ILogger _logger { get; }

        public CorporateDatabaseSkuProvider(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Only a DatabaseException flagged as object-not-found is caught, so other database or
        /// decryption failures propagate to the caller.
        /// </summary>
        public VmsDbType GetSku(DatabaseConnection databaseConnection, string masterKey)
        {
            _logger.LogInformation("Loading SKU from database");
            try
            {
                using var veryShortDatabaseCommand = databaseConnection.CreateCommand();
                {
                    veryShortDatabaseCommand.CommandType = CommandType.Text;
                    veryShortDatabaseCommand.CommandText = "SELECT [Data] FROM [dbo].[License] WHERE IDLicense = '94F58776-84BD-44DB-B19B-851F1D53A832'";
                    using var veryShortDatabaseDataReader = veryShortDatabaseCommand.ExecuteReader();
                    {
                        // No row means no license is stored, which is reported as Unknown.
                        if (!veryShortDatabaseDataReader.Read())
                        {
                            return VmsDbType.Unknown;
                        }

                        var decryptedData = string.Empty;
                        // A byte[] column holds a blob encrypted with the master key whose
                        // plaintext is UTF-8; any other column type is treated as a Base64 string
                        // in the older table format.
                        if (veryShortDatabaseDataReader.GetFieldType(0) == typeof(byte[]))
                        {
                            if (string.IsNullOrEmpty(masterKey))
                            {
                                _logger.LogInformation("No master key in newer system, returning unknown.");
                                return VmsDbType.Unknown;
                            }

                            // The blob is first copied into memory in full because DecryptSequence
                            // takes a whole byte array.
                            using var blobStream = new MemoryStream();
                            using (var blobReader = veryShortDatabaseDataReader.GetStream(0))
                            {
                                blobReader.CopyTo(blobStream);
                                var decryptedData1 = new CorporateEncryptionSymmetric(masterKey).DecryptSequence(blobStream.ToArray());
                                decryptedData = Encoding.UTF8.GetString(decryptedData1);
                            }
                        }
                        else
                        {
                            _logger.LogInformation("table has a older format.");
                            byte[] encryptedLicenseData = Convert.FromBase64String(veryShortDatabaseDataReader.GetString(0));
                            // Without a master key, the legacy password-based configuration
                            // decrypts the data. With one, the master key is used and the result
                            // is read as UTF-16 through Encoding.Unicode, unlike the UTF-8 of the
                            // binary format.
                            if (string.IsNullOrEmpty(masterKey))
                            {
                                _logger.LogInformation("Get SKU from license using legacy option.");
                                decryptedData = new EncryptionHelper(EncryptionConfigurationHelper.PasswordEncryptionConfiguration).DecryptStringData(encryptedLicenseData);
                            }
                            else
                            {
                                byte[] decryptedLicenseData = new CorporateEncryptionSymmetric(masterKey).DecryptSequence(encryptedLicenseData);
                                decryptedData = Encoding.Unicode.GetString(decryptedLicenseData);
                            }
                        }

                        if (string.IsNullOrEmpty(decryptedData))
                        {
                            _logger.LogInformation("no decryptedData returning unknown");
                            return VmsDbType.Unknown;
                        }

                        // A license string that is not valid XML yields an empty SKU here rather
                        // than an exception.
                        return VmsDbTypeMapper.Map(GetSkuFromLicenseData(decryptedData));
                    }
                }
            }
            catch (DatabaseException e) when (e.IsObjectNotFoundException)
            {
                _logger.LogInformation("Failed to get license information from database. Licsense table does not exist");
                _logger.LogDebug(e.ToString());
            }

            return VmsDbType.Unknown;
        }

        /// <summary>
        /// Only XmlException is caught and logged; any other failure from the license reader
        /// propagates.
        /// </summary>
        private string GetSkuFromLicenseData(string decryptedLicenseData)
        {
            try
            {
                return LicenseFactory.CreateLicenseReader().GetSkuFromLicense(decryptedLicenseData);
            }
            catch (XmlException e)
            {
                _logger.LogError("Unable to load license information {Exception}", e);
                _logger.LogDebug(e.ToString());
            }

            return string.Empty;
        }
    }
}
