/*
 * Exposes the inputs of a hardware scan express task as typed properties, all backed by the
 * configuration wrapper handed to the base class, and runs the task through that same wrapper.
 * Three user name and password pairs and two boolean options are read and written by property
 * name. Every write stores the value and then marks the wrapper dirty. The boolean options are
 * kept as text and parsed back on each read. Execute sends the task by name and returns the result
 * as a new ServerTask.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Hardware Scan Express task</summary>
	[ExcludeFromCodeCoverage]
	public class HardwareScanExpressServerTask : ClassCollectionServerTask
	{
		/// <summary>
		/// This type keeps no fields of its own; every property reads and writes through the
		/// wrapper given to the base class here.
		/// </summary>
		internal HardwareScanExpressServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task HardwareScanExpress</summary>
		public ServerTask Execute()
		{
		    // Calls the wrapper's method named HardwareScanExpress with a null argument and wraps
		    // the returned value in a new ServerTask, so the caller gets a separate object rather
		    // than this task.
		    return new ServerTask(Wrapper.ExecuteMethod("HardwareScanExpress", null));
		}

		///<summary>PrimaryUserName</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PrimaryUserName
		{
			get
			{
				return Wrapper.GetPropertyValue("PrimaryUserName");
			}
			set
			{
				// The value is stored as given, with no check for null or empty text.
				Wrapper.SetPropertyValue("PrimaryUserName", value);
				// IsDirty is set after every assignment, with no comparison against the old value,
				// so even writing an unchanged name flags the wrapper.
				Wrapper.IsDirty = true;
			}
		}

		///<summary>PrimaryPassword</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PrimaryPassword
		{
			get
			{
				return Wrapper.GetPropertyValue("PrimaryPassword");
			}
			set
			{
				Wrapper.SetPropertyValue("PrimaryPassword", value);
				Wrapper.IsDirty = true;
			}
		}

		///<summary>SecondaryUserName</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string SecondaryUserName
		{
			get
			{
				return Wrapper.GetPropertyValue("SecondaryUserName");
			}
			set
			{
				Wrapper.SetPropertyValue("SecondaryUserName", value);
				Wrapper.IsDirty = true;
			}
		}

		///<summary>SecondaryPassword</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string SecondaryPassword
		{
			get
			{
				return Wrapper.GetPropertyValue("SecondaryPassword");
			}
			set
			{
				Wrapper.SetPropertyValue("SecondaryPassword", value);
				Wrapper.IsDirty = true;
			}
		}

		///<summary>TertiaryUserName</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string TertiaryUserName
		{
			get
			{
				return Wrapper.GetPropertyValue("TertiaryUserName");
			}
			set
			{
				Wrapper.SetPropertyValue("TertiaryUserName", value);
				Wrapper.IsDirty = true;
			}
		}

		///<summary>TertiaryPassword</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string TertiaryPassword
		{
			get
			{
				return Wrapper.GetPropertyValue("TertiaryPassword");
			}
			set
			{
				Wrapper.SetPropertyValue("TertiaryPassword", value);
				Wrapper.IsDirty = true;
			}
		}

		///<summary>UseDefaultCredentials</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool UseDefaultCredentials
		{
			get
			{
				string tempValue = Wrapper.GetPropertyValue("UseDefaultCredentials");
				bool retVal;
				// bool.TryParse accepts "true" or "false" in any letter case; a missing or
				// unreadable stored value reads as false instead of throwing.
				return bool.TryParse(tempValue,out retVal) ? retVal : false;
			}
			set
			{
				// bool.ToString writes "True" or "False", which the getter's TryParse reads back
				// unchanged.
				Wrapper.SetPropertyValue("UseDefaultCredentials", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		///<summary>UseSecurePort</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool UseSecurePort
		{
			get
			{
				string tempValue = Wrapper.GetPropertyValue("UseSecurePort");
				bool retVal;
				// Same parse as UseDefaultCredentials: any text that is not a boolean word,
				// including null, yields false.
				return bool.TryParse(tempValue,out retVal) ? retVal : false;
			}
			set
			{
				Wrapper.SetPropertyValue("UseSecurePort", value.ToString());
				Wrapper.IsDirty = true;
			}
		}
	} // End HardwareScanExpressServerTask
} // End namespace
