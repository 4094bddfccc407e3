/*
 * Fixed Guid identifiers for a plugin definition, its settings item object and that item's kind,
 * held as static readonly fields so they cannot be reassigned.
 */
using System;

namespace VideoOS.Event.Server.Config
{
	/// <summary>
    /// Part of built in configuration 
	/// </summary>
    static internal class LPRPluginIds
    {
		public static readonly Guid PluginDefinitionIdGuid = new Guid("6f714690-e09f-4d6a-a0ca-9f913ca125e8");

		public static readonly Guid SettingsItemObjectIdGuid = new Guid("995ADD03-D9FE-4377-BEE0-083A4BBEFD05");

		public static readonly Guid SettingsItemKindGuid = new Guid("B1B43CE8-6F0F-44E9-BEB2-D6703A3D293C");
	}
}
