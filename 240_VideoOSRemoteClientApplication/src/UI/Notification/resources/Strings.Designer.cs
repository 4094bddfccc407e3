using System.Reflection;
using System.Resources;
using System.Windows;
namespace VideoOS.RemoteClient.Application.UI.Notification.resources
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public class Strings
  {
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;
    internal Strings()
    {
    }
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(Strings.resourceMan, null))
          Strings.resourceMan = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Application.UI.Notification.resources.Strings", typeof (Strings).Assembly);
        return Strings.resourceMan;
      }
    }
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture
    {
      get => Strings.resourceCulture;
      set => Strings.resourceCulture = value;
    }
    public static string CloseNotificationsOlderThan5 => Strings.ResourceManager.GetString(nameof (CloseNotificationsOlderThan5), Strings.resourceCulture);
    public static string MoreNotificationsFormat => Strings.ResourceManager.GetString(nameof (MoreNotificationsFormat), Strings.resourceCulture);
    public static string NotificationWindowTitleFormat => Strings.ResourceManager.GetString(nameof (NotificationWindowTitleFormat), Strings.resourceCulture);
    public static string AuthorizationFailedNoCredentials => Strings.ResourceManager.GetString(nameof (AuthorizationFailedNoCredentials), Strings.resourceCulture);
    public static string AuthorizationFailedNotAccepted => Strings.ResourceManager.GetString(nameof (AuthorizationFailedNotAccepted), Strings.resourceCulture);
    public static string AuthorizationFailedNotMember => Strings.ResourceManager.GetString(nameof (AuthorizationFailedNotMember), Strings.resourceCulture);
    public static string ConnectedServer => Strings.ResourceManager.GetString(nameof (ConnectedServer), Strings.resourceCulture);
    public static string InterconnectedProductsJobs => Strings.ResourceManager.GetString(nameof (InterconnectedProductsJobs), Strings.resourceCulture);
    public static string JobGridCameraHeader => Strings.ResourceManager.GetString(nameof (JobGridCameraHeader), Strings.resourceCulture);
    public static string JobGridCreatedTimeHeader => Strings.ResourceManager.GetString(nameof (JobGridCreatedTimeHeader), Strings.resourceCulture);
    public static string JobGridStartTimeHeader => Strings.ResourceManager.GetString(nameof (JobGridStartTimeHeader), Strings.resourceCulture);
    public static string JobGridStateHeader => Strings.ResourceManager.GetString(nameof (JobGridStateHeader), Strings.resourceCulture);
    public static string JobGridUserHeader => Strings.ResourceManager.GetString(nameof (JobGridUserHeader), Strings.resourceCulture);
    public static string JobsLoading => Strings.ResourceManager.GetString(nameof (JobsLoading), Strings.resourceCulture);
    public static string JobsNoJobsExist => Strings.ResourceManager.GetString(nameof (JobsNoJobsExist), Strings.resourceCulture);
    public static string MaximumClientReached => Strings.ResourceManager.GetString(nameof (MaximumClientReached), Strings.resourceCulture);
    public static string NoError => Strings.ResourceManager.GetString(nameof (NoError), Strings.resourceCulture);
    public static string NoServerFound => Strings.ResourceManager.GetString(nameof (NoServerFound), Strings.resourceCulture);
    public static string NotConnectedServer => Strings.ResourceManager.GetString(nameof (NotConnectedServer), Strings.resourceCulture);
    public static string ServerNotSupported => Strings.ResourceManager.GetString(nameof (ServerNotSupported), Strings.resourceCulture);
    public static string SystemInformation => Strings.ResourceManager.GetString(nameof (SystemInformation), Strings.resourceCulture);
    public static string UnauthorizedAccess => Strings.ResourceManager.GetString(nameof (UnauthorizedAccess), Strings.resourceCulture);
    public static string UnauthorizedAccessDueToTimeProfile => Strings.ResourceManager.GetString(nameof (UnauthorizedAccessDueToTimeProfile), Strings.resourceCulture);
    public static string Unknown => Strings.ResourceManager.GetString(nameof (Unknown), Strings.resourceCulture);
    public static string VMOConnectFailed => Strings.ResourceManager.GetString(nameof (VMOConnectFailed), Strings.resourceCulture);
  }
}
