/*
 * Enums whose member names become log field text; for example, Enum.GetName turns
 * ueSourceType.LPRClient into "LPRClient".
 */
namespace VideoOS.Log.LPRService_en_US
{
	// Edit_LPR_license_plate_list
	public enum ueListType
	{
		Edit_LPR_license_plate_list = 0,
		Search_LPR_events = 1
	}

	// LPR
	public enum ueResourceType
	{
		LPR = 0
	}

	// LPRService, LPRClient
	public enum ueSourceType
	{
		/// <summary>
		/// The callers send this member's name rather than its number, so renaming it changes the
		/// logged SourceType value.
		/// </summary>
		LPRService = 0,
		LPRClient = 1
	}

	// LPRList, LPRSearch
	public enum uecategory
	{
		LPRList = 0,
		LPRSearch = 1
	}

	// Audit
	public enum uegroup
	{
		Audit = 0
	}
}
