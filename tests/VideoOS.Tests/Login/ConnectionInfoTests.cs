using System;
using System.Net;
using VideoOS.Common;
using VideoOS.Common.Login;
using Xunit;

namespace VideoOS.Tests.Login
{
	public class ConnectionInfoTests
	{
		private static readonly Uri Server = new Uri("http://127.0.0.1/");

		[Fact]
		public void WindowsSignInSplitsDomainFromUserAndKeepsThePasswordProtected()
		{
			var info = new ConnectionInfo(Guid.NewGuid(), Server, AuthenticationType.Windows, new NetworkCredential(@"SITE\jane", "s3cret"));

			Assert.Equal("SITE", info.DomainName);
			Assert.Equal("jane", info.UserName);
			Assert.NotEqual("s3cret", info.EncryptedPassword);
			// The credentials return the split user and domain and the original password.
			NetworkCredential credential = info.Credentials.GetCredential(Server, "Negotiate");
			Assert.Equal("jane", credential.UserName);
			Assert.Equal("SITE", credential.Domain);
			Assert.Equal("s3cret", credential.Password);
		}

		[Fact]
		public void UserNameWithTwoDomainPartsIsRefused()
		{
			Assert.Throws<UIConnectionInfoException>(() =>
				new ConnectionInfo(Guid.NewGuid(), Server, AuthenticationType.Windows, new NetworkCredential(@"A\B\jane", "s3cret")));
		}
	}
}
