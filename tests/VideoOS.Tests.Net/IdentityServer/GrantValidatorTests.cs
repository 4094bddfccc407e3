/*
 * Posts password grants for the seeded VmsClient to the identity server's token endpoint through
 * IdentityServerHost. It checks the error_code the grant validator adds next to OAuth's
 * invalid_grant. A user is created through VmsUserManager in its own DI scope. Wrong passwords are
 * then refused until lockout, after which even the right password is refused.
 */
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Repositories;
using Xunit;

namespace VideoOS.Tests.IdentityServer
{
	/// <summary>
	/// The grant validators as the token endpoint calls them for the seeded clients.
	/// </summary>
	public class GrantValidatorTests
	{
		private static async Task<JsonElement> ReadAsync(System.Net.Http.HttpResponseMessage response) =>
			JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

		[Fact]
		public async Task WrongPasswordIsRefusedAsInvalidCredentialsUntilTheUserIsLockedOut()
		{
			using var host = new IdentityServerHost();
			// The user manager is resolved inside a scope that ends once the user exists.
			using (var scope = host.Services.CreateScope())
			{
				var users = scope.ServiceProvider.GetRequiredService<VmsUserManager>();
				var created = await users.CreateAsync(new VmsUser { UserName = "operator" }, "Str0ng!Password");
				Assert.True(created.Succeeded);
			}

			// Five failed attempts lock the account (the default MaxFailedAccessAttempts).
			for (var attempt = 1; attempt <= 5; attempt++)
			{
				var response = await host.PostTokenAsync(("grant_type", "password"), ("client_id", "VmsClient"), ("username", "operator"), ("password", "wrong"));
				var body = await ReadAsync(response);
				Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
				Assert.Equal("invalid_grant", body.GetProperty("error").GetString());
				// Attempts 1 to 4 report InvalidCredentials. The fifth reaches the limit and
				// already reports LockedOut.
				Assert.Equal(attempt < 5 ? "InvalidCredentials" : "LockedOut", body.GetProperty("error_code").GetString());
			}

			// The correct password after lockout still reports LockedOut rather than getting a
			// token.
			var locked = await ReadAsync(await host.PostTokenAsync(("grant_type", "password"), ("client_id", "VmsClient"), ("username", "operator"), ("password", "Str0ng!Password")));
			Assert.Equal("LockedOut", locked.GetProperty("error_code").GetString());
		}
	}
}
