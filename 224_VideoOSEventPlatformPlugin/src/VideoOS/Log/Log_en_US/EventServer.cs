/*
 * Wraps a LogClient so that audit entries about maps and alarms are written in en-US form.
 * EventServer and its nested Map and Alarms classes each hold their own LogClient. They forward
 * configuration, culture-file upload and server-version calls to it unchanged. Map and Alarms add
 * one method per audited action: each builds a Hashtable keyed by the placeholders in its message
 * template and a list of six LogMessageUserField entries, then passes both, with fixed status,
 * severity and category literals, to LogClient.LogWrite. The three classes share no state unless
 * the caller gives the same LogClient to each constructor; only then does configuration done
 * through one reach the others.
 */
using System;
using System.Collections.Generic;
using System.Collections;

// LogServiceClientMW
using VideoOS.Log.Services;

namespace VideoOS.Log.Log_en_US
{
    /// <summary>
    /// Configures and queries its client but writes no audit entries itself. Map and Alarms are
    /// nested here, but neither ever refers to an EventServer instance, so creating an EventServer
    /// creates neither of them and gives them no settings.
    /// </summary>
    public class EventServer
    {
        /// <summary>
        /// Set once by a constructor and never reassigned afterwards; every public method forwards
        /// to it. If the second constructor was given null, the first call to any method throws
        /// NullReferenceException, because nothing checks the field before use.
        /// </summary>
        private LogClient m_LogClient;

        /// <summary>
        /// Creates a new client bound to the en-US culture that no other object can reach. Settings
        /// applied through this EventServer therefore stay with it and never affect a Map or Alarms
        /// object built with its own default constructor.
        /// </summary>
        public EventServer()
        {
            m_LogClient = new LogClient("en-US");
        }
        /// <summary>
        /// Stores the given client as it is, with no null check. Passing the same client here and
        /// to the Map and Alarms constructors is how the three come to share server, credential,
        /// user and file-queue settings, since each class otherwise keeps a separate client.
        /// </summary>
        public EventServer(LogClient logClient)
        {
            m_LogClient = logClient;
        }

        /// <summary>
        /// Pure pass-through: any validation of the server name, and any connection work it
        /// triggers, happens inside LogClient. This class keeps no copy of the value, so the client
        /// is the only place it can be read back from.
        /// </summary>
        public void SetServer(string server)
        {
            m_LogClient.SetServer(server);
        }
        /// <summary>
        /// Same as the one-argument overload, but also hands the cache identifier to the matching
        /// two-argument LogClient overload; neither value is checked or changed on the way.
        /// </summary>
        public void SetServer(string server, string cacheID)
        {
            m_LogClient.SetServer(server, cacheID);
        }

        /// <summary>
        /// Forwards the authentication choice unchanged. How it interacts with values later given
        /// to SetCredentials is decided inside LogClient, not by anything in this class.
        /// </summary>
        public void SetAuthentication(Authentication authentication)
        {
            m_LogClient.SetAuthentication(authentication);
        }

        /// <summary>
        /// Both strings go straight to the client in the order received; this class neither stores
        /// nor masks them and adds no check for null or empty values.
        /// </summary>
        public void SetCredentials(string username, string password)
        {
            m_LogClient.SetCredentials(username, password);
        }

        /// <summary>
        /// Forwards the user identity to the client. None of the audit methods in Map or Alarms
        /// takes a user argument, so a user id can reach an entry only through a client configured
        /// by a call like this one.
        /// </summary>
        public void SetUserId(string userId)
        {
            m_LogClient.SetUserId(userId);
        }

        /// <summary>
        /// Forwards the user location unchanged; as with the user id, no audit method passes a
        /// location for the user itself, and the objLocation arguments those methods take describe
        /// the audited object instead.
        /// </summary>
        public void SetUserLocation(string userLocation)
        {
            m_LogClient.SetUserLocation(userLocation);
        }

        /// <summary>
        /// Passes the queue directory through without checking that it exists, is absolute, or can
        /// be written to; any such failure would arise inside LogClient.
        /// </summary>
        public void SetFileQueuePath(string path) 
        {
            m_LogClient.SetFileQueuePath(path);
        }

        /// <summary>
        /// The size goes on as an int with no range check here, so zero or a negative number
        /// reaches LogClient exactly as the caller gave it.
        /// </summary>
        public void SetFileQueueFlushSize(int flushSize)
        {
            m_LogClient.SetFileQueueFlushSize(flushSize);
        }

        /// <summary>
        /// Forwarded unconverted, so the number keeps whatever unit LogClient reads it in; no lower
        /// or upper bound is applied in this class.
        /// </summary>
        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
        {
            m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
        }

        /// <summary>
        /// Uploads the culture files of a directory and returns LogClient's bool unaltered. This
        /// three-flag form leaves the choice between synchronous and asynchronous upload to
        /// LogClient's own three-argument overload.
        /// </summary>
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
        {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
        }

        /// <summary>
        /// Adds the asynchronous flag and returns whatever bool LogClient's four-argument overload
        /// gives; this method adds no waiting or error handling of its own.
        /// </summary>
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
        {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
        }

        /// <summary>
        /// Single-file form of the directory upload; the forceupload flag and the returned bool
        /// both pass through untouched.
        /// </summary>
        public bool UploadCultureFile(string file, bool forceupload)
        {
            return m_LogClient.UploadCultureFile(file, forceupload);
        }

        /// <summary>
        /// Single-file upload with the asynchronous flag, forwarded to the three-argument LogClient
        /// overload, with its result returned as given.
        /// </summary>
        public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
        {
            return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
        }

        /// <summary>
        /// Forwards to LogClient.TrustCultureFiles. It takes no arguments and returns void, so the
        /// caller gets no result back through this method.
        /// </summary>
        public void TrustCultureFiles()
        {
            m_LogClient.TrustCultureFiles();
        }

        /// <summary>
        /// The three out parameters are handed straight on, so C# requires LogClient to assign all
        /// of them before it returns normally. The bool that reports success is returned as
        /// LogClient gave it.
        /// </summary>
        public bool GetServerVersion(out int major, out int minor, out int revision)
        {
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }

		/// <summary>
		/// Writes audit entries about maps, the items placed on them, hot-zone links between maps,
		/// and map viewing. It repeats EventServer's configuration members against its own client
		/// field, so configuring an EventServer does not configure a Map unless both were built
		/// around the same LogClient.
		/// </summary>
		public class Map
		{
			/// <summary>
			/// Separate from EventServer's field of the same name. Every audit method below writes
			/// through this one, so it must point at a client set up with a server before entries
			/// are expected to arrive anywhere.
			/// </summary>
			private LogClient m_LogClient;

			/// <summary>
			/// The default form binds a new en-US client, matching the "en-US" culture literal that
			/// every audit method in this class also passes to LogWrite.
			/// </summary>
			public Map()
			{
				m_LogClient = new LogClient("en-US");
			}
			/// <summary>
			/// Accepts a caller-supplied client, which may be shared with an EventServer or an
			/// Alarms object. A null argument is stored as it is, and every later method then
			/// throws NullReferenceException.
			/// </summary>
			public Map(LogClient logClient)
			{
				m_LogClient = logClient;
			}

			/// <summary>
			/// Forwards the server name to this Map's client. None of the audit methods below names
			/// a server, so where they send entries depends on what was set here or on a shared
			/// client.
			/// </summary>
			public void SetServer(string server)
			{
				m_LogClient.SetServer(server);
			}
			/// <summary>
			/// Cache-identifier overload, forwarded to the matching two-argument LogClient overload
			/// with both values unchanged.
			/// </summary>
			public void SetServer(string server, string cacheID)
			{
				m_LogClient.SetServer(server, cacheID);
			}

			/// <summary>
			/// Sets authentication on this Map's client only; an EventServer or Alarms object that
			/// wraps a different client is not affected.
			/// </summary>
			public void SetAuthentication(Authentication authentication)
			{
				m_LogClient.SetAuthentication(authentication);
			}

			/// <summary>
			/// Credentials go to this instance's client. The audit methods never pass credentials
			/// themselves and depend only on what the client already holds plus the token each
			/// caller supplies.
			/// </summary>
			public void SetCredentials(string username, string password)
			{
				m_LogClient.SetCredentials(username, password);
			}

			/// <summary>
			/// Sets the user identity on the client. The audit methods take no user argument, so
			/// none of them supplies a user to LogWrite directly.
			/// </summary>
			public void SetUserId(string userId)
			{
				m_LogClient.SetUserId(userId);
			}

			/// <summary>
			/// Forwards the user location unchanged; the objLocationId and objLocationName
			/// arguments taken by the audit methods are separate values that describe the audited
			/// object.
			/// </summary>
			public void SetUserLocation(string userLocation)
			{
				m_LogClient.SetUserLocation(userLocation);
			}

			/// <summary>
			/// Directory for the client's file queue, forwarded with no existence or permission
			/// check.
			/// </summary>
			public void SetFileQueuePath(string path)
			{
				m_LogClient.SetFileQueuePath(path);
			}

			/// <summary>
			/// Flush size forwarded as given; zero or negative values are not rejected in this
			/// class.
			/// </summary>
			public void SetFileQueueFlushSize(int flushSize)
			{
				m_LogClient.SetFileQueueFlushSize(flushSize);
			}

			/// <summary>
			/// Flush timeout forwarded as given, with no conversion of units and no bounds.
			/// </summary>
			public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
			{
				m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
			}

			/// <summary>
			/// Culture-file upload for a directory, forwarded to this Map's client with the result
			/// returned unchanged.
			/// </summary>
			public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
			{
				return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
			}

			/// <summary>
			/// Directory upload with the asynchronous flag; the returned bool comes straight from
			/// LogClient.
			/// </summary>
			public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
			{
				return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
			}

			/// <summary>
			/// Uploads one culture file through this Map's client and returns LogClient's result.
			/// </summary>
			public bool UploadCultureFile(string file, bool forceupload)
			{
				return m_LogClient.UploadCultureFile(file, forceupload);
			}

			/// <summary>
			/// One-file upload with the asynchronous flag, forwarded to the matching LogClient
			/// overload.
			/// </summary>
			public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
			{
				return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
			}

			/// <summary>
			/// Forwards the trust request to this Map's client; nothing is returned to the caller.
			/// </summary>
			public void TrustCultureFiles()
			{
				m_LogClient.TrustCultureFiles();
			}

			/// <summary>
			/// Server version query; LogClient assigns the three out values and this method passes
			/// them back, with the bool, as is.
			/// </summary>
			public bool GetServerVersion(out int major, out int minor, out int revision)
			{
				return m_LogClient.GetServerVersion(out major, out minor, out revision);
			}

			/// <summary>
			/// Records that a map was created. The caller supplies the token, the affected object's
			/// id, name, location id and location name, the event time, and the map name that fills
			/// the {name} placeholder; every other value sent is a literal. For example, name
			/// "Lobby" is stored under key "name" next to the template "Map '{name}' created",
			/// while objId, objName and objLocationName also travel as user fields.
			/// </summary>
			public void MapCreated(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string name)
        	{
				// Holds the values for the braced placeholders in the template passed to LogWrite.
				// Each key must spell its placeholder exactly, and since Hashtable.Add throws
				// ArgumentException on a duplicate key, each key can be added only once per call.
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("name", name);

				// The six user fields are built in a fixed order: resource id, name and location,
				// then the access, resource-type and audit-type enums. Every audit method in Map
				// and Alarms repeats this order and these field names, changing only the enum
				// values.
				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				// LogMessageUserField is a value type: declaring it without new compiles only
				// because every field is assigned before Add reads it. Add stores a copy, so
				// changing the variable after Add would leave the list entry as it was.
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				// ResourceId takes objId, the same value passed as LogWrite's third argument, so
				// the object is identified twice in each entry.
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				// ResourceName takes objName unchanged; it is not the same value as the name
				// placeholder, which comes from the separate name argument.
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				// ResourceLocation carries objLocationName, while objLocationId is sent only as
				// LogWrite's fifth argument and never becomes a user field.
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				// Always the literal "Granted": no method in Map or Alarms records a denied
				// access, and none takes an argument that could change this value.
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				// In every Map method this value is "Map", the same as LogWrite's second and tenth
				// arguments, so changing one without the others makes the entry disagree with
				// itself.
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				// "Management" here pairs with LogWrite's thirteenth argument; MapDisplayed is the
				// only Map method that uses a different audit-type pair.
				field8.Value = "Management";
				userFields.Add(field8);

				// Sends the entry. The arguments are positional: token, resource name, object id,
				// name, location id and location name, the timestamp, then fixed literals, with
				// "Management" thirteenth, a fixed Success status and Information severity, the
				// message id, the template, "en-US" and both collections. Swapping two string
				// literals here still compiles but changes what is recorded. The timestamp goes
				// through unconverted, so its DateTime Kind reaches LogClient as the caller set
				// it.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"MapCreated", "Map '{name}' created", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records a map rename. The template has two placeholders, so oldName and newName are
			/// added under separate keys. With oldName "A" and newName "B", the Hashtable holds "A"
			/// under "oldName" and "B" under "newName", beside the template "Map '{oldName}'
			/// renamed to {newName}".
			/// </summary>
			public void MapRenamed(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string oldName, string newName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("oldName", oldName);
				// The keys are distinct literals, so the two Add calls cannot clash even when
				// oldName equals newName; Hashtable rejects repeated keys, not repeated values,
				// and a null value is accepted.
				systemFieldValues.Add("newName", newName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Apart from the two-key Hashtable, the message id "MapRenamed" and its template,
				// every argument here matches the MapCreated call.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"MapRenamed", "Map '{oldName}' renamed to {newName}", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records that a map's content changed. It is the same as MapCreated except for the
			/// message id "MapChanged" and its template, so the same single {name} key is filled
			/// from the name argument.
			/// </summary>
			public void MapChanged(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string name)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("name", name);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// As in MapCreated, the resource literals stay "Map" and the audit type stays
				// "Management"; only the message id and the template text differ.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"MapChanged", "Map '{name}' changed", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records a map deletion with the same fields as MapCreated. objId still identifies
			/// the deleted map, because nothing here looks up the object or checks that it exists.
			/// </summary>
			public void MapDeleted(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string name)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("name", name);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The template "Map '{name}' deleted" reuses the name key, so callers fill it the
				// same way they do for MapCreated and MapChanged.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"MapDeleted", "Map '{name}' deleted", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records a hot-zone link to a sub-map being created on a parent map. subMapName fills
			/// {subMapName} and parentMapName fills {parentMapName}, while the six user fields
			/// still describe the object given by objId, objName and objLocationName, with
			/// ResourceType "Map".
			/// </summary>
			public void HotzoneCreated(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string subMapName, string parentMapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("subMapName", subMapName);
				// The parent name is a second key. A Hashtable keeps no insertion order, so the
				// order of these Add calls has no effect on what is sent.
				systemFieldValues.Add("parentMapName", parentMapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// With subMapName "Floor 1" and parentMapName "Site", the two entries fill the
				// template "Hot zone link to map '{subMapName}' created on '{parentMapName}'" by
				// key, not by position.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"HotzoneCreated", "Hot zone link to map '{subMapName}' created on '{parentMapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Counterpart of HotzoneCreated with the message id "HotzoneDeleted": the same two
			/// keys, the same user fields, and a template that says the link was removed from the
			/// parent map.
			/// </summary>
			public void HotzoneDeleted(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string subMapName, string parentMapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("subMapName", subMapName);
				systemFieldValues.Add("parentMapName", parentMapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Everything but the message id and the template matches HotzoneCreated, so both
				// methods need the subMapName and parentMapName keys spelled identically.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"HotzoneDeleted", "Hot zone link to map '{subMapName}' removed from '{parentMapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records an item placed on a map. itemName and mapName fill the two placeholders:
			/// itemName "Cam 1" and mapName "Floor 2" are stored under those keys beside
			/// "'{itemName}' placed on map '{mapName}'". The microphone, speaker, PTZ preset, PTZ
			/// camera, server, event and output placement methods share this template and differ
			/// only in the message id.
			/// </summary>
			public void CameraAdded(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Because several methods share this template, the message id "CameraAdded" is the
				// only argument that marks this entry as a camera placement rather than another
				// kind of item.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"CameraAdded", "'{itemName}' placed on map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Removal counterpart of CameraAdded. The template "'{itemName}' removed from map
			/// '{mapName}'" is shared by every removal method for placed items, so the message id
			/// "CameraRemoved" is what tells them apart.
			/// </summary>
			public void CameraRemoved(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Same literals as CameraAdded apart from the message id and the removal template;
				// ResourceType and the resource arguments stay "Map" even though the item is a
				// camera.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"CameraRemoved", "'{itemName}' removed from map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Same shape as CameraAdded; only the message id "MicrophoneAdded" differs.
			/// ResourceType stays "Map", so these entries are classed under the map resource rather
			/// than under a device type.
			/// </summary>
			public void MicrophoneAdded(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The itemName and mapName keys must match the shared placement template exactly;
				// renaming a key here without changing the template breaks that pairing for this
				// entry only.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"MicrophoneAdded", "'{itemName}' placed on map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records a microphone taken off a map. Apart from the id "MicrophoneRemoved", every
			/// argument matches CameraRemoved.
			/// </summary>
			public void MicrophoneRemoved(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Sent with the same fixed Success status as every other entry; this method has no
				// way to record that a removal failed.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"MicrophoneRemoved", "'{itemName}' removed from map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Speaker placement on a map; itemName and mapName are stored under the same keys as
			/// in CameraAdded and fill the same template.
			/// </summary>
			public void SpeakerAdded(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The message id "SpeakerAdded" is the only value that differs from the other
				// placement methods.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"SpeakerAdded", "'{itemName}' placed on map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Speaker removal from a map, using the shared removal template and the message id
			/// "SpeakerRemoved".
			/// </summary>
			public void SpeakerRemoved(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// As in all Map methods, objLocationName reaches both the ResourceLocation field
				// and LogWrite's sixth argument, so the location is recorded twice.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"SpeakerRemoved", "'{itemName}' removed from map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// PTZ preset placement on a map. itemName fills {itemName} while objId separately
			/// fills ResourceId; nothing in this method checks that the two refer to the same
			/// object.
			/// </summary>
			public void PTZPresetAdded(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Logged under the "Map" resource and "Management" audit type like the other item
				// placements, with "PTZPresetAdded" as the message id.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"PTZPresetAdded", "'{itemName}' placed on map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// PTZ preset removal; the message id "PTZPresetRemoved" is the only value that differs
			/// from the other removal methods.
			/// </summary>
			public void PTZPresetRemoved(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The shared removal template needs both itemName and mapName keys even though
				// only the id sets this method apart.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"PTZPresetRemoved", "'{itemName}' removed from map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// PTZ camera placement on a map, logged exactly like CameraAdded except for the
			/// message id "PTZCameraAdded".
			/// </summary>
			public void PTZCameraAdded(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Its template text is identical to CameraAdded's, so a reader of the rendered
				// message cannot tell the two apart without the message id.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"PTZCameraAdded", "'{itemName}' placed on map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// PTZ camera removal. Both placeholder values may be null, since a Hashtable accepts
			/// null values and nothing here checks the arguments.
			/// </summary>
			public void PTZCameraRemoved(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The message id "PTZCameraRemoved" is the only argument that differs from
				// CameraRemoved.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"PTZCameraRemoved", "'{itemName}' removed from map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Server placement on a map. The fixed "EventServer" literal passed as LogWrite's
			/// ninth argument is the same in every method and does not depend on itemName.
			/// </summary>
			public void ServerAdded(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Uses the shared placement template, with "ServerAdded" as the only varying
				// argument.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"ServerAdded", "'{itemName}' placed on map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Server removal from a map, using the shared removal template and the message id
			/// "ServerRemoved".
			/// </summary>
			public void ServerRemoved(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// All six user fields match the other removal methods; only the message id
				// changes.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"ServerRemoved", "'{itemName}' removed from map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records text placed on a map. Only mapName is a placeholder, so the Hashtable has
			/// one key. The text itself is not sent, and objName reaches the entry only through the
			/// ResourceName field and LogWrite's fourth argument.
			/// </summary>
			public void TextAdded(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// With mapName "Floor 2", the single key fills "Text placed on map '{mapName}'";
				// no itemName key is added because the template has no such placeholder.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"TextAdded", "Text placed on map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Text removal. As in TextAdded, the single mapName key fills the template, here "Text
			/// removed from map '{mapName}'".
			/// </summary>
			public void TextRemoved(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Apart from the message id and template, the arguments match TextAdded, including
				// the one-entry Hashtable.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"TextRemoved", "Text removed from map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Places an event item on a map. It uses the same two keys and placement template as
			/// the other item methods, with the message id "EventAdded".
			/// </summary>
			public void EventAdded(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The resource literals stay "Map" here as well, so this entry is filed with map
				// changes rather than with the Alarms entries.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"EventAdded", "'{itemName}' placed on map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Event item removal, sharing the removal template; the message id "EventRemoved" is
			/// what distinguishes it.
			/// </summary>
			public void EventRemoved(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Same six user fields as the other removals; itemName and mapName again fill the
				// shared template by key.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"EventRemoved", "'{itemName}' removed from map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Output item placement, logged with the message id "OutputAdded" and the shared
			/// placement template.
			/// </summary>
			public void OutputAdded(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// As with every placement method, both keys must be present or the template's
				// braces have no value under that name.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"OutputAdded", "'{itemName}' placed on map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Output item removal. Apart from the message id, it is identical to the other removal
			/// methods.
			/// </summary>
			public void OutputRemoved(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string itemName, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("itemName", itemName);
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// "OutputRemoved" is the last of the item removal ids, all sharing one template.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"OutputRemoved", "'{itemName}' removed from map '{mapName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records that a map was displayed rather than edited, so it is the only Map method
			/// whose audit type differs. The AuditType user field holds "Map_Viewing", while
			/// LogWrite's thirteenth argument is "Map Viewing": the enum field uses underscores
			/// where the LogWrite argument uses spaces, a pairing the Alarms methods follow too.
			/// </summary>
			public void MapDisplayed(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string mapName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("mapName", mapName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Map";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Map_Viewing";
				userFields.Add(field8);

				// Besides the audit type, every argument matches the map editing methods, so a
				// view is also recorded with Status.Success and Severity.Information; mapName
				// alone fills the template.
				m_LogClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Map"
				, "", "Audit", "Map Viewing", Status.Success, Severity.Information,
				"MapDisplayed", "Map '{mapName}' displayed", "en-US", systemFieldValues, userFields);
        	}
		}

		/// <summary>
		/// Writes audit entries for alarm definitions, alarm time profiles, retention settings,
		/// disabled alarms, suppressed statuses, sounds and client-side alarm handling. Its
		/// configuration members forward to its own client just as in Map. Its audit methods always
		/// pass "Alarms" as LogWrite's tenth argument while varying the resource name, ResourceType
		/// and audit type.
		/// </summary>
		public class Alarms
		{
			/// <summary>
			/// This instance's client; it is separate from Map's and EventServer's unless the same
			/// LogClient was passed to each constructor.
			/// </summary>
			private LogClient m_LogClient;

			/// <summary>
			/// Binds a new en-US client; the audit methods also pass "en-US" explicitly on every
			/// LogWrite call.
			/// </summary>
			public Alarms()
			{
				m_LogClient = new LogClient("en-US");
			}
			/// <summary>
			/// Stores a caller-supplied client without a null check; a null makes every later call
			/// throw NullReferenceException.
			/// </summary>
			public Alarms(LogClient logClient)
			{
				m_LogClient = logClient;
			}

			/// <summary>
			/// Forwards the server name to this Alarms client; the Map and EventServer setters do
			/// not affect it unless the client is shared.
			/// </summary>
			public void SetServer(string server)
			{
				m_LogClient.SetServer(server);
			}
			/// <summary>
			/// Server plus cache identifier, forwarded to the matching LogClient overload
			/// unchanged.
			/// </summary>
			public void SetServer(string server, string cacheID)
			{
				m_LogClient.SetServer(server, cacheID);
			}

			/// <summary>
			/// Forwards the authentication setting to this client only.
			/// </summary>
			public void SetAuthentication(Authentication authentication)
			{
				m_LogClient.SetAuthentication(authentication);
			}

			/// <summary>
			/// Forwards credentials in the order received; no copy is kept in this class.
			/// </summary>
			public void SetCredentials(string username, string password)
			{
				m_LogClient.SetCredentials(username, password);
			}

			/// <summary>
			/// User id for this client; the audit methods below take no user argument of their own.
			/// </summary>
			public void SetUserId(string userId)
			{
				m_LogClient.SetUserId(userId);
			}

			/// <summary>
			/// User location forwarded to the client unchanged, separate from the objLocation
			/// arguments the audit methods take.
			/// </summary>
			public void SetUserLocation(string userLocation)
			{
				m_LogClient.SetUserLocation(userLocation);
			}

			/// <summary>
			/// File queue directory, forwarded as given with no checks.
			/// </summary>
			public void SetFileQueuePath(string path)
			{
				m_LogClient.SetFileQueuePath(path);
			}

			/// <summary>
			/// File queue flush size, forwarded with no range check.
			/// </summary>
			public void SetFileQueueFlushSize(int flushSize)
			{
				m_LogClient.SetFileQueueFlushSize(flushSize);
			}

			/// <summary>
			/// File queue flush timeout, forwarded unconverted.
			/// </summary>
			public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
			{
				m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
			}

			/// <summary>
			/// Directory upload of culture files; returns LogClient's bool unchanged.
			/// </summary>
			public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
			{
				return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
			}

			/// <summary>
			/// Directory upload with the asynchronous flag, forwarded to the four-argument
			/// LogClient overload.
			/// </summary>
			public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
			{
				return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
			}

			/// <summary>
			/// Single culture file upload; the result is passed through as given.
			/// </summary>
			public bool UploadCultureFile(string file, bool forceupload)
			{
				return m_LogClient.UploadCultureFile(file, forceupload);
			}

			/// <summary>
			/// Single-file upload with the asynchronous flag; the result is passed through as
			/// given.
			/// </summary>
			public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
			{
				return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
			}

			/// <summary>
			/// Forwards the trust request to this client; no value comes back.
			/// </summary>
			public void TrustCultureFiles()
			{
				m_LogClient.TrustCultureFiles();
			}

			/// <summary>
			/// LogClient assigns the out values before returning normally, as C# requires for out
			/// arguments; this method adds nothing.
			/// </summary>
			public bool GetServerVersion(out int major, out int minor, out int revision)
			{
				return m_LogClient.GetServerVersion(out major, out minor, out revision);
			}

			/// <summary>
			/// Records the creation of an alarm definition. alarmName fills {alarmName};
			/// ResourceType and the second LogWrite argument are both "Alarms", and the audit type
			/// is "Management". With alarmName "Door open", the Hashtable holds one entry: key
			/// "alarmName" with value "Door open".
			/// </summary>
			public void CreateAlarmDefinition(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string alarmName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("alarmName", alarmName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				// Here ResourceType is "Alarms", unlike the later methods in this class that
				// switch it to time profile, cleanup, disable, suppress or sound values.
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"CreateAlarmDefinition", "Alarm definition '{alarmName}' created", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Alarm definition edit. It is the same as CreateAlarmDefinition except for the
			/// message id and the word edited in the template, so the same alarmName key is
			/// required.
			/// </summary>
			public void EditAlarmDefinition(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string alarmName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("alarmName", alarmName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The second and tenth LogWrite arguments are both "Alarms" here; later methods
				// change the second but keep the tenth.
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"EditAlarmDefinition", "Alarm definition '{alarmName}' edited", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Alarm definition rename with two keys, oldName and newName, and a template that
			/// quotes both. Equal old and new names still give two distinct keys.
			/// </summary>
			public void RenameAlarmDefinition(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string oldName, string newName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("oldName", oldName);
				systemFieldValues.Add("newName", newName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// With oldName "Fire" and newName "Smoke", each value fills its own placeholder by
				// key, in the template "Alarm definition '{oldName}' renamed to '{newName}'".
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"RenameAlarmDefinition", "Alarm definition '{oldName}' renamed to '{newName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Alarm definition deletion; the definition is named only through alarmName and
			/// objName, because nothing here looks it up.
			/// </summary>
			public void DeleteAlarmDefinition(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string alarmName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("alarmName", alarmName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Same resource and audit literals as the other definition methods, with the
				// message id "DeleteAlarmDefinition".
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"DeleteAlarmDefinition", "Alarm definition '{alarmName}' deleted", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records the creation of an alarm time profile. The resource name is "Alarm time
			/// profile" in LogWrite and "Alarm_time_profile" in the ResourceType field, underscores
			/// replacing spaces, while the tenth argument stays "Alarms". profileName fills
			/// {profileName}.
			/// </summary>
			public void CreateAlarmTimeProfile(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string profileName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("profileName", profileName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				// The underscore form used in this enum field must match the spaced "Alarm time
				// profile" passed as LogWrite's second argument below.
				field7.Value = "Alarm_time_profile";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				m_LogClient.LogWrite(token, "Alarm time profile", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"CreateAlarmTimeProfile", "Alarm time profile '{profileName}' created", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Time profile edit; it uses the same literals as CreateAlarmTimeProfile, with the
			/// message id "EditAlarmTimeProfile".
			/// </summary>
			public void EditAlarmTimeProfile(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string profileName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("profileName", profileName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarm_time_profile";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// profileName is the only placeholder value; the template says edited where the
				// create method says created.
				m_LogClient.LogWrite(token, "Alarm time profile", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"EditAlarmTimeProfile", "Alarm time profile '{profileName}' edited", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Time profile rename, using the oldName and newName keys in a template that quotes
			/// both, as RenameAlarmDefinition does.
			/// </summary>
			public void RenameAlarmTimeProfile(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string oldName, string newName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("oldName", oldName);
				systemFieldValues.Add("newName", newName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarm_time_profile";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Apart from the two-key Hashtable and the template, the arguments match the other
				// time profile methods.
				m_LogClient.LogWrite(token, "Alarm time profile", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"RenameAlarmTimeProfile", "Alarm time profile '{oldName}' renamed to '{newName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Time profile deletion; the profileName key and the time-profile resource literals
			/// match the create method.
			/// </summary>
			public void DeleteAlarmTimeProfile(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string profileName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("profileName", profileName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarm_time_profile";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The audit type stays "Management" for every time profile action, including this
				// deletion.
				m_LogClient.LogWrite(token, "Alarm time profile", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"DeleteAlarmTimeProfile", "Alarm time profile '{profileName}' deleted", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records a new retention period for logs. days arrives as a string, so no numeric
			/// check happens here: "30" is stored as text under key "days" to fill "Logs changed to
			/// be stored for '{days}' day(s)". The resource literals are "Logging" in both the
			/// LogWrite argument and ResourceType, while the tenth argument remains "Alarms".
			/// </summary>
			public void ChangeLogKeepTime(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string days)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("days", days);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				// "Logging" has no spaces, so the enum form and the LogWrite form are the same
				// string here.
				field7.Value = "Logging";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				m_LogClient.LogWrite(token, "Logging", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"ChangeLogKeepTime", "Logs changed to be stored for '{days}' day(s)", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records a priority level's new name. Three keys are added, priorityLevelNumber,
			/// oldName and newName; the level number is a string like the others, so "2" goes in as
			/// text. The resource literals are "Alarms" throughout.
			/// </summary>
			public void RenamePriority(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string priorityLevelNumber, string oldName, string newName)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("priorityLevelNumber", priorityLevelNumber);
				systemFieldValues.Add("oldName", oldName);
				// Three distinct key literals, so none of the Add calls can throw for a duplicate
				// key whatever values are passed.
				systemFieldValues.Add("newName", newName);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Each of the three values fills its placeholder by key in "Priority level
				// '{priorityLevelNumber}' name changed from '{oldName}' to '{newName}'".
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"RenamePriority", "Priority level '{priorityLevelNumber}' name changed from '{oldName}' to '{newName}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Retention period for closed alarms. The resource literals are "Alarm cleanup" in
			/// LogWrite and "Alarm_cleanup" in ResourceType, and days is again a string stored
			/// under key "days".
			/// </summary>
			public void ChangeClosedAlarmsKeepTime(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string days)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("days", days);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarm_cleanup";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// With days "7", the template reads that closed alarms are kept for '7' day(s);
				// any text, even a non-number, would be accepted.
				m_LogClient.LogWrite(token, "Alarm cleanup", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"ChangeClosedAlarmsKeepTime", "Closed alarms changed to be stored for '{days}' day(s)", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Retention period for alarms other than closed ones. It uses the same literals and
			/// key as ChangeClosedAlarmsKeepTime, with its own message id and template.
			/// </summary>
			public void ChangeOtherAlarmsKeepTime(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string days)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("days", days);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarm_cleanup";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The two cleanup methods share every resource literal, so only the message id and
				// the template separate closed-alarm entries from these.
				m_LogClient.LogWrite(token, "Alarm cleanup", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"ChangeOtherAlarmsKeepTime", "Other alarms changed to be stored for '{days}' day(s)", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Retention period for events. Its resource literals are "Event cleanup" and
			/// "Event_cleanup", but it still passes "Alarms" as the tenth argument.
			/// </summary>
			public void ChangeEventsKeepTime(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string days)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("days", days);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Event_cleanup";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// days fills the template "Events changed to be stored for '{days}' day(s)" in the
				// same way as the other retention methods.
				m_LogClient.LogWrite(token, "Event cleanup", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"ChangeEventsKeepTime", "Events changed to be stored for '{days}' day(s)", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records that a disabled-alarm entry was added. description fills {description},
			/// which this template leaves unquoted. The resource literals are "Disable Alarm" for
			/// LogWrite and "Disable_alarm" for ResourceType, which also differ in letter case.
			/// </summary>
			public void AddDisableAlarm(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string description)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("description", description);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Disable_alarm";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The description is placed after a colon, so a value such as "Zone 3 nights"
				// appears as-is at the end of the message.
				m_LogClient.LogWrite(token, "Disable Alarm", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"AddDisableAlarm", "Disabled alarm added: {description}", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records a change to a disabled-alarm entry, with the before and after text stored
			/// under the keys descriptionOld and descriptionNew.
			/// </summary>
			public void ModifyDisableAlarm(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string descriptionOld, string descriptionNew)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("descriptionOld", descriptionOld);
				// Separate keys for old and new text, so identical descriptions still produce two
				// entries.
				systemFieldValues.Add("descriptionNew", descriptionNew);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Disable_alarm";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				m_LogClient.LogWrite(token, "Disable Alarm", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"ModifyDisableAlarm", "Disabled alarm modified from '{descriptionOld}' to '{descriptionNew}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Removal of a disabled-alarm entry, sharing the single description key and the
			/// resource literals with AddDisableAlarm.
			/// </summary>
			public void DeleteDisableAlarm(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string description)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("description", description);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Disable_alarm";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The template again puts the description unquoted after a colon, matching
				// AddDisableAlarm.
				m_LogClient.LogWrite(token, "Disable Alarm", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"DeleteDisableAlarm", "Disabled alarm deleted: {description}", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records an added suppress-status entry. The template text speaks of ignore status
			/// while the resource literals are "Suppress Status" and "Suppress_status", so the
			/// message wording and the resource name do not share a term.
			/// </summary>
			public void AddSuppressStatus(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string description)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("description", description);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Suppress_status";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// description fills {description} after a colon, unquoted, in the same way as the
				// disabled-alarm methods.
				m_LogClient.LogWrite(token, "Suppress Status", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"AddSuppressStatus", "Ignore status added: {description}", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Change to a suppress-status entry, with the old and new descriptions stored under
			/// descriptionOld and descriptionNew.
			/// </summary>
			public void ModifySuppressStatus(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string descriptionOld, string descriptionNew)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("descriptionOld", descriptionOld);
				systemFieldValues.Add("descriptionNew", descriptionNew);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Suppress_status";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// Both descriptions appear quoted in the template, in old-then-new order.
				m_LogClient.LogWrite(token, "Suppress Status", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"ModifySuppressStatus", "Ignore status modified from '{descriptionOld}' to '{descriptionNew}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Deletion of a suppress-status entry; a single description key and the same resource
			/// literals as AddSuppressStatus.
			/// </summary>
			public void DeleteSuppressStatus(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string description)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("description", description);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Suppress_status";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The audit type stays "Management" for all three suppress-status actions.
				m_LogClient.LogWrite(token, "Suppress Status", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"DeleteSuppressStatus", "Ignore status deleted: {description}", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records a sound deletion. The template has no placeholders, so the Hashtable is
			/// created but left empty and is still passed; the sound is identified only by objId
			/// and objName.
			/// </summary>
			public void DeleteSound(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp)
        	{
				// Left empty on purpose: the template "Sound deleted" has no braces, so there is
				// nothing to fill.
				Hashtable systemFieldValues = new Hashtable();
				

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Sound";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// "Sound" is used unchanged in both the ResourceType field and LogWrite's second
				// argument, since it has no space to replace.
				m_LogClient.LogWrite(token, "Sound", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"DeleteSound", "Sound deleted", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records a sound upload. As with DeleteSound, an empty Hashtable goes to LogWrite and
			/// ResourceType is "Sound".
			/// </summary>
			public void UploadSound(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp)
        	{
				Hashtable systemFieldValues = new Hashtable();
				

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Sound";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Management";
				userFields.Add(field8);

				// The fixed template "Sound uploaded" carries no file name; only the object fields
				// say which sound it was.
				m_LogClient.LogWrite(token, "Sound", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Management", Status.Success, Severity.Information,
				"UploadSound", "Sound uploaded", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records an alarm being viewed from a client. The audit type becomes "View_alarm" in
			/// the user field and "View alarm" in LogWrite, and the Hashtable stays empty because
			/// the template has no placeholders.
			/// </summary>
			public void ViewAlarmClient(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp)
        	{
				Hashtable systemFieldValues = new Hashtable();
				

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				// Underscore form of the audit type; LogWrite's thirteenth argument below uses the
				// spaced form.
				field8.Value = "View_alarm";
				userFields.Add(field8);

				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "View alarm", Status.Success, Severity.Information,
				"ViewAlarmClient", "Alarm viewed", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records a comment added to an alarm. The audit type pair is "Edit_alarm" and "Edit
			/// alarm", shared by the state, priority, assigned-to and category edit methods; no
			/// placeholder is used.
			/// </summary>
			public void EditAlarmCommentClient(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp)
        	{
				Hashtable systemFieldValues = new Hashtable();
				

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Edit_alarm";
				userFields.Add(field8);

				// The comment text itself is not passed, so the entry records only that a comment
				// was added.
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Edit alarm", Status.Success, Severity.Information,
				"EditAlarmCommentClient", "Alarm edited. Comment added", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Alarm state change. It has the same audit type pair as the comment edit and an empty
			/// Hashtable, with the message id "EditAlarmStateClient".
			/// </summary>
			public void EditAlarmStateClient(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp)
        	{
				Hashtable systemFieldValues = new Hashtable();
				

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Edit_alarm";
				userFields.Add(field8);

				// Neither the old nor the new state is sent; only the fixed template marks the
				// change.
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Edit alarm", Status.Success, Severity.Information,
				"EditAlarmStateClient", "Alarm edited. State changed", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Alarm priority change. The new priority is not passed, so the entry carries only the
			/// fixed template and the object fields.
			/// </summary>
			public void EditAlarmPriorityClient(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp)
        	{
				Hashtable systemFieldValues = new Hashtable();
				

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Edit_alarm";
				userFields.Add(field8);

				// Same audit type pair as the other edit methods; only the message id and the
				// template differ.
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Edit alarm", Status.Success, Severity.Information,
				"EditAlarmPriorityClient", "Alarm edited. Priority changed", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Alarm assignment change. assignedTo fills {assignedTo}, which sits unquoted after an
			/// equals sign in the template, so a value "operator1" is stored under key "assignedTo"
			/// and appears directly after that sign.
			/// </summary>
			public void EditAlarmAssignedToClient(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string assignedTo)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("assignedTo", assignedTo);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Edit_alarm";
				userFields.Add(field8);

				// This is one of only two alarm edit methods that sends a placeholder value; the
				// other is the category edit below.
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Edit alarm", Status.Success, Severity.Information,
				"EditAlarmAssignedToClient", "Alarm edited. Assigned to={assignedTo}", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Alarm category change; category fills {category} the same way assignedTo does in the
			/// previous method.
			/// </summary>
			public void EditAlarmCategoryClient(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string category)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("category", category);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Edit_alarm";
				userFields.Add(field8);

				// The category value follows an equals sign unquoted, like assignedTo, so an empty
				// string leaves nothing after that sign.
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Edit alarm", Status.Success, Severity.Information,
				"EditAlarmCategoryClient", "Alarm edited. Category to={category}", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records an acknowledged alarm, with the audit type "Acknowledge_alarm" in the user
			/// field and "Acknowledge alarm" in LogWrite; no placeholder values are sent.
			/// </summary>
			public void AcknowledgeAlarmClient(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp)
        	{
				Hashtable systemFieldValues = new Hashtable();
				

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Acknowledge_alarm";
				userFields.Add(field8);

				// ResourceType stays "Alarms", as in all the client-side alarm methods; only the
				// audit type pair changes between them.
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Acknowledge alarm", Status.Success, Severity.Information,
				"AcknowledgeAlarmClient", "Alarm acknowledged", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records an alarm being printed, with the audit type pair "Print_alarm" and "Print
			/// alarm" and an empty Hashtable.
			/// </summary>
			public void PrintAlarmClient(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp)
        	{
				Hashtable systemFieldValues = new Hashtable();
				

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "Print_alarm";
				userFields.Add(field8);

				// Nothing about the printout is passed; the entry holds only the object fields and
				// the fixed template.
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "Print alarm", Status.Success, Severity.Information,
				"PrintAlarmClient", "Alarm printed", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records the start of alarm list viewing. filterSettings fills {filterSettings} as
			/// one string, whatever its inner format; the audit type pair is "View_alarm_list" and
			/// "View alarm list".
			/// </summary>
			public void ViewAlarmListStartClient(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp, string filterSettings)
        	{
				Hashtable systemFieldValues = new Hashtable();
				
				//Init hashtable
				systemFieldValues.Add("filterSettings", filterSettings);

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "View_alarm_list";
				userFields.Add(field8);

				// The filter text is quoted in the template, so a value such as "priority=1" is
				// placed as-is between the quotes.
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "View alarm list", Status.Success, Severity.Information,
				"ViewAlarmListStartClient", "Alarm list viewed, with the following filter; '{filterSettings}'", "en-US", systemFieldValues, userFields);
        	}

			/// <summary>
			/// Records the end of alarm list viewing. It shares the audit type pair with the start
			/// method but sends no placeholder values, so the filter that was used is not repeated.
			/// </summary>
			public void ViewAlarmListStopClient(string token, string  objId, string  objName, string  objLocationId, string  objLocationName, 
            DateTime timestamp)
        	{
				Hashtable systemFieldValues = new Hashtable();
				

				List<LogMessageUserField> userFields = new List<LogMessageUserField>();
				LogMessageUserField field1;
				field1.FieldName = "ResourceId";
				field1.Type = "string";
				field1.Value = objId;
				userFields.Add(field1);

				LogMessageUserField field2;
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				field2.Value = objName;
				userFields.Add(field2);

				LogMessageUserField field3;
				field3.FieldName = "ResourceLocation";
				field3.Type = "string";
				field3.Value = objLocationName;
				userFields.Add(field3);

				LogMessageUserField field6;
				field6.FieldName = "AccessGranted";
				field6.Type = "enum";
				field6.Value = "Granted";
				userFields.Add(field6);

				
				LogMessageUserField field7;
				field7.FieldName = "ResourceType";
				field7.Type = "enum";
				field7.Value = "Alarms";
				userFields.Add(field7);

				
				LogMessageUserField field8;
				field8.FieldName = "AuditType";
				field8.Type = "enum";
				field8.Value = "View_alarm_list";
				userFields.Add(field8);

				// Pairs with ViewAlarmListStartClient only by message id and audit type; nothing
				// here links this entry to the matching start entry.
				m_LogClient.LogWrite(token, "Alarms", objId, objName, objLocationId, objLocationName, 
                timestamp, "3.0.2", "EventServer", "Alarms"
				, "", "Audit", "View alarm list", Status.Success, Severity.Information,
				"ViewAlarmListStopClient", "Alarm list viewing stopped", "en-US", systemFieldValues, userFields);
        	}
		}
	}
}
