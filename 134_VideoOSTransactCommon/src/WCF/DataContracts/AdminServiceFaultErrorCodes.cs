/*
 * Named integer codes for admin service faults, where zero means unclassified and no constant uses
 * two.
 */
namespace VideoOS.Transact.Common.WCF.DataContracts
{
    public static class AdminServiceFaultErrorCodes
    {
        public const int Unclassified = 0;

        public const int InvalidAuthentication = 1;

        public const int InvalidCultureName = 3;

        public const int InvalidConnectorId = 4;

        public const int GenericDatabaseException = 5;
    }
}
