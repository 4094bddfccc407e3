/*
 * Callback type that receives a single message string and returns nothing.
 */
namespace VideoOS.Mobile.Administrator.Admin.Mobile.Validators
{
    public delegate void MessageHandler(string message);
}
