using System;
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Frontpage;
using VideoOS.UI.Common.WPF.Frontpage.Common;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// LoginUITasks just run after the deciding viewmodel and will guide the user through the necessary steps to complete the login process.
    /// </summary>
    internal class LoginUITasks
    {
        private FrontPageModel _frontPageModel;
        private Stack<ISubViewModel> _subViewModels; // Sub viewmodels shown by the FrontPageModel, one after another until the UI tasks are completed.
        private ISubViewModel _currentSubViewModel;

        /// <summary>
        /// Completed event fires when all subviewmodels have done their job.
        ///	Application can continue the process of logging in.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Canceled event fires when user has cancelled the login process.
        ///	Canceled event is good place for doing cleaning up and preparing for next login process.
        /// </summary>
        public event EventHandler Canceled;

        /// <summary>
        /// Closed event fires when user has closed the main login form.
        ///	Application can continue the process of shutting down.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Constructor with collection of plugin subview models.
        /// </summary>
        /// <param name="frontPageModel">The front page model showing the subview models</param>
        /// <param name="pluginSubViewModels">Collection of plugin subview models</param>
        public LoginUITasks(FrontPageModel frontPageModel, IList<ISubViewModel> pluginSubViewModels)
        {
            _frontPageModel = frontPageModel;
            _frontPageModel.CloseEvent += _frontPageModel_CloseEvent;
            Initialize(pluginSubViewModels);
        }

        /// <summary>
        /// Start the process of going through all subviewmodels until finished or cancelled
        /// </summary>
        public void Execute()
        {
            // The status, message and progress are cleared before the first screen is shown, so no
            // text from an earlier attempt stays visible.
            _frontPageModel.StatusMessageType = StatusMessageType.None;
            _frontPageModel.Message = string.Empty;
            _frontPageModel.Progress = 0;

            ExecuteNext();
        }

        private void Initialize(IList<ISubViewModel> pluginSubViewModels)
        {
            _subViewModels = new Stack<ISubViewModel>();

            // A null list leaves the stack empty, so Execute raises Completed at once without
            // showing any screen.
            if (pluginSubViewModels != null)
            {
                foreach (var pluginSubViewModel in pluginSubViewModels)
                {
                    // Pushing onto a stack reverses the order, so the last plugin in the list is
                    // shown first and the first plugin is shown last.
                    _subViewModels.Push(pluginSubViewModel);
                }
            }
        }

        private void ExecuteNext()
        {
            // When nothing is left, Completed fires; with no plugins this happens synchronously
            // inside Execute.
            if (_subViewModels != null && _subViewModels.Count > 0)
            {
                var subViewModel = _subViewModels.Pop();
                _currentSubViewModel = subViewModel;

                // Handlers are attached before the screen is shown, so a screen that finishes at
                // once still reaches model_Completed.
                subViewModel.Completed += model_Completed;
                subViewModel.CancelRequested += model_CancelRequested;

                _frontPageModel.SubViewModel = subViewModel;
            }
            else
            {
                FireCompletedEvent();
            }
        }

        /// <summary>
        /// Unregister events of the current subviewmodel and the front page model
        /// </summary>
        private void UnregisterEvents()
        {
            if (_currentSubViewModel != null)
            {
                _currentSubViewModel.Completed -= model_Completed;
                _currentSubViewModel.CancelRequested -= model_CancelRequested;
            }

            if (_frontPageModel != null)
            {
                _frontPageModel.CloseEvent -= _frontPageModel_CloseEvent;
            }
        }

        private void FireCancelEvent()
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler canceled = Canceled;
            canceled?.Invoke(this, new EventArgs());
        }

        private void FireCompletedEvent()
        {
            EventHandler completed = Completed;
            completed?.Invoke(this, new EventArgs());
        }

        private void FireCosedEvent()
        {
            EventHandler closed = Closed;
            closed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// After a cancel no further screens are shown and Completed never fires; the remaining
        /// stack is left as it is.
        /// </summary>
        private void model_CancelRequested(object sender, EventArgs e)
        {
            UnregisterEvents();

            // Let the client application's viewmodel know that the UI tasks have been canceled.
            FireCancelEvent();
        }

        private void model_Completed(object sender, EventArgs e)
        {
            // Only the finished screen's handlers are detached here; the front page close handler
            // stays attached until the last screen has finished.
            if (_subViewModels != null && _subViewModels.Count > 0)
            {
                _currentSubViewModel.Completed -= model_Completed;
                _currentSubViewModel.CancelRequested -= model_CancelRequested;
            }
            else
            {
                UnregisterEvents();
            }

            ExecuteNext();
        }

        private void _frontPageModel_CloseEvent(object sender, EventArgs e)
        {
            // The close event is unsubscribed before Closed is raised, so a second close from the
            // front page does not raise Closed again.
            UnregisterEvents();

            FireCosedEvent();
        }

    }
}
