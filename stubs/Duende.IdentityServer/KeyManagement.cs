// Stand-in for Duende IdentityServer's signing-key types: the key containers, the serialized form
// kept in the operational store, the EF key store and a key protector. The protector writes the
// key parameters as plain JSON (no data protection), and keys are not rotated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using Duende.IdentityServer.EntityFramework.DbContexts;
using Duende.IdentityServer.EntityFramework.Entities;
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Services.KeyManagement;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;

namespace Duende.IdentityServer.Services.KeyManagement
{
    public abstract class KeyContainer
    {
        protected KeyContainer(string id, string algorithm, DateTime created)
        {
            Id = id;
            Algorithm = algorithm;
            Created = created;
        }

        public string Id { get; set; }
        public string Algorithm { get; set; }
        public DateTime Created { get; set; }

        public abstract AsymmetricSecurityKey ToSecurityKey();
    }

    public class RsaKeyContainer : KeyContainer
    {
        public RsaKeyContainer(RsaSecurityKey key, string algorithm, DateTime created)
            : base(key.KeyId, algorithm, created)
        {
            Parameters = key.Rsa?.ExportParameters(true) ?? key.Parameters;
        }

        public RSAParameters Parameters { get; }

        public override AsymmetricSecurityKey ToSecurityKey() => new RsaSecurityKey(Parameters) { KeyId = Id };
    }

    public interface ISigningKeyProtector
    {
        SerializedKey Protect(KeyContainer key);
        KeyContainer Unprotect(SerializedKey key);
    }

    /// <summary>Serializes an RSA key container's parameters as JSON, unprotected.</summary>
    public class SigningKeyProtector : ISigningKeyProtector
    {
        public SerializedKey Protect(KeyContainer key)
        {
            // The cast throws InvalidCastException for any container that is not an RSA one,
            // whereas Duende's protector also handles EC keys.
            var p = ((RsaKeyContainer)key).Parameters;
            var data = new[] { p.Modulus, p.Exponent, p.D, p.P, p.Q, p.DP, p.DQ, p.InverseQ };
            return new SerializedKey
            {
                Version = 1,
                Id = key.Id,
                Created = key.Created,
                Algorithm = key.Algorithm,
                Data = JsonSerializer.Serialize(data),
                DataProtected = false
            };
        }

        public KeyContainer Unprotect(SerializedKey key)
        {
            // Data is always parsed as plain JSON, whatever DataProtected and IsX509Certificate
            // say, whereas Duende unprotects data marked as protected before reading it.
            var d = JsonSerializer.Deserialize<byte[][]>(key.Data);
            var parameters = new RSAParameters { Modulus = d[0], Exponent = d[1], D = d[2], P = d[3], Q = d[4], DP = d[5], DQ = d[6], InverseQ = d[7] };
            return new RsaKeyContainer(new RsaSecurityKey(parameters) { KeyId = key.Id }, key.Algorithm, key.Created);
        }
    }
}

namespace Duende.IdentityServer.Models
{
    public class SerializedKey
    {
        public int Version { get; set; }
        public string Id { get; set; }
        public DateTime Created { get; set; }
        public string Algorithm { get; set; }
        public bool IsX509Certificate { get; set; }
        public string Data { get; set; }
        public bool DataProtected { get; set; }
    }
}

namespace Duende.IdentityServer.Stores
{
    using Duende.IdentityServer.Models;

    /// <summary>
    /// Duende's interface also has DeleteKeyAsync for removing retired keys; this one only loads
    /// and stores.
    /// </summary>
    public interface ISigningKeyStore
    {
        Task<IEnumerable<SerializedKey>> LoadKeysAsync();
        Task StoreKeyAsync(SerializedKey key);
    }
}

namespace Duende.IdentityServer.EntityFramework.Stores
{
    using Duende.IdentityServer.Models;
    using Duende.IdentityServer.Stores;

    /// <summary>The signing keys in the operational store's Keys table.</summary>
    public class SigningKeyStore : ISigningKeyStore
    {
        private const string Use = "signing";
        private readonly PersistedGrantDbContext _context;

        public SigningKeyStore(PersistedGrantDbContext context)
        {
            _context = context;
        }

        public async Task<IEnumerable<SerializedKey>> LoadKeysAsync()
        {
            var keys = await _context.Keys.Where(k => k.Use == Use).AsNoTracking().ToListAsync();
            return keys.Select(k => new SerializedKey
            {
                Id = k.Id, Version = k.Version, Created = k.Created, Algorithm = k.Algorithm,
                IsX509Certificate = k.IsX509Certificate, Data = k.Data, DataProtected = k.DataProtected
            }).ToList();
        }

        public async Task StoreKeyAsync(SerializedKey key)
        {
            _context.Keys.Add(new Key
            {
                Id = key.Id, Version = key.Version, Created = key.Created, Use = Use, Algorithm = key.Algorithm,
                IsX509Certificate = key.IsX509Certificate, Data = key.Data, DataProtected = key.DataProtected
            });
            await _context.SaveChangesAsync();
        }
    }
}
