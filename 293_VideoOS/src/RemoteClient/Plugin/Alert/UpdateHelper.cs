namespace VideoOS.RemoteClient.Plugin.Alert
{
    /// <summary>
    /// Passes the alert that an alert list moves to on to every alert image view item.
    /// </summary>
    public class UpdateHelper
    {
        private static readonly UpdateHelper _instance = new UpdateHelper();

        public delegate void FireEventHandler(object sender, UpdateAlertImageEventArgs e);

        public event FireEventHandler UpdateAlertImage;

        public static UpdateHelper GetInstance()
        {
            return _instance;
        }

        public void FireUpdateAlertImageEvent(int transactId, VideoOS.Common.AlertAPI.Alert alert)
        {
            UpdateAlertImage?.Invoke(this, new UpdateAlertImageEventArgs(transactId, alert));
        }
    }
}
