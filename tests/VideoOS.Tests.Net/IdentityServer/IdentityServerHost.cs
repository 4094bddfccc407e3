using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.DataProtection.KeyManagement;
using Microsoft.AspNetCore.TestHost;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using VideoOS.IdentityServer;
using VideoOS.IdentityServer.Configuration;
using VideoOS.IdentityServer.Configuration.Interfaces;
using VideoOS.IdentityServer.Oem;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Tests.IdentityServer
{
	/// <summary>
	/// The identity server's own host (Program.CreateWebHostBuilder with its Startup) on a test
	/// server. It begins behind the signed OEM branding (no signed package is in the tree) and uses
	/// the in-memory store that Startup takes from the host, which the migrator seeds.
	/// </summary>
	public sealed class IdentityServerHost : IDisposable
	{
		private class Branding : IOemResources
		{
			public string IdpCommonApplicationData => "/tmp";
			public string CompanyName => "Company";
			public Color SiteBackgroundColor => Color.White;
			public Color FormFooterBackgroundColor => Color.White;
			public Color FormBackgroundColor => Color.White;
			public Color FormButtonBackgroundColor => Color.White;
			public string SiteFavIcon => string.Empty;
			public VectorGraphicsResource FormHeaderImage => new VectorGraphicsResource(string.Empty);
			public string IdpReturnUrl => string.Empty;
		}

		public IdentityServerHost(IDictionary<string, string> settings = null)
		{
			var database = Guid.NewGuid().ToString();
			var configuration = new Dictionary<string, string>
			{
				["IdentityProviderSettings:Authority"] = string.Empty
			};
			foreach (var setting in settings ?? new Dictionary<string, string>())
			{
				configuration[setting.Key] = setting.Value;
			}

			// IIS_HTTPAUTH, which IIS sets, keeps the host off HTTP.sys (Windows-only); the test
			// server takes the server's place.
			Server = new TestServer(Program.CreateWebHostBuilder(new[] { "--IIS_HTTPAUTH=anonymous;" })
				.ConfigureAppConfiguration((_, c) => c.AddInMemoryCollection(configuration))
				.ConfigureServices(s => s.AddSingleton<IDbContextConfigure>(new DbContextConfigure { ContextOptionsBuilder = b => b.UseInMemoryDatabase(database) }))
				.ConfigureTestServices(s =>
				{
					s.AddSingleton<IOemResources, Branding>();
					// The data protection keys are protected with DPAPI, which only Windows has: here
					// they stay unprotected in memory.
					foreach (var dpapi in s.Where(d => d.ServiceType == typeof(IConfigureOptions<KeyManagementOptions>)
						&& d.ImplementationFactory?.Method.Name.Contains("ProtectKeysWithDpapi") == true).ToList())
					{
						s.Remove(dpapi);
					}
				}));
			Client = Server.CreateClient();
		}

		public TestServer Server { get; }

		public HttpClient Client { get; }

		public IServiceProvider Services => Server.Services;

		public Task<HttpResponseMessage> PostTokenAsync(params (string Key, string Value)[] fields)
		{
			var form = new List<KeyValuePair<string, string>>();
			foreach (var (key, value) in fields)
			{
				form.Add(new KeyValuePair<string, string>(key, value));
			}
			return Client.PostAsync("/connect/token", new FormUrlEncodedContent(form));
		}

		public void Dispose()
		{
			Client.Dispose();
			Server.Dispose();
		}
	}
}
