/*
 * The results a license check can report, from Ok through ProductInvalid.
 */
namespace VideoOS.Installer.Interfaces;

public enum LicenseStatus
{
    Ok,
    Invalid,
    Expired,
    Demo,
    NotFound,
    ProductInvalid
}
