/*
 * Plays a notification sound when a camera's live status turns motion or event on. Each XML live
 * package goes to SetLiveInformationPackage, which compares the motion and event flags with the
 * values held from the previous package. A sound is chosen only when a flag goes from off to on,
 * the handler is not muted, and the camera view item has the matching sound setting equal to 1.
 * Playback uses the configured sound file through the native PlaySound call, or falls back to an
 * embedded WAV resource played on a background task.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    internal class SoundNotificationHandler
    {
        private const int SND_SYNC = 0x0;
        private const int SND_ASYNC = 0x1;
        private const int SND_FILENAME = 0x00020000;
        private CameraViewItem _cameraViewItem;
        private bool _mute;
        /// <summary>
        /// These two flags hold the status from the last parsed package, so sound is tied to
        /// transitions and not to every package that reports activity.
        /// </summary>
        private bool _currentEventStatus;
        private bool _currentMotionStatus;

        public SoundNotificationHandler(CameraViewItem cameraViewItem)
        {
            _cameraViewItem = cameraViewItem;
        }

        public bool Mute
        {
            get { return _mute; }
            set { _mute = value; }
        }

        /// <summary>
        /// After this, the next package that reports motion or an event counts as a new off-to-on
        /// change and can play a sound again.
        /// </summary>
        public void Reset()
        {
            _currentEventStatus = false;
            _currentMotionStatus = false;
        }

        /// <summary>
        /// Example for motion values 0, 1, 1, 0, 1 in successive packages: a sound is chosen on the
        /// second and fifth packages only. State is updated even while muted, so unmuting during
        /// ongoing motion plays nothing until the next off-to-on change.
        /// </summary>
        public void SetLiveInformationPackage(string liveInformationPackage)
        {
            bool playNotification = false;
            XmlDocument liveInformationDoc = new XmlDocument();
            try
            {
                liveInformationDoc.LoadXml(liveInformationPackage);
            }
            catch (XmlException)
            {
                // Malformed XML is ignored and the held status stays as it was.
                return;
            }

            XmlNode motionNode = liveInformationDoc.SelectSingleNode("/livepackage/status/statusitem[@id='2']");
            XmlNode eventNode = liveInformationDoc.SelectSingleNode("/livepackage/status/statusitem[@id='4']");

            bool motion = false;
            bool dynevent = false;
            // A flag counts as set only when the value attribute is exactly "1"; a missing node,
            // missing attribute or any other text counts as off.
            if (motionNode != null && motionNode.Attributes["value"] != null && motionNode.Attributes["value"].Value.Equals("1"))
                motion = true;
            if (eventNode != null && eventNode.Attributes["value"] != null && eventNode.Attributes["value"].Value.Equals("1"))
                dynevent = true;

            if (motion != _currentMotionStatus)
            {
                _currentMotionStatus = motion;
                if (_currentMotionStatus && !_mute)
                {
                    if (_cameraViewItem.SoundOnMotion == 1)
                        playNotification = true;
                }
            }

            if (dynevent != _currentEventStatus)
            {
                _currentEventStatus = dynevent;
                if (_currentEventStatus && !_mute)
                {
                    if (_cameraViewItem.SoundOnEvent == 1)
                        playNotification = true;
                }
            }
            
            // One sound is played even when motion and event both turn on in the same package.
            if(playNotification)
                PlayNotification();
        }

        private static void PlayNotification()
        {
            // If a notification file is available the Windows PlaySound API is used to play the file
            string soundFile = ClientApplicationConfiguration.SoundNotificationFile;
            if (!string.IsNullOrWhiteSpace(soundFile))
            {
                string path = null;
                path = soundFile; // First check absolute path
                if (!File.Exists(soundFile))
                { // Otherwise check relative path
                    path = Path.Combine(Environment.CurrentDirectory, soundFile);
                    if (!File.Exists(soundFile))
                    {
                        path = null;
                    }
                }

                // In the Win32 PlaySound API a null sound name stops any sound currently playing,
                // so a new notification replaces an unfinished one.
                NativeMethods.PlaySound(null, IntPtr.Zero, SND_ASYNC);
                NativeMethods.PlaySound(path, IntPtr.Zero, SND_SYNC | SND_FILENAME | SND_ASYNC);
            }
            // The resources file should also contain a notification resource file - this is played as a fallback
            else
            {
                // Play on a seperate task to prevent blocking of other audio
                Task.Factory.StartNew(() =>
                {
                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Data.ContentTypes.CameraContentType.resources.SCNotification.wav");

                    System.Media.SoundPlayer player = new System.Media.SoundPlayer(stream);
                    player.Load();
                    player.PlaySync();
                    player.Dispose();
                    stream.Dispose();
                });
            }
        }
    }
}
