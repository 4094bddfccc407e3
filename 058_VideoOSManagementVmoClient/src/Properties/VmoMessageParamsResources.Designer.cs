using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace VideoOS.Management.VmoClient.Properties
{
	/// <summary>
	/// Strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
	[CompilerGenerated]
	internal class VmoMessageParamsResources
	{
		private static ResourceManager _resourceMan;

		private static CultureInfo _resourceCulture;

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal VmoMessageParamsResources()
		{
		}

		/// <summary>
		/// Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (ReferenceEquals(_resourceMan, null))
				{
					ResourceManager temp = new ResourceManager("VideoOS.Management.VmoClient.Properties.VmoMessageParamsResources", typeof(VmoMessageParamsResources).Assembly);
					_resourceMan = temp;
				}
				return _resourceMan;
			}
		}

		/// <summary>
		/// Overrides the current thread's CurrentUICulture property for all
		/// resource lookups using this strongly typed resource class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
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
		///   Looks up a localized string similar to Pausing.
		/// </summary>
		internal static string RecordingServerServiceControllerExceptions_Operation_Pause
		{
			get
			{
				return ResourceManager.GetString("RecordingServerServiceControllerExceptions_Operation_Pause", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Resuming.
		/// </summary>
		internal static string RecordingServerServiceControllerExceptions_Operation_Resume
		{
			get
			{
				return ResourceManager.GetString("RecordingServerServiceControllerExceptions_Operation_Resume", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Starting.
		/// </summary>
		internal static string RecordingServerServiceControllerExceptions_Operation_Start
		{
			get
			{
				return ResourceManager.GetString("RecordingServerServiceControllerExceptions_Operation_Start", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Stopping.
		/// </summary>
		internal static string RecordingServerServiceControllerExceptions_Operation_Stop
		{
			get
			{
				return ResourceManager.GetString("RecordingServerServiceControllerExceptions_Operation_Stop", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to ContinuePending.
		/// </summary>
		internal static string RecordingServerServiceControllerExceptions_Status_ContinuePending
		{
			get
			{
				return ResourceManager.GetString("RecordingServerServiceControllerExceptions_Status_ContinuePending", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Paused.
		/// </summary>
		internal static string RecordingServerServiceControllerExceptions_Status_Paused
		{
			get
			{
				return ResourceManager.GetString("RecordingServerServiceControllerExceptions_Status_Paused", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to PausePending.
		/// </summary>
		internal static string RecordingServerServiceControllerExceptions_Status_PausePending
		{
			get
			{
				return ResourceManager.GetString("RecordingServerServiceControllerExceptions_Status_PausePending", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Running.
		/// </summary>
		internal static string RecordingServerServiceControllerExceptions_Status_Running
		{
			get
			{
				return ResourceManager.GetString("RecordingServerServiceControllerExceptions_Status_Running", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to StartPending.
		/// </summary>
		internal static string RecordingServerServiceControllerExceptions_Status_StartPending
		{
			get
			{
				return ResourceManager.GetString("RecordingServerServiceControllerExceptions_Status_StartPending", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Stopped.
		/// </summary>
		internal static string RecordingServerServiceControllerExceptions_Status_Stopped
		{
			get
			{
				return ResourceManager.GetString("RecordingServerServiceControllerExceptions_Status_Stopped", _resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to StopPending.
		/// </summary>
		internal static string RecordingServerServiceControllerExceptions_Status_StopPending
		{
			get
			{
				return ResourceManager.GetString("RecordingServerServiceControllerExceptions_Status_StopPending", _resourceCulture);
			}
		}
	}
}
