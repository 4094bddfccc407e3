/*
 * Failures when updating a hardware's driver, from unexpected row counts and missing definitions
 * to database errors.
 */
namespace VideoOS.Common.Integration.Command
{

    public enum UpdateHardwareDriverCommandErrorCode
    {
        NotOneHardwareRow,
        NotOneHardwareDefinitionRow,
        HardwareDefinitionNotFound,
        DeviceNotRelatingToHardware,
        DatabaseCommunicationError
    }
}
