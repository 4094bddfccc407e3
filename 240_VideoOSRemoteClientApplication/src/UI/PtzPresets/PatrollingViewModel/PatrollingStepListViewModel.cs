/*
 * Holds the ordered steps of one patrolling profile as PatrollingStepViewModels in an
 * ObservableCollection and serves the add, delete, move up and move down commands that edit them.
 * After each removal or move, UpdatePositions renumbers the steps so their positions follow
 * 1-based collection order. Selecting a step moves the camera to its preset through the step's
 * SelectPreset, and the CanExecute properties are re-announced when the selection changes. The
 * list subscribes to each step's PropertyChanged to lift a step's IsDirty into its own, and
 * Dispose removes those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingModel;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingViewModel
{
    public class PatrollingStepListViewModel : ViewModelBase, IDisposable
    {
        #region Constants

        /// <summary>
        /// Defaults for a step created by AddStepExecute, which also uses speed 1.0 and the first
        /// preset in the list.
        /// </summary>
        private const int DefaultWaitTime = 5;
        private const int DefaultExpectedTransitionTime = 3;

        /// <summary>
        /// Each command locks its own object, so a delete only excludes another delete, not a
        /// concurrent move.
        /// </summary>
        private readonly object deletelocker = new object();

        private readonly object moveUplocker = new object();

        private readonly object moveDownlocker = new object();

        #endregion

        #region Fields

        private IPatrollingProfileRepository _repository;

        private IPatrollingProfile _originalPatrollingProfile;
        private IPatrollingProfileListViewModel _patrollingProfileListViewModel;
        private Guid _deviceId;

        private ObservableCollection<PatrollingStepViewModel> _patrollingStepViewModels;

        private PatrollingStepViewModel _selectedPatrollingStepViewModel;

        private ICommand _addStepCommand;
        private ICommand _deleteStepCommand;

        private ICommand _moveStepUpCommand;
        private ICommand _moveStepDownCommand;

        private bool _isDirty;
        private bool _disposed;

        #endregion

        #region Constructor

        /// <summary>
        /// Wraps each saved step of the profile in a view model and subscribes to it. Steps loaded
        /// this way start clean, and only later edits raise IsDirty.
        /// </summary>
        public PatrollingStepListViewModel(IPatrollingProfileRepository repository, IPatrollingProfile profile,
                                           IPatrollingProfileListViewModel patrollingProfileListViewModel)
        {
            _repository = repository;
            _originalPatrollingProfile = profile;
            _patrollingProfileListViewModel = patrollingProfileListViewModel;
            _deviceId = profile.DeviceId;

            List<PatrollingStepViewModel> listPatrollingSteps = new List<PatrollingStepViewModel>();
            // A profile with null PatrollingSteps yields an empty collection.
            if (profile.PatrollingSteps != null)
            {
                foreach (IPatrollingStep patrollingStep in profile.PatrollingSteps)
                {
                    PatrollingStepViewModel newPatrollingStepViewModel = PatrollingStepViewModel.CreatePatrollingStepViewModel(
                        _repository, patrollingStep, _patrollingProfileListViewModel);
                    newPatrollingStepViewModel.PropertyChanged += patrollingStepViewModel_PropertyChanged;
                    listPatrollingSteps.Add(newPatrollingStepViewModel);
                }
            }

            _patrollingStepViewModels = new ObservableCollection<PatrollingStepViewModel>(listPatrollingSteps);
        }

        #endregion

        #region Properties

        public Guid DeviceId
        {
            get { return _deviceId; }
        }

        public ObservableCollection<PatrollingStepViewModel> PatrollingStepViewModels
        {
            get { return _patrollingStepViewModels; }
        }

        public PatrollingStepViewModel SelectedPatrollingStepViewModel
        {
            get { return _selectedPatrollingStepViewModel; }

            set
            {
                // Assigning the step that is already selected does nothing, so the camera is not
                // moved again.
                if (value != _selectedPatrollingStepViewModel)
                {
                    _selectedPatrollingStepViewModel = value;
                    OnPropertyChanged(nameof(SelectedPatrollingStepViewModel));

                    // Selecting a step moves the camera to that step's preset. Selecting null
                    // moves nothing but still refreshes the command states.
                    value?.SelectPreset();

                    OnPropertyChanged(nameof(CanExecuteDeleteStep));
                    OnPropertyChanged(nameof(CanExecuteMoveUp));
                    OnPropertyChanged(nameof(CanExecuteMoveDown));
                }
            }
        }

        #endregion

        #region Command Handling

        #region Add Step

        public ICommand AddStepCommand => _addStepCommand ?? (_addStepCommand = new CommandHandler(() => AddStepExecute()));

        /// <summary>
        /// Add step
        /// </summary>
        public void AddStepExecute()
        {
            // Without any presets no step can be created, since a new step needs a preset id.
            // CanExecuteAddStep reports the same condition.
            if (_patrollingProfileListViewModel.PatrollingPresetViewModels == null ||
                _patrollingProfileListViewModel.PatrollingPresetViewModels.Count == 0)
                return;

            // Positions are 1-based: with three steps, the new one gets position 4.
            int position = PatrollingStepViewModels.Count + 1;
            // The new step points at the first preset in the list, on this list's device.
            var step = new PatrollingStep(position, DefaultWaitTime, DefaultExpectedTransitionTime,
                                          _patrollingProfileListViewModel.PatrollingPresetViewModels[0].Id, 1.0, _deviceId);
            PatrollingStepViewModel patrollingStepViewModel = new PatrollingStepViewModel(_repository, step, _patrollingProfileListViewModel);
            // Subscribing before setting IsDirty lets that change reach the handler, so the list
            // becomes dirty too.
            patrollingStepViewModel.PropertyChanged += patrollingStepViewModel_PropertyChanged;
            _patrollingStepViewModels.Add(patrollingStepViewModel);

            patrollingStepViewModel.IsDirty = true;
            // Selecting the new step also moves the camera to its preset.
            SelectedPatrollingStepViewModel = patrollingStepViewModel;
        }

        public bool CanExecuteAddStep
        {
            get
            {
                return _patrollingProfileListViewModel.PatrollingPresetViewModels != null &&
                       _patrollingProfileListViewModel.PatrollingPresetViewModels.Count > 0;
            }
        }

        #endregion

        #region Delete Step

        public ICommand DeleteStepCommand => _deleteStepCommand ?? (_deleteStepCommand = new CommandHandler(() => DeleteStepExecute()));

        /// <summary>
        /// Delete step
        /// </summary>
        public void DeleteStepExecute()
        {
            lock (deletelocker)
            {
                if (SelectedPatrollingStepViewModel != null)
                {
                    // The handler is removed before the step leaves the collection, because
                    // Dispose only detaches steps that are still in it.
                    SelectedPatrollingStepViewModel.PropertyChanged -= patrollingStepViewModel_PropertyChanged;
                    PatrollingStepViewModels.Remove(_selectedPatrollingStepViewModel);
                    // Renumbering closes the gap: deleting position 2 of 4 leaves positions 1, 2
                    // and 3.
                    UpdatePositions();
                    // Clearing the selection refreshes the CanExecute properties and moves no
                    // camera.
                    SelectedPatrollingStepViewModel = null;
                    IsDirty = true;
                }
            }
        }

        public bool CanExecuteDeleteStep
        {
            get { return SelectedPatrollingStepViewModel != null; }
        }

        #endregion

        #region Move Step Up

        public ICommand MoveStepUpCommand => _moveStepUpCommand ?? (_moveStepUpCommand = new CommandHandler(() => MoveStepUpExecute()));

        /// <summary>
        /// Move Step Up
        /// </summary>
        public void MoveStepUpExecute()
        {
            lock (moveUplocker)
            {
                // The first step, at index 0, cannot move up. A step not in the collection gives
                // index -1 and is rejected as well.
                if (SelectedPatrollingStepViewModel != null && _patrollingStepViewModels.IndexOf(SelectedPatrollingStepViewModel) > 0)
                {
                    int currPos = _patrollingStepViewModels.IndexOf(SelectedPatrollingStepViewModel);
                    // For example, index 2 moves to index 1, and the step that was at index 1
                    // shifts to index 2.
                    _patrollingStepViewModels.Move(currPos, currPos - 1);
                    // Don't set IsDirty to true, because the preset itself is not changed
                    UpdatePositions();
                    // Move keeps the same step selected, so the setter does not fire, and the move
                    // states are re-announced here instead.
                    OnPropertyChanged(nameof(CanExecuteMoveUp));
                    OnPropertyChanged(nameof(CanExecuteMoveDown));
                }
            }
        }

        public bool CanExecuteMoveUp
        {
            get
            {
                return SelectedPatrollingStepViewModel != null && _patrollingStepViewModels.IndexOf(SelectedPatrollingStepViewModel) > 0;
            }
        }

        #endregion

        #region Move Step Down

        public ICommand MoveStepDownCommand => _moveStepDownCommand ??
                                          (_moveStepDownCommand = new CommandHandler(() => MoveStepDownExecute()));

        /// <summary>
        /// Move Step Down
        /// </summary>
        public void MoveStepDownExecute()
        {
            lock (moveDownlocker)
            {
                // The last step, at index Count - 1, cannot move down; with 4 steps that is index
                // 3.
                if (SelectedPatrollingStepViewModel != null &&
                    _patrollingStepViewModels.IndexOf(SelectedPatrollingStepViewModel) != _patrollingStepViewModels.Count - 1)
                {
                    int currPos = _patrollingStepViewModels.IndexOf(SelectedPatrollingStepViewModel);
                    _patrollingStepViewModels.Move(currPos, currPos + 1);
                    UpdatePositions();
                    OnPropertyChanged(nameof(CanExecuteMoveUp));
                    OnPropertyChanged(nameof(CanExecuteMoveDown));
                    // The list is marked dirty directly after the reorder.
                    IsDirty = true;
                }
            }
        }

        public bool CanExecuteMoveDown
        {
            get
            {
                // A selection missing from the collection gives index -1, which counts as movable
                // down unless the collection is empty.
                return (SelectedPatrollingStepViewModel != null) &&
                       !(_patrollingStepViewModels.IndexOf(SelectedPatrollingStepViewModel) == _patrollingStepViewModels.Count - 1);
            }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Renumbers the steps 1, 2, 3 and so on in collection order. Each assignment goes through
        /// the Position setter, which marks that step dirty even when its number is unchanged.
        /// </summary>
        public void UpdatePositions()
        {
            int newPos = 1;
            foreach (PatrollingStepViewModel patrollingStepViewModel in PatrollingStepViewModels)
            {
                patrollingStepViewModel.Position = newPos;
                newPos++;
            }
        }

        /// <summary>
        /// Re-announces every CanExecute property without changing any state, so bound controls
        /// re-read them. CanExecuteAddStep depends on the shared preset list, which this class does
        /// not watch.
        /// </summary>
        public void PresetModified()
        {
            OnPropertyChanged(nameof(CanExecuteAddStep));
            OnPropertyChanged(nameof(CanExecuteDeleteStep));
            OnPropertyChanged(nameof(CanExecuteMoveUp));
            OnPropertyChanged(nameof(CanExecuteMoveDown));
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                // The getter lambda reads IsDirty, which returns _isDirty, so the comparison uses
                // the stored flag like the other properties do.
                SetProperty(() => IsDirty, val => _isDirty = val, value);
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Converts the steps in their current collection order, which after UpdatePositions
        /// matches their Position values.
        /// </summary>
        internal static IPatrollingStep[] ConvertToIPatrollingSteps(
            PatrollingStepListViewModel patrollingStepListViewModel)
        {
            List<IPatrollingStep> patrollingSteps = new List<IPatrollingStep>();

            foreach (PatrollingStepViewModel patrollingStepViewModel in patrollingStepListViewModel.PatrollingStepViewModels)
            {
                patrollingSteps.Add(PatrollingStepViewModel.ConvertToIPatrollingStep(patrollingStepViewModel));
            }

            return patrollingSteps.ToArray();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// nameof(IsDirty) gives the same string the step raises. Only true is propagated, so a
        /// step turning clean never clears the list's IsDirty.
        /// </summary>
        private void patrollingStepViewModel_PropertyChanged(object sender,
                                                              System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsDirty))
            {
                if (((PatrollingStepViewModel)sender).IsDirty)
                {
                    IsDirty = true;
                }
            }
        }

        #endregion

        #region IDisposable Support - https://msdn.microsoft.com/en-us/library/System.IDisposable(v=vs.110).aspx

        /// <summary>
        /// Disposes this object. Call this method when the class instance is no longer needed. 
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put clean up code in Dispose(bool disposing) below.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="PatrollingStepListViewModel"/>, and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only steps still in the collection are detached here. Steps removed by a
                    // delete were detached when they were removed.
                    if (PatrollingStepViewModels != null)
                    {
                        // Force unsubscribing of the patrollingStepListViewModel from the patrollingStepViewModels here.
                        // Since this Viewmodel also subscribes on the patrollingStepListViewModel, 
                        // memory leaking of the patrollingStepViewModels when it is changed, 
                        // will be avoided.
                        foreach (PatrollingStepViewModel patrollingStepViewModel in PatrollingStepViewModels)
                        {
                            patrollingStepViewModel.PropertyChanged -= patrollingStepViewModel_PropertyChanged;
                        }
                    }
                }

                _disposed = true;
            }
        }

        #endregion
    }
}
