/*
 * Key status values; members are numbered implicitly from zero, so reordering them changes their
 * underlying integers.
 */
namespace VideoOS.Utilities.Database.KeyManagement
{
    public enum KeyManagementState
    {
        PasswordConsistent,
        PasswordInconsistent,
        KeyMissing
    }
}
