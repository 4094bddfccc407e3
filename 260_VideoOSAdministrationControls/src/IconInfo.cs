using System;
using System.Drawing;

using VideoOS.Administration.Client;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Base class for tree info items that can use overlays
    /// </summary>
    public class IconInfo
    {
        /// <summary>
        /// The overlay to use for item with state 'error'
        /// </summary>
        public static Bitmap ErrorOverlay;
        /// <summary>
        /// The overlay to use for item with state 'disabled'
        /// </summary>
        public static Bitmap DisabledOverlay;
        /// <summary>
        /// The overlay to use for item with state 'RepairDB'
        /// </summary>
        public static Bitmap RepairDbOverlay;
        /// <summary>
        /// The overlay to use for item with state 'Locked'
        /// </summary>
        public static Bitmap LockOverlay;
        /// <summary>
        /// The overlay to use as a Failover server marker.
        /// </summary>
        public static Bitmap FailoverOverlay;
        /// <summary>
        /// LiveStream handling
        /// </summary>
        protected LiveStream LiveStream
        {
            // This reads StaticApp.App on every access, so the application object must exist
            // before any derived item uses it.
            get { return StaticApp.App.LiveStream; }
        }

        /// <summary>
        /// Render a new icon. Typically override this depending on the state of the item
        /// </summary>
        /// <param name="e">Not used. For the future.</param>
        /// <returns></returns>
        public virtual Bitmap RenderIcon(EventArgs e)
        {
            // The default is no icon; subclasses override this to supply one.
            return null;
        }

        /// <summary>
        /// Overlay an image with another image
        /// </summary>
        /// <param name="active">Image to be overlayed</param>
        /// <param name="overlay">Overlay image</param>
        /// <returns></returns>
        protected Bitmap Overlay(Bitmap active, Bitmap overlay)
        {
            // Only overlay is checked here. A null active image throws when the Bitmap copy is
            // made.
            if (overlay == null)
                throw new ArgumentNullException(nameof(overlay));

            // Drawing goes onto a copy, so the active image passed in is left unchanged. The
            // caller owns the returned bitmap.
            Bitmap overlayActiveState = new Bitmap(active);
            Graphics graphic = Graphics.FromImage(overlayActiveState);
            // This changes the shared overlay bitmap itself, not a copy: its white pixels become
            // transparent for every later user as well.
            overlay.MakeTransparent(Color.White);
            // The overlay is drawn at its own size from the top-left corner. Parts larger than the
            // active image are clipped.
            graphic.DrawImage(overlay, 0, 0);
            graphic.Dispose();
            return overlayActiveState;
        }
    }
}
