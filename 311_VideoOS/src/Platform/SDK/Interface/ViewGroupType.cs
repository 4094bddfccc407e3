/*
 * View group kinds; Normal, value zero, is the only member and the default.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public enum ViewGroupType
    {
        Normal = 0
    }
}
