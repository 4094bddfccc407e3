/*
 * Holds the state of one alarm preview: the alarm and camera shown, whether the image has loaded,
 * retry timing values, and the PictureBox and heading Label in use, with zero, false, null or
 * empty defaults.
 */
using System.Windows.Forms;

namespace VideoOS.Central.ClientControl.Panels
{
    internal class PreviewInformation
    {
        internal long alarmId;
        internal bool imageLoaded;
        internal long retryTimeout;
        internal long lastTry;
        internal PictureBox pictureBox;
        internal bool reCheckCameraName;
        internal string cameraId;
        internal Label previewHead;
        internal PreviewInformation()
        {
            alarmId = 0L;
            imageLoaded = false;
            retryTimeout = 0L;
            lastTry = 0L;
            pictureBox = null;
            cameraId = "";
            reCheckCameraName = false;
        }
    }
}
