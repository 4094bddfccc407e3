/*
 * Holds one ICE server, which is a URL plus an optional user name and a SecureString password. The
 * URL-only constructor sets an empty name and an empty password.
 */
using System.Security;

namespace VideoOS.WebRTC.DataModel;

public class IceServer
{
    public string Url { get; set; }
    public string? UserName { get; set; }
    public SecureString? Password { get; set; }

    public IceServer(string url, string? userName, SecureString? password)
    {
        Url = url;
        UserName = userName;
        Password = password;
    }
    
    public IceServer(string url)
    {
        Url = url;
        UserName = string.Empty;
        Password = new SecureString();
    }
}
