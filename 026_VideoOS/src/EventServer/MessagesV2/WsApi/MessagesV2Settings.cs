using System.Collections.Specialized;
using System.Globalization;

namespace VideoOS.EventServer.MessagesV2.WsApi
{
    /// <summary>
    /// The messages WebSocket API's settings from the application settings: the pulse period that
    /// the hello command tells each client (MessagesV2PulsePeriodSeconds; 15 seconds, the client's
    /// own fallback, when it is missing or not a positive number).
    /// </summary>
    public class MessagesV2Settings
    {
        public MessagesV2Settings(NameValueCollection appSettings)
        {
            PulsePeriodSeconds = int.TryParse(appSettings?["MessagesV2PulsePeriodSeconds"], NumberStyles.Integer, CultureInfo.InvariantCulture, out int seconds) && seconds > 0
                ? seconds
                : 15;
        }

        public int PulsePeriodSeconds { get; }
    }
}
