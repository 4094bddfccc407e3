/*
 * Row model for one video source in the status list. It pairs state and texts with one of three
 * icons that all instances share. The icons load on the first Icon read and are chosen by State.
 */
using System;
using System.Windows.Media.Imaging;

namespace VideoOS.LPR.Common.UI.LPRServiceStatus
{
    public class VideoSourceStatusModel
    {
        /// <summary>
        /// Static fields, so each image is loaded once and reused by every row instead of once per
        /// row.
        /// </summary>
        private static BitmapImage OkIcon;
        private static BitmapImage WarningIcon;
        private static BitmapImage ErrorIcon;
        public VideoSourceStatusModelState State { get; set; }
        public string Text { get; set; }
        public string ErrorText { get; set; }

        public BitmapSource Icon
        {
            get
            {
                // Only OkIcon is tested because all three images are assigned together in this
                // block.
                if (OkIcon == null)
                {
                    OkIcon =
                        new BitmapImage(
                            new Uri(
                                "pack://application:,,,/VideoOS.LPR.Common;component/UI/LPRServiceStatus/Resources/Ok.png"));
                    WarningIcon =
                        new BitmapImage(
                            new Uri(
                                "pack://application:,,,/VideoOS.LPR.Common;component/UI/LPRServiceStatus/Resources/Warning.png"));
                    ErrorIcon =
                        new BitmapImage(
                            new Uri(
                                "pack://application:,,,/VideoOS.LPR.Common;component/UI/LPRServiceStatus/Resources/Error.png"));
                    // Freezing makes the bitmaps read-only, which lets WPF share one instance
                    // across elements and threads.
                    OkIcon.Freeze();
                    WarningIcon.Freeze();
                    ErrorIcon.Freeze();
                }
                switch (State)
                {
                    case VideoSourceStatusModelState.Ok:
                        return OkIcon;
                    case VideoSourceStatusModelState.Warning:
                        return WarningIcon;
                    case VideoSourceStatusModelState.Error:
                        return ErrorIcon;
                    // Any other value, including an undefined enum value, shows the OK icon.
                    default:
                        return OkIcon;
                }
            }
        }
    }
}
