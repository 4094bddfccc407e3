/*
 * Stands in for the map control when the map cannot be shown, displaying a centred, wrapping
 * explanatory message instead. It satisfies ISmartMapControl with members that do nothing: the
 * visibility flags are plain stored properties, navigation reports success at once, and feature
 * lookup yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.UI.SmartMap
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Dummy implementation, nothing to dispose.")]
    public class ThinkGeoLicenseMissingSmartMapControl : ISmartMapControl, IDisposable
    {
        /// <summary>
        /// The message control is built once, when the instance is created, and the same control is
        /// returned on every read.
        /// </summary>
        public UserControl UserControl { get; } = CreateUserControl();

        public bool IsLocationSelectionVisible { get; set; }

        public bool IsBackButtonVisible { get; set; }

        public bool IsHomeButtonVisible { get; set; }

        public bool IsReCenterButtonVisible { get; set; }

        public bool ShouldRecenterOnNavigation { get; set; }

        /// <summary>
        /// Completes at once with true without moving anything, so awaiting callers carry on as if
        /// navigation had succeeded.
        /// </summary>
        public Task<bool> NavigateAndSelectAsync(FQID cameraId)
        {
            return Task.FromResult(true);
        }

        public void NavigateToHome()
        {
        }

        public void ClearAllItemOutlines()
        {
        }

        public void SetItemOutlines(FQID itemId, List<ItemOutline> itemOutlines)
        {
        }

        /// <summary>
        /// Returns null for every kind, so callers reading features must handle a missing result.
        /// </summary>
        public ILayerFeatures GetFeatures(Guid kind)
        {
            return null;
        }

        public void SetFeatures(Guid kind, ILayerFeatures features)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Dummy implementation, nothing to dispose.")]
        public void Dispose()
        {
        }

        /// <summary>
        /// Starts with an empty handler so raising it needs no null check, though this class never
        /// raises it.
        /// </summary>
        public event EventHandler MapInitialized = (a,b) => {};

        /// <summary>
        /// Static so the property initializer can call it while the instance is being constructed;
        /// the margin keeps the wrapped text off the control's edges.
        /// </summary>
        public static UserControl CreateUserControl()
        {
            return new UserControl
            {
                Content = new VideoOSTextBlockBody1
                {
                    Text = "SmartMap is only available with a debugger attached in DEBUG mode if you have a valid ThinkGeo developer license.\r\n\r\n" +
                           "As a workaround to enable the SmartMap functionality, you can compile the VideoOS.RemoteClient.Plugin.GisMap project in RELEASE mode and " +
                           "copy the folder '%SmartClient%/Plugins/VideoOS.RemoteClient.Plugin.GisMap' manually from the RELEASE output into the DEBUG output. After " +
                           "doing so you should unload that project in the solution to avoid overwriting the output.",
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(10)
                }
            };
        }
    }
}
