namespace VideoOS.Mobile.UI.Mobile.Resources
{
    /// <summary>The texts of the key-management password control.</summary>
    public static class Strings
    {
        public static string DoNotUsePassword => "Do not use a password";

        public static string PasswordEmpty => "Enter a password, or choose not to use one.";

        public static string PasswordsDoNotMatch => "The passwords do not match.";
    }
}
