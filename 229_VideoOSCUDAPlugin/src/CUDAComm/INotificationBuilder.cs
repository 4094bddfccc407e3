/*
 * Builds an XML notification from a list of alarms, then flattens that XML and a checksum into
 * key/value pairs for sending.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    public interface INotificationBuilder
    {
        XDocument BuildNotification(IList<CUDAAlarm> alarms);

        List<KeyValuePair<string, string>> PrepareForSend(XDocument xml, string checkSum);
    }
}
