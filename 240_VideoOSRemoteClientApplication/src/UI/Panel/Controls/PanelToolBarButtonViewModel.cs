/*
 * Holds the image key, tooltip and command for one panel toolbar button. Each setter raises
 * PropertyChanged with that property's name when it receives a different value, so bound views
 * refresh.
 */
using System.Windows.Input;
using System.ComponentModel;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    public class PanelToolBarButtonViewModel : INotifyPropertyChanged
    {
        private string _imageSourceKey;
        private string _toolTip;
        private ICommand _command;

        public string ImageSourceKey
        {
            get { return _imageSourceKey; }
            set
            {
                // Assigning the same value again raises no notification. For Command the check
                // compares references, so only a different command instance counts as a change.
                if (_imageSourceKey != value)
                {
                    _imageSourceKey = value;
                    OnPropertyChanged("ImageSourceKey");
                }
            }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                if (_toolTip != value)
                {
                    _toolTip = value;
                    OnPropertyChanged("ToolTip");
                }
            }
        }

        public ICommand Command
        {
            get { return _command; }
            set
            {
                if (_command != value)
                {
                    _command = value;
                    OnPropertyChanged("Command");
                }
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The event is raised only when at least one handler is subscribed; with none, the
            // call does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
