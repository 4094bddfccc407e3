/*
 * Holds fixed identifiers and keys shared across the framework: Guid kind and plugin ids, the
 * default index server port, the property-bag keys under which device configurations are stored,
 * and Guid ids for individual metadata properties. The configuration classes combine AdminPluginId
 * with one of the two key strings to find their XML in an item's associated properties.
 */
using System;

namespace VideoOS.MetadataIndexingFramework.Common
{
	public class Constants
	{
		/// <summary>
		/// Passed as the plugin id to GetAssociatedProperties by both configuration classes, so
		/// changing it means configuration already saved on items is no longer found.
		/// </summary>
		public static Guid AdminPluginId = new Guid("BBCF20E7-CACA-4E24-AE86-AA4EE6141357");
		public static Guid AdminKind = new Guid("BA4465ED-3DC9-4ED2-B011-2113BBC99188");
		public static Guid IndexServerKind = new Guid("83819D67-F9BA-4D4B-8471-4D283C211AF5");
		public static Guid MetadataPropertyKind = new Guid("6CFAB4C4-0E36-41D7-8658-1A901D9C64B3");
		public static Guid MetadataPropertyGroupKind = new Guid("9CEDAEB6-B89E-47E8-8ED3-0422D247B7D4");
		public static int DefaultIndexServerPort = 8992;

		/// <summary>
		/// Each key names one XML string inside the same associated-properties bag; the two keys
		/// must differ or one configuration would overwrite the other.
		/// </summary>
		public static string MetadataDeviceIndexConfigurationKey = "MetadataDeviceIndexConfiguration";
		public static string MetadataDeviceMetadataPropertiesConfigurationKey = "MetadataDeviceMetadataPropertiesConfiguration";

		/// <summary>
		/// Fixed ids, one per named metadata property, parsed from literals so they are the same on
		/// every run, unlike PropertyBase.Id, which is generated per instance.
		/// </summary>
		public static Guid ClassMetadataPropertyId = new Guid("9405E59D-4342-4CF1-A815-CB5C41A43D99");
		public static Guid AgeMetadataPropertyId = new Guid("72577D32-243F-458D-BE7D-C0D34DA01DEA");
		public static Guid SpeedMetadataPropertyId = new Guid("1D8327F0-55ED-47A2-BF8F-57316A8C7D27");
		public static Guid GenderMetadataPropertyId = new Guid("419BE945-7380-41C0-BDC0-9A223B35E530");
		public static Guid VehicleMetadataPropertyId = new Guid("526A2C18-AB05-40F6-A871-E52D26B4A8FD");
		public static Guid TemperatureMetadataPropertyId = new Guid("83B0BA22-E1A4-43C9-8520-8EF43F8D08F3");
		public static Guid PostureMetadataPropertyId = new Guid("B56D81BB-6844-49A0-A32F-80A6FB0527BC");
		public static Guid ColorMetadataPropertyId = new Guid("E7BC6C58-549E-45EA-90F8-2236C7D00C67");
		public static Guid ColorTemplateMetadataPropertyId = new Guid("5035D8FA-BAD7-4F91-AF6F-5CC0E837739A");
		public static Guid MoodMetadataPropertyId = new Guid("CAC307CF-D4FB-462A-B761-68DF7DABB3D8");
		public static Guid MovingMetadataPropertyId = new Guid("30B6087E-FC8C-4422-9CA4-B7FFBE49424E");
		public static Guid DirectionNamedMetadataPropertyId = new Guid("D1E3ED95-5B18-4F04-97C0-35057FFCFBA9");
		public static Guid HeightMetadataPropertyId = new Guid("0989AB8B-7021-460D-844B-C36490945689");
		public static Guid WidthMetadataPropertyId = new Guid("AD45FBB4-1705-492E-8D6B-EFEA3EFCBBA9");
		public static Guid OcclusionMetadataPropertyId = new Guid("6A1E9E7C-6CD1-4401-84BF-A797A3870DAD");
		public static Guid LicensePlateMetadataPropertyId = new Guid("E4AD945E-423D-4641-BCC9-0FEBB4C4F1E2");
		public static Guid ObjectCountMetadataPropertyId = new Guid("01161451-D443-4AA5-9861-F26ACF073FB7");
	}
}
