using System;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using VideoOS.ExportClient;

namespace VideoOS.Platform.SDK.Export
{
    internal partial class ImageExporter
    {
        /// <summary>
        /// Connects an image export client to the camera's recorder with the camera's token, moves
        /// to the image nearest the time and returns it with its UTC time; null when the camera, its
        /// login or its image cannot be had.
        /// </summary>
        internal static JPEGData JPEGGetNearest(FQID cameraFQID, DateTime time, ExportCOMInitializationModel initializationModel)
        {
            Item camera = cameraFQID.ServerId.UserContext?.Configuration?.GetItem(cameraFQID);
            Item recorder = camera?.GetParent();
            if (recorder == null)
                return null;
            LoginSettings loginSettings = cameraFQID.ServerId.UserContext.GetLoginSettings(recorder.FQID);
            if (loginSettings == null)
                return null;

            string xml = GetConnectXml(camera.Name, recorder.FQID.ServerId.ServerHostname, recorder.FQID.ServerId.Serverport,
                cameraFQID.ObjectId, loginSettings.Token);
            ImageExporter exporter = new ImageExporter { _client = new ImageExportClient() };
            try
            {
                if (!exporter._client.Connect(new ExportConnectionParameters("", "", xml, "utf-8", initializationModel)))
                    return null;
                byte[] data = null;
                if (!exporter.MoveNearest(time) || !exporter.GetCurrentImageJPEG(ref data))
                    return null;
                return new JPEGData { DateTime = exporter.GetCurrentTimeStampUTC(), Bytes = data };
            }
            finally
            {
                exporter.Close();
            }
        }
    }
}
