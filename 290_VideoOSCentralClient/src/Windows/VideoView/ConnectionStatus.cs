/*
 * Connection states of a video view, numbered 1 to 7, so a value of 0 matches no member.
 */
using System.Drawing.Text;
using System.Windows.Forms;
using VideoOS.Central.Util;

namespace VideoOS.Central.Client.Windows.VideoView
{
    enum ConnectionStatus
    {
        NotConnected = 1,
        ConnectionFailed = 2,
        RequestPending = 3,
        Connected = 4,
        ConnectionRefused = 5,
        ConnectionLost = 6,
        Unknown = 7,
    }
}
