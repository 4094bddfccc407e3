/*
 * Holds the state of one privacy mask during export: the mask itself, whether editing is allowed
 * and in which mode, whether it is hidden, and an action for the end of editing. The class has no
 * logic; callers set every property.
 */
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.PrivacyProtection.ViewModels;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.UI.PrivacyProtection
{
    public class ExportPrivacyMask
    {
        public const string ExportPrivacyMaskKey = "ExportPrivacyMask";

        public VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.PrivacyMask PrivacyMask { get; set; }

        public bool EditEnabled { get; set; }

        public ExportPrivacyMaskEditMode EditMode { get; set; }

        /// <summary>
        /// Triggered when the <see cref="ExportPrivacyMask"/> is no longer in edit mode.
        /// </summary>
        public System.Action EditFinishedAction { get; set; }

        public bool IsHidden { get; set; }
    }
}
