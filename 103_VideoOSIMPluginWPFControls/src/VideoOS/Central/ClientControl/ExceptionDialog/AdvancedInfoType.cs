/*
 * Bit flags: Message is zero, and All combines Data (1) and StackTrace (2) into 3.
 */
namespace VideoOS.Central.ClientControl.ExceptionDialog
{
    internal enum AdvancedInfoType
    {
        Message = 0,
        Data = 1 << 0,
        StackTrace = 1 << 1,
        All = Data | StackTrace
    }
}
