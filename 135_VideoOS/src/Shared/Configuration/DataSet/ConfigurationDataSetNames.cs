using System;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration.DataSet
{
	/// <summary>
	/// This sealed class can be used to retrieve names of columns 
	/// In the ConfigurationDataSet.
	/// It is also possible to reference strings directly -  but these will
	/// Change if the property names are changed
	/// </summary>
	public sealed class ConfigurationDataSetNames
	{
		// Prevent instances of this class
		private ConfigurationDataSetNames()
		{
			// The private constructor already keeps outside code out. The throw also stops
			// creation from inside the class or through reflection, so callers only ever use the
			// static members.
			throw new Exception("Never create an instance of the ConfigurationDataSetDefinitions class");
		}

		// Create a local instance, in order to be able to use property names
        private static ConfigurationDataSet dataset = new ConfigurationDataSet();

		
		/// <summary>
        /// This sealed class can be used to retrieve names fro columns in the Devices DataTable
		/// </summary>
        public sealed class Devices
		{
			// Prevent instances of this class
            private Devices()
			{
                // The throw follows the outer class's rule and also stops creation from inside the
                // class or through reflection.
                throw new Exception("Never create an instance of the Devices class");
			}

            /// <summary>
            /// Returns the string for the Enabled column
            /// </summary>
            public static string Enabled
            {
                // The first read of any property here runs the outer class's static initializer,
                // which builds a whole ConfigurationDataSet. If that construction throws, this
                // getter and every other one fail with a TypeInitializationException for the life
                // of the application domain.
                get { return dataset.Devices.EnabledColumn.ColumnName; }
            }

            /// <summary>
            /// Returns the string for the IDMediaDatabase column
            /// </summary>
            public static string IDMediaDatabase
            {
                // The name is read from the typed table at run time. Renaming the column in the
                // dataset schema changes the returned text here too, and removing it breaks the
                // build rather than leaving a stale literal.
                get { return dataset.Devices.IDMediaDatabaseColumn.ColumnName; }
            }

		}

		
		/// <summary>
        /// This sealed class can be used to retrieve names fro columns in the DeviceGroupMembers DataTable
		/// </summary>
        public sealed class DeviceGroupMembers
		{
			// Prevent instances of this class
            private DeviceGroupMembers()
			{
                throw new Exception("Never create an instance of the DeviceGroupMembers class");
			}

            /// <summary>
            /// Returns the string for the IDDevice column
            /// </summary>
            public static string IDDevice
            {
                // All getters share the one private dataset, and nothing here changes a column
                // name after construction, so repeated reads return the same string.
                get { return dataset.DeviceGroupMembers.IDDeviceColumn.ColumnName; }
            }

            /// <summary>
            /// Returns the string for the IDDeviceGroup column
            /// </summary>
            public static string IDDeviceGroup
            {
                get { return dataset.DeviceGroupMembers.IDDeviceGroupColumn.ColumnName; }
            }

		}

		
		/// <summary>
        /// This sealed class can be used to retrieve names fro columns in the DeviceGroups DataTable
		/// </summary>
        public sealed class DeviceGroups
		{
			// Prevent instances of this class
            private DeviceGroups()
			{
                throw new Exception("Never create an instance of the DeviceGroups class");
			}

            /// <summary>
            /// Returns the string for the IDDeviceGroup column
            /// </summary>
            public static string IDDeviceGroup
            {
                get { return dataset.DeviceGroups.IDDeviceGroupColumn.ColumnName; }
            }

            /// <summary>
            /// Returns the string for the IDParentDeviceGroup column
            /// </summary>
            public static string IDParentDeviceGroup
            {
                // Each nested class reads only its own table. IDDeviceGroup is returned by both
                // DeviceGroups and DeviceGroupMembers, and each value follows its own table's
                // schema.
                get { return dataset.DeviceGroups.IDParentDeviceGroupColumn.ColumnName; }
            }

		}

		
		/// <summary>
        /// This sealed class can be used to retrieve names fro columns in the EventTypes DataTable
		/// </summary>
        public sealed class EventTypes
		{
			// Prevent instances of this class
            private EventTypes()
			{
                throw new Exception("Never create an instance of the EventTypes class");
			}

            /// <summary>
            /// Returns the string for the IDEventType column
            /// </summary>
            public static string IDEventType
            {
                get { return dataset.EventTypes.IDEventTypeColumn.ColumnName; }
            }

		}

		
		/// <summary>
        /// This sealed class can be used to retrieve names fro columns in the Hardware DataTable
		/// </summary>
        public sealed class Hardware
		{
			// Prevent instances of this class
            private Hardware()
			{
                throw new Exception("Never create an instance of the Hardware class");
			}

            /// <summary>
            /// Returns the string for the Enabled column
            /// </summary>
            public static string Enabled
            {
                // Enabled also appears in Devices and Rules. Each getter reads its own table, so
                // renaming the column in one table leaves the others unchanged.
                get { return dataset.Hardware.EnabledColumn.ColumnName; }
            }

            /// <summary>
            /// Returns the string for the Definition column
            /// </summary>
            public static string Definition
            {
                get { return dataset.Hardware.DefinitionColumn.ColumnName; }
            }

            /// <summary>
            /// Returns the string for the URI column
            /// </summary>
            public static string URI
            {
                get { return dataset.Hardware.URIColumn.ColumnName; }
            }

		}

		
		/// <summary>
        /// This sealed class can be used to retrieve names fro columns in the TimeProfiles DataTable
		/// </summary>
        public sealed class TimeProfiles
		{
			// Prevent instances of this class
            private TimeProfiles()
			{
                throw new Exception("Never create an instance of the TimeProfiles class");
			}

            /// <summary>
            /// Returns the string for the IDTimeProfile column
            /// </summary>
            public static string IDTimeProfile
            {
                get { return dataset.TimeProfiles.IDTimeProfileColumn.ColumnName; }
            }

            /// <summary>
            /// Returns the string for the Definition column
            /// </summary>
            public static string Definition
            {
                get { return dataset.TimeProfiles.DefinitionColumn.ColumnName; }
            }

		}

		
		/// <summary>
        /// This sealed class can be used to retrieve names fro columns in the Rules DataTable
		/// </summary>
        public sealed class Rules
		{
			// Prevent instances of this class
            private Rules()
			{
                throw new Exception("Never create an instance of the Rules class");
			}

            /// <summary>
            /// Returns the string for the Enabled column
            /// </summary>
            public static string Enabled
            {
                get { return dataset.Rules.EnabledColumn.ColumnName; }
            }

            /// <summary>
            /// Returns the string for the Priority column
            /// </summary>
            public static string Priority
            {
                get { return dataset.Rules.PriorityColumn.ColumnName; }
            }

            /// <summary>
            /// Returns the string for the Definition column
            /// </summary>
            public static string Definition
            {
                get { return dataset.Rules.DefinitionColumn.ColumnName; }
            }

		}

	}
}
