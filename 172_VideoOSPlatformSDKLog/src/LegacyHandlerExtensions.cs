/*
 * Maps severity, status and log-type strings onto the enums used by the log client and the log
 * reader, using exact, case-sensitive matches.
 */
namespace VideoOS.Platform.SDK.Log
{
	using VideoOS.LogServer.Communication.LogReaderServiceReference;

	/// <summary>
	/// Helper class to convert from legacy enums on the wire to new ones understood by LogServer
	/// </summary>
	internal static class LegacyHandlerExtensions
	{
	    internal static VideoOS.Log.Severity ToClientSeverity(this string severity)
	    {
	        switch (severity)
	        {
	            case "Error": return VideoOS.Log.Severity.Error;
	            case "Warning": return VideoOS.Log.Severity.Warning;
	            case "Info": return VideoOS.Log.Severity.Info;
	            case "Debug": return VideoOS.Log.Severity.Debug;
	            // Any other value, including null, becomes Debug; for example "error" in lower
	            // case is not matched and maps to Debug.
	            default: return VideoOS.Log.Severity.Debug;
	        }
	    }

	    internal static VideoOS.Log.Status ToClientStatus(this string status)
	    {
	        switch (status)
	        {
	            case "Success": return VideoOS.Log.Status.Success;
	            case "Failure": return VideoOS.Log.Status.Failure;
	            case "StatusQuo": return VideoOS.Log.Status.StatusQuo;
	            // An unmatched or null status falls back to StatusQuo.
	            default: return VideoOS.Log.Status.StatusQuo;
	        }
	    }

	    internal static LogType ToLogReaderLogType(this string logType)
	    {
	        switch (logType)
	        {
	         case "Audit": return LogType.Audit;
	         case "Rules": return LogType.Rules;
	         case "System": return LogType.System;
	         // Unknown or null group names are read as System; for example "Rule" (singular) does
	         // not match "Rules" and becomes System.
	         default: return LogType.System;
	        }
	    }
	}
}
