using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.ServerValidation;
using VideoOS.IdentityServer.Common;
using Xunit;

namespace VideoOS.Tests.AdminAddIn
{
	/// <summary>
	/// The connection that the licence overview makes to a child site (064's ConnectionInfo, over the real URI handler).
	/// </summary>
	public class LicenceOverviewConnectionTests
	{
		/// <summary>
		/// Secure is the fixed answer to every IsSecureConnection call, whatever address is asked
		/// about.
		/// </summary>
		private sealed class Server : IServerConnectionInfo
		{
			public bool Secure;
			public event EventHandler<EventArgs> RetrieveLocalUserOptions { add { } remove { } }
			public bool IsSecureConnection(Uri serverAddress) => Secure;
			public bool IsSecureConnection(Uri serverAddress, CancellationToken cancellationToken) => Secure;
		}

		private sealed class Options : ILocalUserOptions
		{
			/// <summary>
			/// This is left null, so no local choice about insecure connections is recorded.
			/// </summary>
			public bool? AllowInsecureConnections { get; set; }
			public void Save() { }
		}

		private sealed class NoHttp : IHttpGet
		{
			public CancellationToken CancelToken { get; set; }
			public Task<IHttpGetResult> GetResponseAsync(Uri uri) => throw new InvalidOperationException();
			public Task<IHttpGetResult> GetResponseAsync(Uri uri, int timeout) => throw new InvalidOperationException();
		}

		[Fact]
		public void AChildSiteIsReachedUnderTheSchemeItTakesWithTheUsersDomain()
		{
			var uriHandler = new UriHandler(new Options(), new NoHttp());
			var secure = new ConnectionInfo(Guid.NewGuid(), new Uri("http://127.0.0.1/"), ConnectionAuthenticationType.Basic,
				new NetworkCredential(@"SITE\jane", "s3cret"), new Server { Secure = true }, uriHandler);

			Assert.True(secure.UseSecureConnection);
			Assert.Equal("https://127.0.0.1/", secure.ServerAddress.ToString());
			Assert.Equal("SITE", secure.DomainName);
			Assert.Equal(@"SITE\jane", secure.UserDomainName);
			Assert.NotEqual("s3cret", secure.EncryptedPassword);
			Assert.Equal("s3cret", secure.Password);

			// Here the domain is given apart from the user name, and UserDomainName joins the two
			// as CORP\jane.
			var plain = new ConnectionInfo(Guid.NewGuid(), new Uri("https://127.0.0.1:8443/"), ConnectionAuthenticationType.Basic,
				new NetworkCredential("jane", "s3cret", "CORP"), new Server(), uriHandler);

			Assert.False(plain.UseSecureConnection);
			Assert.Equal("http://127.0.0.1:8443/", plain.ServerAddress.ToString());
			Assert.Equal(@"CORP\jane", plain.UserDomainName);
		}
	}
}
