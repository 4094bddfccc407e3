using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Shell;

using VideoOS.RemoteClient.Application.UI;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Helper class for Windows 10 utilities
    /// </summary>
    public class Windows10Utils
    {
        /// <summary>
        /// The kernel32 version check runs once, on first access, and the result is reused
        /// afterwards.
        /// </summary>
        internal static Lazy<bool> IsWindows10 = new Lazy<bool>(IsWindows10Internal);

        static bool IsWindows10Internal()
        {
            var systemRoot = Environment.ExpandEnvironmentVariables("%SystemRoot%");
            var kernel32 = systemRoot + @"\System32\kernel32.dll";
            // The product version of kernel32.dll in the system folder decides the result. Only
            // major version 10 returns true, so any other major version returns false.
            var versionInfo = FileVersionInfo.GetVersionInfo(kernel32);
            return (versionInfo.ProductMajorPart == 10);
        }

        /// <summary>
        /// Remove white stripe above the window title on Windows 10
        /// </summary>
        /// <param name="target"></param>
        public static void FixWindows10_RemoveWhiteStripeAboveWindowTitle(IApplicationWindow target)
        {
            var windowState = target.ApplicationWindow.WindowState;

            switch (windowState)
            {
                // Minimized and maximized windows drop the chrome style and the content margin
                // entirely.
                case WindowState.Minimized:
                case WindowState.Maximized:
                    // Remove the style
                    target.ApplicationWindow.Style = null;
                    // Remove application content margin - this margin is used to support the white stripe
                    target.ContentMargin = new Thickness(0);
                    break;
                case WindowState.Normal:
                    var style = target.ApplicationWindow.TryFindResource("Win10WindowChrome") as Style;
                    // If the resource is not found the current style is kept, but the margin below
                    // is still applied.
                    if (style != null)
                    {
                        // Apply style
                        target.ApplicationWindow.Style = style;
                    }
                    // Setting application content margin for keeping the content off the chrome button
                    if (LanguageControl.SelectedFlowDirection == FlowDirection.LeftToRight)
                    {
                        // Left-to-right: 4 on the left, right and bottom. Right-to-left: 8 on the
                        // right, 4 at the bottom and none on the left.
                        target.ContentMargin = new Thickness(4, 0, 4, 4);
                    }
                    else
                    {
                        target.ContentMargin = new Thickness(0, 0, 8, 4);
                    }
                    break;
            }
        }
    }
}
