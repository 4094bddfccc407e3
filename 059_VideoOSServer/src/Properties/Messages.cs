/*
 * Supplies fixed English error texts for failures in loading or validating the system
 * configuration password and in finding or loading the encryption key; each method takes no
 * arguments, holds no state and returns a literal.
 */
namespace VideoOS.Server.Properties
{
    internal static class Messages
    {
        public static string LoadPasswordDiskError()
        {
            return "There was a problem loading the system configuration password from the disk. Go to the tray controller to enter a system configuration password.";
        }
        
        public static string EncryptionKeyReadError()
        {
            return "An error occurred while validating the system configuration password. Go to the tray controller to enter a valid system configuration password.";
        }

        /// <summary>
        /// Unlike the two messages above, this text and the next one offer no recovery step through
        /// the tray controller.
        /// </summary>
        public static string EncryptionKeyIsMissing()
        {
            return "The server expected to find the encryption key in the database. Your system might be in an unrecoverable state.";
        }

        public static string DefaultEncryptionKeyLoadError()
        {
            return "There was a problem loading the encryption key.";
        }
    }
}
