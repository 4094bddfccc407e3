/*
 * Keeps an in-memory copy of authorization data and loads it from one configuration item whose
 * Kind and ObjectId are AuthenticationId. The data covers action lists per class, registered
 * objects with optional parents, per-object and per-class permissions by identity, local group
 * membership and general rights. Fetch parses that item's XML properties into the dictionaries
 * under _lockObject, and Flush writes the same XML shapes back when SecurityAccess.Dirty is set in
 * the Administration environment. Permission queries upper-case identities, check general rights
 * first, then object entries, then class entries, then walk to a parent of the same class.
 * Initialize must run before queries, and Logoff clears the cached user and the change
 * subscription.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Security.Principal;
using System.Collections.ObjectModel;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util.ImageServer;
using System.Linq;

namespace VideoOS.Platform.Util.Security
{
    /// <summary>
    /// Client connected to the build-in Authorization Server
    /// </summary>
    internal class SecurityClientXPE : SecurityClientBase
    {
        /// <summary>
        /// Passed as every Guid argument of GetItemConfiguration, set as the FQID Kind and ObjectId
        /// of an item created in Flush, and matched against RelatedFQID.Kind in
        /// ConfigChangedHandler to decide whether to re-fetch.
        /// </summary>
        internal static Guid AuthenticationId = new Guid("CCFA5D94-F8DE-469A-B606-C216530BFC49");
        private ConnectionSettings _connectionSettings;
        /// <summary>
        /// Upper-cased identity of the logged-in user, filled lazily by CurrentSID; null means not
        /// yet resolved, and Logoff resets it so the next access resolves again.
        /// </summary>
        private string _currentSID = null;
        /// <summary>
        /// Upper-cased server groups of the current user plus the local group ids whose member list
        /// contains the user; filled together with _currentSID and set to null by Logoff, so
        /// readers check for null.
        /// </summary>
        private List<string> _currentSIDGroups = new List<string>();
        /// <summary>
        /// Registration token returned by RegisterReceiver, kept so Logoff can unregister the
        /// handler.
        /// </summary>
        private object _configChangedIndication = null;

        // Cache of authentication data
        private Dictionary<string, string[]> _classIds = new Dictionary<string, string[]>();
        /// <summary>
        /// Registered objects keyed by object id as given, case-sensitive; ParentObjectId links
        /// drive cascade removal and permission inheritance.
        /// </summary>
        private Dictionary<string, ObjectInstance> _objects = new Dictionary<string, ObjectInstance>();
        /// <summary>
        /// Outer key is an object id, or a lower-cased class id for class-wide entries; inner key
        /// is an upper-cased identity; value is the permitted action ids. Example: an object of
        /// class "ABC" has its class-wide entries read from key "abc".
        /// </summary>
        private Dictionary<string, Dictionary<string, List<string>>> _permissions = new Dictionary<string, Dictionary<string, List<string>>>();
        /// <summary>
        /// Keys and members are upper-cased by Fetch and SetGroupMembers, so Contains checks with
        /// upper-cased SIDs match.
        /// </summary>
        private Dictionary<string, List<string>> _groupMembers = new Dictionary<string, List<string>>(); // member identities by group
        /// <summary>
        /// General rights per upper-cased identity; the right "managementaccess" grants every
        /// action on every object in IsActionIdList and QueryAccessControlList.
        /// </summary>
        private Dictionary<string, List<string>> _generalPermissions = new Dictionary<string, List<string>>();
        /// <summary>
        /// Guards the cache dictionaries; Fetch swaps them under this lock, and the recursive
        /// unregister relies on Monitor locks being re-entrant for the same thread.
        /// </summary>
        private object _lockObject = new object();
        /// <summary>
        /// String form of the built-in Administrators group SID, upper-cased; membership in it
        /// passes CheckPermission and makes IsMember report the administrator role.
        /// </summary>
        private string _adminSID = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null).Value.ToUpper();

        /// <summary>
        /// Only stores the settings; nothing is loaded until Initialize calls Fetch.
        /// </summary>
        internal SecurityClientXPE(ConnectionSettings connectionSettings)
        {
            _connectionSettings = connectionSettings;
        }
        internal override string ServiceName { get { return "XPE-Build-in"; } }

        /// <summary>
        /// Clears four caches and then lets Fetch load from configuration; _generalPermissions is
        /// left for Fetch, which replaces it only when the item exists.
        /// </summary>
        internal override void Initialize()
        {
            _classIds = new Dictionary<string, string[]>();
            _objects = new Dictionary<string, ObjectInstance>();
            _permissions = new Dictionary<string, Dictionary<string, List<string>>>();
            _groupMembers = new Dictionary<string, List<string>>();

            Fetch();
            // Outside the Administration environment, server-side changes must reach this cache,
            // so the change service is switched on and the handler subscribed; the returned token
            // is kept for Logoff.
            if (EnvironmentManager.Instance.EnvironmentType != EnvironmentType.Administration)
            {
                EnvironmentManager.Instance.EnableConfigurationChangedService = true;
                _configChangedIndication = EnvironmentManager.Instance.RegisterReceiver(
                    ConfigChangedHandler,
                    new MessageIdFilter("Server.ConfigurationChangedIndication"));
            }
        }

        /// <summary>
        /// Reloads the whole cache only for change indications whose RelatedFQID kind is
        /// AuthenticationId; every other indication is ignored, and null is returned in all cases.
        /// </summary>
        private object ConfigChangedHandler(Message message, FQID sender, FQID related)
        {
            if (message.RelatedFQID != null && message.RelatedFQID.Kind == AuthenticationId)
                Fetch();

            return null;
        }

        /// <summary>
        /// Resolves the user once per login: reads the cached login settings for this server,
        /// upper-cases the user identity and the MemberOf groups, and adds each local group from
        /// _groupMembers that lists the user. If login settings or UserInformation are missing, it
        /// returns null and retries on the next access. Group membership is captured at that first
        /// resolution, and a later Fetch does not recompute it until Logoff resets _currentSID.
        /// </summary>
        private string CurrentSID
        {
            get
            {
                if (_currentSID == null)
                {
                    LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(_connectionSettings.ServerId);
                    if (loginSettings != null)
                    {
                        UserIdentification userInfo = loginSettings.UserInformation;
                        if (userInfo != null)
                        {
                            _currentSID = loginSettings.UserIdentity.ToUpper();
                            _currentSIDGroups = new List<string>();
                            foreach (string userGroup in userInfo.MemberOf)
                            {
                                _currentSIDGroups.Add(userGroup.ToUpper());
                            }

                            // XPE special - extra local groups
                            foreach (string groupId in _groupMembers.Keys)
                            {
                                // Local groups are matched against the upper-cased SID, which
                                // works because Fetch and SetGroupMembers store members
                                // upper-cased.
                                if (_groupMembers[groupId].Contains(_currentSID))
                                    _currentSIDGroups.Add(groupId);
                            }
                        }
                    }
                }
                return _currentSID;
            }
        }

        /// <summary>
        /// Build-in Authorization Server fetch
        /// </summary>
        private void Fetch()
        {
            // Loads the authorization item for this server; if none is found, the caches stay as
            // they were.
            Item item = Configuration.Instance.GetItemConfiguration(_connectionSettings.ServerId, AuthenticationId, AuthenticationId, AuthenticationId);
            if (item != null)
            {
                // All five caches are replaced with empty ones under the lock before parsing, so
                // locked readers never see old and new entries mixed. A parse error or a duplicate
                // key stops parsing at that point: entries read so far stay, later sections stay
                // empty, and the exception goes to the environment's exception handler.
                lock (_lockObject)
                {
                    _classIds = new Dictionary<string, string[]>();
                    _objects = new Dictionary<string, ObjectInstance>();
                    _permissions = new Dictionary<string, Dictionary<string, List<string>>>();
                    _groupMembers = new Dictionary<string, List<string>>();
                    _generalPermissions = new Dictionary<string, List<string>>();

                    try
                    {
                        // classes
                        string xml = item.Properties["CLASSES"];
                        // One XmlDocument is reused; assigning InnerXml replaces its content for
                        // each section.
                        XmlDocument doc = new XmlDocument();
                        doc.InnerXml = xml;
                        foreach (XmlNode classNode in doc.SelectNodes("classes/class")) // supported classes
                        {
                            // The leading text node holds the class id and each <a> child an
                            // action id, the shape Flush writes:
                            // <class>X<a>A1</a><a>A2</a></class> gives X -> [A1, A2]. Class ids
                            // are stored as written, and a repeated id makes Add throw.
                            string classId = classNode.FirstChild.InnerText; // the class
                            List<string> actions = new List<string>();
                            foreach (XmlNode actionNode in classNode.SelectNodes("a"))
                                actions.Add(actionNode.InnerText); // actions
                            _classIds.Add(classId, actions.ToArray());
                        }

                        // Objects
                        xml = item.Properties["OBJECTS"];
                        doc.InnerXml = xml;
                        foreach (XmlNode objectNode in doc.SelectNodes("objects/object"))
                        {
                            // Object id comes from the leading text and class from the <class>
                            // child; <parent> is optional, and a missing one leaves ParentObjectId
                            // null, which stops inheritance.
                            string objectId = objectNode.FirstChild.InnerText;
                            string classId = objectNode.SelectSingleNode("class").InnerText;
                            string parentId = null;
                            XmlNode parent = objectNode.SelectSingleNode("parent");
                            if (parent != null)
                                parentId = parent.InnerText; // item/object/parent

                            // A repeated object id makes Add throw and ends the parse.
                            _objects.Add(objectId, new ObjectInstance { ClassId = classId, ObjectId = objectId, ParentObjectId = parentId });
                        }

                        // Permissions
                        xml = item.Properties["PERMISSIONS"];
                        doc.InnerXml = xml;
                        foreach (XmlNode permissionNode in doc.SelectNodes("permissions/permission"))
                        {
                            // Each <permission> names an object id or lower-cased class id in its
                            // leading text and holds <SID> children, each with an identity
                            // followed by its <a> actions.
                            string objectId = permissionNode.FirstChild.InnerText;
                            Dictionary<string, List<string>> permissionByObject = new Dictionary<string, List<string>>();
                            foreach (XmlNode identityNode in permissionNode.SelectNodes("SID"))
                            {
                                // Identities are upper-cased so lookups with upper-cased SIDs
                                // match; when one identity appears twice under a permission, only
                                // its first action list is kept.
                                string identity = identityNode.FirstChild.InnerText.ToUpper();
                                List<string> permittedActionIds = new List<string>();
                                foreach (XmlNode actionNode in identityNode.SelectNodes("a"))
                                    permittedActionIds.Add(actionNode.InnerText);
                                if (!permissionByObject.ContainsKey(identity))
                                    permissionByObject.Add(identity, permittedActionIds);
                            }

                            // A repeated object id across <permission> elements makes Add throw
                            // and ends parsing.
                            _permissions.Add(objectId, permissionByObject);
                        }

                        // Apply Security Groups - XPE special extension
                        if (item.Properties.ContainsKey("GROUPS"))
                        {
                            xml = item.Properties["GROUPS"];
                            doc.InnerXml = xml;
                            foreach (XmlNode groupNode in doc.SelectNodes("groups/group"))
                            {
                                // GROUPS is optional; group ids and member identities are both
                                // upper-cased, matching how CurrentSID and IsActionIdList compare
                                // them.
                                string group = groupNode.FirstChild.InnerText.ToUpper();
                                List<string> ids = new List<string>();
                                foreach (XmlNode identityNode in groupNode.SelectNodes("identity"))
                                {
                                    string s = identityNode.FirstChild.InnerText.ToUpper();
                                    ids.Add(s);
                                }

                                _groupMembers.Add(group, ids);
                            }
                        }

                        // RIGHTS is optional; each <right> holds a SID, upper-cased here, and its
                        // <r> right names, stored as written, so the "managementaccess" check is
                        // case-sensitive.
                        if (item.Properties.ContainsKey("RIGHTS"))
                        {
                            xml = item.Properties["RIGHTS"];
                            doc.InnerXml = xml;
                            foreach (XmlNode identityNode in doc.SelectNodes("rights/right"))
                            {
                                string sid = identityNode.FirstChild.InnerText.ToUpper();
                                List<string> rights = new List<string>();
                                foreach (XmlNode rightNode in identityNode.SelectNodes("r"))
                                {
                                    string s = rightNode.FirstChild.InnerText;
                                    rights.Add(s);
                                }

                                _generalPermissions.Add(sid, rights);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EnvironmentManager.Instance.ExceptionHandler("AuthorizationInit", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Flushes the config information to store it.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000")]
        internal override void Flush()
        {
            // Saves only when something changed and only in the Administration environment; in
            // other environments nothing is written. Each section is serialized into its own
            // string in the element shapes Fetch parses.
            if (SecurityAccess.Dirty && EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration)
            {
                // If no item exists yet, a new one named "Authorization" is created on the master
                // site with Kind and ObjectId set to AuthenticationId.
                Item item = Configuration.Instance.GetItemConfiguration(AuthenticationId, AuthenticationId, AuthenticationId);
                if (item == null)
                {
                    // Create in temporary
                    item = new Item(EnvironmentManager.Instance.MasterSite, "Authorization");
                    item.FQID.Kind = AuthenticationId;
                    item.FQID.ObjectId = AuthenticationId;
                }

                // classes
                StringBuilder sb = new StringBuilder();
                XmlTextWriter w = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
                w.WriteStartElement("classes");
                foreach (string classId in _classIds.Keys)
                {
                    w.WriteStartElement("class");
                    w.WriteString(classId);
                    foreach (string a in _classIds[classId])
                        w.WriteElementString("a", a);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                // Closing before reading the builder makes the writer push all its output into it.
                w.Close();
                item.Properties["CLASSES"] = sb.ToString();

                // objects
                sb = new StringBuilder();
                w = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
                w.WriteStartElement("objects");
                foreach (string objectId in _objects.Keys)
                {
                    w.WriteStartElement("object");
                    // Object id is the leading text, with a <class> child and an optional <parent>
                    // child, the same shape Fetch reads.
                    w.WriteString(objectId);
                    w.WriteElementString("class", _objects[objectId].ClassId);
                    if (_objects[objectId].ParentObjectId != null)
                        w.WriteElementString("parent", _objects[objectId].ParentObjectId);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.Close();
                item.Properties["OBJECTS"] = sb.ToString();

                // permissions
                sb = new StringBuilder();
                w = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
                // try/finally closes the writer even if writing throws.
                try
                {
                    w.WriteStartElement("permissions");
                    foreach (string objectId in _permissions.Keys)
                    {
                        w.WriteStartElement("permission");
                        w.WriteString(objectId);
                        Dictionary<string, List<string>> dictionary = _permissions[objectId];
                        foreach (string identityId in dictionary.Keys)
                        {
                            w.WriteStartElement("SID");
                            // Identities are written upper-cased, the form Fetch also produces.
                            w.WriteString(identityId.ToUpper());
                            foreach (string a in dictionary[identityId])
                                w.WriteElementString("a", a);
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                finally
                {
                    w.Close();
                }
                item.Properties["PERMISSIONS"] = sb.ToString();

                // Security Groups
                sb = new StringBuilder();
                w = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
                try
                {
                    w.WriteStartElement("groups");
                    foreach (string groupId in _groupMembers.Keys)
                    {
                        w.WriteStartElement("group");
                        w.WriteString(groupId.ToUpper());
                        foreach (string identityId in _groupMembers[groupId])
                        {
                            w.WriteStartElement("identity");
                            w.WriteString(identityId.ToUpper());
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    item.Properties["GROUPS"] = sb.ToString();
                }
                finally
                {
                    w.Close();
                }

                // Security rights
                sb = new StringBuilder();
                w = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
                try
                {
                    w.WriteStartElement("rights");
                    // Right names are written unchanged, so their casing survives a save and
                    // reload.
                    foreach (string sid in _generalPermissions.Keys)
                    {
                        w.WriteStartElement("right");
                        w.WriteString(sid.ToUpper());
                        foreach (string r in _generalPermissions[sid])
                        {
                            w.WriteStartElement("r");
                            w.WriteString(r);
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    item.Properties["RIGHTS"] = sb.ToString();
                }
                finally
                {
                    w.Close();
                }

                // Stores all five properties in one save call.
                Configuration.Instance.SaveItemConfiguration(AuthenticationId, item);
            }
        }

        /// <summary>
        /// Called when the cache must clear and reload
        /// </summary>
        internal override void Reload()
        {
            // Rebuilds the cache from configuration, replacing in-memory changes not yet flushed
            // when the item is found.
            Fetch();
        }

        /// <summary>
        /// set the identities who is valid for client login
        /// </summary>
        /// <param name="identities">List of SID's</param>
        internal override void CheckIdentities(Collection<string> identities)
        {
            // Drops permission and general-rights entries for identities missing from the given
            // list, comparing upper-cased. Example: with identities ["s-1"], an entry under "S-1"
            // stays and one under "S-2" is removed.
            lock (_lockObject)
            {
                Collection<string> upperIdentities = new Collection<string>();
                foreach (string identity in identities)
                    upperIdentities.Add(identity.ToUpper());
                foreach (string objId in _permissions.Keys)
                {
                    // Removals are collected first because removing from a dictionary while
                    // enumerating its keys throws InvalidOperationException.
                    Collection<string> notValid = new Collection<string>();
                    foreach (string identity in _permissions[objId].Keys)
                    {
                        string upper = identity.ToUpper();
                        if (!upperIdentities.Contains(upper))
                            notValid.Add(identity);
                    }
                    foreach (string notValidId in notValid)
                    {
                        _permissions[objId].Remove(notValidId);
                        // Only object-permission removals set Dirty here, which lets Flush persist
                        // the pruned entries.
                        SecurityAccess.Dirty = true;
                    }
                }
                Collection<string> notValidGen = new Collection<string>();
                foreach (string identity in _generalPermissions.Keys)
                {
                    if (!upperIdentities.Contains(identity.ToUpper()))
                        notValidGen.Add(identity);
                }
                foreach (string notValidId in notValidGen)
                {
                    _generalPermissions.Remove(notValidId);
                }
            }
        }

        /// <summary>
        /// Always returns null; users are not looked up by name here.
        /// </summary>
        internal override UserIdentification GetUserIdentificationViaName(string userName)
        {
            return null;
        }

        /// <summary>
        /// Always returns null; users are not looked up by SID here.
        /// </summary>
        internal override UserIdentification GetUserIdentificationViaSid(string userSid)
        {
            return null;
        }

        /// <summary>
        /// Replaces the local group table only when the given one differs, comparing group ids and
        /// members upper-cased and ignoring member order. Example: stored {G1: [A, B]} and given
        /// {g1: [b, a]} match, so nothing changes; given {g1: [a, c]}, C is not found, so the table
        /// is rebuilt and Dirty is set.
        /// </summary>
        internal override void SetGroupMembers(Dictionary<string, List<string>> ids)
        {
            // Check to see, if it is different
            if (_groupMembers != null && ids != null)
            {
                // found records a difference; any mismatch in group count, group id, member count
                // or member sets it.
                bool found = false;
                if (_groupMembers.Keys.Count == ids.Keys.Count)
                {
                    foreach (string grId in ids.Keys)
                    {
                        string upperGrId = grId.ToUpper();
                        if (_groupMembers.ContainsKey(upperGrId))
                        {
                            if (ids[grId].Count == _groupMembers[upperGrId].Count)
                            {
                                foreach (string id in ids[grId])
                                {
                                    if (!_groupMembers[upperGrId].Contains(id.ToUpper()))
                                    {
                                        // SID not found in group
                                        found = true;
                                    }
                                }
                            }
                            else
                            {
                                // Count of group members is different
                                found = true;
                            }
                        }
                        else
                        {
                            // Group not found
                            found = true;
                        }
                    }
                }
                else
                {
                    // Group count is different
                    found = true;
                }
                // No difference: the current table stays and Dirty is left untouched.
                if (!found)
                    return;
            }

            // A new dictionary is built and swapped in, so keys and members are stored upper-cased
            // whatever the input's casing.
            _groupMembers = new Dictionary<string, List<string>>();
            foreach (string grId in ids.Keys)
            {
                List<string> grMembers = new List<string>();
                foreach (string memberId in ids[grId])
                    grMembers.Add(memberId.ToUpper());
                _groupMembers[grId.ToUpper()] = grMembers;
            }

            SecurityAccess.Dirty = true;
        }

        /// <summary>
        /// Stores rights for the upper-cased user only when they differ from what is stored,
        /// comparing counts and then membership without regard to order. Example: stored [a, b] and
        /// given [b, a] match and nothing changes; given [a] differs in count, so it replaces the
        /// stored list and Dirty is set. Right names compare case-sensitively.
        /// </summary>
        internal override void SetGeneralRights(string userId, List<string> rights)
        {
            // Check to see, if it is different
            bool found = false;
            userId = userId.ToUpper();
            if (_generalPermissions.ContainsKey(userId))
            {
                if (_generalPermissions[userId].Count == rights.Count)
                {
                    foreach (string n in _generalPermissions[userId])
                    {
                        if (!rights.Contains(n))
                        {
                            // Single rights not same
                            found = true;
                        }
                    }
                }
                else
                {
                    // Count of general rights is different
                    found = true;
                }
            }
            else
            {
                // Id not found
                found = true;
            }
            if (found)
            {
                // The caller's list object itself is stored, so later changes the caller makes to
                // it show in the cache.
                _generalPermissions[userId] = rights;
                SecurityAccess.Dirty = true;
            }
        }

        /// <summary>
        /// Logoff
        /// </summary>
        internal override void Logoff()
        {
            // IsMember returns false while _currentSIDGroups is null because it does not read
            // CurrentSID first; CheckPermission reads CurrentSID before the groups and so
            // repopulates them when login settings are available.
            _currentSID = null;
            _currentSIDGroups = null;

            // The null check means a second Logoff does not unregister again.
            if (_configChangedIndication != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_configChangedIndication);
                _configChangedIndication = null;
            }
        }

        /// <summary>
        /// Returns one SecurityAction per action id of the class, using the id as display name too;
        /// an unknown class gives an empty array.
        /// </summary>
        internal override SecurityAction[] QueryObjectClassActions(string classId)
        {
            lock (_lockObject)
            {
                // Lookup is by upper-cased id, matching CreateObjectClass; class ids loaded by
                // Fetch are stored as written and are found here only if already upper-case.
                classId = classId.ToUpper();
                if (!_classIds.ContainsKey(classId))
                    return new SecurityAction[0];

                // Build return value
                string[] act = _classIds[classId];
                SecurityAction[] answer = new SecurityAction[act.Length];
                for (int i = 0; i < act.Length; i++)
                {
                    answer[i] = new SecurityAction();
                    answer[i].ActionId = act[i];
                    answer[i].DisplayName = act[i];
                }

                return answer;
            }
        }

        /// <summary>
        /// The namespace id is used as the class id.
        /// </summary>
        internal override void RegisterObjectWithNamespace(string namespaceId, string objectId)
        {
            RegisterObject(objectId, namespaceId);
        }

        /// <summary>
        /// Adds or overwrites the object with no parent, upper-casing the class id; the object id
        /// is kept as given.
        /// </summary>
        internal override void RegisterObject(string objectId, string classId)
        {
            lock (_lockObject)
            {
                classId = classId.ToUpper();
                _objects[objectId] = new ObjectInstance
                {
                    ClassId = classId,
                    ObjectId = objectId,
                    ParentObjectId = null
                };
            }
        }

        /// <summary>
        /// Like the two-argument form but records the parent, which enables inheritance in
        /// IsActionIdList and QueryAccessControlList and cascade removal in UnregisterObject.
        /// </summary>
        internal override void RegisterObject(string objectId, string classId, string parentObjectId)
        {
            lock (_lockObject)
            {
                classId = classId.ToUpper();
                _objects[objectId] = new ObjectInstance
                {
                    ClassId = classId,
                    ObjectId = objectId,
                    ParentObjectId = parentObjectId
                };
            }
        }

        /// <summary>
        /// Registers only if the object id is unknown; an existing entry keeps its class and
        /// parent.
        /// </summary>
        internal override void TryRegisterObject(string objectId, string classId)
        {
            lock (_lockObject)
            {
                classId = classId.ToUpper();
                if (!_objects.ContainsKey(objectId))
                    _objects[objectId] = new ObjectInstance
                    {
                        ClassId = classId,
                        ObjectId = objectId,
                        ParentObjectId = null
                    };
            }
        }

        internal override void TryRegisterObject(string objectId, string classId, string parentObjectId)
        {
            lock (_lockObject)
            {
                classId = classId.ToUpper();
                if (!_objects.ContainsKey(objectId))
                    _objects[objectId] = new ObjectInstance
                    {
                        ClassId = classId,
                        ObjectId = objectId,
                        ParentObjectId = parentObjectId
                    };
            }
        }

        internal override void UnregisterObjectWithNamespace(string namespaceId, string objectId)
        {
            UnregisterObject(objectId);
        }

        /// <summary>
        /// Removes the object, every descendant reachable through ParentObjectId, and their object
        /// permissions; class-wide entries and general rights stay. Children go first, so for A
        /// -&gt; B -&gt; C, removing A removes C, then B, then A.
        /// </summary>
        internal override void UnregisterObject(string objectId)
        {
            lock (_lockObject)
            {
                UnregisterChildObjects(objectId);

                // Item internalId
                if (_objects.ContainsKey(objectId))
                {
                    _objects.Remove(objectId);
                }

                if (_permissions.ContainsKey(objectId))
                    _permissions.Remove(objectId);
            }
        }

        /// <summary>
        /// Unregister child objects
        /// </summary>
        /// <param name="parentObjectId">The parent object id</param>
        private void UnregisterChildObjects(string parentObjectId)
        {
            // Child ids are copied into tmp first because each UnregisterObject call removes from
            // _objects, which would break enumeration of its Values; the same thread re-enters the
            // lock.
            lock (_lockObject)
            {
                List<string> tmp = new List<string>();
                foreach (ObjectInstance instance in _objects.Values)
                {
                    if (instance.ParentObjectId == parentObjectId)
                        tmp.Add(instance.ObjectId);
                }
                foreach (string childObjectId in tmp)
                {
                    UnregisterObject(childObjectId);
                }
            }
        }

        /// <summary>
        /// Test if the current user has access to execute the action on object
        /// </summary>
        internal override void CheckPermission(Guid kind, string objectId, string actionId)
        {
            // Reading CurrentSID first also fills _currentSIDGroups, which the group loop needs.
            // The user passes if the own SID is permitted, if any group is the built-in
            // Administrators group, or if any group is permitted; otherwise
            // NotAuthorizedDRARIVELException is thrown.
            lock (_lockObject)
            {
                if (CurrentSID != null && IsActionIdList(objectId, actionId, CurrentSID))
                {
                    return;
                }
                if (_currentSIDGroups != null)
                {
                    foreach (string group in _currentSIDGroups)
                    {
                        // Administrators pass every check without any object permission being
                        // consulted.
                        if (group.ToUpperInvariant() == _adminSID)
                            return;
                        if (IsActionIdList(objectId, actionId, group.ToUpperInvariant()))
                            return;
                    }
                }

                throw new NotAuthorizedDRARIVELException("Access not permitted");
            }
        }

        /// <summary>
        /// Answers only for the current user and only for one role: true when the user's groups
        /// include the built-in Administrators group and groupId equals
        /// SecurityAccess.AdministratorRoleId as text, ignoring case. Any other group gives false.
        /// </summary>
        internal override bool IsMember(string sidIdentity, string groupId)
        {
            if (_currentSIDGroups != null)
            {
                // The comparison is case-sensitive against the upper-cased CurrentSID, so callers
                // must pass the SID upper-cased or get DRARIVELException.
                if (sidIdentity != CurrentSID)
                    throw new DRARIVELException("E-Code server: Can only check for current user");

                foreach (string memberGroup in _currentSIDGroups)
                {
                    if (string.Compare(memberGroup, _adminSID, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (string.Compare(groupId, SecurityAccess.AdministratorRoleId.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if a SID is permitted for a certain object; directly or via class
        /// </summary>
        /// <param name="objectId">The permission object</param>
        /// <param name="actionId">The action</param>
        /// <param name="SID">Who</param>
        private bool IsActionIdList(string objectId, string actionId, string SID)
        {
            // A "managementaccess" general right on this exact identity grants every action on
            // every object before any object lookup.
            if (_generalPermissions.ContainsKey(SID) && _generalPermissions[SID].Contains("managementaccess"))
            {
                return true;
            }

            // Object permission
            if (_permissions.ContainsKey(objectId))
            {
                // Directly indentity
                if (_permissions[objectId].ContainsKey(SID) && _permissions[objectId][SID].Contains(actionId))
                    return true;

                // Group
                foreach (KeyValuePair<string, List<string>> groupAndMembers in _groupMembers)
                {
                    // Group entries on the object apply to SIDs listed as members in
                    // _groupMembers; the class-wide entries below are checked for the SID alone.
                    if (groupAndMembers.Value.Contains(SID))
                    {
                        if (_permissions[objectId].ContainsKey(groupAndMembers.Key) && _permissions[objectId][groupAndMembers.Key].Contains(actionId))
                            return true;
                    }
                }
            }

            // Class permission
            if (_objects.ContainsKey(objectId))
            {
                // Class-wide entries are looked up under the lower-cased class id of the object.
                string classId = _objects[objectId].ClassId.ToLower();
                if (_permissions.ContainsKey(classId))
                {
                    if (_permissions[classId].ContainsKey(SID) && _permissions[classId][SID].Contains(actionId))
                        return true;
                }
                // Inherit rights from parent
                if (_objects[objectId].ParentObjectId != null)
                {
                    // Inheritance follows the parent only when it is registered and has the same
                    // class id, and the parent is checked by the same rules, so permissions pass
                    // down any chain of same-class ancestors. Example: object C with parent P,
                    // both class X, and the SID allowed on P, gets the action on C; if P had class
                    // Y it would not.
                    ObjectInstance instance = _objects[objectId];
                    ObjectInstance parentInstance;
                    _objects.TryGetValue(_objects[objectId].ParentObjectId, out parentInstance);
                    // Check only, if parent object has the same class
                    if (parentInstance != null && instance.ClassId == parentInstance.ClassId)
                    {
                        if (IsActionIdList(_objects[objectId].ParentObjectId, actionId, SID))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds or replaces the action list under the upper-cased class id; same effect as
        /// UpdateObjectClass.
        /// </summary>
        internal override void CreateObjectClass(
         string classId,
         string[] classActions)
        {
            classId = classId.ToUpper();
            _classIds[classId] = classActions;
        }

        internal override void UpdateObjectClass(
         string classId,
         string[] classActions)
        {
            classId = classId.ToUpper();
            _classIds[classId] = classActions;
        }

        /// <summary>
        /// Reduces the SecurityAction list to its action ids and delegates to the string overload.
        /// </summary>
        internal override AccessControlEntry[] QueryAccessControlList(
         Guid kind,
         string identity,
         string objectId,
         List<string> groupIds,
         List<SecurityAction> actionList)
        {
            List<string> actionIdList = new List<string>();
            for (int i = 0; i < actionList.Count; i++)
                actionIdList.Add(actionList[i].ActionId);
            return QueryAccessControlList(kind, identity, objectId, groupIds, actionIdList);
        }

        /// <summary>
        ///  Return all ActionId (rights) with effective Allow for an identity on an object
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal override AccessControlEntry[] QueryAccessControlList(
         Guid kind,
         string identity,
         string objectId,
         List<string> groupIds,
         List<string> actionIdList)
        {
            // Lists all actions, that the identity (on a given object) and his groups, is allowed to execute.
            lock (_lockObject)
            {
                // A null identity gives an empty array. Otherwise the identity is upper-cased and
                // combined with its groups by FindGroupIds, which appends to the caller's groupIds
                // list when one is passed.
                if (identity != null)
                {
                    identity = identity.ToUpperInvariant();
                    // Hashtable keys serve as the set of granted action ids, so an action granted
                    // by several sources appears once.
                    Hashtable actionIds = new Hashtable();

                    ICollection<string> groupsIds = FindGroupIds(identity, groupIds);

                    bool managementAccess = false;
                    // Management access on the identity or any of its groups grants exactly the
                    // requested actionIdList, whatever the object, and the object lookups below
                    // are skipped.
                    foreach (string s in groupsIds)
                    {
                        if (_generalPermissions.ContainsKey(s) && _generalPermissions[s].Contains("managementaccess"))
                        {
                            managementAccess = true;
                            break;
                        }
                    }

                    if (managementAccess)
                    {
                        for (int i = 0; i < actionIdList.Count; i++)
                        {
                            if (!actionIds.ContainsKey(actionIdList[i]))
                                actionIds[actionIdList[i]] = true;
                        }
                    }
                    else if (_objects.ContainsKey(objectId))
                    {
                        # region Object permission
                        // Without management access and without a registered object, the result is
                        // empty.
                        ObjectInstance instance = _objects[objectId];
                        if (_permissions.ContainsKey(objectId))
                        {
                            Dictionary<string, List<string>> permissionByObject = _permissions[objectId];

                            // Only the first id in groupsIds that has an entry contributes:
                            // predefined groups come first, then the identity, then local groups.
                            // Example: groupsIds [G, U] with entries for both yields only G's
                            // actions.
                            foreach (string memberId in groupsIds)
                            {
                                if (permissionByObject.ContainsKey(memberId))
                                {
                                    List<string> permittedActionIds = permissionByObject[memberId];
                                    for (int i = 0; i < permittedActionIds.Count; i++)
                                    {
                                        if (!actionIds.ContainsKey(permittedActionIds[i]))
                                            actionIds[permittedActionIds[i]] = true;
                                    }
                                    // Break out from final foreach, as we have query result
                                    break;
                                }
                            }
                        }
                        # endregion

                        # region Class permission 
                        // Class-wide entries, under the lower-cased class id, are merged with the
                        // same first-match rule.
                        if (_permissions.ContainsKey(instance.ClassId.ToLowerInvariant()))
                        {
                            Dictionary<string, List<string>> permissionByObject = _permissions[instance.ClassId.ToLowerInvariant()];

                            foreach (string memberId in groupsIds)
                            {
                                if (permissionByObject.ContainsKey(memberId))
                                {
                                    List<string> permittedActionIds = permissionByObject[memberId];
                                    for (int i = 0; i < permittedActionIds.Count; i++)
                                    {
                                        if (!actionIds.ContainsKey(permittedActionIds[i]))
                                            actionIds[permittedActionIds[i]] = true;
                                    }
                                    // Break out from final foreach, as we have query result
                                    break;
                                }
                            }
                        }
                        # endregion
                        # region Inherit rights from parent
                        // For a parent of the same class, the parent's effective actions are
                        // computed recursively; a missing parent makes the indexer throw, and the
                        // empty catch turns that into no inherited actions.
                        if (instance.ParentObjectId != null)
                        {
                            AccessControlEntry[] inherited = new AccessControlEntry[0];
                            try
                            {
                                ObjectInstance parentInstance = _objects[instance.ParentObjectId];
                                // Check only, if parent object has the same class
                                if (parentInstance != null && instance.ClassId == parentInstance.ClassId)
                                {
                                    inherited = QueryAccessControlList(kind, identity, instance.ParentObjectId, groupIds, new List<string>());
                                }
                            }
                            catch
                            {
                            }
                            // Keep only inherited actions defined for the object's class
                            string[] names = _classIds[instance.ClassId];
                            foreach (AccessControlEntry ace in inherited)
                            {
                                if (names.Contains(ace.ActionId))
                                {
                                    actionIds[ace.ActionId] = true;
                                }
                            }
                        }
                        # endregion
                    }
                    // Entries are built from the Hashtable keys, so their order is not defined;
                    // each entry carries the upper-cased identity as Sid.
                    int index = 0;
                    AccessControlEntry[] answer = new AccessControlEntry[actionIds.Count];
                    foreach (string s in actionIds.Keys)
                    {
                        AccessControlEntry ace = new AccessControlEntry();
                        ace.ActionId = s;
                        ace.Sid = identity;
                        answer[index++] = ace;
                    }
                    return answer;
                }
            }
            return new AccessControlEntry[0];
        }

        /// <summary>
        /// Merges entries into the object's permissions keyed by upper-cased SID, without
        /// duplicating an action already present. An unknown object is first registered with class
        /// "AddedLate" and no parent so later lookups find it.
        /// </summary>
        internal override void AddAccessControlEntries(
         Guid namespaceId,
         string objectId,
         AccessControlEntry[] entries)
        {
            lock (_lockObject)
            {
                if (!_objects.ContainsKey(objectId))
                {
                    _objects[objectId] = new ObjectInstance
                    {
                        ObjectId = objectId,
                        ClassId = "AddedLate"
                    };
                }
                // The existing inner dictionary is edited in place when present; otherwise a new
                // one is stored at the end.
                Dictionary<string, List<string>> permissionByObject = new Dictionary<string, List<string>>();
                if (_permissions.ContainsKey(objectId))
                    permissionByObject = _permissions[objectId];

                foreach (AccessControlEntry ace in entries)
                {
                    if (permissionByObject.ContainsKey(ace.Sid.ToUpperInvariant()))
                    {
                        List<string> list = permissionByObject[ace.Sid.ToUpperInvariant()];
                        if (!list.Contains(ace.ActionId))
                            list.Add(ace.ActionId);
                    }
                    else
                        permissionByObject.Add(ace.Sid.ToUpperInvariant(), new List<string> { ace.ActionId });
                }
                _permissions[objectId] = permissionByObject;
            }
        }

        /// <summary>
        /// Removes each entry's action from the upper-cased SID's list; unknown SIDs or actions are
        /// ignored, and an identity left with no actions keeps an empty list. An unregistered
        /// object id throws ImplementationDRARIVELException.
        /// </summary>
        internal override void RemoveAccessControlEntries(
         Guid namespaceId,
         string objectId,
         AccessControlEntry[] entries)
        {
            lock (_lockObject)
            {
                if (_objects.ContainsKey(objectId))
                {
                    Dictionary<string, List<string>> permissionByObject = new Dictionary<string, List<string>>();
                    if (_permissions.ContainsKey(objectId))
                        permissionByObject = _permissions[objectId];

                    foreach (AccessControlEntry ace in entries)
                    {
                        if (permissionByObject.ContainsKey(ace.Sid.ToUpperInvariant()))
                        {
                            List<string> list = permissionByObject[ace.Sid.ToUpperInvariant()];
                            if (list.Contains(ace.ActionId))
                                list.Remove(ace.ActionId);
                        }
                    }
                    _permissions[objectId] = permissionByObject;
                }
                else
                {
                    throw new ImplementationDRARIVELException("Item/ObjectId not valid");
                }
            }
        }

        /// <summary>
        /// Return the actions a identity is permitted to execute on the object
        /// </summary>
        internal override bool[] IsPermittedByActionList(
         Guid kind,
         string identity,
         string[] actionIdList,
         string objectId)
        {
            // Checks each action for the upper-cased identity alone, so groups count only through
            // _groupMembers membership on object entries inside IsActionIdList. The result array
            // is parallel to actionIdList.
            lock (_lockObject)
            {
                bool[] answer = new bool[actionIdList.Length];
                for (int i = 0; i < actionIdList.Length; i++)
                {
                    answer[i] = IsActionIdList(objectId, actionIdList[i], identity.ToUpperInvariant());
                }
                return answer;
            }
        }

        /// <summary>
        /// Checks with no extra groups.
        /// </summary>
        internal override bool[] IsPermittedByObjectList(
         string identity,
         string actionId,
         string[] objectIdList)
        {
            return IsPermittedByObjectList(identity, new List<string>(), actionId, objectIdList);
        }

        internal override bool[] HasPermissionByObjectList(
         Guid kind,
         string identity,
         List<string> groupsIds,
         string actionId,
         string[] objectIdList)
        {
            return IsPermittedByObjectList(identity, groupsIds, actionId, objectIdList);
        }

        /// <summary>
        /// For each object, tries the identity and then each given group, upper-cased, and stops at
        /// the first one IsActionIdList permits. Example: identity U, groups [G], and only G
        /// allowed on object O gives true for O after U fails. The result array is parallel to
        /// objectIdList.
        /// </summary>
        internal override bool[] IsPermittedByObjectList(
         string identity,
         List<string> groupsIds,
         string actionId,
         string[] objectIdList)
        {
            lock (_lockObject)
            {
                IEnumerable<string> identities = new List<string> {
                    identity }.Concat(groupsIds);

                bool[] answer = new bool[objectIdList.Length];
                for (int i = 0; i < objectIdList.Length; i++)
                {
                    answer[i] = false;
                    foreach (string group in identities)
                        if (IsActionIdList(objectIdList[i], actionId, group.ToUpper()))
                        {
                            answer[i] = true;
                            break;
                        }
                }
                return answer;
            }
        }

        /// <summary>
        /// Collect a list of group ids (roles) based on the user identity.
        /// </summary>
        /// <param name="identity">The users identity</param>
        /// <param name="predefinedGroups">The user might already have been assigned these roles</param>
        /// <returns>The collected roles</returns>
        private List<string> FindGroupIds(string identity, List<string> predefinedGroups)
        {
            // When predefinedGroups is passed, that same list is extended and returned, ordered as
            // predefined groups, then the identity, then matching local groups.
            List<string> result = predefinedGroups ?? new List<string>();

            result.Add(identity);
            foreach (string groupId in _groupMembers.Keys)
                if (_groupMembers[groupId].Contains(identity))
                    result.Add(groupId);

            return result;
        }
    }

    /// <summary>
    /// Record of one registered object; ParentObjectId null means no parent, so no inheritance and
    /// no cascade from above.
    /// </summary>
    [Serializable]
    internal class ObjectInstance
    {
        internal string ObjectId;
        internal string ParentObjectId;
        internal string ClassId;
    }
}
