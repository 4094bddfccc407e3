/*
 * Contract holding a user's name and sid, both as strings.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IUserInfo
    {
        string name { get; set; }
        string sid { get; set; }
    }
}
