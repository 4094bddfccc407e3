/*
 * Edits one patrolling step: its position, wait time, expected transition time, speed and selected
 * preset. It converts back to an IPatrollingStep for saving. The preset is resolved at
 * construction by a case-insensitive Id match against the shared list view model's
 * PatrollingPresetViewModels. Choosing a preset moves the camera there at once through the
 * repository. Every property setter marks the step dirty, and the owning step list subscribes to
 * that change.
 */
using System;
using System.Linq;

using VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingModel;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingViewModel
{
    public class PatrollingStepViewModel : ViewModelBase
    {
        #region Fields

        private IPatrollingProfileRepository _repository;
        private Guid _deviceId;
        private int _position;
        private int _waitTime;

        private int _expectedTransitionTimeToPreset;
        private double _speed;
        private PatrollingPresetViewModel _selectedPatrollingPreset;

        private IPatrollingProfileListViewModel _patrollingProfileListViewModel;

        private bool _isDirty;

        #endregion

        #region Creation

        /// <summary>
        /// If the preset list is null or holds no matching Id, the selected preset stays null, and
        /// ConvertToIPatrollingStep then sends the empty Guid string.
        /// </summary>
        internal PatrollingStepViewModel(IPatrollingProfileRepository repository, IPatrollingStep patrollingStep, IPatrollingProfileListViewModel patrollingProfileListViewModel)
        {
            _repository = repository;

            _deviceId = patrollingStep.DeviceId;
            _position = patrollingStep.Position;
            _waitTime = patrollingStep.WaitTime;

            _expectedTransitionTimeToPreset = patrollingStep.ExpectedTransitionTimeToPreset;
            _speed = patrollingStep.Speed;

            _patrollingProfileListViewModel = patrollingProfileListViewModel;

            if (patrollingProfileListViewModel.PatrollingPresetViewModels != null)
                _selectedPatrollingPreset =
                   patrollingProfileListViewModel.PatrollingPresetViewModels.FirstOrDefault(f => f.Id.Equals(patrollingStep.PatrollingPresetId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Public wrapper over the internal constructor.
        /// </summary>
        public static PatrollingStepViewModel CreatePatrollingStepViewModel(IPatrollingProfileRepository repository, IPatrollingStep patrollingStep, IPatrollingProfileListViewModel patrollingProfileListViewModel)
        {
            return new PatrollingStepViewModel(repository, patrollingStep, patrollingProfileListViewModel);
        }

        #endregion

        #region Properties

        public Guid DeviceId
        {
            get { return _deviceId; }
        }

        public int Position
        {
            get { return _position; }
            set
            {
                // IsDirty is set even when the value is unchanged, so reassigning the same
                // position, as UpdatePositions does, still marks the step dirty.
                SetProperty(() => _position, val => _position = val, value);
                IsDirty = true;
            }
        }

        public int WaitTime
        {
            get { return _waitTime; }
            set
            {
                SetProperty(() => _waitTime, val => _waitTime = val, value);
                IsDirty = true;
            }
        }

        public int ExpectedTransitionTimeToPreset
        {
            get { return _expectedTransitionTimeToPreset; }
            set
            {
                SetProperty(() => _expectedTransitionTimeToPreset, val => _expectedTransitionTimeToPreset = val, value);
                IsDirty = true;
            }
        }

        public double Speed
        {
            get { return _speed; }
            set
            {
                SetProperty(() => _speed, val => _speed = val, value);
                IsDirty = true;
            }
        }

        public PatrollingPresetViewModel SelectedPatrollingPreset
        {
            get { return _selectedPatrollingPreset; }

            set
            {
                SetProperty(() => _selectedPatrollingPreset, val => _selectedPatrollingPreset = val, value);
            // The camera is moved to the new preset whether or not it differs from the previous
            // one, and a null preset moves nothing.
            SelectPreset();
            IsDirty = true;
            }
        }

        public IPatrollingProfileListViewModel PatrollingProfileListViewModel
        {
            get { return _patrollingProfileListViewModel; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The camera is addressed by this step's device id and the preset by its Name, not its Id.
        /// With no preset selected, nothing is sent.
        /// </summary>
        public void SelectPreset()
        {
            if (_selectedPatrollingPreset != null)
            {
                _repository.SelectPreset(_deviceId, _selectedPatrollingPreset.Name);
            }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                SetProperty(() => _isDirty, val => _isDirty = val, value);
            }
        }

        #endregion

        #region Static Methods

        internal static IPatrollingStep ConvertToIPatrollingStep(PatrollingStepViewModel step)
        {
            // A step without a selected preset is sent with the empty Guid string as its preset
            // id.
            string patrollingPresetId = Guid.Empty.ToString();
            if (step.SelectedPatrollingPreset != null)
            {
                patrollingPresetId = step.SelectedPatrollingPreset.Id;
            }

            return new PatrollingStep(step.Position, step.WaitTime,
                                      step.ExpectedTransitionTimeToPreset, patrollingPresetId,
                                      step.Speed, step.DeviceId);
        }

        #endregion
    }
}
