/*
 * Serves the generic object API for the "TimeProfile", "SunClockTimeProfile" and
 * "CalendarTimeProfile" entity names by converting between property arrays and `TimeProfile`, then
 * calling its static operations. On the way in, the entity name picks the `TimeProfileType`. On
 * the way out, the type picks the entity name, because `Type` is never sent as a property.
 * Permission checks, validation and audit logging all happen inside `TimeProfile`.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server;
	[EntityName("TimeProfile")]
	[EntityName("SunClockTimeProfile")]
	[EntityName("CalendarTimeProfile")]
	internal class TimeProfileGeneric : IGenericObjectSupport2
	{
		/// <summary>
		/// `entityName`, `propertiesToLoad` and `clientVersion` are ignored. A null profile,
		/// including the no-permission case, converts to null.
		/// </summary>
		public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
		{
			return ConvertToGenericObject2(TimeProfile.QueryTimeProfile(requestContext, id));
		}

		/// <summary>
		/// Each profile whose `Type` is neither Calendar nor Sunclock becomes a null element, so
		/// the array length always matches the query result.
		/// </summary>
		public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
		{
			return ConvertToGenericObject2s(TimeProfile.QueryTimeProfiles(requestContext, ids));
		}

		/// <summary>
		/// Only the "ManagementServer" parent is handled. For example, ("CalendarTimeProfile",
		/// "ManagementServer") returns the Calendar-type IDs, and plain "TimeProfile" returns all
		/// IDs. Any other pair returns null.
		/// </summary>
		public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
		{
			if (parentEntityName == "ManagementServer")
			{
				if (entityName == "SunClockTimeProfile")
				{
					return TimeProfile.QueryTimeProfileIds(requestContext, TimeProfileType.Sunclock);
				}
				if (entityName == "CalendarTimeProfile")
				{
					return TimeProfile.QueryTimeProfileIds(requestContext, TimeProfileType.Calendar);
				}
				if (entityName == "TimeProfile")
				{
					return TimeProfile.QueryTimeProfileIds(requestContext);
				}
			}
			return null;
		}

		public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
		{
			TimeProfile timeProfile = ConvertToTimeProfile(properties);
			// Only the two specific entity names are accepted; the registered plain "TimeProfile"
			// name ends in the `ArgumentException`.
			if (entityName == "CalendarTimeProfile")
			{
				timeProfile.Type = TimeProfileType.Calendar;
			}
			else
			{
				if (!(entityName == "SunClockTimeProfile"))
				{
					throw new ArgumentException("Time Profile Create: EntityName needs to be SunClockTimeProfile or CalendarTimeProfile");
				}
				timeProfile.Type = TimeProfileType.Sunclock;
			}
			timeProfile.CustomProperties = customProperties;
			return ConvertToGenericObject2(TimeProfile.CreateTimeProfile(requestContext, timeProfile));
		}

		public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
		{
			// The type comes from the incoming object's own `EntityName`, not from the stored
			// profile, so an update can switch a profile between Calendar and Sunclock.
			TimeProfile timeProfile = ConvertToTimeProfile(genericObject);
			if (genericObject.EntityName == "CalendarTimeProfile")
			{
				timeProfile.Type = TimeProfileType.Calendar;
			}
			else
			{
				if (!(genericObject.EntityName == "SunClockTimeProfile"))
				{
					throw new ArgumentException("Time Profile Create: EntityName needs to be SunClockTimeProfile or CalendarTimeProfile");
				}
				timeProfile.Type = TimeProfileType.Sunclock;
			}
			timeProfile.CustomProperties = customProperties;
			return ConvertToGenericObject2(TimeProfile.UpdateTimeProfile(requestContext, timeProfile));
		}

		public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
		{
			TimeProfile.DeleteTimeProfile(requestContext, id);
		}

		/// <summary>
		/// `Type` and `CustomProperties` are not emitted as properties. The type is encoded only in
		/// the entity name, and custom properties are passed as null.
		/// </summary>
		private static GenericObject2 ConvertToGenericObject2(TimeProfile timeProfile)
		{
			if (timeProfile != null)
			{
				List<ObjectProperty2> list = new List<ObjectProperty2>();
				list.Add(new ObjectProperty2("Id", timeProfile.Id));
				list.Add(new ObjectProperty2("Name", timeProfile.Name));
				list.Add(new ObjectProperty2("Description", timeProfile.Description));
				list.Add(new ObjectProperty2("CreatedDate", timeProfile.CreatedDate));
				list.Add(new ObjectProperty2("LastModified", timeProfile.LastModified));
				list.Add(new ObjectProperty2("DefinitionXml", timeProfile.DefinitionXml));
				if (timeProfile.Type == TimeProfileType.Calendar)
				{
					return new GenericObject2(timeProfile.Id, "CalendarTimeProfile", list.ToArray(), null);
				}
				if (timeProfile.Type == TimeProfileType.Sunclock)
				{
					return new GenericObject2(timeProfile.Id, "SunClockTimeProfile", list.ToArray(), null);
				}
			}
			return null;
		}

		/// <summary>
		/// A null array throws on the `foreach`.
		/// </summary>
		private static GenericObject2[] ConvertToGenericObject2s(TimeProfile[] timeProfiles)
		{
			List<GenericObject2> list = new List<GenericObject2>();
			TimeProfile[] array = timeProfiles;
			foreach (TimeProfile timeProfile in array)
			{
				list.Add(ConvertToGenericObject2(timeProfile));
			}
			return list.ToArray();
		}

		private static TimeProfile ConvertToTimeProfile(GenericObject2 genericObject)
		{
			return ConvertToTimeProfile(genericObject.Properties);
		}

		/// <summary>
		/// Only keys present in the array are copied; absent ones keep their defaults (null
		/// strings, `DateTime` default). `Type` is not read here, so callers must set it.
		/// </summary>
		private static TimeProfile ConvertToTimeProfile(ObjectProperty2[] properties)
		{
			TimeProfile timeProfile = new TimeProfile();
			if (GenericObjectHelper2.Contains(properties, "Id"))
			{
				timeProfile.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
			}
			if (GenericObjectHelper2.Contains(properties, "Name"))
			{
				timeProfile.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
			}
			if (GenericObjectHelper2.Contains(properties, "Description"))
			{
				timeProfile.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description");
			}
			if (GenericObjectHelper2.Contains(properties, "CreatedDate"))
			{
				timeProfile.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, "CreatedDate");
			}
			if (GenericObjectHelper2.Contains(properties, "LastModified"))
			{
				timeProfile.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
			}
			if (GenericObjectHelper2.Contains(properties, "DefinitionXml"))
			{
				timeProfile.DefinitionXml = GenericObjectHelper2.GetProperty<string>(properties, "DefinitionXml");
			}
			return timeProfile;
		}
	}
