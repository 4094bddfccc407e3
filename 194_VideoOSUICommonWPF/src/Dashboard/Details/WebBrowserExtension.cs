/*
 * Puts the WPF WebBrowser's underlying COM browser into silent mode through reflection, so script
 * errors are not shown as dialogs.
 */
using System.Reflection;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Dashboard.Details
{
    /// <summary>
    /// Prevent JavaScript errors from being displayed in the browser
    /// </summary>
    public static class WebBrowserExtension
    {
        public static void HideScriptErrors(this WebBrowser wb, bool hide)
        {
            FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser == null)
                return;

            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null)
            {
                // The Loaded handler retries and is never removed, so the call repeats on every
                // later Loaded event.
                wb.Loaded += (o, s) => HideScriptErrors(wb, hide); // In case we are to early
                return;
            }
            try
            {
                // Late-bound set of Silent; any failure is swallowed and errors stay visible.
                objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
            }
            catch
            {
            }
        }
    }
}
