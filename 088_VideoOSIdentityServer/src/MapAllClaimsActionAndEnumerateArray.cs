/*
 * Turns every top-level property of a JSON user object into string-typed claims on the identity:
 * one claim per array element and one per other value, skipping any type and value pair the
 * identity already holds.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication.OAuth.Claims;
using System.Text.Json;

namespace VideoOS.IdentityServer
{
	public class MapAllClaimsActionAndEnumerateArray : ClaimAction
	{
		public MapAllClaimsActionAndEnumerateArray() : base("All", "http://www.w3.org/2001/XMLSchema#string")
		{
		}

		public override void Run(JsonElement userData, ClaimsIdentity identity, string issuer)
		{
			foreach (JsonProperty property in userData.EnumerateObject())
			{
				if (property.Value.ValueKind == JsonValueKind.Array)
				{
					foreach (JsonElement element in property.Value.EnumerateArray())
					{
						// String elements give their unquoted text, while objects, arrays and
						// numbers give their raw JSON text.
						string arrayElement = element.ToString();
						AddClaimIfNotDuplicate(identity, issuer, property.Name, arrayElement);
					}
				}
				else
				{
					string value = property.Value.ToString();
					AddClaimIfNotDuplicate(identity, issuer, property.Name, value);
				}
			}
		}

		private static void AddClaimIfNotDuplicate(ClaimsIdentity identity, string issuer, string type, string claimValue)
		{
			// Type and value are matched ordinally, so "Admin" and "admin" become separate claims.
			var duplicate = identity.FindFirst(c => string.Equals(c.Type, type, System.StringComparison.Ordinal) && string.Equals(c.Value, claimValue, System.StringComparison.Ordinal)) != null;

            if (!duplicate)
            {
				identity.AddClaim(new Claim(type, claimValue, "http://www.w3.org/2001/XMLSchema#string", issuer));
			}
		}
	}
}
