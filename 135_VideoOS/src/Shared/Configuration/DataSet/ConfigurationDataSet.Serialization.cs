/*
 * Keeps a fixed set of named tables as typed fields and rebuilds those fields whenever the
 * underlying Tables collection may have been replaced. Each typed property returns a cached field,
 * and InitVars refreshes every field by looking up its table name in base.Tables.
 * ReadXmlSerializable restores state from XML in one of two ways. If the XML embeds a schema, it
 * resets the set, wraps each known table in its typed class, copies the set-level settings and
 * merges in the rows. Otherwise it reads straight into the existing tables. Clone and both read
 * paths end with InitVars, because the fields stay correct only as long as they point at the
 * tables actually held in base.Tables.
 */
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace VideoOS.Shared.Configuration.DataSet {
	/// <summary>
	///Represents a strongly typed in-memory cache of data.
	///</summary>
	public partial class ConfigurationDataSet : global::System.Data.DataSet
	{
		/// <summary>
		/// The returned field is only as current as the last InitVars call, and it is null when no
		/// table named "NotificationTypes" exists in Tables; Content visibility makes designer
		/// serialization walk the table's contents rather than assign a reference, and
		/// Browsable(false) keeps it out of property grids.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[global::System.ComponentModel.Browsable(false)]
		public NotificationTypesDataTable NotificationTypes
		{
			get
			{
				// The backing field is reassigned by InitVars after a read or clone, so a
				// reference obtained before such a call may point to a table that is no longer in
				// this set.
				return this.tableNotificationTypes;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[global::System.ComponentModel.Browsable(false)]
		public NotificationProfileGroupsDataTable NotificationProfileGroups
		{
			get
			{
				return this.tableNotificationProfileGroups;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[global::System.ComponentModel.Browsable(false)]
		public NotificationProfilesDataTable NotificationProfiles
		{
			get
			{
				return this.tableNotificationProfiles;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[global::System.ComponentModel.Browsable(false)]
		public NotificationSettingsDataTable NotificationSettings
		{
			get
			{
				return this.tableNotificationSettings;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[global::System.ComponentModel.Browsable(false)]
		public ArchiveDatabasesDataTable ArchiveDatabases
		{
			get
			{
				// Like the other typed accessors, this can be null after an IncludeSchema read
				// whose XML had no "ArchiveDatabases" table, since InitVars then finds nothing
				// under that name.
				return this.tableArchiveDatabases;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[global::System.ComponentModel.Browsable(false)]
		public RecorderPluginDeviceDataTable RecorderPluginDevice
		{
			get
			{
				return this.tableRecorderPluginDevice;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[global::System.ComponentModel.Browsable(false)]
		public DevicesDataTable Devices
		{
			get
			{
				// Devices is read from the same cached field pattern; code that runs before
				// InitVars, or after Tables is changed directly, sees whatever table the field
				// last held.
				return this.tableDevices;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
		[global::System.ComponentModel.Browsable(false)]
		public CustomSettingsDataTable CustomSettings
		{
			get
			{
				return this.tableCustomSettings;
			}
		}

		/// <summary>
		/// The value lives in a private field rather than in the base class, and Clone copies it
		/// explicitly so a clone keeps the same mode; the read path does not use it and instead
		/// determines the mode from the incoming XML.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.ComponentModel.Browsable(true)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public override global::System.Data.SchemaSerializationMode SchemaSerializationMode
		{
			get
			{
				return this._schemaSerializationMode;
			}
			set
			{
				this._schemaSerializationMode = value;
			}
		}

		/// <summary>
		/// Returns the same collection as the base property; the new declaration only marks it
		/// Hidden so designer serialization skips it, because the tables come from the class itself
		/// rather than from persisted designer code.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public new global::System.Data.DataTableCollection Tables
		{
			get
			{
				return base.Tables;
			}
		}

		/// <summary>
		/// Same collection as base.Relations, hidden from designer serialization for the same
		/// reason as Tables.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public new global::System.Data.DataRelationCollection Relations
		{
			get
			{
				return base.Relations;
			}
		}

		/// <summary>
		/// BeginInit and EndInit bracket InitClass so that work the base class defers during
		/// initialization is completed once, after every table has been added, instead of after
		/// each step.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override void InitializeDerivedDataSet()
		{
			this.BeginInit();
			this.InitClass();
			this.EndInit();
		}

		/// <summary>
		/// Produces a schema-only copy of this set (rows are not copied, per DataSet.Clone). The
		/// base clone can leave the new instance's typed fields referring to tables other than the
		/// ones in its Tables collection, so InitVars on the clone rebinds them to its own tables;
		/// without that step the clone's properties could hand out tables that belong elsewhere or
		/// that are empty.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public override global::System.Data.DataSet Clone()
		{
			ConfigurationDataSet cln = ((ConfigurationDataSet)(base.Clone()));
			cln.InitVars();
			// The mode is kept in this class's own field, so it has to be copied by hand or the
			// clone would fall back to the field's default.
			cln.SchemaSerializationMode = this.SchemaSerializationMode;
			return cln;
		}

		/// <summary>
		/// The table collection is never written out by designer serialization, since the
		/// constructor path already builds these tables from the class definition.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override bool ShouldSerializeTables()
		{
			return false;
		}

		/// <summary>
		/// Relations are skipped for the same reason as tables: they come from the class
		/// definition, not from persisted designer state.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override bool ShouldSerializeRelations()
		{
			return false;
		}

		/// <summary>
		/// Restores contents from XML, choosing a path from the schema mode found in the reader
		/// rather than from this instance's SchemaSerializationMode. Both paths finish with
		/// InitVars, so the typed fields always match the tables that are present after the read.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override void ReadXmlSerializable(XmlReader reader)
		{
			// IncludeSchema means the XML carries its own schema. Reading it into a plain DataSet
			// first gives untyped tables, and each one is then rebuilt in its typed class so
			// callers get typed rows.
			if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema))
			{
				// Reset empties this set's tables and relations first; the instance already holds
				// tables with these names, and adding a second table with the same name to
				// base.Tables would raise a duplicate-name error.
				this.Reset();
				global::System.Data.DataSet ds = new global::System.Data.DataSet();
				// The temporary set takes both schema and rows from the reader, so it holds the
				// full document before anything is moved into this instance.
				ds.ReadXml(reader);
				// A name absent from the XML is simply skipped, which leaves that table out of
				// this set and its field null after InitVars. For example, XML holding only
				// "Rules" and "Devices" yields exactly two typed tables here.
				if ((ds.Tables["Recorders"] != null))
				{
					// Only the typed table built from the source table is added at this point;
					// rows arrive later through Merge.
					base.Tables.Add(new RecordersDataTable(ds.Tables["Recorders"]));
				}
				if ((ds.Tables["Hardware"] != null))
				{
					base.Tables.Add(new HardwareDataTable(ds.Tables["Hardware"]));
				}
				if ((ds.Tables["MediaDatabases"] != null))
				{
					base.Tables.Add(new MediaDatabasesDataTable(ds.Tables["MediaDatabases"]));
				}
				if ((ds.Tables["HardwareDriverRecorder"] != null))
				{
					base.Tables.Add(new HardwareDriverRecorderDataTable(ds.Tables["HardwareDriverRecorder"]));
				}
				if ((ds.Tables["RuleActionLocation"] != null))
				{
					base.Tables.Add(new RuleActionLocationDataTable(ds.Tables["RuleActionLocation"]));
				}
				if ((ds.Tables["RecorderPluginRecorder"] != null))
				{
					base.Tables.Add(new RecorderPluginRecorderDataTable(ds.Tables["RecorderPluginRecorder"]));
				}
				if ((ds.Tables["ViewGroupData"] != null))
				{
					base.Tables.Add(new ViewGroupDataDataTable(ds.Tables["ViewGroupData"]));
				}
				if ((ds.Tables["ViewGroups"] != null))
				{
					base.Tables.Add(new ViewGroupsDataTable(ds.Tables["ViewGroups"]));
				}
				if ((ds.Tables["RegisteredDeviceTypes"] != null))
				{
					base.Tables.Add(new RegisteredDeviceTypesDataTable(ds.Tables["RegisteredDeviceTypes"]));
				}
				if ((ds.Tables["RecorderPlugins"] != null))
				{
					base.Tables.Add(new RecorderPluginsDataTable(ds.Tables["RecorderPlugins"]));
				}
				if ((ds.Tables["DeviceGroups"] != null))
				{
					base.Tables.Add(new DeviceGroupsDataTable(ds.Tables["DeviceGroups"]));
				}
				if ((ds.Tables["DeviceGroupMembers"] != null))
				{
					base.Tables.Add(new DeviceGroupMembersDataTable(ds.Tables["DeviceGroupMembers"]));
				}
				if ((ds.Tables["EnterpriseServers"] != null))
				{
					base.Tables.Add(new EnterpriseServersDataTable(ds.Tables["EnterpriseServers"]));
				}
				if ((ds.Tables["ExternalPlugins"] != null))
				{
					base.Tables.Add(new ExternalPluginsDataTable(ds.Tables["ExternalPlugins"]));
				}
				if ((ds.Tables["EventTypeGroupMembers"] != null))
				{
					base.Tables.Add(new EventTypeGroupMembersDataTable(ds.Tables["EventTypeGroupMembers"]));
				}
				if ((ds.Tables["EventTypes"] != null))
				{
					base.Tables.Add(new EventTypesDataTable(ds.Tables["EventTypes"]));
				}
				if ((ds.Tables["EventTypeGroups"] != null))
				{
					base.Tables.Add(new EventTypeGroupsDataTable(ds.Tables["EventTypeGroups"]));
				}
				if ((ds.Tables["AlertTypeGroupMembers"] != null))
				{
					base.Tables.Add(new AlertTypeGroupMembersDataTable(ds.Tables["AlertTypeGroupMembers"]));
				}
				if ((ds.Tables["AlertTypes"] != null))
				{
					base.Tables.Add(new AlertTypesDataTable(ds.Tables["AlertTypes"]));
				}
				if ((ds.Tables["AlertTypeGroups"] != null))
				{
					base.Tables.Add(new AlertTypeGroupsDataTable(ds.Tables["AlertTypeGroups"]));
				}
				if ((ds.Tables["Compressors"] != null))
				{
					base.Tables.Add(new CompressorsDataTable(ds.Tables["Compressors"]));
				}
				if ((ds.Tables["License"] != null))
				{
					base.Tables.Add(new LicenseDataTable(ds.Tables["License"]));
				}
				if ((ds.Tables["HardwareGroupMembers"] != null))
				{
					base.Tables.Add(new HardwareGroupMembersDataTable(ds.Tables["HardwareGroupMembers"]));
				}
				if ((ds.Tables["HardwareGroups"] != null))
				{
					base.Tables.Add(new HardwareGroupsDataTable(ds.Tables["HardwareGroups"]));
				}
				if ((ds.Tables["RuleActions"] != null))
				{
					base.Tables.Add(new RuleActionsDataTable(ds.Tables["RuleActions"]));
				}
				if ((ds.Tables["SystemSettings"] != null))
				{
					base.Tables.Add(new SystemSettingsDataTable(ds.Tables["SystemSettings"]));
				}
				if ((ds.Tables["TimeProfileGroupMembers"] != null))
				{
					base.Tables.Add(new TimeProfileGroupMembersDataTable(ds.Tables["TimeProfileGroupMembers"]));
				}
				if ((ds.Tables["TimeProfiles"] != null))
				{
					base.Tables.Add(new TimeProfilesDataTable(ds.Tables["TimeProfiles"]));
				}
				if ((ds.Tables["TimeProfileGroups"] != null))
				{
					base.Tables.Add(new TimeProfileGroupsDataTable(ds.Tables["TimeProfileGroups"]));
				}
				if ((ds.Tables["RuleGroupMembers"] != null))
				{
					base.Tables.Add(new RuleGroupMembersDataTable(ds.Tables["RuleGroupMembers"]));
				}
				if ((ds.Tables["Rules"] != null))
				{
					// Every known table follows the same test-and-wrap step; the order of these
					// blocks only sets the order in which the typed tables are added to
					// base.Tables.
					base.Tables.Add(new RulesDataTable(ds.Tables["Rules"]));
				}
				if ((ds.Tables["RuleGroups"] != null))
				{
					base.Tables.Add(new RuleGroupsDataTable(ds.Tables["RuleGroups"]));
				}
				if ((ds.Tables["RecorderGroupMembers"] != null))
				{
					base.Tables.Add(new RecorderGroupMembersDataTable(ds.Tables["RecorderGroupMembers"]));
				}
				if ((ds.Tables["RecorderGroups"] != null))
				{
					base.Tables.Add(new RecorderGroupsDataTable(ds.Tables["RecorderGroups"]));
				}
				if ((ds.Tables["PatrollingProfileGroupMembers"] != null))
				{
					base.Tables.Add(new PatrollingProfileGroupMembersDataTable(ds.Tables["PatrollingProfileGroupMembers"]));
				}
				if ((ds.Tables["PatrollingProfiles"] != null))
				{
					base.Tables.Add(new PatrollingProfilesDataTable(ds.Tables["PatrollingProfiles"]));
				}
				if ((ds.Tables["PatrollingProfileGroups"] != null))
				{
					base.Tables.Add(new PatrollingProfileGroupsDataTable(ds.Tables["PatrollingProfileGroups"]));
				}
				if ((ds.Tables["NotificationProfileGroupMembers"] != null))
				{
					base.Tables.Add(new NotificationProfileGroupMembersDataTable(ds.Tables["NotificationProfileGroupMembers"]));
				}
				if ((ds.Tables["NotificationTypes"] != null))
				{
					base.Tables.Add(new NotificationTypesDataTable(ds.Tables["NotificationTypes"]));
				}
				if ((ds.Tables["NotificationProfileGroups"] != null))
				{
					base.Tables.Add(new NotificationProfileGroupsDataTable(ds.Tables["NotificationProfileGroups"]));
				}
				if ((ds.Tables["NotificationProfiles"] != null))
				{
					base.Tables.Add(new NotificationProfilesDataTable(ds.Tables["NotificationProfiles"]));
				}
				if ((ds.Tables["NotificationSettings"] != null))
				{
					base.Tables.Add(new NotificationSettingsDataTable(ds.Tables["NotificationSettings"]));
				}
				if ((ds.Tables["ArchiveDatabases"] != null))
				{
					base.Tables.Add(new ArchiveDatabasesDataTable(ds.Tables["ArchiveDatabases"]));
				}
				if ((ds.Tables["RecorderPluginDevice"] != null))
				{
					base.Tables.Add(new RecorderPluginDeviceDataTable(ds.Tables["RecorderPluginDevice"]));
				}
				if ((ds.Tables["Devices"] != null))
				{
					base.Tables.Add(new DevicesDataTable(ds.Tables["Devices"]));
				}
				// CustomSettings is the last known name. A table name handled in InitVars but
				// lacking a block here would come back through Merge as a plain DataTable, and the
				// typed cast in InitVars would then fail on it.
				if ((ds.Tables["CustomSettings"] != null))
				{
					base.Tables.Add(new CustomSettingsDataTable(ds.Tables["CustomSettings"]));
				}
				// The set-level settings are copied from the parsed document before merging so
				// that Locale, CaseSensitive and EnforceConstraints from the XML apply while its
				// rows are being added.
				this.DataSetName = ds.DataSetName;
				this.Prefix = ds.Prefix;
				this.Namespace = ds.Namespace;
				this.Locale = ds.Locale;
				this.CaseSensitive = ds.CaseSensitive;
				this.EnforceConstraints = ds.EnforceConstraints;
				// Merge with preserveChanges false copies the rows from the temporary set into the
				// typed tables. MissingSchemaAction.Add adds any table or column this set lacks,
				// so a table under an unknown name ends up here as a plain DataTable.
				this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
				// Binds the fields to the typed tables added above; before this call they still
				// refer to the tables discarded by Reset.
				this.InitVars();
			}
			else
			{
				// Without an embedded schema the existing typed tables stay in place and ReadXml
				// loads the rows into them; InitVars then refreshes the fields and each table's
				// own state.
				this.ReadXml(reader);
				this.InitVars();
			}
		}

		/// <summary>
		/// Writes this set's schema into a memory stream and parses it back into an XmlSchema
		/// object. The round trip is needed because WriteXmlSchema produces text while the caller
		/// expects a parsed schema.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override XmlSchema GetSchemaSerializable()
		{
			MemoryStream stream = new MemoryStream();
			// With a null encoding, XmlTextWriter writes UTF-8 and omits the encoding attribute
			// from the XML declaration.
			this.WriteXmlSchema(new XmlTextWriter(stream, null));
			// Rewinding the stream is required; left at the end of the written schema, the reader
			// would find no input.
			stream.Position = 0;
			// With a null validation handler, schema errors raise an exception instead of being
			// reported to a callback.
			return XmlSchema.Read(new XmlTextReader(stream), null);
		}

		/// <summary>
		/// Shorthand for a full rebind that also refreshes every present table's own state.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		internal void InitVars()
		{
			this.InitVars(true);
		}

		/// <summary>
		/// For each known name, looks up base.Tables and casts the result to its typed class. A
		/// missing table gives a null field, while a table that exists under the name but is not of
		/// the typed class makes the cast throw InvalidCastException. When initTable is false, only
		/// this set's fields are reassigned and the tables' own InitVars calls are skipped.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		internal void InitVars(bool initTable)
		{
			// Every field is overwritten on each call, including with null, so a table removed
			// from Tables is no longer reachable through its property afterward.
			this.tableRecorders = ((RecordersDataTable)(base.Tables["Recorders"]));
			// The null check below matters because the field may now be null, and calling InitVars
			// on it would throw.
			if ((initTable == true))
			{
				if ((this.tableRecorders != null))
				{
					// Each present table also gets its own InitVars call, so any state the table
					// caches about itself is refreshed along with the field here.
					this.tableRecorders.InitVars();
				}
			}
			this.tableHardware = ((HardwareDataTable)(base.Tables["Hardware"]));
			if ((initTable == true))
			{
				if ((this.tableHardware != null))
				{
					this.tableHardware.InitVars();
				}
			}
			this.tableMediaDatabases = ((MediaDatabasesDataTable)(base.Tables["MediaDatabases"]));
			if ((initTable == true))
			{
				if ((this.tableMediaDatabases != null))
				{
					this.tableMediaDatabases.InitVars();
				}
			}
			this.tableHardwareDriverRecorder = ((HardwareDriverRecorderDataTable)(base.Tables["HardwareDriverRecorder"]));
			if ((initTable == true))
			{
				if ((this.tableHardwareDriverRecorder != null))
				{
					this.tableHardwareDriverRecorder.InitVars();
				}
			}
			this.tableRuleActionLocation = ((RuleActionLocationDataTable)(base.Tables["RuleActionLocation"]));
			if ((initTable == true))
			{
				if ((this.tableRuleActionLocation != null))
				{
					this.tableRuleActionLocation.InitVars();
				}
			}
			this.tableRecorderPluginRecorder = ((RecorderPluginRecorderDataTable)(base.Tables["RecorderPluginRecorder"]));
			if ((initTable == true))
			{
				if ((this.tableRecorderPluginRecorder != null))
				{
					this.tableRecorderPluginRecorder.InitVars();
				}
			}
			this.tableViewGroupData = ((ViewGroupDataDataTable)(base.Tables["ViewGroupData"]));
			if ((initTable == true))
			{
				if ((this.tableViewGroupData != null))
				{
					this.tableViewGroupData.InitVars();
				}
			}
			this.tableViewGroups = ((ViewGroupsDataTable)(base.Tables["ViewGroups"]));
			if ((initTable == true))
			{
				if ((this.tableViewGroups != null))
				{
					this.tableViewGroups.InitVars();
				}
			}
			this.tableRegisteredDeviceTypes = ((RegisteredDeviceTypesDataTable)(base.Tables["RegisteredDeviceTypes"]));
			if ((initTable == true))
			{
				if ((this.tableRegisteredDeviceTypes != null))
				{
					this.tableRegisteredDeviceTypes.InitVars();
				}
			}
			this.tableRecorderPlugins = ((RecorderPluginsDataTable)(base.Tables["RecorderPlugins"]));
			if ((initTable == true))
			{
				if ((this.tableRecorderPlugins != null))
				{
					this.tableRecorderPlugins.InitVars();
				}
			}
			this.tableDeviceGroups = ((DeviceGroupsDataTable)(base.Tables["DeviceGroups"]));
			if ((initTable == true))
			{
				if ((this.tableDeviceGroups != null))
				{
					this.tableDeviceGroups.InitVars();
				}
			}
			this.tableDeviceGroupMembers = ((DeviceGroupMembersDataTable)(base.Tables["DeviceGroupMembers"]));
			if ((initTable == true))
			{
				if ((this.tableDeviceGroupMembers != null))
				{
					this.tableDeviceGroupMembers.InitVars();
				}
			}
			this.tableEnterpriseServers = ((EnterpriseServersDataTable)(base.Tables["EnterpriseServers"]));
			if ((initTable == true))
			{
				if ((this.tableEnterpriseServers != null))
				{
					this.tableEnterpriseServers.InitVars();
				}
			}
			this.tableExternalPlugins = ((ExternalPluginsDataTable)(base.Tables["ExternalPlugins"]));
			if ((initTable == true))
			{
				if ((this.tableExternalPlugins != null))
				{
					this.tableExternalPlugins.InitVars();
				}
			}
			this.tableEventTypeGroupMembers = ((EventTypeGroupMembersDataTable)(base.Tables["EventTypeGroupMembers"]));
			if ((initTable == true))
			{
				if ((this.tableEventTypeGroupMembers != null))
				{
					this.tableEventTypeGroupMembers.InitVars();
				}
			}
			this.tableEventTypes = ((EventTypesDataTable)(base.Tables["EventTypes"]));
			if ((initTable == true))
			{
				if ((this.tableEventTypes != null))
				{
					this.tableEventTypes.InitVars();
				}
			}
			this.tableEventTypeGroups = ((EventTypeGroupsDataTable)(base.Tables["EventTypeGroups"]));
			if ((initTable == true))
			{
				if ((this.tableEventTypeGroups != null))
				{
					this.tableEventTypeGroups.InitVars();
				}
			}
			this.tableAlertTypeGroupMembers = ((AlertTypeGroupMembersDataTable)(base.Tables["AlertTypeGroupMembers"]));
			if ((initTable == true))
			{
				if ((this.tableAlertTypeGroupMembers != null))
				{
					this.tableAlertTypeGroupMembers.InitVars();
				}
			}
			this.tableAlertTypes = ((AlertTypesDataTable)(base.Tables["AlertTypes"]));
			if ((initTable == true))
			{
				if ((this.tableAlertTypes != null))
				{
					this.tableAlertTypes.InitVars();
				}
			}
			this.tableAlertTypeGroups = ((AlertTypeGroupsDataTable)(base.Tables["AlertTypeGroups"]));
			if ((initTable == true))
			{
				if ((this.tableAlertTypeGroups != null))
				{
					this.tableAlertTypeGroups.InitVars();
				}
			}
			// Each remaining block repeats the same lookup, cast and optional refresh for one
			// table name; the blocks do not depend on one another.
			this.tableCompressors = ((CompressorsDataTable)(base.Tables["Compressors"]));
			if ((initTable == true))
			{
				if ((this.tableCompressors != null))
				{
					this.tableCompressors.InitVars();
				}
			}
			this.tableLicense = ((LicenseDataTable)(base.Tables["License"]));
			if ((initTable == true))
			{
				if ((this.tableLicense != null))
				{
					this.tableLicense.InitVars();
				}
			}
			this.tableHardwareGroupMembers = ((HardwareGroupMembersDataTable)(base.Tables["HardwareGroupMembers"]));
			if ((initTable == true))
			{
				if ((this.tableHardwareGroupMembers != null))
				{
					this.tableHardwareGroupMembers.InitVars();
				}
			}
			this.tableHardwareGroups = ((HardwareGroupsDataTable)(base.Tables["HardwareGroups"]));
			if ((initTable == true))
			{
				if ((this.tableHardwareGroups != null))
				{
					this.tableHardwareGroups.InitVars();
				}
			}
			this.tableRuleActions = ((RuleActionsDataTable)(base.Tables["RuleActions"]));
			if ((initTable == true))
			{
				if ((this.tableRuleActions != null))
				{
					this.tableRuleActions.InitVars();
				}
			}
			this.tableSystemSettings = ((SystemSettingsDataTable)(base.Tables["SystemSettings"]));
			if ((initTable == true))
			{
				if ((this.tableSystemSettings != null))
				{
					this.tableSystemSettings.InitVars();
				}
			}
			this.tableTimeProfileGroupMembers = ((TimeProfileGroupMembersDataTable)(base.Tables["TimeProfileGroupMembers"]));
			if ((initTable == true))
			{
				if ((this.tableTimeProfileGroupMembers != null))
				{
					this.tableTimeProfileGroupMembers.InitVars();
				}
			}
			this.tableTimeProfiles = ((TimeProfilesDataTable)(base.Tables["TimeProfiles"]));
			if ((initTable == true))
			{
				if ((this.tableTimeProfiles != null))
				{
					this.tableTimeProfiles.InitVars();
				}
			}
			this.tableTimeProfileGroups = ((TimeProfileGroupsDataTable)(base.Tables["TimeProfileGroups"]));
			if ((initTable == true))
			{
				if ((this.tableTimeProfileGroups != null))
				{
					this.tableTimeProfileGroups.InitVars();
				}
			}
			this.tableRuleGroupMembers = ((RuleGroupMembersDataTable)(base.Tables["RuleGroupMembers"]));
			if ((initTable == true))
			{
				if ((this.tableRuleGroupMembers != null))
				{
					this.tableRuleGroupMembers.InitVars();
				}
			}
			this.tableRules = ((RulesDataTable)(base.Tables["Rules"]));
			if ((initTable == true))
			{
				if ((this.tableRules != null))
				{
					this.tableRules.InitVars();
				}
			}
			this.tableRuleGroups = ((RuleGroupsDataTable)(base.Tables["RuleGroups"]));
			if ((initTable == true))
			{
				if ((this.tableRuleGroups != null))
				{
					this.tableRuleGroups.InitVars();
				}
			}
			this.tableRecorderGroupMembers = ((RecorderGroupMembersDataTable)(base.Tables["RecorderGroupMembers"]));
			if ((initTable == true))
			{
				if ((this.tableRecorderGroupMembers != null))
				{
					this.tableRecorderGroupMembers.InitVars();
				}
			}
			this.tableRecorderGroups = ((RecorderGroupsDataTable)(base.Tables["RecorderGroups"]));
			if ((initTable == true))
			{
				if ((this.tableRecorderGroups != null))
				{
					this.tableRecorderGroups.InitVars();
				}
			}
			this.tablePatrollingProfileGroupMembers = ((PatrollingProfileGroupMembersDataTable)(base.Tables["PatrollingProfileGroupMembers"]));
			if ((initTable == true))
			{
				if ((this.tablePatrollingProfileGroupMembers != null))
				{
					this.tablePatrollingProfileGroupMembers.InitVars();
				}
			}
			this.tablePatrollingProfiles = ((PatrollingProfilesDataTable)(base.Tables["PatrollingProfiles"]));
			if ((initTable == true))
			{
				if ((this.tablePatrollingProfiles != null))
				{
					this.tablePatrollingProfiles.InitVars();
				}
			}
			this.tablePatrollingProfileGroups = ((PatrollingProfileGroupsDataTable)(base.Tables["PatrollingProfileGroups"]));
			if ((initTable == true))
			{
				if ((this.tablePatrollingProfileGroups != null))
				{
					this.tablePatrollingProfileGroups.InitVars();
				}
			}
			this.tableNotificationProfileGroupMembers = ((NotificationProfileGroupMembersDataTable)(base.Tables["NotificationProfileGroupMembers"]));
			if ((initTable == true))
			{
				if ((this.tableNotificationProfileGroupMembers != null))
				{
					this.tableNotificationProfileGroupMembers.InitVars();
				}
			}
			this.tableNotificationTypes = ((NotificationTypesDataTable)(base.Tables["NotificationTypes"]));
			if ((initTable == true))
			{
				if ((this.tableNotificationTypes != null))
				{
					this.tableNotificationTypes.InitVars();
				}
			}
			this.tableNotificationProfileGroups = ((NotificationProfileGroupsDataTable)(base.Tables["NotificationProfileGroups"]));
			if ((initTable == true))
			{
				if ((this.tableNotificationProfileGroups != null))
				{
					this.tableNotificationProfileGroups.InitVars();
				}
			}
			this.tableNotificationProfiles = ((NotificationProfilesDataTable)(base.Tables["NotificationProfiles"]));
			if ((initTable == true))
			{
				if ((this.tableNotificationProfiles != null))
				{
					this.tableNotificationProfiles.InitVars();
				}
			}
			this.tableNotificationSettings = ((NotificationSettingsDataTable)(base.Tables["NotificationSettings"]));
			if ((initTable == true))
			{
				if ((this.tableNotificationSettings != null))
				{
					this.tableNotificationSettings.InitVars();
				}
			}
			this.tableArchiveDatabases = ((ArchiveDatabasesDataTable)(base.Tables["ArchiveDatabases"]));
			if ((initTable == true))
			{
				if ((this.tableArchiveDatabases != null))
				{
					this.tableArchiveDatabases.InitVars();
				}
			}
			this.tableRecorderPluginDevice = ((RecorderPluginDeviceDataTable)(base.Tables["RecorderPluginDevice"]));
			if ((initTable == true))
			{
				if ((this.tableRecorderPluginDevice != null))
				{
					this.tableRecorderPluginDevice.InitVars();
				}
			}
			this.tableDevices = ((DevicesDataTable)(base.Tables["Devices"]));
			if ((initTable == true))
			{
				if ((this.tableDevices != null))
				{
					this.tableDevices.InitVars();
				}
			}
			// CustomSettings closes the list. A table added to the set needs a matching lookup
			// here, or its property would never be bound after a read or clone.
			this.tableCustomSettings = ((CustomSettingsDataTable)(base.Tables["CustomSettings"]));
			if ((initTable == true))
			{
				if ((this.tableCustomSettings != null))
				{
					this.tableCustomSettings.InitVars();
				}
			}
		}
	}
}
