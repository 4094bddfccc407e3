/*
 * Adds media features to Device: multicast and edge-storage flags read live, plus a track list
 * built on first use. When the record lists no tracks, one placeholder track stands in, so Tracks
 * is never empty and TracksReadFromConfiguration tells callers whether the list is real.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VideoOS.Shared.ServerAPI;

public abstract class MediaDevice : Device
{
	protected VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMediaDeviceInfo _mediaDeviceInfo;

	private List<Track> _trackList;

	private bool _tracksReadFromConfiguration;

	/// <summary>
	/// Reading this forces PopulateTracks first, so the flag is set before it is returned.
	/// </summary>
	public bool TracksReadFromConfiguration
	{
		get
		{
			if (_trackList == null)
			{
				PopulateTracks();
			}
			return _tracksReadFromConfiguration;
		}
	}

	public ReadOnlyCollection<Track> Tracks
	{
		get
		{
			if (_trackList == null)
			{
				PopulateTracks();
			}
			return new ReadOnlyCollection<Track>(_trackList);
		}
	}

	public bool MulticastEnabled => _mediaDeviceInfo.MulticastEnabled;

	public bool EdgeStorageSupported => _mediaDeviceInfo.EdgeStorageSupported;

	public bool EdgeStoragePlayback => _mediaDeviceInfo.EdgeStoragePlayback;

	protected MediaDevice(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMediaDeviceInfo mediaDeviceInfo)
		: base(serverConfiguration, mediaDeviceInfo)
	{
		_mediaDeviceInfo = mediaDeviceInfo;
	}

	protected MediaDevice(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMediaDeviceInfo mediaDeviceInfo, Guid serverId)
		: base(serverConfiguration, mediaDeviceInfo, serverId)
	{
		_mediaDeviceInfo = mediaDeviceInfo;
	}

	/// <summary>
	/// Runs once, from whichever of Tracks or TracksReadFromConfiguration is read first. An empty
	/// array takes the same path as null.
	/// </summary>
	private void PopulateTracks()
	{
		_trackList = new List<Track>();
		if (_mediaDeviceInfo.Tracks != null && _mediaDeviceInfo.Tracks.Count() > 0)
		{
			VideoOS.Shared.ServerAPI.Interface.ServerAPI.ITrackInfo[] tracks = _mediaDeviceInfo.Tracks;
			foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.ITrackInfo info in tracks)
			{
				_trackList.Add(new Track(ServerConfig, info));
			}
			_tracksReadFromConfiguration = true;
		}
		else
		{
			// The placeholder is tied to this device's DeviceId.
			_trackList.Add(new Track(ServerConfig, new DummyTrack(DeviceId, false)));
			_tracksReadFromConfiguration = false;
		}
	}
}
