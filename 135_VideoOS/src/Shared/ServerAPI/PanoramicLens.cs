/*
 * Wraps a camera's panoramic-lens settings, turning the record's text fields into enums and its
 * ImmerVision part into a wrapper. With no record, every answer is disabled, Undefined or null.
 */
namespace VideoOS.Shared.ServerAPI;

public class PanoramicLens : ConfigurationItem
{
	private VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPanoramicLensInfo _panoramicLensInfo;

	public virtual bool PanoramicLensEnabled
	{
		get
		{
			if (_panoramicLensInfo == null)
			{
				return false;
			}
			return _panoramicLensInfo.PanoramicLensEnabled;
		}
	}

	public PanoramicLensType PanoramicLensType
	{
		get
		{
			if (_panoramicLensInfo == null)
			{
				return PanoramicLensType.Undefined;
			}
			// Matching is exact and case-sensitive: "immervision" gives ImmerVision, while
			// "ImmerVision" or any other text gives Undefined.
			switch (_panoramicLensInfo.PanoramicLensType)
			{
			case "immervision":
				return PanoramicLensType.ImmerVision;
			default:
				return PanoramicLensType.Undefined;
			}
		}
	}

	public CameraMountType CameraMount
	{
		get
		{
			if (_panoramicLensInfo == null)
			{
				return CameraMountType.Undefined;
			}
			// Uses the same exact matching on "ceiling", "wall" and "ground"; for example,
			// "Ceiling" gives Undefined.
			return _panoramicLensInfo.CameraMount switch
			{
				"ceiling" => CameraMountType.Ceiling, 
				"wall" => CameraMountType.Wall, 
				"ground" => CameraMountType.Ground, 
				_ => CameraMountType.Undefined, 
			};
		}
	}

	public ImmerVision ImmerVision
	{
		get
		{
			if (_panoramicLensInfo == null || _panoramicLensInfo.ImmerVision == null)
			{
				return null;
			}
			return new ImmerVision(ServerConfig, _panoramicLensInfo.ImmerVision);
		}
	}

	internal PanoramicLens(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPanoramicLensInfo panoramicLensInfo)
		: base(serverConfiguration)
	{
		_panoramicLensInfo = panoramicLensInfo;
	}

	/// <summary>
	/// Shares the other object's record.
	/// </summary>
	public PanoramicLens(PanoramicLens lens)
		: this(lens.ServerConfig, lens._panoramicLensInfo)
	{
	}
}
