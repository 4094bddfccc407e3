namespace VideoOS.Management.VmoClient.Properties
{
	/// <summary>
	/// Strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager _resourceMan;

		private static global::System.Globalization.CultureInfo _resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources()
		{
		}

		/// <summary>
		/// Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if ((_resourceMan == null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Management.VmoClient.Properties.Resources", typeof(Resources).Assembly);
					_resourceMan = temp;
				}
				return _resourceMan;
			}
		}

		/// <summary>
		/// Overrides the current thread's CurrentUICulture property for all
		/// resource lookups using this strongly typed resource class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return _resourceCulture;
			}
			set
			{
				_resourceCulture = value;
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Given value can only specify server version..
		/// </summary>
		internal static string ArgumentExceptionMustBeServerVersion
		{
			get
			{
				return ResourceManager.GetString("ArgumentExceptionMustBeServerVersion", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Given value cannot be larger than server version..
		/// </summary>
		internal static string ArgumentOutOfRangeVersion
		{
			get
			{
				return ResourceManager.GetString("ArgumentOutOfRangeVersion", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Connection information cannot be changed while connection is established. Disconnect first, update connection and connect again..
		/// </summary>
		internal static string ConnectionCannotBeChanged
		{
			get
			{ 
				return ResourceManager.GetString("ConnectionCannotBeChanged", _resourceCulture); 
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Connection failure to Management Server..
		/// </summary>
		internal static string ConnectionFailureException
		{
			get
			{
				return ResourceManager.GetString("ConnectionFailureException", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to {0}.
		/// </summary>
		internal static string DisplayVersionString
		{
			get
			{
				return ResourceManager.GetString("DisplayVersionString", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to The value {0} for parameter {1} is invalid..
		/// </summary>
		internal static string InvalidArgumentValue
		{
			get
			{
				return ResourceManager.GetString("InvalidArgumentValue", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to The value {1} for parameter {0} is invalid..
		/// </summary>
		internal static string InvalidPropertyValue
		{
			get
			{
				return ResourceManager.GetString("InvalidPropertyValue", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Value is above the maximum limit of {0}.
		/// </summary>
		internal static string InvalidPropertyValueReasonIntAboveMax
		{
			get
			{
				return ResourceManager.GetString("InvalidPropertyValueReasonIntAboveMax", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Value is below the minimum limit of {0}..
		/// </summary>
		internal static string InvalidPropertyValueReasonIntBelowMin
		{
			get
			{
				return ResourceManager.GetString("InvalidPropertyValueReasonIntBelowMin", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to {0}.
		/// </summary>
		internal static string InvalidPropertyValueReasonString
		{
			get
			{
				return ResourceManager.GetString("InvalidPropertyValueReasonString", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Operation Timeout: '{0}'..
		/// </summary>
		internal static string OperationTimeout
		{
			get
			{ 
				return ResourceManager.GetString("OperationTimeout", _resourceCulture); 
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Property is readonly for retrieving information..
		/// </summary>
		internal static string PropertyReadOnlyException
		{
			get
			{
				return ResourceManager.GetString("PropertyReadOnlyException", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to --- Thresholds will be enhanced soon ---.
		/// </summary>
		internal static string SystemMonitorThresholds
		{
			get
			{
				return ResourceManager.GetString("SystemMonitorThresholds", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Failed to change password..
		/// </summary>
		internal static string UserChangePasswordException
		{
			get
			{
				return ResourceManager.GetString("UserChangePasswordException", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to User/group with username/path:{0} does not exist..
		/// </summary>
		internal static string UserDoesNotExist
		{
			get
			{
				return ResourceManager.GetString("UserDoesNotExist", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to User is locked out..
		/// </summary>
		internal static string UserLockoutException
		{
			get
			{ 
				return ResourceManager.GetString("UserLockoutException", _resourceCulture); 
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Username or password invalid..
		/// </summary>
		internal static string UsernamePasswordException
		{
			get
			{ 
				return ResourceManager.GetString("UsernamePasswordException", _resourceCulture); 
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Cannot accept zero.0.0.0..
		/// </summary>
		internal static string ZeroVersionString
		{
			get
			{
				return ResourceManager.GetString("ZeroVersionString", _resourceCulture);
			}
		}
	}
}
