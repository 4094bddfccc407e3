using System;

namespace VideoOS.RemoteClient.Plugin.Alert
{
    /// <summary>
    /// The alert whose image the image view items show: the transaction line id (-1 when the alerts
    /// cannot be followed) and the alert.
    /// </summary>
    public class UpdateAlertImageEventArgs : EventArgs
    {
        public UpdateAlertImageEventArgs(int transactId, VideoOS.Common.AlertAPI.Alert alert)
        {
            TransactID = transactId;
            Alert = alert;
        }

        public int TransactID { get; }

        public VideoOS.Common.AlertAPI.Alert Alert { get; }
    }
}
