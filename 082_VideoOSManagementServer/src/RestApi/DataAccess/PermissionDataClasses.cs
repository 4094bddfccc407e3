/*
 * Gathers one object's permissions into a JSON shape: a path of resource type and id, a permission
 * mask built by OR-ing stored bits, and optional time profiles and priorities, each keyed by a
 * mask. A caller creates it with the internal constructor, then calls the Store methods once per
 * entry, in any order. Empty time profiles and a never-created priority list both come out as
 * null, so NullValueHandling.Ignore leaves those keys out of the JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using VideoOS.Management.Server.SecurityModel;

namespace VideoOS.Management.Server.RestApi.DataAccess
{
    /// <summary>
    /// Representation of the security container 
    /// </summary>
    class PermissionObjectSecurity
    {
        private Dictionary<ulong, PermissionTimeprofile> _timeProfiles = new Dictionary<ulong, PermissionTimeprofile>();

        [JsonProperty(PropertyName = "path")]
        public PathDataModel Path { get; set; }

        [JsonProperty(PropertyName = "permissionMask")]
        public ulong PermissionMask { get; set; }

        [JsonProperty(PropertyName = "timeProfiles", NullValueHandling = NullValueHandling.Ignore)]
        public List<PermissionTimeprofile> TimeProfiles
        {
            get
            {
                if (_timeProfiles.Count<=0)
                {
                    return null;
                }
                return _timeProfiles.Values.ToList();
            }
            set
            {
                // ToDictionary throws on a null list or on two profiles with the same
                // RelatedToMask, so input must hold at most one profile per mask.
                _timeProfiles = value.ToDictionary(x => x.RelatedToMask, x => x);
            }
        }

        [JsonProperty(PropertyName = "priorities", NullValueHandling = NullValueHandling.Ignore)]
        public List<SecurityPriority> Priorities { get; set; }

        public PermissionObjectSecurity() { }

        internal PermissionObjectSecurity(string resourceName, string objectId)
        {
            Path = new PathDataModel { Type = resourceName, Id = objectId };
        }

        internal void StoreEntry(ulong mask)
        {
            PermissionMask |= mask;
        }

        internal void StoreTimeProfile(ulong mask, PermissionTimeprofile compactTimeprofile)
        {
            // A mask with its lowest bit set is dropped whole: 0x3 stores nothing and leaves
            // PermissionMask unchanged, while 0x2 is stored and ORed in. A repeated mask replaces
            // the earlier profile.
            if ((mask & 1ul) != 0ul) return;
            _timeProfiles[mask] = compactTimeprofile;
            PermissionMask |= mask;
        }

        internal void StoreTimeProfile(ulong mask, bool isDefault, string idString, int backwards)
        {
            // isDefault wins over idString; otherwise a null or empty idString falls back to the
            // always-profile id. The path set in the initializer replaces the one the mask
            // constructor sets.
            var value = isDefault ? SecurityPermissionDataTranslater.DefaultTimeProfileId :
                 (string.IsNullOrEmpty(idString) ? SecurityPermissionDataTranslater.AlwaysTimeProfileId : idString);
            
            StoreTimeProfile(mask, new PermissionTimeprofile(mask) {TimeBackwards = backwards,TimeProfilePath = new PathDataModel() { Type = "timeProfiles", Id = value }});
        }

        internal void StorePriority(ulong mask, int priority)
        {
            if (Priorities == null)
                Priorities = new List<SecurityPriority>();

            // Keeps at most one priority per mask, so a second call updates the existing entry.
            // Unlike the other Store methods, this one leaves PermissionMask untouched.
            var existingPrio = Priorities.FirstOrDefault(p => p.RelatedToMask == mask);
            if (existingPrio != null)
                existingPrio.Priority = priority;
            else
                Priorities.Add(new SecurityPriority() { RelatedToMask = mask, Priority = priority });
        }
    }

    internal class PermissionTimeprofile
    {
        [JsonProperty(PropertyName = "relatedToMask")]
        public ulong RelatedToMask { get; set; }

        [JsonProperty(PropertyName = "timeProfilePath")]
        public PathDataModel TimeProfilePath { get; set; }

        [JsonProperty(PropertyName = "timeBackwards")]
        public int TimeBackwards { get; set; }

        public PermissionTimeprofile() { }

        internal PermissionTimeprofile(ulong mask)
        {
            RelatedToMask = mask;
            TimeProfilePath = new PathDataModel { Type = "timeProfiles", Id = Guid.Empty.ToString() };
            TimeBackwards = 0;
        }
    }

    internal class SecurityPriority
    {
        [JsonProperty(PropertyName = "relatedToMask")]
        public ulong RelatedToMask { get; set; }

        [JsonProperty(PropertyName = "priority")]
        public int Priority { get; set; }

        public SecurityPriority() { }
    }
}
