using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;

// The client's audit-log interface classes, in the pattern of the generated loggers beside the other
// log interfaces (one class a logged action, each entry written through the server's LogClient).
// Only the entries that the client calls are here.
namespace VideoOS.Log.SmartClient_en_US.SmartClient
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public abstract class SmartClientLogger : IDisposable
    {
        private LogClient m_LogClient;
        private readonly string _category;
        private bool _disposed;

        protected SmartClientLogger(LogClient logClient, string category)
        {
            m_LogClient = logClient;
            _category = category;
        }

        /// <summary>
        /// Writes one audit entry; the variables come as name/value pairs and fill the message's {name} tokens.
        /// </summary>
        protected void Write(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string objectType, Severity severity, string messageId, string messageText, params string[] variables)
        {
            Hashtable vars = new Hashtable();
            for (int i = 0; i + 1 < variables.Length; i += 2)
                vars.Add(variables[i], variables[i + 1]);
            List<LogMessageUserField> fields = new List<LogMessageUserField>();
            fields.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
            fields.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
            fields.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
            fields.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = objectType });

            m_LogClient.LogWrite(token, objectType, objId, objName, objLocationId, objLocationName, timestamp, "0.0.0.1", "SmartClient", _category, "", uegroup.Audit.ToString(), _category, Status.Success, severity, messageId, messageText, "en-US", vars, fields);
        }

        /// <summary>
        /// Names the detail lines d1, d2, ... as the combined entries' messages spread them.
        /// </summary>
        protected static string[] Details(string[] values)
        {
            string[] variables = new string[values.Length * 2];
            for (int i = 0; i < values.Length; i++)
            {
                variables[2 * i] = "d" + (i + 1);
                variables[2 * i + 1] = values[i];
            }
            return variables;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                m_LogClient?.Dispose();
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace VideoOS.Log.SmartClient_en_US.SmartClient.User
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class LogOut : SmartClientLogger
    {
        public LogOut(LogClient logClient) : base(logClient, "Security")
        {
        }

        public void UserLoggedOut(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Server", Severity.Info, "UserLoggedOut", "User logged out");
        }
    }
}

namespace VideoOS.Log.SmartClient_en_US.SmartClient.VideoWall
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class Drop : SmartClientLogger
    {
        public Drop(LogClient logClient) : base(logClient, "VideoWallControl")
        {
        }

        public void MonitorLayoutCameraPlaced(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string cameraName, string position)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "VideoWallMonitor", Severity.Info, "MonitorLayoutCameraPlaced", "Camera '{cameraName}' placed at position {position} of monitor '{objName}'", "cameraName", cameraName, "position", position);
        }

        public void MonitorLayoutViewItemPlaced(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string viewItemName, string position)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "VideoWallMonitor", Severity.Info, "MonitorLayoutViewItemPlaced", "View item '{viewItemName}' placed at position {position} of monitor '{objName}'", "viewItemName", viewItemName, "position", position);
        }
    }
}

namespace VideoOS.Log.SmartClient_en_US.SmartClient.PrintForm
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class DoPrint : SmartClientLogger
    {
        public DoPrint(LogClient logClient) : base(logClient, "Print")
        {
        }

        public void Print(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string creationTime)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "Print", "Image from {creationTime} printed", "creationTime", creationTime);
        }
    }
}

namespace VideoOS.Log.SmartClient_en_US.SmartClient.Export
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class AVI_JPEG : SmartClientLogger
    {
        public AVI_JPEG(LogClient logClient) : base(logClient, "Export")
        {
        }

        public void ExportAVICameraBegun(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "ExportAVICameraBegun", "AVI export from {from} to {to} begun", "from", from, "to", to);
        }

        public void ExportAVICameraCancelled(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "ExportAVICameraCancelled", "AVI export cancelled");
        }

        public void ExportAVICameraCompleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "ExportAVICameraCompleted", "AVI export from {from} to {to} completed", "from", from, "to", to);
        }

        public void ExportAVICameraFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Error, "ExportAVICameraFailed", "AVI export failed");
        }

        public void ExportAVIMicrophoneBegun(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Microphone", Severity.Info, "ExportAVIMicrophoneBegun", "AVI export from {from} to {to} begun", "from", from, "to", to);
        }

        public void ExportAVIMicrophoneCancelled(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Microphone", Severity.Info, "ExportAVIMicrophoneCancelled", "AVI export cancelled");
        }

        public void ExportAVIMicrophoneCompleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Microphone", Severity.Info, "ExportAVIMicrophoneCompleted", "AVI export from {from} to {to} completed", "from", from, "to", to);
        }

        public void ExportAVIMicrophoneFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Microphone", Severity.Error, "ExportAVIMicrophoneFailed", "AVI export failed");
        }

        public void ExportAVISpeakerBegun(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Speaker", Severity.Info, "ExportAVISpeakerBegun", "AVI export from {from} to {to} begun", "from", from, "to", to);
        }

        public void ExportAVISpeakerCancelled(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Speaker", Severity.Info, "ExportAVISpeakerCancelled", "AVI export cancelled");
        }

        public void ExportAVISpeakerCompleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Speaker", Severity.Info, "ExportAVISpeakerCompleted", "AVI export from {from} to {to} completed", "from", from, "to", to);
        }

        public void ExportAVISpeakerFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Speaker", Severity.Error, "ExportAVISpeakerFailed", "AVI export failed");
        }

        public void ExportJPEGBegun(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "ExportJPEGBegun", "JPEG export from {from} to {to} begun", "from", from, "to", to);
        }

        public void ExportJPEGCancelled(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "ExportJPEGCancelled", "JPEG export cancelled");
        }

        public void ExportJPEGCompleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "ExportJPEGCompleted", "JPEG export from {from} to {to} completed", "from", from, "to", to);
        }

        public void ExportJPEGFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Error, "ExportJPEGFailed", "JPEG export failed");
        }
    }
}

namespace VideoOS.Log.SmartClient_en_US.SmartClient.Export
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class DB : SmartClientLogger
    {
        public DB(LogClient logClient) : base(logClient, "Export")
        {
        }

        public void ExportCameraBegunWithEncryption(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "ExportCameraBegunWithEncryption", "Database export with encryption from {from} to {to} begun", "from", from, "to", to);
        }

        public void ExportCameraBegunWithNoEncryption(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "ExportCameraBegunWithNoEncryption", "Database export without encryption from {from} to {to} begun", "from", from, "to", to);
        }

        public void ExportCameraCancelled(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "ExportCameraCancelled", "Database export cancelled");
        }

        public void ExportCameraCompleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "ExportCameraCompleted", "Database export from {from} to {to} completed", "from", from, "to", to);
        }

        public void ExportCameraFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Error, "ExportCameraFailed", "Database export failed");
        }

        public void ExportMicrophoneBegunWithEncryption(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Microphone", Severity.Info, "ExportMicrophoneBegunWithEncryption", "Database export with encryption from {from} to {to} begun", "from", from, "to", to);
        }

        public void ExportMicrophoneBegunWithNoEncryption(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Microphone", Severity.Info, "ExportMicrophoneBegunWithNoEncryption", "Database export without encryption from {from} to {to} begun", "from", from, "to", to);
        }

        public void ExportMicrophoneCancelled(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Microphone", Severity.Info, "ExportMicrophoneCancelled", "Database export cancelled");
        }

        public void ExportMicrophoneCompleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Microphone", Severity.Info, "ExportMicrophoneCompleted", "Database export from {from} to {to} completed", "from", from, "to", to);
        }

        public void ExportMicrophoneFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Microphone", Severity.Error, "ExportMicrophoneFailed", "Database export failed");
        }

        public void ExportSpeakerBegunWithEncryption(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Speaker", Severity.Info, "ExportSpeakerBegunWithEncryption", "Database export with encryption from {from} to {to} begun", "from", from, "to", to);
        }

        public void ExportSpeakerBegunWithNoEncryption(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Speaker", Severity.Info, "ExportSpeakerBegunWithNoEncryption", "Database export without encryption from {from} to {to} begun", "from", from, "to", to);
        }

        public void ExportSpeakerCancelled(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Speaker", Severity.Info, "ExportSpeakerCancelled", "Database export cancelled");
        }

        public void ExportSpeakerCompleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string from, string to)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Speaker", Severity.Info, "ExportSpeakerCompleted", "Database export from {from} to {to} completed", "from", from, "to", to);
        }

        public void ExportSpeakerFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Speaker", Severity.Error, "ExportSpeakerFailed", "Database export failed");
        }
    }
}

namespace VideoOS.Log.SmartClient_en_US.SmartClient.Camera
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class PrivacyProtection : SmartClientLogger
    {
        public PrivacyProtection(LogClient logClient) : base(logClient, "Camera")
        {
        }

        public void CameraPrivacyProtectionApplied(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "CameraPrivacyProtectionApplied", "Privacy protection applied");
        }

        public void CameraPrivacyProtectionLifted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string authorizedBy)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "CameraPrivacyProtectionLifted", "Privacy protection lifted, authorized by {authorizedBy}", "authorizedBy", authorizedBy);
        }
    }
}

namespace VideoOS.Log.SmartClient_en_US.SmartClient.Camera
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class Snapshot : SmartClientLogger
    {
        public Snapshot(LogClient logClient) : base(logClient, "Camera")
        {
        }

        public void CameraSnapshot(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string captureTime)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Camera", Severity.Info, "CameraSnapshot", "Snapshot of the image from {captureTime} taken", "captureTime", captureTime);
        }
    }
}

namespace VideoOS.Log.SmartClient_en_US.SmartClient.PtzPresets
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class Manage : SmartClientLogger
    {
        public Manage(LogClient logClient) : base(logClient, "PtzPresets")
        {
        }

        public void AddPtzPreset(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string presetName)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "PtzPreset", Severity.Info, "AddPtzPreset", "PTZ preset '{presetName}' added", "presetName", presetName);
        }

        public void UpdatePtzPresetName(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string presetName)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "PtzPreset", Severity.Info, "UpdatePtzPresetName", "PTZ preset renamed to '{presetName}'", "presetName", presetName);
        }

        public void UpdatePtzPresetPosition(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string presetName)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "PtzPreset", Severity.Info, "UpdatePtzPresetPosition", "Position of PTZ preset '{presetName}' changed", "presetName", presetName);
        }

        public void DeletePtzPreset(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string presetName)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "PtzPreset", Severity.Info, "DeletePtzPreset", "PTZ preset '{presetName}' deleted", "presetName", presetName);
        }
    }
}

namespace VideoOS.Log.SmartClient_en_US.SmartClient.Map
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class Navigation : SmartClientLogger
    {
        public Navigation(LogClient logClient) : base(logClient, "MapControl")
        {
        }

        public void MapNavigationServerChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string serverName)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Map", Severity.Info, "MapNavigationServerChanged", "Map navigation through '{objName}' to server '{serverName}'", "serverName", serverName);
        }
    }
}

namespace VideoOS.Log.SmartClient_en_US.SmartClient.CentralizedSearch
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class Search : SmartClientLogger
    {
        public Search(LogClient logClient) : base(logClient, "Search")
        {
        }

        // The search's period (d2, d3) and its item and criteria lines (d4 and on), written like the export's entries.
        public void SearchStarted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, params string[] d)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Server", Severity.Info, "SearchStarted", "Search started: {d2} - {d3}{d1}{d4}{d5}{d6}{d7}{d8}{d9}{d10}{d11}{d12}{d13}{d14}{d15}{d16}{d17}{d18}{d19}{d20}{d21}{d22}{d23}", Details(d));
        }
    }
}

namespace VideoOS.Log.SmartClient_en_US.SmartClient.Export
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class CombinedExportLogger : SmartClientLogger
    {
        public CombinedExportLogger(LogClient logClient) : base(logClient, "Export")
        {
        }

        public void ExportBegun(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, params string[] d)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Server", Severity.Info, "ExportBegun", "Export begun: {d1}{d2}{d3}{d4}{d5}{d6}{d7}{d8}{d9}{d10}", Details(d));
        }

        public void ExportCanceled(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, params string[] d)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Server", Severity.Info, "ExportCanceled", "Export canceled: {d1}{d2}{d3}{d4}{d5}{d6}{d7}{d8}{d9}{d10}", Details(d));
        }

        public void ExportCompleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, params string[] d)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Server", Severity.Info, "ExportCompleted", "Export completed: {d1}{d2}{d3}{d4}{d5}{d6}{d7}{d8}{d9}{d10}", Details(d));
        }

        // The export loggers bind ExportFailed and ExportDenied to their result delegates (with and without the merged
        // format's value), so their values are named rather than params.
        public void ExportFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string resourceId, string newLine, string exportTitle, string starttime, string endtime, string exportToPath, string exportToOptics, string brandName, string database, string encrypted, string locked, string comments, string signed, string avi, string jpeg, string d1, string d2, string d3, string d4, string d5, string d6, string d7, string d8, string d9, string d10, string d11, string d12, string d13, string d14, string d15, string d16, string d17, string d18, string d19, string d20, string d21, string d22, string d23, string d24, string d25, string d26, string d27, string d28, string d29, string d30) => WriteExportResult(Severity.Error, "ExportFailed", "Export failed", token, objId, objName, objLocationId, objLocationName, timestamp, resourceId, newLine, exportTitle, starttime, endtime, exportToPath, exportToOptics, brandName, database, encrypted, locked, comments, signed, avi, jpeg, d1, d2, d3, d4, d5, d6, d7, d8, d9, d10, d11, d12, d13, d14, d15, d16, d17, d18, d19, d20, d21, d22, d23, d24, d25, d26, d27, d28, d29, d30);

        public void ExportFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string resourceId, string newLine, string exportTitle, string starttime, string endtime, string exportToPath, string exportToOptics, string brandName, string database, string encrypted, string locked, string comments, string signed, string avi, string merge, string jpeg, string d1, string d2, string d3, string d4, string d5, string d6, string d7, string d8, string d9, string d10, string d11, string d12, string d13, string d14, string d15, string d16, string d17, string d18, string d19, string d20, string d21, string d22, string d23, string d24, string d25, string d26, string d27, string d28, string d29, string d30) => WriteExportResult(Severity.Error, "ExportFailed", "Export failed", token, objId, objName, objLocationId, objLocationName, timestamp, resourceId, newLine, exportTitle, starttime, endtime, exportToPath, exportToOptics, brandName, database, encrypted, locked, comments, signed, avi, merge, jpeg, d1, d2, d3, d4, d5, d6, d7, d8, d9, d10, d11, d12, d13, d14, d15, d16, d17, d18, d19, d20, d21, d22, d23, d24, d25, d26, d27, d28, d29, d30);

        public void ExportDenied(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string resourceId, string newLine, string exportTitle, string starttime, string endtime, string exportToPath, string exportToOptics, string brandName, string database, string encrypted, string locked, string comments, string signed, string avi, string jpeg, string d1, string d2, string d3, string d4, string d5, string d6, string d7, string d8, string d9, string d10, string d11, string d12, string d13, string d14, string d15, string d16, string d17, string d18, string d19, string d20, string d21, string d22, string d23, string d24, string d25, string d26, string d27, string d28, string d29, string d30) => WriteExportResult(Severity.Warning, "ExportDenied", "Export denied", token, objId, objName, objLocationId, objLocationName, timestamp, resourceId, newLine, exportTitle, starttime, endtime, exportToPath, exportToOptics, brandName, database, encrypted, locked, comments, signed, avi, jpeg, d1, d2, d3, d4, d5, d6, d7, d8, d9, d10, d11, d12, d13, d14, d15, d16, d17, d18, d19, d20, d21, d22, d23, d24, d25, d26, d27, d28, d29, d30);

        public void ExportDenied(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string resourceId, string newLine, string exportTitle, string starttime, string endtime, string exportToPath, string exportToOptics, string brandName, string database, string encrypted, string locked, string comments, string signed, string avi, string merge, string jpeg, string d1, string d2, string d3, string d4, string d5, string d6, string d7, string d8, string d9, string d10, string d11, string d12, string d13, string d14, string d15, string d16, string d17, string d18, string d19, string d20, string d21, string d22, string d23, string d24, string d25, string d26, string d27, string d28, string d29, string d30) => WriteExportResult(Severity.Warning, "ExportDenied", "Export denied", token, objId, objName, objLocationId, objLocationName, timestamp, resourceId, newLine, exportTitle, starttime, endtime, exportToPath, exportToOptics, brandName, database, encrypted, locked, comments, signed, avi, merge, jpeg, d1, d2, d3, d4, d5, d6, d7, d8, d9, d10, d11, d12, d13, d14, d15, d16, d17, d18, d19, d20, d21, d22, d23, d24, d25, d26, d27, d28, d29, d30);

        private void WriteExportResult(Severity severity, string messageId, string text, string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, params string[] d)
        {
            Write(token, objId, objName, objLocationId, objLocationName, timestamp, "Server", severity, messageId, text + ": {d1}{d2}{d3}{d4}{d5}{d6}{d7}{d8}{d9}{d10}", Details(d));
        }
    }
}
