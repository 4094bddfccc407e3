/*
 * Extends Camera for recordings opened from offline databases. Database paths, password and
 * database type are requested from the camera's recorder using SourceId. If that recorder is not
 * an offline recorder, the answers fall back to an empty list, null and Unknown.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Shared.ServerAPI;

public class OfflineCamera : Camera, IOfflineDevice
{
	public List<string> DatabasePaths
	{
		get
		{
			if (!(Recorder.RawRecorder is VideoOS.Common.Proxy.Server.WCF.OfflineRecorderInfo offlineRecorderInfo))
			{
				return new List<string>();
			}
			return offlineRecorderInfo.GetSourcePaths(SourceId);
		}
	}

	public string Password
	{
		get
		{
			if (Recorder.RawRecorder is VideoOS.Common.Proxy.Server.WCF.OfflineRecorderInfo offlineRecorderInfo)
			{
				return offlineRecorderInfo.GetPassword(SourceId);
			}
			return null;
		}
	}

	/// <summary>
	/// Relies on the constructor accepting only an OfflineCameraInfo, which Camera.Create supplies.
	/// </summary>
	public Guid SourceId => (_cameraInfo as VideoOS.Common.Proxy.Server.WCF.OfflineCameraInfo).SourceId;

	public VideoOS.Common.Proxy.Server.OfflineDatabaseType DatabaseType
	{
		get
		{
			if (Recorder.RawRecorder is VideoOS.Common.Proxy.Server.WCF.OfflineRecorderInfo offlineRecorderInfo)
			{
				return offlineRecorderInfo.GetDatabaseType(SourceId);
			}
			return VideoOS.Common.Proxy.Server.OfflineDatabaseType.Unknown;
		}
	}

	internal OfflineCamera(IServerConfiguration serverConfiguration, VideoOS.Common.Proxy.Server.WCF.OfflineCameraInfo cameraInfo)
		: base(serverConfiguration, cameraInfo)
	{
	}
}
