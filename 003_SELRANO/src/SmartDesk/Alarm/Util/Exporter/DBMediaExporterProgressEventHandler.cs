/*
 * Signature for handlers that receive DRARIVEL_Exporter progress reports.
 */
namespace SELRANO.SmartDesk.Alarm.Util.Exporter
{
    public delegate void DBMediaExporterProgressEventHandler(object sender, DBMediaExporterProgressEvent e);
}
