/*
 * Declares enumerations for directory name formats, directory path kinds, certificate selection
 * results, and exception dialog button sets and default buttons; none of them carries any logic.
 */
namespace VideoOS.Common.Controls
{
    public enum ADsNameType
    {
        DistinguishedName,
        NT4,
        CanonicalName,
        DisplayName,
        UserPrincipalName,
        Sid,
    }
    ;

    public enum ADsPathType
    {
        /// <summary>
        /// Path kinds use the explicit values 2, 4 and 16 rather than sequential numbering, so any
        /// code that stores or compares them as integers depends on these exact values.
        /// </summary>
        NT4 = 2,
        Ldap = 4,
        Sid = 16,
    }
    ;

    internal enum CertificateSelectionType
    {
        NoSelection,
        Certificate,
        CertificateNotFound
    }

    public enum ExceptionDialogButtons
    {
        OK,
        OKCancel,
        YesNoCancel,
        YesNo,
        AbortRetryIgnore,
        RetryCancel,
        Custom
    }

    public enum ExceptionDialogDefaultButton
    {
        Button1,
        Button2,
        Button3,
        Button4,
        Button5
    }
}
