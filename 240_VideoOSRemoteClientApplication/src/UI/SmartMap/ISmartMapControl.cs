/*
 * Declares a smart map that hands its WPF UserControl to a host view, toggles its buttons and
 * location selection, navigates to a camera, and gets or sets outlines and layer features. It is
 * IDisposable, so whoever creates one must dispose it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.UI.SmartMap
{
    /// <summary>
    /// A smart map that a view shows and navigates; implemented by <see cref="ThinkGeoLicenseMissingSmartMapControl"/>.
    /// </summary>
    public interface ISmartMapControl : IDisposable
    {
        UserControl UserControl { get; }

        bool IsLocationSelectionVisible { get; set; }

        bool IsBackButtonVisible { get; set; }

        bool IsHomeButtonVisible { get; set; }

        bool IsReCenterButtonVisible { get; set; }

        bool ShouldRecenterOnNavigation { get; set; }

        /// <summary>
        /// The awaited bool reports the outcome of navigating to and selecting the camera with that
        /// FQID.
        /// </summary>
        Task<bool> NavigateAndSelectAsync(FQID cameraId);

        void NavigateToHome();

        void ClearAllItemOutlines();

        void SetItemOutlines(FQID itemId, List<ItemOutline> itemOutlines);

        ILayerFeatures GetFeatures(Guid kind);

        void SetFeatures(Guid kind, ILayerFeatures features);

        event EventHandler MapInitialized;
    }
}
