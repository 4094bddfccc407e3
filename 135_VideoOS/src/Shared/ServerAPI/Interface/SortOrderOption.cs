/*
 * Sort keys, each fixed to an integer from 0 to 8; Header, value 0, is the default.
 */
namespace VideoOS.Shared.ServerAPI.Interface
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

        Size = 8
    }
}
