/*
 * Wraps a camera's configuration record for client code. Scalar settings are read straight from
 * the record on each access, PTZ settings are built once at construction, and streams are built on
 * first read and then cached. Permission, Ipix and panoramic-lens wrappers are created anew on
 * every read. Create is the entry point: it picks OfflineCamera for offline records and Camera
 * otherwise.
 */
using System;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI;

public class Camera : MediaDevice, ICamera
{
	/// <summary>
	/// Streams are keyed by StreamId, so the cache can skip a repeated id before adding.
	/// </summary>
	private class StreamCollection : KeyedCollection<Guid, Stream>
	{
		protected override Guid GetKeyForItem(Stream stream)
		{
			return stream.StreamId;
		}
	}

	protected VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo _cameraInfo;

	private Ptz _ptz;

	private StreamCollection _streamList;

	public double MaxFPS => _cameraInfo.MaxFPS;

	public CameraSecurity CameraAccess => new CameraSecurity(ServerConfig, _cameraInfo.CameraSecurity);

	public Ptz PtzSettings => _ptz;

	public virtual Ipix IpixSettings => new Ipix(ServerConfig, _cameraInfo.IpixSettings);

	public virtual PanoramicLens PanoramicLensSettings => new PanoramicLens(ServerConfig, _cameraInfo.PanoramicLensSettings);

	public bool Browsable => _cameraInfo.BrowsableStream;

	/// <summary>
	/// On first read, builds the cache from the record's streams. A repeated StreamId keeps the
	/// first stream seen, and a null record or null stream array leaves the cache empty.
	/// </summary>
	private StreamCollection StreamList
	{
		get
		{
			if (_streamList == null)
			{
				_streamList = new StreamCollection();
				if (_cameraInfo != null && _cameraInfo.Streams != null)
				{
					VideoOS.Shared.ServerAPI.Interface.ServerAPI.IStreamInfo[] streams = _cameraInfo.Streams;
					foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IStreamInfo info in streams)
					{
						if (!_streamList.Contains(info.StreamId))
						{
							_streamList.Add(new Stream(ServerConfig, info));
						}
					}
				}
			}
			return _streamList;
		}
	}

	/// <summary>
	/// Wraps the cached collection rather than copying it.
	/// </summary>
	public ReadOnlyCollection<Stream> Streams => new ReadOnlyCollection<Stream>(StreamList);

	/// <summary>
	/// Needs edge storage support on the device and also the edge-retrieval permission; if either
	/// is false, the result is false.
	/// </summary>
	public override bool IsRetrievalAllowed
	{
		get
		{
			if (EdgeStorageSupported)
			{
				return CameraAccess.RetrieveEdgeRecordings;
			}
			return false;
		}
	}

	public override bool IsGetSequencesAllowed => CameraAccess.GetSequences;

	protected Camera(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo cameraInfo)
		: base(serverConfiguration, cameraInfo)
	{
		_cameraInfo = cameraInfo;
		_ptz = new Ptz(ServerConfig, _cameraInfo.PtzSettings);
	}

	protected Camera(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo cameraInfo, Guid serverId)
		: base(serverConfiguration, cameraInfo, serverId)
	{
		_cameraInfo = cameraInfo;
		_ptz = new Ptz(ServerConfig, _cameraInfo.PtzSettings);
	}

	/// <summary>
	/// Shares the other camera's record but builds a fresh Ptz. Presets replaced through SetPresets
	/// on the source camera are therefore not carried over.
	/// </summary>
	public Camera(Camera camera)
		: this(camera.ServerConfig, camera._cameraInfo)
	{
	}

	public Camera(Camera camera, Guid serverId)
		: this(camera.ServerConfig, camera._cameraInfo, serverId)
	{
	}

	public static Camera Create(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo cameraInfo)
	{
		if (cameraInfo is VideoOS.Common.Proxy.Server.WCF.OfflineCameraInfo)
		{
			return new OfflineCamera(serverConfiguration, cameraInfo as VideoOS.Common.Proxy.Server.WCF.OfflineCameraInfo);
		}
		return new Camera(serverConfiguration, cameraInfo);
	}
}
