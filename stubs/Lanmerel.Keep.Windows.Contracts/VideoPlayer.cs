// Stand-in for the Lanmerel Keep Windows app's video-player contracts (Lanmerel.Keep.Windows.Contracts):
// the plug-in interface that the app composes through MEF, the camera it lists and the arguments and
// choices it hands to a plug-in, as the Calbevia plug-in (005) uses them.
using System;
using System.Threading.Tasks;

namespace Lanmerel.Keep.Windows.Contracts.VideoPlayer
{
    public enum PluginType
    {
        Video
    }

    /// <summary>
    /// A camera as the app lists it; Metadata is the plug-in's own text, kept and handed back by the app.
    /// </summary>
    public class Camera
    {
        public string Id { get; set; }
        public string CommonName { get; set; }
        public bool IsPTZ { get; set; }
        public string Metadata { get; set; }
    }

    public enum PanTiltType
    {
        Center,
        TopLeft,
        Up,
        TopRight,
        Right,
        BottomRight,
        Down,
        BottomLeft,
        Left
    }

    public enum ZoomType
    {
        Stop,
        In,
        Out
    }

    /// <summary>
    /// The credentials that a plug-in asks the app to keep; the app hands them back (as JSON) through
    /// SetUserCredentials.
    /// </summary>
    public class SaveUserCredentialsEventArgs : EventArgs
    {
        public object UserCredentials { get; set; }
    }

    public class VideoPlayerMouseUpEventArgs : EventArgs
    {
        public Camera SelectedCamera { get; set; }
    }

    /// <summary>
    /// A video-player plug-in: it imports the cameras of its system, shows one in the app's container,
    /// plays, seeks, exports and moves it.
    /// </summary>
    public interface IVideoPlayerPlugin
    {
        string PluginName { get; }
        PluginType PluginType { get; }
        event EventHandler<SaveUserCredentialsEventArgs> SaveUserCredentials;
        event EventHandler<VideoPlayerMouseUpEventArgs> VideoPlayerMouseUp;
        Task<Camera[]> ImportCamerasAsync();
        void SetUserCredentials(string userCredentials);
        void ShowVideoPlayer(object videoPlayerContainer);
        Task SetCameraAsync(Camera camera);
        void Live();
        void Playback(DateTime startDate, DateTime endDate);
        DateTime PlaybackPosition();
        void Seek(DateTime position);
        void Play();
        void Pause();
        double Rewind();
        double Forward();
        byte[] TakeSnapshot();
        void ExportClip(string fileName);
        void PanTilt(PanTiltType panTilt);
        void Zoom(ZoomType zoom);
        void Disconnect();
    }
}
