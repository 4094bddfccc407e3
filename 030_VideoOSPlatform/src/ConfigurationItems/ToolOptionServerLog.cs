/*
 * Exposes the server log tool option as typed properties over Wrapper's string values, covering
 * system, audit and rule logs. Integer properties parse with int.TryParse and are written as
 * invariant-culture text. Boolean properties parse with bool.TryParse and are written with
 * bool.ToString. SystemLogLevel stays a string, with its enum values available from
 * SystemLogLevelValues. SystemLogEnabled and AuditLogEnabled have getters only, while every setter
 * present marks Wrapper.IsDirty after writing.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <exclude />
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class ToolOptionServerLog : IConfigurationItem
    {
        /// <exclude/>
        public ToolOptionServerLog(ServerId serverId, ConfigurationItem toolOptionServerLog) : base(serverId, toolOptionServerLog)
        {
        }
        /// <exclude/>
        public ToolOptionServerLog(ServerId serverId, string path) : base(serverId, path)
        {
        }
        /// <exclude/>
        public ToolOptionServerLog(FQID fqid) : base( fqid )
        {
        }
		/// <summary>
		/// Read-only here: there is no setter, so this flag can't be changed through this class.
		/// Text that does not parse reads as false.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public bool SystemLogEnabled
		{
		    get
		    {
				string value = Wrapper.GetPropertyValue("SystemLogEnabled");
				bool result = default(bool);
				if (bool.TryParse(value,out result))
				{
					return result;
				}
				return default(bool);
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public int SystemDaysToKeep
		{
		    get
		    {
				// A stored "30" reads as 30. A missing or empty value, or one beyond the int
				// range, reads as 0.
				string value = Wrapper.GetPropertyValue("SystemDaysToKeep");
				int number = default(int);
				if (int.TryParse(value,out number))
				{
					return number;
				}
				return default(int);
			}
		    set
		    {
			    // InvariantCulture keeps the stored digits free of the current culture's
			    // formatting, so int.TryParse in the getter reads them back.
			    Wrapper.SetPropertyValue("SystemDaysToKeep", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			    Wrapper.IsDirty = true;
			}
		}

		/// <exclude/>
        public Dictionary<string, string> SystemLogLevelValues
        {
            // Retrieved from Wrapper on each access. The SystemLogLevel setter does not check
            // assigned values against it.
            get
            {
                return Wrapper.GetEnumValues("SystemLogLevel");
            }
        }
		/// <summary>
		/// Stored and returned as text with no conversion. Whatever string is assigned is written
		/// as given.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string SystemLogLevel
		{
		    get
		    {
				return Wrapper.GetPropertyValue("SystemLogLevel");
			}
		    set
		    {
			    Wrapper.SetPropertyValue("SystemLogLevel", value);
			    Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		/// Getter only, like SystemLogEnabled. Any unparseable text reads as false.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public bool AuditLogEnabled
		{
		    get
		    {
				string value = Wrapper.GetPropertyValue("AuditLogEnabled");
				bool result = default(bool);
				if (bool.TryParse(value,out result))
				{
					return result;
				}
				return default(bool);
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public int AuditDaysToKeep
		{
		    get
		    {
				// Uses the same parse-or-zero fallback as SystemDaysToKeep. No range is enforced,
				// so a negative value written through the setter is stored and read back
				// unchanged.
				string value = Wrapper.GetPropertyValue("AuditDaysToKeep");
				int number = default(int);
				if (int.TryParse(value,out number))
				{
					return number;
				}
				return default(int);
			}
		    set
		    {
			    Wrapper.SetPropertyValue("AuditDaysToKeep", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			    Wrapper.IsDirty = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public bool AuditUserAccessLogging
		{
		    get
		    {
				// This audit flag, unlike AuditLogEnabled, has a setter. A missing value reads as
				// false.
				string value = Wrapper.GetPropertyValue("AuditUserAccessLogging");
				bool result = default(bool);
				if (bool.TryParse(value,out result))
				{
					return result;
				}
				return default(bool);
			}
		    set
		    {
			    Wrapper.SetPropertyValue("AuditUserAccessLogging", value.ToString());
			    Wrapper.IsDirty = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public int AuditPlaybackSequenceLogLength
		{
		    get
		    {
				// Whole numbers only; text such as "10.5" reads as 0.
				string value = Wrapper.GetPropertyValue("AuditPlaybackSequenceLogLength");
				int number = default(int);
				if (int.TryParse(value,out number))
				{
					return number;
				}
				return default(int);
			}
		    set
		    {
			    Wrapper.SetPropertyValue("AuditPlaybackSequenceLogLength", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			    Wrapper.IsDirty = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public int AuditRecordsSeenBeforeLogging
		{
		    get
		    {
				// Uses the same parse-or-zero fallback as the other integer properties in this
				// class.
				string value = Wrapper.GetPropertyValue("AuditRecordsSeenBeforeLogging");
				int number = default(int);
				if (int.TryParse(value,out number))
				{
					return number;
				}
				return default(int);
			}
		    set
		    {
			    Wrapper.SetPropertyValue("AuditRecordsSeenBeforeLogging", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			    Wrapper.IsDirty = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public bool RuleLogEnabled
		{
		    get
		    {
				// Unlike SystemLogEnabled and AuditLogEnabled, this flag can be set through this
				// class.
				string value = Wrapper.GetPropertyValue("RuleLogEnabled");
				bool result = default(bool);
				if (bool.TryParse(value,out result))
				{
					return result;
				}
				return default(bool);
			}
		    set
		    {
			    Wrapper.SetPropertyValue("RuleLogEnabled", value.ToString());
			    Wrapper.IsDirty = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public int RuleDaysToKeep
		{
		    get
		    {
				// A missing or non-numeric stored value reads as 0, as with SystemDaysToKeep and
				// AuditDaysToKeep.
				string value = Wrapper.GetPropertyValue("RuleDaysToKeep");
				int number = default(int);
				if (int.TryParse(value,out number))
				{
					return number;
				}
				return default(int);
			}
		    set
		    {
			    Wrapper.SetPropertyValue("RuleDaysToKeep", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			    Wrapper.IsDirty = true;
			}
		}
    }
}
