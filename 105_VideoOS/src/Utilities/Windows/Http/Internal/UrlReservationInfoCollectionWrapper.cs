/*
 * Translates a URL reservation between UrlAclInfo, a prefix plus SDDL, and a read-only collection
 * of managed access control entries. The constructor parses the prefix and the SDDL's DACL into
 * one entry per ACE, in order, and exposes them through Count, the indexer and enumeration. The
 * static ToUrlAclInfo does the reverse, building a DACL of allow ACEs and rendering it back to
 * SDDL. HttpSysConfig uses the constructor when reading reservations and ToUrlAclInfo when writing
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

namespace VideoOS.Utilities.Windows.Http.Internal
{
    internal class UrlReservationInfoCollectionWrapper : IUrlReservationInfoCollection, IEnumerable<UrlReservationAccessControlEntry>, IEnumerable
    {
        public UrlReservationInfoCollectionWrapper(UrlAclInfo urlAclInfo)
        {
            if (urlAclInfo == null) { throw new ArgumentNullException("urlAclInfo"); }
            // RawSecurityDescriptor needs an SDDL string, so null or empty permissions fail here
            // with a clear message.
            if (string.IsNullOrEmpty(urlAclInfo.Permissions)) { throw new ArgumentException("Missing permissions on the URL ACL object.", "urlAclInfo"); }

            this.UrlReservation = UrlPrefix.Parse(urlAclInfo.UrlPrefix);
            var sd = new RawSecurityDescriptor(urlAclInfo.Permissions);

            List<UrlReservationAccessControlEntry> aces = new List<UrlReservationAccessControlEntry>(sd.DiscretionaryAcl.Count);
            // Cast<KnownAce> throws InvalidCastException if the DACL holds a custom ACE, which is
            // not a KnownAce.
            foreach (KnownAce ace in sd.DiscretionaryAcl.Cast<KnownAce>())
            {
                var sid = ace.SecurityIdentifier;
                // ACEs other than allow ACEs, such as deny ACEs, keep their identity but get a
                // mask of 0, so the entry count and order still match the DACL.
                var accessMask = ((AceType)ace.AceType) == AceType.AccessAllowed ? ((AccessMask)ace.AccessMask) : 0;
                aces.Add(new UrlReservationAccessControlEntry(sid, accessMask));
            }
            this.Access = aces.ToArray();
        }
    

        public IEnumerator<UrlReservationAccessControlEntry> GetEnumerator()
        {
            foreach (var item in Access)
            {
                yield return item;
            }
        }

        /// <summary>
        /// The entries array must be non-null; HttpSysConfig checks that it is non-null and
        /// non-empty before calling this.
        /// </summary>
        public static UrlAclInfo ToUrlAclInfo(UrlPrefix prefix, UrlReservationAccessControlEntry[] accessControlEntries)
        {
            var acl = new RawAcl(RawAcl.AclRevision, accessControlEntries.Length);
            var auditFlags = new byte[0];

            for (int i = 0; i < accessControlEntries.Length; i++)
            {
                // Inserting at index i keeps the input order, and each entry becomes a
                // non-callback allow ACE with empty opaque data.
                acl.InsertAce(
                    i,
                    new CommonAce(AceFlags.None, AceQualifier.AccessAllowed,
                                  (int)accessControlEntries[i].PermissionFlags,
                                  accessControlEntries[i].Identity, false, auditFlags));
            }

            // Only the DACL is present, so the SDDL taken from the Access section holds just the
            // permissions.
            var sd = new RawSecurityDescriptor(
                                ControlFlags.DiscretionaryAclPresent,
                                owner: null,
                                group: null,
                                systemAcl: null,
                                discretionaryAcl: acl);

            return new UrlAclInfo(prefix.ToString(), sd.GetSddlForm(AccessControlSections.Access));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public UrlPrefix UrlReservation { get; }
        public int Count { get { return Access.Length; } }
        public UrlReservationAccessControlEntry this[int index] { get { return Access[index]; } }
        /// <summary>
        /// Filled once by the constructor; the indexer throws IndexOutOfRangeException outside
        /// 0..Count-1.
        /// </summary>
        private UrlReservationAccessControlEntry[] Access { get; }
    }
}
