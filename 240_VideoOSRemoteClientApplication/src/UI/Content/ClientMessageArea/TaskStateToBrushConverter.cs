/*
 * Converts a ClientMessageTaskState into the brush used to draw that state in the message area:
 * Failed is red and the other four listed states are green. Anything else gives null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    /// <summary>
    /// Given a ClientMessageTaskState, return the brush used to show that state.
    /// </summary>
    public class TaskStateToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The exact type check means a value of any other type falls through to null rather
            // than failing the cast below.
            if (value.GetType() == typeof(ClientMessageTaskState))
            {
                var vmt = (ClientMessageTaskState) value;
                switch (vmt)
                {
                    case ClientMessageTaskState.Running:
                        return Brushes.Green;
                    case ClientMessageTaskState.Canceled:
                        return Brushes.Green;
                    case ClientMessageTaskState.Failed:
                        return Brushes.Red;
                    case ClientMessageTaskState.Complete:
                        return Brushes.Green;
                    case ClientMessageTaskState.Pending:
                        return Brushes.Green;
                }
            }

            // Null here also covers a ClientMessageTaskState value that none of the cases match.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
