using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Transact.Common.Resources
{
	/// <summary>
	/// Reads strings and images from the OEM resource package.
	/// </summary>
	public class OemResourcePackageHelper
	{
		private const string ResourceFilename = "resources.xml";

		/// <summary>
		/// Return the value of the string.
		/// </summary>
		/// <param name="name">Name of the string to fetch. There must be a string with this exact name, otherwise placeholder "[theStringName]" will be returned.</param>
		/// <returns>The value of the string.</returns>
		public string GetResourceString([CallerMemberName] string name = "")
		{
			var resourceItem = _oemResourcePackage.Value.GetResourceItem(name);

			if (resourceItem == null)
			{
				// A missing name yields "[name]", e.g. "[Title]", so gaps stay visible in the UI
				// instead of blank.
				return $"[{name}]";
			}

			// A non-string resource with this name yields null.
			return resourceItem.ResourceValueAsObject as string;
		}

		/// <summary>
		/// Return the bitmap with the specified name
		/// </summary>
		/// <param name="name">Name of the bitmap to fetch. There must be a bitmap with this exact name.</param>
		/// <returns>The value of the bitmap. Can be null.</returns>
		public Image GetResourceImage([CallerMemberName] string name = "")
		{
			var oemResourceItemBase = _oemResourcePackage.Value.GetResourceItem(name);

			return oemResourceItemBase?.ResourceValueAsObject as Image;
		}

		/// <summary>
		/// Loaded on first lookup and once per instance; a missing or malformed file throws on
		/// every call through Value.
		/// </summary>
		private readonly Lazy<OemResourcePackage> _oemResourcePackage
			= new Lazy<OemResourcePackage>(() =>
			{
				var doc = new XmlDocument();
				doc.Load(ResourceFilePath);
				return new OemResourcePackage(doc);
			});

		private static string ResourceFilePath
		{
			get
			{
				// GetEntryAssembly returns null under hosts with no managed entry point, which
				// throws here.
				var folder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
				
				// try location of executable first,
				if (!File.Exists(Path.Combine(folder, ResourceFilename)))
				{
					// then try the app domain base directory with relative search path.
					folder = AppDomain.CurrentDomain.BaseDirectory;
					// Set when the app domain probes private bin folders; the folder may be
					// absolute or relative to the base directory.
					if (AppDomain.CurrentDomain.RelativeSearchPath != null && AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
					{
						if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
						{
							folder = AppDomain.CurrentDomain.RelativeSearchPath;
						}
						else
						{
							folder = new DirectoryInfo(Path.Combine(folder, AppDomain.CurrentDomain.RelativeSearchPath)).FullName;
						}
					}
				}

				// Returned even when no file exists there, so the failure shows up later at load
				// time.
				var fileName = Path.Combine(folder, ResourceFilename);
				
				return fileName;
			}
		}
	}
}
