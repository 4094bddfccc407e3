/*
 * Holds a PTZ camera's patrol as an ordered list of steps, an optional end position and initial
 * transition speeds, and keeps that in-memory model in step with an XML definition stored as an
 * object property. Construction and Refresh call ReadDefinition, which parses the XML into fields
 * and steps and seeds a default document when it is empty. Each speed, end-position or step-list
 * change, including edits made on a PatrollingStep, calls WriteDefinition, which rebuilds the
 * whole XML. Create, Update and Delete then pass the object to the repository after a
 * server-version check.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    [EntityName("PatrollingProfile")]
    public sealed class PatrollingProfile : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Live list behind PatrollingSteps; each entry's Position must equal its index, which
        /// RepositionSteps restores after edits.
        /// </summary>
        private PatrollingStepCollection _patrollingSteps;
        /// <summary>
        /// Null when the definition has no end-position preset key; WriteDefinition then leaves the
        /// schema's EndPosition unset.
        /// </summary>
        private PatrollingStep _endPosition;
        /// <summary>
        /// Read from the schema's ShowCustomizeTransitions flag and written back unchanged; no
        /// public member changes it.
        /// </summary>
        private bool _showCustomizations;

        /// <summary>
        /// Binds the profile to the camera's repositories and id; WriteDefinition later parses that
        /// id into the schema's DeviceId.
        /// </summary>
        public PatrollingProfile(CameraDevice cameraDevice)
            : this(cameraDevice.Repositories, cameraDevice.Id)
        { }

        /// <summary>
        /// ReadDefinition runs inside the chained constructor before the camera id is stored here,
        /// which works because reading never touches CameraId.
        /// </summary>
        internal PatrollingProfile(IVmoRepositories repositories, Guid cameraDeviceId)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            SetPropertyValue(PatrollingProfilePropertyName.CameraDeviceId, cameraDeviceId.ToString());
        }

        /// <summary>
        /// Field initializers run before the base constructor, so these defaults exist first,
        /// though ReadDefinition then overwrites all four from the XML.
        /// </summary>
        private double _initialPanSpeed = PatrollingStep.DefaultPanSpeed;
        private double _initialTiltSpeed = PatrollingStep.DefaultTiltSpeed;
        private double _initialZoomSpeed = PatrollingStep.DefaultZoomSpeed;
        private TimeSpan _initialExpectedTransitionTimeToPreset = PatrollingStep.DefaultExpectedTransitionTime;

        /// <summary>
        /// The step list must exist before ReadDefinition, which clears and refills it.
        /// </summary>
        internal PatrollingProfile(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            _patrollingSteps = new PatrollingStepCollection();
            ReadDefinition();
        }

        /// <summary>
        /// Indicates if the <see cref="InitialPanSpeed"/> can be changed
        /// </summary>
        public bool IsPanSpeedAvailable { get; private set; }

        /// <summary>
        /// Indicates if the <see cref="InitialTiltSpeed"/> can be changed
        /// </summary>
        public bool IsTiltSpeedAvailable { get; private set; }

        /// <summary>
        /// Indicates if the <see cref="InitialZoomSpeed"/> can be changed
        /// </summary>
        public bool IsZoomSpeedAvailable { get; private set; }

        /// <summary>
        /// An ordered collection of <see cref="PatrollingStep"/> - transitions to presets for PTZ camera
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<PatrollingStep> PatrollingSteps
        { get { return new System.Collections.ObjectModel.ReadOnlyCollection<PatrollingStep>(_patrollingSteps); } }

        /// <summary>
        /// Assigning any value, null included, triggers WriteDefinition, so the end position is
        /// persisted only inside DefinitionXml.
        /// </summary>
        public PatrollingStep EndPosition
        {
            get
            {
                return _endPosition;
            }
            set
            {
                _endPosition = value;
                WriteDefinition();
            }
        }
        /// <summary>
        /// Unlike the patrol settings, Name and Description are plain object properties and do not
        /// trigger WriteDefinition.
        /// </summary>
        public string Name { get { return GetPropertyValue<string>(VmoPropertyName.Name); } set { SetPropertyValue(VmoPropertyName.Name, value); } }

        public string Description { get { return GetPropertyValue<string>(VmoPropertyName.Description); } set { SetPropertyValue(VmoPropertyName.Description, value); } }

        /// <summary>
        /// Each initial-transition setter stores the value and rebuilds DefinitionXml at once, so
        /// setting all four values serializes four times.
        /// </summary>
        public double InitialPanSpeed
        {
            get
            {
                return _initialPanSpeed;
            }
            set
            {
                _initialPanSpeed = value;
                WriteDefinition();
            }
        }

        public double InitialTiltSpeed
        {
            get
            {
                return _initialTiltSpeed;
            }
            set
            {
                _initialTiltSpeed = value;
                WriteDefinition();
            }
        }

        public double InitialZoomSpeed
        {
            get
            {
                return _initialZoomSpeed;
            }
            set
            {
                _initialZoomSpeed = value;
                WriteDefinition();
            }
        }

        public TimeSpan InitialExpectedTransitionTimeToPreset
        {
            get
            {
                return _initialExpectedTransitionTimeToPreset;
            }
            set
            {
                _initialExpectedTransitionTimeToPreset = value;
                WriteDefinition();
            }
        }

        /// <summary>
        /// The last time this profile has been modified (can be read to check if something has changed this profile)
        /// </summary>
        public DateTime LastModified { get { return GetPropertyValue<DateTime>(VmoPropertyName.LastModified); } }

        /// <summary>
        /// Raw CameraDeviceId string; WriteDefinition passes it to new Guid, which throws on null
        /// or text that is not a Guid.
        /// </summary>
        internal string CameraId { get { return GetPropertyValue<string>(PatrollingProfilePropertyName.CameraDeviceId); } }
        /// <summary>
        /// Looked up by the stored id on each access rather than held as a reference.
        /// </summary>
        public CameraDevice CameraDevice { get { return GetObjectById<CameraDevice>(CameraId); } }

        /// <summary>
        /// Persisted form of the patrol; ReadDefinition parses it and WriteDefinition replaces it
        /// whole.
        /// </summary>
        internal string DefinitionXml { get { return GetPropertyValue<string>(PatrollingProfilePropertyName.DefinitionXml); } set { SetPropertyValue(PatrollingProfilePropertyName.DefinitionXml, value); } }

        /// <summary>
        /// After the repository reload, ReadDefinition rebuilds steps and end position as new
        /// objects, so PatrollingStep instances a caller still holds are no longer in the list.
        /// </summary>
        public void Refresh() { ThrowIfNotCreatedOrDeleted(); ThrowIfCheckVersionFail(ServerVersions.v10_0); Repository.RefreshObject(InternalId, false, false); ReadDefinition(); }

        #region IInsertable Members

        /// <summary>
        /// Create checks only the server version; Refresh, Update and Delete first require
        /// ThrowIfNotCreatedOrDeleted to pass.
        /// </summary>
        public void Create() { ThrowIfCheckVersionFail(ServerVersions.v10_0); Repository.CreateObject(this); }

        #endregion

        #region IUpdatable Members

        public void Update() { ThrowIfNotCreatedOrDeleted(); ThrowIfCheckVersionFail(ServerVersions.v10_0); Repository.UpdateObject(this); }

        #endregion

        #region IDeletable Members

        public void Delete() { ThrowIfNotCreatedOrDeleted(); ThrowIfCheckVersionFail(ServerVersions.v10_0); Repository.DeleteObject(this); }

        #endregion

        /// <summary>
        /// Accepts 0 to Count, where Count appends. Example: inserting X at 1 into A,B,C gives
        /// A,X,B,C, and RepositionSteps renumbers them 0 to 3 before the XML is rebuilt.
        /// </summary>
        public void InsertStepAt(int position, PatrollingStep step)
        {
            # region [ Checks ]
            if (position < 0 || position > PatrollingSteps.Count)
                throw new ArgumentOutOfRangeException("position");

            if (step == null)
                throw new ArgumentNullException("step");

            # endregion

            _patrollingSteps.Insert(position, step);
            RepositionSteps();
            WriteDefinition();
        }

        /// <summary>
        /// Omitted times fall back to PatrollingStep's defaults of 5 s wait and 3 s transition, and
        /// speeds to 1.0 through its constructor chain.
        /// </summary>
        public PatrollingStep InsertStepAt(int position, PatrollingPreset preset)
        { return InsertStepAt(position, preset, PatrollingStep.DefaultWaitTime); }

        public PatrollingStep InsertStepAt(int position, PatrollingPreset preset, TimeSpan waitTime)
        { return InsertStepAt(position, preset, waitTime, PatrollingStep.DefaultExpectedTransitionTime); }

        /// <summary>
        /// The position is checked here as well, so a bad index throws before a step is created;
        /// bounds, renumbering and serialization then come from the step overload.
        /// </summary>
        public PatrollingStep InsertStepAt(int position, PatrollingPreset preset, TimeSpan waitTime, TimeSpan expectedTransitionTimeToPreset)
        {
            # region [ Checks ]
            if (position < 0 || position > PatrollingSteps.Count)
                throw new ArgumentOutOfRangeException("position");

            if (preset == null)
                throw new ArgumentNullException("preset");

            # endregion

            var newPatrollingStep = new PatrollingStep(this, preset, waitTime, expectedTransitionTimeToPreset);
            InsertStepAt(position, newPatrollingStep);
            return newPatrollingStep;
        }

        /// <summary>
        /// Inserting at index 0 shifts every existing step down one, so all positions are
        /// renumbered.
        /// </summary>
        public void InsertStepFirst(PatrollingStep step)
        {
            # region [ Checks ]
            if (step == null)
                throw new ArgumentNullException("step");

            # endregion

            _patrollingSteps.Insert(0, step);
            RepositionSteps();
            WriteDefinition();
        }

        public PatrollingStep InsertStepFirst(PatrollingPreset preset)
        { return InsertStepFirst(preset, PatrollingStep.DefaultWaitTime, PatrollingStep.DefaultExpectedTransitionTime); }

        public PatrollingStep InsertStepFirst(PatrollingPreset preset, TimeSpan waitTime)
        { return InsertStepFirst(preset, waitTime, PatrollingStep.DefaultExpectedTransitionTime); }

        public PatrollingStep InsertStepFirst(PatrollingPreset preset, TimeSpan waitTime, TimeSpan expectedTransitionTimeToPreset)
        {
            # region [ Checks ]
            if (preset == null)
                throw new ArgumentNullException("preset");

            # endregion

            var newPatrollingStep = new PatrollingStep(this, preset, waitTime, expectedTransitionTimeToPreset);
            InsertStepFirst(newPatrollingStep);
            return newPatrollingStep;
        }

        /// <summary>
        /// No renumbering is needed: the new Position is the current Count, which is its index
        /// after Add, and earlier steps keep theirs.
        /// </summary>
        public void InsertStepLast(PatrollingStep step)
        {
            # region [ Checks ]
            if (step == null)
                throw new ArgumentNullException("step");
            # endregion

            step.SetPosition(_patrollingSteps.Count);
            _patrollingSteps.Add(step);
            WriteDefinition();
        }

        public PatrollingStep InsertStepLast(PatrollingPreset preset)
        { return InsertStepLast(preset, PatrollingStep.DefaultWaitTime, PatrollingStep.DefaultExpectedTransitionTime); }

        public PatrollingStep InsertStepLast(PatrollingPreset preset, TimeSpan waitTime)
        { return InsertStepLast(preset, waitTime, PatrollingStep.DefaultExpectedTransitionTime); }

        public PatrollingStep InsertStepLast(PatrollingPreset preset, TimeSpan waitTime, TimeSpan expectedTransitionTimeToPreset)
        {
            # region [ Checks ]
            if (preset == null)
                throw new ArgumentNullException("preset");
            # endregion

            var newPatrollingStep = new PatrollingStep(this, preset, waitTime, expectedTransitionTimeToPreset);
            InsertStepLast(newPatrollingStep);
            return newPatrollingStep;
        }

        /// <summary>
        /// The step is matched only by its Position, not by reference; a step never placed still
        /// has Position -1 and fails RemoveStepAt's range check.
        /// </summary>
        public void RemoveStep(PatrollingStep step)
        {
            # region [ Checks ]
            if (step == null)
                throw new ArgumentNullException("step");
            # endregion

            RemoveStepAt(step.Position);
        }

        /// <summary>
        /// Valid positions are 0 to Count - 1, so an empty list rejects every position; later steps
        /// move up one and are renumbered.
        /// </summary>
        public void RemoveStepAt(int position)
        {
            # region [ Checks ]
            if (position < 0 || position > PatrollingSteps.Count - 1)
                throw new ArgumentOutOfRangeException("position");
            # endregion

            _patrollingSteps.RemoveAt(position);
            RepositionSteps();
            WriteDefinition();
        }

        public PatrollingStep FindFirstStep(PatrollingPreset preset)
        {
            # region [ Checks ]
            if (preset == null)
                throw new ArgumentNullException("preset");
            # endregion

            throw new NotImplementedException("Probably not needed, use Linq for this");
        }

        public PatrollingStep FindLastStep(PatrollingPreset preset)
        {
            # region [ Checks ]
            if (preset == null)
                throw new ArgumentNullException("preset");
            # endregion

            throw new NotImplementedException("Probably not needed, use Linq for this");
        }

        public bool HasPreset(PatrollingPreset preset)
        {
            # region [ Checks ]
            if (preset == null)
                throw new ArgumentNullException("preset");
            # endregion

            throw new NotImplementedException("Probably not needed, use Linq for this");
        }

        /// <summary>
        /// Targets run 0 to Count - 1 because the step is removed before it is reinserted. Example:
        /// in A,B,C,D, moving D (Position 3) to 1 gives A,B,C, then A,D,B,C, renumbered 0 to 3.
        /// </summary>
        public void MoveStepToPosition(int position, PatrollingStep step)
        {
            # region [ Checks ]
            if (position < 0 || position > PatrollingSteps.Count - 1)
                throw new ArgumentOutOfRangeException("position");

            if (step == null)
                throw new ArgumentNullException("step");
            # endregion

            // The step is located by its recorded Position, so that Position must be current for
            // this list.
            var existingStep = _patrollingSteps[step.Position];
            _patrollingSteps.RemoveAt(step.Position);
            _patrollingSteps.Insert(position, existingStep);
            RepositionSteps();
            WriteDefinition();
        }

        /// <summary>
        /// On the first step the target is -1, so MoveStepToPosition throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void MoveStepUp(PatrollingStep step)
        {
            # region [ Checks ]
            if (step == null)
                throw new ArgumentNullException("step");
            # endregion

            MoveStepToPosition(step.Position - 1, step);
        }

        /// <summary>
        /// On the last step the target is Count, which also fails the range check.
        /// </summary>
        public void MoveStepDown(PatrollingStep step)
        {
            # region [ Checks ]
            if (step == null)
                throw new ArgumentNullException("step");
            # endregion

            MoveStepToPosition(step.Position + 1, step);
        }

        public void MoveStepToFirst(PatrollingStep step)
        {
            # region [ Checks ]
            if (step == null)
                throw new ArgumentNullException("step");
            # endregion

            MoveStepToPosition(0, step);
        }

        public void MoveStepToLast(PatrollingStep step)
        {
            # region [ Checks ]
            if (step == null)
                throw new ArgumentNullException("step");
            # endregion

            MoveStepToPosition(_patrollingSteps.Count - 1, step);
        }

        /// <summary>
        /// Restores each step's Position to its list index after any insert, removal or move that
        /// shifts entries.
        /// </summary>
        private void RepositionSteps()
        {
            for (int i = 0; i < _patrollingSteps.Count; i++)
                _patrollingSteps[i].SetPosition(i);
        }

        /// <summary>
        /// Builds fields and steps without calling WriteDefinition, since steps are made through
        /// constructors and SetPosition, which assign fields directly.
        /// </summary>
        private void ReadDefinition()
        {
            // An empty definition is replaced by a default document holding the default speeds and
            // transition time, then parsed like any other.
            if (string.IsNullOrEmpty(DefinitionXml))
            {
                var def = new PatrollingSchema(Id);
                def.InitialTransition.ExpectedTransitionTime = PatrollingStep.DefaultExpectedTransitionTime;
                def.InitialTransition.PanSpeed = PatrollingStep.DefaultPanSpeed;
                def.InitialTransition.TiltSpeed = PatrollingStep.DefaultTiltSpeed;
                def.InitialTransition.ZoomSpeed = PatrollingStep.DefaultZoomSpeed;
                DefinitionXml = def.ToXml();
            }

            var schema = new PatrollingSchema(Id);
            schema.LoadXml(DefinitionXml);

            _showCustomizations = schema.ShowCustomizeTransitions;

            // The availability flags are set only here and are written back by WriteDefinition
            // exactly as read.
            IsPanSpeedAvailable = schema.InitialTransition.IsPanSpeedAvailable;
            _initialPanSpeed = schema.InitialTransition.PanSpeed;
            IsTiltSpeedAvailable = schema.InitialTransition.IsTiltSpeedAvailable;
            _initialTiltSpeed = schema.InitialTransition.TiltSpeed;
            IsZoomSpeedAvailable = schema.InitialTransition.IsZoomSpeedAvailable;
            _initialZoomSpeed = schema.InitialTransition.ZoomSpeed;
            _initialExpectedTransitionTimeToPreset = schema.InitialTransition.ExpectedTransitionTime;

            // An end position is loaded only when its preset key is present. If it is absent,
            // _endPosition is cleared, so a Refresh does not keep a stale one.
            _endPosition = null;
            if (schema.EndPosition != null && schema.EndPosition.StartPosition != null && schema.EndPosition.StartPosition.Preset != null && !string.IsNullOrEmpty(schema.EndPosition.StartPosition.Preset.Key))
            {
                var preset = new PatrollingPreset(schema.EndPosition.StartPosition.Preset.Key);
                var step = new PatrollingStep(
                    this,
                    preset,
                    schema.EndPosition.StartPosition.WaitTime,
                    schema.EndPosition.Transition.ExpectedTransitionTime,
                    schema.EndPosition.Transition.PanSpeed,
                    schema.EndPosition.Transition.TiltSpeed,
                    schema.EndPosition.Transition.ZoomSpeed);
                _endPosition = step;
            }

            // Steps are rebuilt as new objects in edge-list order; each Position comes from the
            // edge's index, not from its stored Order.
            _patrollingSteps.Clear();
            if (schema.Edges != null && schema.Edges.Count > 0)
            {
                for (int i = 0; i < schema.Edges.Count; i++)
                {
                    var edge = schema.Edges[i] as PatrollingEdge;
                    var preset = new PatrollingPreset(edge.StartPosition.Preset.Key);
                    var step = new PatrollingStep(this, preset, edge.StartPosition.WaitTime,
                        edge.Transition.ExpectedTransitionTime, edge.Transition.PanSpeed, edge.Transition.TiltSpeed, edge.Transition.ZoomSpeed);
                    step.SetPosition(i);
                    _patrollingSteps.Add(step);
                }
            }
        }

        /// <summary>
        /// Builds a fresh schema from the current fields and steps and replaces DefinitionXml; only
        /// what ReadDefinition copied into fields carries over from the old XML.
        /// </summary>
        internal void WriteDefinition()
        {
            # region [ Populate definition ]
            var def = new PatrollingSchema(Id);
            // Any setter that reaches this throws unless CameraId holds a Guid string.
            def.DeviceId = new Guid(CameraId);
            def.InitialTransition = new PatrollingTransition();

            # region [ InitialTransition ]
            def.InitialTransition.IsPanSpeedAvailable = IsPanSpeedAvailable;
            def.InitialTransition.PanSpeed = InitialPanSpeed;

            def.InitialTransition.IsTiltSpeedAvailable = IsTiltSpeedAvailable;
            def.InitialTransition.TiltSpeed = InitialTiltSpeed;

            def.InitialTransition.IsZoomSpeedAvailable = IsZoomSpeedAvailable;
            def.InitialTransition.ZoomSpeed = InitialZoomSpeed;

            def.InitialTransition.ExpectedTransitionTime = InitialExpectedTransitionTimeToPreset;
            # endregion [ InitialTransition ]

            def.ShowCustomizeTransitions = _showCustomizations;

            # region [ EndPosition ]
            // The end position gets Order -1, while patrol edges are numbered from 0 upward.
            if (_endPosition != null)
            {
                def.EndPosition = new PatrollingEdge();
                def.EndPosition.Order = -1;
                def.EndPosition.StartPosition.WaitTime = _endPosition.WaitTime;
                // Presets are saved by the string form of Preset.Id, the same key ReadDefinition
                // uses to rebuild them.
                def.EndPosition.StartPosition.Preset.Key = _endPosition.Preset.Id.ToString();
                def.EndPosition.Transition.PanSpeed = _endPosition.PanSpeed;
                def.EndPosition.Transition.TiltSpeed = _endPosition.TiltSpeed;
                def.EndPosition.Transition.ZoomSpeed = _endPosition.ZoomSpeed;
                def.EndPosition.Transition.ExpectedTransitionTime = _endPosition.ExpectedTransitionTimeToPreset;
            }
            # endregion [ EndPosition ]

            // Order is taken from the list index, so steps at positions 0, 1 and 2 become edges
            // ordered 0, 1 and 2.
            for (int i = 0; i < PatrollingSteps.Count; i++)
            {
                var edge = new PatrollingEdge();
                edge.Order = i;
                edge.StartPosition.WaitTime = PatrollingSteps[i].WaitTime;
                edge.StartPosition.Preset.Key = PatrollingSteps[i].Preset.Id.ToString();
                edge.Transition.PanSpeed = PatrollingSteps[i].PanSpeed;
                edge.Transition.TiltSpeed = PatrollingSteps[i].TiltSpeed;
                edge.Transition.ZoomSpeed = PatrollingSteps[i].ZoomSpeed;
                edge.Transition.ExpectedTransitionTime = PatrollingSteps[i].ExpectedTransitionTimeToPreset;

                def.Edges.Add(edge);
            }
            # endregion [ Populate definition ]
            DefinitionXml = def.ToXml();
        }
    }
}
