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
  }
}
