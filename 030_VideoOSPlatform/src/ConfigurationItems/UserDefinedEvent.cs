/*
 * Wraps a user-defined event item. Id and Subtype are raw strings, LastModified and CreatedDate
 * are parsed into DateTime values, and all four properties are read-only. The one-argument
 * ChangeSecurityPermissions calls the method once to get a wrapper, sets UserPath on it, then
 * calls the method again on that wrapper. The parameterless overload returns the first wrapper
 * inside a typed task. An ArgumentException in either overload is logged and gives null.
 */
using System;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <exclude />
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class UserDefinedEvent : IConfigurationItem
    {
        /// <exclude/>
        public UserDefinedEvent(ServerId serverId, ConfigurationItem userDefinedEvent) : base(serverId, userDefinedEvent)
        {
        }
        /// <exclude/>
        public UserDefinedEvent(ServerId serverId, string path) : base(serverId, path)
        {
        }
        /// <exclude/>
        public UserDefinedEvent(FQID fqid) : base( fqid )
        {
        }
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string Id
		{
		    get
		    {
				return Wrapper.GetPropertyValue("Id");
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public DateTime LastModified
		{
		    get
		    {
				DateTime result;
				// DateTime.TryParse uses the current culture's date formats. Text it can't parse,
				// including null or empty, yields DateTime.MinValue, which marks "no date" for
				// callers.
				if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out result))
				{
					return result;
				}
				return DateTime.MinValue;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public DateTime CreatedDate
		{
		    get
		    {
				DateTime result;
				// Uses the same current-culture parse and MinValue fallback as LastModified.
				if (DateTime.TryParse(Wrapper.GetPropertyValue("CreatedDate"), out result))
				{
					return result;
				}
				return DateTime.MinValue;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string Subtype
		{
		    get
		    {
				return Wrapper.GetPropertyValue("Subtype");
			}
		}

		/// <summary>
		/// UserPath is set on the wrapper returned by the first ExecuteMethod call, and the second
		/// call runs on that same wrapper. The path is passed through without checks.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public ServerTask ChangeSecurityPermissions(string userPath)
		{
			try 
			{
				VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper;
				wrapper = Wrapper.ExecuteMethod("ChangeSecurityPermissions", null);
				wrapper.SetProperty("UserPath", userPath);
				return new ServerTask(wrapper.ExecuteMethod("ChangeSecurityPermissions", null));
			}
			catch (System.ArgumentException ex)
			{
				// Only ArgumentException is caught. Control then falls through to return null.
				EnvironmentManager.Instance.Log(false, "UserDefinedEvent", "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Wraps a single ExecuteMethod result in a ChangeSecurityPermissionsServerTask without
		/// setting UserPath on it.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public ChangeSecurityPermissionsServerTask ChangeSecurityPermissions()
		{
			try 
			{
				return new ChangeSecurityPermissionsServerTask(Wrapper.ExecuteMethod("ChangeSecurityPermissions", null));
			}
			catch (System.ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "UserDefinedEvent", "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
			}
			return null;
		}
    }
}
