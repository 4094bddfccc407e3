/*
 * Serves a page from the locally hosted SystemInformation web application as a zip archive built
 * in memory. RequestWebPage first makes sure the shared AspxHost is initialised and rejects
 * relative URLs that could reach outside the host's physical directory. It then hands the page to
 * ProcessMainPage, which chooses by extension between running an ASPX page, copying an HTML file
 * or producing an error page. When asked, it also adds the style sheets, scripts and images found
 * beside and below the page. Every entry goes through AddFileToZip or AddZipEntry, and errors
 * become HTML pages built from an embedded template.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using VideoOS.Diagnostics.Logging;
using VideoOS.WebHosting;

namespace VideoOS.Shared.Hosting
{
	/// <summary>
	/// Handles requests for web pages.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is only temporary usage of multiple resources, and will be resolved when logging engine is done!")]
	internal class WebPageRequestHandler
	{
		private static ILog logger = LogManager.GetLogger("WebHosting");

		// This resource file should be merged with the VideoOS.Shared.Hosting.HostingErrors.resx when
		// we return to normal GUI/message handling.
		// It is not possible to find the correct culture resources, therefor only en-US language can be used.
		static ResourceManager ResourceManager
		{
			get
			{
				// Creates the ResourceManager lazily on first access. The second null check inside
				// the lock stops two threads that both saw null from each creating one. Lookups go
				// to the HostingErrors resources in this assembly.
				if (resourceManager == null)
				{
					lock (typeof(WebPageRequestHandler))
					{
						if (resourceManager == null)
							resourceManager = new ResourceManager("VideoOS.Shared.Hosting.HostingErrors", typeof(WebPageRequestHandler).Assembly);
					}
				}
				return resourceManager;
			}
		}

		static ResourceManager resourceManager = null;

		private WebPageRequestHandler()
		{
			// Any call to this constructor throws, including one made through reflection, because
			// all members are static.
			throw new Exception("Never create an instance of the WebPageRequestHandler()"); // Class contains only static members, this constructor should never be called.
		}

		/// <summary>
		/// Request a web page.
		/// </summary>
		/// <param name="relativeUrl">The url to the web page that should be fetched.</param>
		/// <param name="queryString">The query string to include in the request.</param>
		/// <param name="includeExternalFiles">True, if external css files should be included in the response.</param>
		/// <returns>The list of file contents in zip format.</returns>
		internal static byte[] RequestWebPage(string relativeUrl, string queryString, bool includeExternalFiles)
		{
			// Only the initialisation check runs inside this lock, so the host is initialised once
			// even when requests arrive together. The page processing below runs outside the lock.
			lock (AspxHost.Instance)
			{
				// If the webhost has not been started yet, start it.
				if (!AspxHost.Instance.IsInitialized)
				{
					logger.LogDebug(" ServerProxy.InternalRequestWebPage(): Initializing AspxHost");

					// Access to the SystemInformation (this one is taken from SystemInformation.cs):
					string aspxVirtualDir = "/SystemInformation";
					// The physical home is the SystemInformation folder under the current ASP.NET
					// application root, mapped to the virtual directory /SystemInformation.
					string aspxHomeDir = System.IO.Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "SystemInformation");

					AspxHost.Instance.Initialize(aspxHomeDir, aspxVirtualDir);
				}
			}

			// This path is built before validation because the error path also takes its entry
			// name from it. If relativeUrl is rooted, Path.Combine returns relativeUrl itself.
			string mainPageFullPath = System.IO.Path.Combine(AspxHost.Instance.PhysicalDir, relativeUrl);

			// Create the zip file with all of the content.
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream zs = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(ms))
				{
					zs.SetLevel(0); // 0 - store only to 9 - means best compression 

					// We do not allow ASPX pages to break out outside the PhysicalDir.
					if (System.Text.RegularExpressions.Regex.IsMatch(relativeUrl, "(\\.\\.)|[\\\\/]{2}") || System.IO.Path.IsPathRooted(relativeUrl))
					{
						logger.LogError("Invalid url passed to RequestWebPage(). RelativeUrl: {0}", relativeUrl);
						// Handle error. We dont want to break out the PhysicalDir

						byte[] errorPage = CreateErrorPage(ResourceManager.GetString("InvalidUrlError"));
						AddZipEntry(zs, System.IO.Path.GetFileName(mainPageFullPath), errorPage);
					}
					else
					{
						ProcessMainPage(relativeUrl, queryString, mainPageFullPath, zs);

						// Add other files
						if (includeExternalFiles)
						{
							string baseDir = System.IO.Path.GetDirectoryName(mainPageFullPath);
							// Starting directory and base directory are the same, so entry names
							// come out relative to the page's own folder, for example
							// "css/site.css".
							AddDirectoryToZip(zs, baseDir, baseDir); // Recursive from mainPageDir
						}
					}

					// Close up
					zs.Finish();
					zs.Close();
				}
				ms.Close();
				// MemoryStream.ToArray still returns the contents after the stream is closed, so
				// reading the bytes after the Close calls works.
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Depending on the type of file being supplied this helper adds the content of a main file to the zip stream.
		/// </summary>
		/// <param name="relativeUrl">The url to the requested file.</param>
		/// <param name="queryString">The query string to include in the request.</param>
		/// <param name="mainPageFullPath">The full path to the file that was requested.</param>
		/// <param name="zs">The zip stream to store the file content in.</param>
		private static void ProcessMainPage(string relativeUrl, string queryString, string mainPageFullPath, ICSharpCode.SharpZipLib.Zip.ZipOutputStream zs)
		{
			try
			{
				//-----------------------------
				// Handle main page types here
				//-----------------------------

				string reqExtensionUpper = System.IO.Path.GetExtension(relativeUrl).ToUpper(System.Globalization.CultureInfo.InvariantCulture);

				switch (reqExtensionUpper)
				{
					case ".ASPX":
						{
							// relativeUrl could look like this: default.aspx, vms/default.aspx, vms/admin/default.aspx

							try
							{
								// Runs the page through the hosted ASP.NET runtime with the query
								// string. Any exception is logged and replaced by an error page
								// under the same entry name, so the archive always holds an entry
								// for the main page.
								byte[] aspxResult = AspxHost.Instance.ProcessRequest(relativeUrl, queryString);
								AddZipEntry(zs, System.IO.Path.GetFileName(mainPageFullPath), aspxResult);
							}
							catch (Exception ex)
							{
								logger.LogError("An error occurred while processing a request. RelativeUrl: {0}; Error: {1}", relativeUrl, ex.Message);
								// Handle lots of error cases

								byte[] errorPage = CreateErrorPage(ResourceManager.GetString("ProcessAspxError"));
								AddZipEntry(zs, System.IO.Path.GetFileName(mainPageFullPath), errorPage);
							}
							break;
						}
					case ".HTM":
					case ".HTML":
						{
							string fullPath = System.IO.Path.Combine(AspxHost.Instance.PhysicalDir, relativeUrl);

							if (!System.IO.File.Exists(fullPath))
							{
								logger.LogError("The requested file does not exist. RelativeUrl: {0}; FileName: {1}", relativeUrl, fullPath);
								// Handle error
								byte[] errorPage = CreateErrorPage(ResourceManager.GetString("HtmlNotFoundError"));
								AddZipEntry(zs, System.IO.Path.GetFileName(mainPageFullPath), errorPage);
								// Leaves ProcessMainPage only; RequestWebPage still adds the
								// external files if they were requested.
								return;
							}

							// Using the file's own directory as the base makes the entry name just
							// the file name, matching the names given to ASPX results and error
							// pages.
							AddFileToZip(zs, fullPath, System.IO.Path.GetDirectoryName(fullPath));
							break;
						}
					default:
						{
							// Handle unknown extensions here.

							logger.LogError("A page with an extension that is not supported by the hosting engine was requested. RelativeUrl: {0}", relativeUrl);
							// Uses the resource text as a format string with the upper-case
							// extension as its argument, for example ".TXT".
							string errorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture, ResourceManager.GetString("ProcessUnknownExtensionError"), reqExtensionUpper);
							byte[] errorPage = CreateErrorPage(errorMessage);
							AddZipEntry(zs, System.IO.Path.GetFileName(mainPageFullPath), errorPage);
							break;
						}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Create an error page with the error messages inserted.
		/// </summary>
		/// <param name="errorMessage">The error message to insert into the page.</param>
		/// <returns>The error page as UTF-8 encoded bytes.</returns>
		static byte[] CreateErrorPage(string errorMessage)
		{
			System.Reflection.Assembly a = typeof(WebPageRequestHandler).Assembly;
			// The template is an embedded resource of this assembly. If the name does not match
			// exactly, GetManifestResourceStream returns null and the StreamReader constructor
			// throws.
			System.IO.Stream s = a.GetManifestResourceStream("VideoOS.Shared.Hosting.WebPageRequestHandlerError.htm");
			System.IO.StreamReader r = new System.IO.StreamReader(s, System.Text.Encoding.UTF8);

			// Insert task info and error message into page
			string errorTemplate = r.ReadToEnd();
			errorTemplate = errorTemplate.Replace("{TITLE}", "");
			errorTemplate = errorTemplate.Replace("{CAPTION}", ResourceManager.GetString("GenericErrorCaption"));
			// Encoding happens before the newline replacement so the inserted <br> tags stay
			// markup; "a<b\nc" becomes "a&lt;b<br>c".
			string description = System.Web.HttpUtility.HtmlEncode(errorMessage);
			description = description.Replace("\n", "<br>");
			errorTemplate = errorTemplate.Replace("{DESCRIPTION}", description);

			return System.Text.Encoding.UTF8.GetBytes(errorTemplate);
		}

		/// <summary>
		/// Recursive method to add a directory to a zip. Skips "bin" directories and only adds
		/// style sheets, scripts and images.
		/// </summary>
		/// <param name="zs">The ZipOutputStream to add to.</param>
		/// <param name="currentPath">The path to the current dir.</param>
		/// <param name="baseDir">The base ddir of the recursion. Will make every file have a relative
		/// path inside here</param>
		private static void AddDirectoryToZip(ICSharpCode.SharpZipLib.Zip.ZipOutputStream zs, string currentPath, string baseDir)
		{
			// Visits sub-directories before the files of the current directory, so deeper files
			// come first in the archive. Any directory named "bin", compared without regard to
			// case, is skipped together with everything under it.
			logger.LogDebug("Add directory to zip: CurrentPath[{0}] BaseDir[{1}]", currentPath, baseDir);
			// Start on main levels
			foreach (string subDir in System.IO.Directory.GetDirectories(currentPath))
			{
				if (System.IO.Path.GetFileName(subDir).Equals("bin", StringComparison.InvariantCultureIgnoreCase))
					continue;
				AddDirectoryToZip(zs, subDir, baseDir);
			}
			// Finished, start actual collection
			foreach (string fileName in System.IO.Directory.GetFiles(currentPath))
			{
				string extension = System.IO.Path.GetExtension(fileName);
				// Only these extensions are copied, case-insensitively, so .aspx, .htm and other
				// files beside the main page are never added here. A file with no extension gives
				// "" and is skipped.
				if (System.Text.RegularExpressions.Regex.IsMatch(extension, @"^\.(css|js|vbs|png|gif|bmp|jpg|jpeg|ico)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
				{
					AddFileToZip(zs, fileName, baseDir);
				}
			}
		}

		/// <summary>
		/// Adds a file to the zip input stream.
		/// </summary>
		/// <param name="zs">The stream that should contain all of the files in the end.</param>
		/// <param name="fullPath">The full path to the file that is to be added to the stream.</param>
		/// <param name="baseDir">The directory that will be the root of the zip file. This part of the path to the file will be removed (ie. cut off at the front)</param>
		private static void AddFileToZip(ICSharpCode.SharpZipLib.Zip.ZipOutputStream zs, string fullPath, string baseDir)
		{
			logger.LogDebug("Add file to zip: FullPath[{0}] BaseDir[{1}]", fullPath, baseDir);

			// Calculate the relative path that should be set in the zip file.

			using (System.IO.FileStream fs = System.IO.File.OpenRead(fullPath))
			{
				ICSharpCode.SharpZipLib.Checksum.Crc32 crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
				// With baseDir "C:\site" and file "C:\site\css\a.css", cutting the front leaves
				// "\css\a.css", which CleanName turns into the relative name "css/a.css". This
				// requires fullPath to start with baseDir, which both callers ensure.
				string relativePath = fullPath.Substring(baseDir.Length);
				relativePath = ICSharpCode.SharpZipLib.Zip.ZipEntry.CleanName(relativePath);

				ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(relativePath);
				zs.PutNextEntry(entry);

				// Set Size and the crc, because the information about the size and crc should be stored in the header
				// if it is not set it is stored in the footer (with flag bit 3 set in the header),
				// but the footer can not be reached from the browser...
				byte[] buffer = new byte[65536];
				int sizeRead = fs.Read(buffer, 0, buffer.Length);
				while (sizeRead > 0)
				{
					zs.Write(buffer, 0, sizeRead);
					// Updates the CRC with exactly the bytes written in each 64 KB piece, so it
					// matches the stored data.
					crc.Update(new ArraySegment<byte>(buffer, 0, sizeRead));

					sizeRead = fs.Read(buffer, 0, buffer.Length);
				}

				// The timestamp is the time of archiving in UTC, not the file's own modification
				// time. Size takes the file length, which equals the bytes copied while the file
				// does not change during the read.
				entry.DateTime = DateTime.UtcNow;
				entry.Size = fs.Length;
				entry.Crc = crc.Value;

				zs.CloseEntry();
				fs.Close();
			}
		}

		/// <summary>
		/// Adds a zip entry to the zipStream under the name fileName.
		/// </summary>
		/// <param name="zs">The zip stream to to add the file to</param>
		/// <param name="entryName">The name of the entry of the file in the zip stream</param>
		/// <param name="data">file content to be stored in the zip stream</param>
		private static void AddZipEntry(ICSharpCode.SharpZipLib.Zip.ZipOutputStream zs, string entryName, byte[] data)
		{
			logger.LogDebug("Add entry to zip: EntryName[{0}]", entryName);

			// Follows the same steps as AddFileToZip for data already in memory, so size and CRC
			// come straight from the array. An empty array produces an empty entry.
			ICSharpCode.SharpZipLib.Checksum.Crc32 crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
			string zsEntryName = ICSharpCode.SharpZipLib.Zip.ZipEntry.CleanName(entryName);
			ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(zsEntryName);
			zs.PutNextEntry(entry);

			zs.Write(data, 0, data.Length);
			crc.Update(new ArraySegment<byte>(data, 0, data.Length));

			entry.DateTime = DateTime.UtcNow;
			entry.Size = data.Length;
			entry.Crc = crc.Value;

			zs.CloseEntry();
		}
	}
}
