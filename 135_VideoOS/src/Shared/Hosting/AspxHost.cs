using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace VideoOS.WebHosting
{
	/// <summary>
	/// Hosts the ASP.NET pages of one folder in this process. WebPageRequestHandler initializes the
	/// single instance once (under a lock on it) and then asks it for pages.
	/// </summary>
	internal sealed class AspxHost
	{
		private AspxRequestProcessor _processor;

		public static AspxHost Instance { get; } = new AspxHost();

		private AspxHost()
		{
		}

		/// <summary>
		/// True once Initialize has created the ASP.NET application.
		/// </summary>
		public bool IsInitialized => _processor != null;

		/// <summary>
		/// The folder that holds the pages.
		/// </summary>
		public string PhysicalDir { get; private set; }

		/// <summary>
		/// The virtual directory that the pages are served under.
		/// </summary>
		public string VirtualDir { get; private set; }

		/// <summary>
		/// Creates the ASP.NET application for the pages of physicalDir under virtualDir.
		/// </summary>
		public void Initialize(string physicalDir, string virtualDir)
		{
			PhysicalDir = physicalDir;
			VirtualDir = virtualDir;
			_processor = (AspxRequestProcessor)ApplicationHost.CreateApplicationHost(typeof(AspxRequestProcessor), virtualDir, physicalDir);
		}

		/// <summary>
		/// Runs the page at relativeUrl with queryString and returns what it wrote.
		/// </summary>
		public byte[] ProcessRequest(string relativeUrl, string queryString)
		{
			if (_processor == null)
				throw new InvalidOperationException("AspxHost is not initialized");
			return _processor.ProcessRequest(relativeUrl, queryString);
		}
	}

	/// <summary>
	/// Lives in the ASP.NET application's domain and runs the requests there.
	/// </summary>
	public sealed class AspxRequestProcessor : MarshalByRefObject
	{
		public byte[] ProcessRequest(string page, string queryString)
		{
			using (MemoryStream output = new MemoryStream())
			{
				using (StreamWriter writer = new StreamWriter(output))
				{
					HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page.Replace('\\', '/'), queryString ?? string.Empty, writer));
					writer.Flush();
					return output.ToArray();
				}
			}
		}

		public override object InitializeLifetimeService()
		{
			// The host keeps the processor for the life of the process.
			return null;
		}
	}
}
