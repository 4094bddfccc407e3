/*
 * Delegate returning a string, with an error message through out.
 */
namespace VideoOS.Mobile.TrayController.Common.MenuItemDefinitions
{
    public delegate string GetServerCredentials(out string errorMsg);
}
