/*
 * Names what a related view item can show: nothing, a map or a GIS map.
 */
using System.Web;
using System.Windows;
using System.Windows.Markup;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmRelatedContainer
{
    public enum AlarmRelated
    {
        None,
        Map,
        GisMap
    }
}
