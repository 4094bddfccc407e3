using System.Windows;

namespace VideoOS.Mobile.UI.Mobile
{
    /// <summary>
    /// Prepares WPF for the library's controls where a Windows Forms host shows them (237's admin plug-in):
    /// WPF resource lookups need an application object, which such a host doesn't make.
    /// </summary>
    public static class Initializer
    {
        public static void Init()
        {
            if (Application.Current == null)
            {
                new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            }
        }
    }
}
