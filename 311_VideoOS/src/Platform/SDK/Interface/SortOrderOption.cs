/*
 * Sort keys numbered from Header at zero to Size at eight; zero is the default.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public enum SortOrderOption
    {
        Header = 0,
        Description = 1,
        StartTime = 2,
        TagTime = 3,
        EndTime = 4,
        CreateTime = 5,
        RetentionExpireTime = 6,
        UserName = 7,
        Size = 8,
    }
}
