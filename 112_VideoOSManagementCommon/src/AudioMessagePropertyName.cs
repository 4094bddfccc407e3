/*
 * Two constant property-name strings, each equal to its field name.
 */
namespace VideoOS.Management.Common
{
    public static class AudioMessagePropertyName
    {
        public const string OriginalFileName = "OriginalFileName";
        public const string Content = "Content";
    }
}
