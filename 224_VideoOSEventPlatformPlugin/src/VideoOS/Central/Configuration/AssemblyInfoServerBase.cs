/*
 * Holds shared assembly metadata constants. A derived info class builds its file and product
 * version strings from MajorVersion, MinorVersion, BuildNumber and Revision.
 */
#region Using directives


#endregion

namespace VideoOS.Central.Configuration
{
	internal abstract class AssemblyInfoServerBase
	{
		internal const string
			Title				= "",
			Description			= "",
			Company				= "Example Company",
			Product				= "Example MeltaLio Event Server",
			Copyright			= "© Example Company. All rights reserved",
			Trademark			= "",
			MajorVersion		= "3",
			MinorVersion		= "0",
			BuildNumber 		= "2556",
			Revision 			= "1",
			AssemblyVersion         = "1.0.0.0",
			Culture				= ""
			;
		internal const bool DelaySign = false;
	}
}
