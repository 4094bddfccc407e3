/*
 * Collects COM component category ids in braced GUID form: control, automation objects, safe for
 * scripting, safe for initializing, AppContainer compatible and .NET coclass. Registration can
 * list a class under these categories.
 */
namespace Calbevia.AxWrapper.Interop
{
	/// <summary>
	/// The braces are kept so each value can be used as it is as a registry key name under a
	/// class's Implemented Categories.
	/// </summary>
	public static class ComCategoryId
	{
		/// <summary>CATID_Control</summary>
		public const string Control = "{40fc6ed4-2438-11cf-a3db-080036f12502}";

		/// <summary>CATID_AutomationObjects</summary>
		public const string AutomationObjects = "{40fc6ed5-2438-11cf-a3db-080036f12502}";

		/// <summary>CATID_SafeForScripting</summary>
		public const string SafeForScripting = "{7dd95801-9882-11cf-9fa9-00aa006c42c4}";

		/// <summary>CATID_SafeForInitializing</summary>
		public const string SafeForInitializing = "{7dd95802-9882-11cf-9fa9-00aa006c42c4}";

		/// <summary>CATID_AppContainerCompatible</summary>
		public const string AppContainerCompatible = "{59fb2056-d625-48d0-a944-1a85b5ab2640}";

        /// <summary>
		/// CATID_DotNetCoClass
		/// </summary>
		public const string DotNet = "{62c8fe65-4ebb-45e7-b440-6e39b2cdbf29}";
    }
}
