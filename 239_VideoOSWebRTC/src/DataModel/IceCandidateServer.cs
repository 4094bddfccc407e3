/*
 * Holds one ICE server's URL and credentials, with the password kept as a SecureString.
 */
using System.Security;

namespace VideoOS.WebRTC.DataModel;

public class IceCandidateServer {
    public string Url { get; set; }
    public string UserName { get; set; }
    public SecureString Password { get; set; }

    public IceCandidateServer(string url, string userName, SecureString password) {
        Url = url;
        UserName = userName;
        Password = password;
    }

    public IceCandidateServer(string url) {
        Url = url;
        UserName = string.Empty;
        // The URL-only form gives an empty user name and an empty SecureString, not null.
        Password = new();
    }
}
