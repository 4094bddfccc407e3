using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.WinForms
{
    /// <summary>
    /// Event argrs for the ViewItemButtonClickedEventHandlers
    /// </summary>
    internal class ViewItemButtonClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Viewitem number for the button giving the event
        /// </summary>
        /// <param name="number"></param>
        public ViewItemButtonClickedEventArgs(int number)
            : this (number, null)
        {
        }

        /// <summary>
        /// Viewitem number for the button giving the event
        /// </summary>
        /// <param name="number"></param>
        /// <param name="view"></param>
        public ViewItemButtonClickedEventArgs(int number, View view)
            : this(number, view, Application.MainWindowManager.WorkroomController.SelectedWorkroom)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewItemButtonClickedEventArgs"/> class.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="workroom">The workroom.</param>
        public ViewItemButtonClickedEventArgs(int number, View view, IWorkroom workroom)
        {
            // Workroom may be null if the caller passes null. The shorter constructors fill it
            // from the main window's selected workroom at construction time.
            Workroom = workroom;
            Number = number;
            View = view;
        }

        /// <summary>
        ///  The workroom where the viewitem is located.
        /// </summary>
        public IWorkroom Workroom { get; private set; }

        /// <summary>
        /// Viewitem number for the button giving the event
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// View where ViewItem is located.
        /// </summary>
        public View View { get; private set; }
    }
}
