using System.Windows.Input;

namespace VideoOS.Administration.WpfControls.Mvvm
{
    /// <summary>
    /// A command with the availability of its button: a wizard hides the buttons of steps that
    /// cannot be taken (<see cref="IsAvailable"/>) and asks the command to be queried again after
    /// its state changes (<see cref="InvalidateCommand"/>).
    /// </summary>
    public class CommandDetails : NotifyPropertyChangedBase
    {
        private readonly DelegateCommand m_command;
        private bool m_isAvailable = true;

        public CommandDetails(DelegateCommand command)
        {
            m_command = command;
        }

        public ICommand Command => m_command;

        /// <summary>
        /// Whether the command's button is offered; true until set otherwise.
        /// </summary>
        public bool IsAvailable
        {
            get => m_isAvailable;
            set
            {
                if (m_isAvailable != value)
                {
                    m_isAvailable = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Tells the command's listeners that whether it can execute may have changed.
        /// </summary>
        public void InvalidateCommand()
        {
            m_command.FireCanExecuteChanged();
        }
    }
}
