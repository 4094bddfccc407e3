using System;
using System.Net.Mail;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Validators
{
    /// <summary>
    /// Checks one e-mail address as MailAddress reads it; empty text is no address.
    /// </summary>
    public static class EmailValidator
    {
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
                return false;
            try
            {
                new MailAddress(email);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
