namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Constants for ui sizes.
    /// </summary>
    public class UiConstants
    {
        /// <summary>
        /// Maximum length of the short edit fields.
        /// </summary>
        public const int EditFieldLengthShort = 50;
        /// <summary>
        /// Maximum length of the medium edit fields.
        /// </summary>
        public const int EditFieldLengthMedium = 150;
        /// <summary>
        /// Maximum length of the large edit fields.
        /// </summary>
        public const int EditFieldLengthLarge = 2000;
        /// <summary>
        /// Maximum length of the extra large edit fields.
        /// </summary>
        public const int EditFieldLengthXLarge = 10000;
    }
}
