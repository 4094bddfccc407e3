/*
 * Exposes one camera's permission flags, reading each flag from the security record at the moment
 * it is accessed. Nothing is cached, so a change to the record shows on the next read. The nested
 * PTZ permissions come back as a new PtzSecurity on every read.
 */
namespace VideoOS.Shared.ServerAPI;

public sealed class CameraSecurity : ConfigurationItem
{
	private VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraSecurityInfo _cameraSecurityInfo;

	public bool Live => _cameraSecurityInfo.Live;

	public bool Browse => _cameraSecurityInfo.Browse;

	public bool ExportAvi => _cameraSecurityInfo.ExportAvi;

	public bool ExportJpeg => _cameraSecurityInfo.ExportJpeg;

	public bool SmartSearch => _cameraSecurityInfo.SmartSearch;

	public bool GetSequences => _cameraSecurityInfo.GetSequences;

	public bool ExportDatabase => _cameraSecurityInfo.ExportDatabase;

	public bool BookmarkAdd => _cameraSecurityInfo.BookmarkAdd;

	public bool BookmarkDelete => _cameraSecurityInfo.BookmarkDelete;

	public bool BookmarkEdit => _cameraSecurityInfo.BookmarkEdit;

	public bool BookmarkView => _cameraSecurityInfo.BookmarkView;

	/// <summary>
	/// Returns a new wrapper on each read. That wrapper answers false for every permission when the
	/// record has no PTZ part.
	/// </summary>
	public PtzSecurity PtzSecurity => new PtzSecurity(ServerConfig, _cameraSecurityInfo.PtzSecurity);

	public bool StartRecording => _cameraSecurityInfo.StartRecording;

	public bool StopRecording => _cameraSecurityInfo.StopRecording;

	public bool ManagePresets => _cameraSecurityInfo.ManagePresets;

	public bool ManagePatrollingProfiles => _cameraSecurityInfo.ManagePatrollingProfiles;

	public bool RetrieveEdgeRecordings => _cameraSecurityInfo.RetrieveEdgeRecordings;

	public bool RetentionCreate => _cameraSecurityInfo.RetentionCreate;

	public bool RetentionView => _cameraSecurityInfo.RetentionView;

	public bool RetentionUpdate => _cameraSecurityInfo.RetentionRemove;

	/// <summary>
	/// Internal, so instances are made inside this assembly, for example by Camera.CameraAccess.
	/// </summary>
	internal CameraSecurity(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraSecurityInfo cameraSecurityInfo)
		: base(serverConfiguration)
	{
		_cameraSecurityInfo = cameraSecurityInfo;
	}
}
