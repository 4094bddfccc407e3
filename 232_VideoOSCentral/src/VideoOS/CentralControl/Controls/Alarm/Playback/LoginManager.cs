/*
 * Logs in to a video server's command service for one URL and supplies the token used for later
 * requests. With basic login no connection is made, and the token is the user name and password
 * joined by a colon. Otherwise Login authenticates with Windows credentials and, on success,
 * registers the instance in a static URL-keyed cache. alreadyLoginedIn reads that cache and Close
 * empties it.
 */
using System;
using System.Collections;
using System.Net;
using VideoOS.Common.CommandApi;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Common.Login;

namespace VideoOS.CentralControl.Controls.Alarm.Playback
{
  public class LoginManager 
  {
    private string UserName = "";
    private string Password = "";
    private string DomainName = "";
    private string LoginURL = "";
    private bool   basicLogin;
    private CommandService scs;
    /// <summary>
    /// Per-instance identifier passed to the command service login.
    /// </summary>
    private System.Guid guid = System.Guid.NewGuid();

    // Alle cached Managers
    // KEY = url       ((string) LoginURL)
    // Content          LoginManager
    private static Hashtable loginManagers = new Hashtable();


    internal bool Connected = false;

    public LoginManager(string url, string domain, string user, string password, bool basic)
    {
      UserName = user;
      Password = password;
      DomainName = domain;
      LoginURL = url;
      basicLogin = basic;
    }

    /// <summary>
    /// Returns null when no successful login has been cached for the URL.
    /// </summary>
    public static LoginManager alreadyLoginedIn(string url)
    {
      return (LoginManager) loginManagers[url];
    }
   
    public void Login()
    {
      if (basicLogin)
        return;
      
      try{
        // Authenticate for the CommandService
        // --------------------------------------------------------
        System.Uri ServerUri = new System.Uri(LoginURL);
        ClientCredentials cc;
        // An empty or null user name falls back to the process's default network credentials.
        if (UserName==null || UserName == "")
          cc = new ClientCredentials(AuthenticationType.WindowsDefault, System.Net.CredentialCache.DefaultNetworkCredentials);
        else
          cc = new ClientCredentials(AuthenticationType.Windows, new System.Net.NetworkCredential(UserName, Password, DomainName));

        scs = new CommandService(false, cc, null);
        scs.ServerUrl = ServerUri;
        scs.Login(guid);
              
        // Only the first manager per URL that gets a token is cached; later ones for the same URL
        // are not stored.
        Connected = true;

        // Save the new Login Manager for later use
        if(loginManagers[LoginURL]==null && scs.LoginToken!=null)
          lock(loginManagers.SyncRoot) loginManagers.Add(LoginURL, this);
      }
      catch(System.Exception)
      {
        // Any failure, including a malformed URL, leaves the manager disconnected without
        // throwing.
        Connected = false;
      }
    }
    public string LoginToken
    {
      get
      {
        // For non-basic login, Login must have created the command service first; otherwise the
        // service field is still null when read here.
        if (basicLogin)
          return UserName+":"+Password;
        else
          return scs.LoginToken;
      }
    }
    
    
    /// <summary>
    /// Marks every cached, connected manager as disconnected and empties the cache while holding
    /// its lock.
    /// </summary>
    public static void Close()
    {
      lock(loginManagers.SyncRoot)
      {
        foreach(LoginManager lm in loginManagers.Values)
        {
          if (lm.Connected)
            lm.Disconnect();
          
        }
        loginManagers.Clear();
      }
    }

    /// <summary>
    /// Only clears the flag; no server call is made.
    /// </summary>
    public void Disconnect()
    {
      Connected = false;
    }
  }
}
