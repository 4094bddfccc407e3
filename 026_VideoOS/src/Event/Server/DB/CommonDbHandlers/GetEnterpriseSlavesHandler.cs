/*
 * Loads enterprise slave server settings for a role by running the Central.GetEnterpriseSlaves
 * stored procedure and folding its rows, each carrying one security attribute, into one
 * EnterpriseSlave per server and role. Rows are grouped in a two-level dictionary keyed by server
 * id and then role id, so later rows for the same pair keep updating the same object. Windows
 * account rows are resolved through Active Directory, and ParseIdentityType translates the
 * identity type found there. After all rows are read, each slave is marked Valid when it has
 * credentials and an address, and only enabled slaves are returned.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

using VideoOS.EventServer.Utils;

using VideoOS.Management.Common;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;

using System.Text;
using System.Globalization;

using InternalSID = VideoOS.EventServer.Common.Domain.UserValidation.InternalSID;
namespace VideoOS.Event.Server.DB.CommonDbHandlers
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    public class GetEnterpriseSlavesHandler
    {   public virtual EnterpriseSlave[] GetEnterpriseSlaves(Guid IDRole)
        {
        // Maps server id to role id to slave. The object is created on the first row for a pair,
        // and every later row for that pair fills in more of its fields.
        Dictionary<Guid, Dictionary<Guid, EnterpriseSlave>> reads =
            new Dictionary<Guid, Dictionary<Guid, EnterpriseSlave>>();

        using (SqlConnection connection = DBConnectionManager.OpenConnection())
        {
            // A broken or closed connection raises an exception instead of returning an empty
            // result, so a caller can tell a fault apart from having no slaves.
            if (connection.State != ConnectionState.Broken &&
                connection.State != ConnectionState.Closed)
            {
                SqlCommand command =
                    new SqlCommand("[Central].[GetEnterpriseSlaves]", connection);
                command.CommandType = CommandType.StoredProcedure;
                SqlParameter[] _parms = {
                                            new SqlParameter("@IDRole", SqlDbType.UniqueIdentifier)
                                            };
                // This role id is only passed to the procedure. Slaves are keyed by the IDRole
                // that each returned row carries.
                _parms[0].Value = IDRole;
                command.Parameters.AddRange(_parms);

                try
                {
                    // Failures while opening or advancing the reader go to the outer catch. That
                    // catch logs the message and then throws a generic exception that does not
                    // include it.
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                    Guid ServerId = Guid.Empty;
                    string SecurityAttributeID = null;
                    string Value = null;
                    Dictionary<Guid, EnterpriseSlave> roleEnterpriseSlaweReads;
                    while (reader.Read())
                    {
                        // A failure inside one row is logged and only that row is skipped. A slave
                        // already added for the pair stays in the result with whatever fields
                        // earlier rows set.
                        try
                        {
                            // These are reset at the top of every row so that a NULL column never
                            // keeps the previous row's value.
                            ServerId = Guid.Empty;
                            SecurityAttributeID = null;
                            Value = null;
                            Guid ItemRoleId = Guid.Empty;

                            if (reader.IsDBNull(reader.GetOrdinal("IDEnterpriseServer")) == false)
                            {
                                ServerId = new Guid(reader.GetString(reader.GetOrdinal("IDEnterpriseServer")));
                            }
                            if (reader.IsDBNull(reader.GetOrdinal("SecurityAttributeID")) == false)
                            {
                                SecurityAttributeID = reader.GetString(reader.GetOrdinal("SecurityAttributeID"));
                            }
                            if (reader.IsDBNull(reader.GetOrdinal("Value")) == false)
                            {
                                Value = reader.GetString(reader.GetOrdinal("Value"));
                            }
                            if (reader.IsDBNull(reader.GetOrdinal("IDRole")) == false)
                            {
                                ItemRoleId = new Guid(reader.GetString(reader.GetOrdinal("IDRole")));
                            }

                            // Rows without a server id or a role id cannot be keyed, so they are
                            // dropped without logging.
                            if (ServerId.Equals(Guid.Empty) || ItemRoleId.Equals(Guid.Empty))
                                continue;

                            EnterpriseSlave toBeUpdated = null;
                            // The first row for a server creates both the inner dictionary and the
                            // slave. Enabled and Valid start as false, so a slave that never gets
                            // an enabled row is filtered out at the end.
                            if (reads.TryGetValue(ServerId, out roleEnterpriseSlaweReads) == false)
                            {
                                roleEnterpriseSlaweReads = new Dictionary<Guid, EnterpriseSlave>();
                                reads.Add(ServerId, roleEnterpriseSlaweReads);
                                toBeUpdated = new EnterpriseSlave()
                                {
                                    ServerId = ServerId,
                                    RoleId = ItemRoleId,
                                    Enabled = false,
                                    Valid = false
                                };
                                roleEnterpriseSlaweReads.Add(ItemRoleId, toBeUpdated);
                            }
                            else
                            {
                                // The server is already known but this role is new, so one server
                                // can appear once for each role in the result.
                                if (roleEnterpriseSlaweReads.TryGetValue(ItemRoleId, out toBeUpdated) == false)
                                {
                                    toBeUpdated = new EnterpriseSlave()
                                    {
                                        ServerId = ServerId,
                                        RoleId = ItemRoleId,
                                        Enabled = false,
                                        Valid = false
                                    };
                                    roleEnterpriseSlaweReads.Add(ItemRoleId, toBeUpdated);
                                }
                            }

                            if (toBeUpdated != null)
                            {
                                // The address is read again on every row, and Addresses only ever
                                // holds one URI. An address that Uri cannot parse throws, which
                                // skips the rest of this row and leaves the earlier address in
                                // place.
                                if (reader.IsDBNull(reader.GetOrdinal("Address")) == false)
                                {
                                    string Address = reader.GetString(reader.GetOrdinal("Address"));
                                    if (Address == null)
                                        throw new Exception(string.Format(CultureInfo.InvariantCulture, "Invalid empty address, skipping enterprise slave: {0}.", toBeUpdated.ServerId));
                                    try
                                    {
                                        toBeUpdated.Addresses = new Uri[] { new Uri(Address) };
                                    }
                                    catch (Exception)
                                    {
                                        throw new Exception(string.Format(CultureInfo.InvariantCulture, "Invalid address, skipping enterprise slave: {0}.", Address));
                                    }
                                }

                                if (reader.IsDBNull(reader.GetOrdinal("Name")) == false)
                                {
                                    toBeUpdated.ServerName = reader.GetString(reader.GetOrdinal("Name"));
                                }

                                // Each row sets one attribute. A Windows account name is a
                                // distinguished name: it is turned into a SID, and the SID into a
                                // directory identity that fills the UserId. A blank SID or a
                                // missing identity aborts the row.
                                if (SecurityAttributeID.Equals("ENTERPRISESERVERWINDOWSACCOUNTNAME"))
                                {
                                    string sid = ActiveDirectory.IdentityAccessor.GetSidFromDistinguishedName(Value);
                                    string serverName = ServerId.ToString();
                                    // The host only goes into the log text. When no address has
                                    // been read yet, the server id is shown instead.
                                    if (toBeUpdated.Addresses != null && toBeUpdated.Addresses.Length > 0)
                                    {
                                        serverName = toBeUpdated.Addresses[0].Host;
                                    }

                                    if (string.IsNullOrWhiteSpace(sid))
                                        throw new Exception(string.Format(CultureInfo.InvariantCulture, "Invalid empty sid, skipping enterprise slave: {0}.", serverName));
                                    Identity identity = ActiveDirectory.IdentityAccessor.ReadIdentityFromSource(sid);

                                    if (identity == null)
                                        throw new Exception(string.Format(CultureInfo.InvariantCulture, "Invalid null identity, skipping enterprise slave: {0}.", serverName));

                                    UserIdType identityType = ParseIdentityType(identity.Type);

                                    // UserId is created by whichever credential row arrives first,
                                    // so name rows and password rows may come in any order. A
                                    // later name row overwrites Name and Sid.
                                    if (toBeUpdated.UserId == null)
                                    {
                                        toBeUpdated.UserId = new UserId();
                                    }
                                    // For example, domain EXAMPLE and account svc give the name
                                    // EXAMPLE/svc.
                                    toBeUpdated.UserId.Name = identity.Domain + "/" + identity.AccountName;
                                    toBeUpdated.UserId.Sid = identity.Sid;
                                    toBeUpdated.UserId.Deleted = identity.Deleted;
                                    toBeUpdated.UserId.Description = identity.Description;
                                    toBeUpdated.UserId.DisplayName = identity.DisplayName;
                                    toBeUpdated.UserId.DistinguishedName = identity.DistinguishedName;
                                    toBeUpdated.UserId.MemberOf = identity.MemberOf;
                                    toBeUpdated.UserId.Members = identity.Members;
                                    toBeUpdated.UserId.Type = identityType;
                                }
                                else if (SecurityAttributeID.Equals("ENTERPRISESERVERWINDOWSACCOUNTPASSWORD"))
                                {
                                    if (toBeUpdated.UserId == null)
                                    {
                                        toBeUpdated.UserId = new UserId();
                                    }
                                    toBeUpdated.UserId.Password = Value;
                                }
                                else if (SecurityAttributeID.Equals("ENTERPRISESERVERUSERNAME"))
                                {
                                    // A basic user has no directory entry. Its SID is derived from
                                    // the name, and its Guid is left empty.
                                    if (toBeUpdated.UserId == null)
                                    {
                                        toBeUpdated.UserId = new UserId();
                                    }
                                    toBeUpdated.UserId.Name = Value;
                                    toBeUpdated.UserId.Sid = Utils.InternalSID.CreateBasicUserInternalSid(Value);
                                    toBeUpdated.UserId.Deleted = false;
                                    toBeUpdated.UserId.DisplayName = Value;
                                    toBeUpdated.UserId.Type = UserIdType.BasicUser;
                                    toBeUpdated.UserId.Guid = System.Guid.Empty;
                                }
                                else if (SecurityAttributeID.Equals("ENTERPRISESERVERPASSWORD"))
                                {
                                    if (toBeUpdated.UserId == null)
                                    {
                                        toBeUpdated.UserId = new UserId();
                                    }
                                    toBeUpdated.UserId.Password = Value;
                                }
                                else if (SecurityAttributeID.Equals("ENTERPRISESERVERENABLED"))
                                {
                                    // Only the text true, in any letter case, enables the slave.
                                    // For example, True enables it, while 1 or yes leave it
                                    // disabled.
                                    toBeUpdated.Enabled = Value.ToLower(CultureInfo.InvariantCulture).Equals("true");
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Loggers.Log.Error("GetEnterpriseSlavesHandler", "Getting enterprise slaves from database failed. Exception: " + e.Message);
                        }
                    }
                    }
                }
                catch (Exception e)
                {
                    Loggers.Log.Error("GetEnterpriseSlavesHandler", "Getting enterprise slaves from database failed. Exception: " + e.Message);
                    throw new Exception("Getting enterprise slaves failed.");
                }
            }
            else
            {
                throw new Exception("Database connection fault.");
            }
        }

        // Flatten results to ready to use format
        List<EnterpriseSlave> entserpirseLevelread = new List<EnterpriseSlave>();
        // Flattens the dictionaries into one list with an entry for each server and role pair. The
        // order follows dictionary enumeration.
        foreach (Dictionary<Guid, EnterpriseSlave> roleReads in reads.Values)
        {
            foreach (EnterpriseSlave ent in roleReads.Values)
            {
                entserpirseLevelread.Add(ent);
            }
        }

        entserpirseLevelread.ForEach(x =>
        {
            // Valid only records whether a name, a password and an address are all present. It
            // does not filter anything, so enabled but invalid slaves are still returned for the
            // caller to check.
            x.Valid = (x.UserId != null &&
            !string.IsNullOrWhiteSpace(x.UserId.Name) &&
            !string.IsNullOrWhiteSpace(x.UserId.Password) &&
            x.Addresses != null);
        });

        // Only slaves set enabled by an ENTERPRISESERVERENABLED row are returned. If there are
        // none, the result is an empty array.
        return entserpirseLevelread.FindAll(x => x.Enabled).ToArray();
      }
    /// <summary>
    /// Maps each directory identity type to the UserId type of the same name. Any other value
    /// becomes UnknownIdentityType.
    /// </summary>
    private UserIdType ParseIdentityType(IdentityType identityType)
    {
        switch (identityType)
        {
            case IdentityType.InvalidIdentity:
                return UserIdType.InvalidIdentity;
            case IdentityType.Role:
                return UserIdType.Role;
            case IdentityType.UnknownIdentityType:
                return UserIdType.UnknownIdentityType;
            case IdentityType.WindowsGroup:
                return UserIdType.WindowsGroup;
            case IdentityType.WindowsUser:
                 return UserIdType.WindowsUser;
            default:
                return UserIdType.UnknownIdentityType;
        }
      }
    }
   
    /// <summary>
    /// Describes one enterprise slave as seen for one role: where to reach it, which credentials to
    /// use, and whether it is enabled and complete.
    /// </summary>
    public class EnterpriseSlave
    {
        public virtual Guid ServerId { get; set; }
        public virtual bool Enabled { get; set; }
        public virtual bool Valid { get; set; }
        public virtual Uri[] Addresses { get; set; }
        public virtual UserId UserId { get; set; }
        public virtual string ServerName { get; set; }
        public virtual Guid RoleId { get; set; }
    }

}
