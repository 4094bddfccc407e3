/*
 * Parameterless callback type that answers with true or false.
 */
namespace VideoOS.Mobile.Administrator.Admin
{
    public delegate bool ReadyForClose();
}
