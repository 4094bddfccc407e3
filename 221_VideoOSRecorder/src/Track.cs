#region Using Directives

using System;
using System.Diagnostics;

using VideoOS.Common.Integration.Configuration;

#endregion

namespace VideoOS.Recorder
{
    /// <summary>
    /// Class that describes a track.
    /// </summary>
    [DebuggerDisplay("Track: {Kind}; Id: {Id}")]
    internal sealed class Track
    {
        /// <summary>
        /// What kind of track this is.
        /// </summary>
        public TrackType Kind
        {
            get; private set;
        }


        /// <summary>
        /// The unique id of this track.
        /// </summary>
        public System.Guid Id
        {
            get; private set;
        }
        
        /// <summary>
        /// Table name used in database.
        /// </summary>
        public string TableName
        {
            get; private set;
        }

        /// <summary>
        /// Track definition Id for this created track.
        /// </summary>
        public Guid DefinitionId
        {
            get; private set;
        }

        /// <summary>
        /// Table group name used in database.
        /// </summary>
        public string TableGroupName
        {
            get; private set;
        }

        /// <summary>
        /// Indication if default playback.
        /// </summary>
        public bool DefaultPlayback
        {
            get; private set;
        }

        /// <summary>
        /// Indication if merge edge.
        /// </summary>
        public bool MergeEdge
        {
            get; private set;
        }

        /// <summary>
        /// Indication if in use.
        /// </summary>
        public bool InUse
        {
            get; private set;
        }

        /// <summary>
        /// Use this field to determine when this track should start to supply media
        /// </summary>
        public DateTime OnlyUseMediaAfter
        {
            get; private set;
        }

        /// <summary>
        /// Construct a track.
        /// </summary>
        /// <param name="kind">Kind of track.</param>
        /// <param name="id">Database Unique Id.</param>
        internal Track(TrackType kind,
                       System.Guid id)
        {
            // Internal constructor for a track whose kind is already known; every other field gets
            // a default: table name from the id, empty group and definition id, all flags true.
            Kind = kind;
            Id = id;
            // The database table name is the id's default string form, for example
            // "3f2504e0-4f89-11d3-9a0c-0305e82c3301".
            TableName = id.ToString();
            TableGroupName = string.Empty;
            DefinitionId = Guid.Empty;
            DefaultPlayback = true;
            MergeEdge = true;
            InUse = true;
            // MinValue means media is never filtered by time for this track.
            OnlyUseMediaAfter = DateTime.MinValue;
        }

        /// <summary>
        /// Construct a track.
        /// </summary>
        /// <param name="id">Database Unique Id.</param>
        /// <param name="definitionId">Track definition Id</param>
        /// <param name="defaultPlayback">Indication if Default Playback</param>
        /// <param name="mergeEdge">Indication if Merge Edge</param>
        /// <param name="inUse">Indication that track should be used. If false more information can be retrieved from the database</param>
        /// <param name="onlyUseMediaAfter">Use this field to determine when this track should start to supply media</param>
        public Track(System.Guid id,
                     System.Guid definitionId,
                     bool defaultPlayback,
                     bool mergeEdge,
                     bool inUse,
                     System.DateTime onlyUseMediaAfter)
        {
            // The kind and table group are derived from the definition id; any definition other
            // than Primary, Secondary or Edge throws ArgumentException after the other fields are
            // already set.
            Id = id;
            TableName = id.ToString();
            DefinitionId = definitionId;
            DefaultPlayback = defaultPlayback;
            MergeEdge = mergeEdge;
            InUse = inUse;
            // Reset first so that only a Secondary track keeps the caller's onlyUseMediaAfter;
            // Master and Edge ignore that argument.
            OnlyUseMediaAfter = DateTime.MinValue;

            // The following field is used to synch with older storages
            if (definitionId == WellKnownDeviceTrackDefinition.Primary)
            {
                Kind = TrackType.Master;
                // The group names "", "SECOND" and "EDGE" are table group names stored in the
                // database, so changing them breaks the match with tables already on disk.
                TableGroupName = "";
                return;
            }
            else if (definitionId == WellKnownDeviceTrackDefinition.Secondary)
            {
                Kind = TrackType.Secondary;
                TableGroupName = "SECOND";
                OnlyUseMediaAfter = onlyUseMediaAfter;
                return;
            }
            else if (definitionId == WellKnownDeviceTrackDefinition.Edge)
            {
                Kind = TrackType.Edge;
                TableGroupName = "EDGE";
                return;
            }
            else
            {
                throw new ArgumentException("Invalid trackDefinition Id");
            }
        }
     }
}
