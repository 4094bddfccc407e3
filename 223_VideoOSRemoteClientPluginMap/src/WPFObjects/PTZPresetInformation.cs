/*
 * Plain holder that groups a WPF Path shape with an angle and a map position, each exposed through
 * an internal get/set property with no checks and no change notification.
 */
using System.Windows;
using System.Windows.Shapes;

namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    /// <summary>
    /// Every value, including a null Path, is stored exactly as given and returned unchanged.
    /// </summary>
    internal class PTZPresetInformation
    {
        Path _path;
        double _angle;
        Point _position;

        internal Path Path
        {
            get
            {
                return _path;
            }

            set
            {
                _path = value;
            }
        }

        internal double Angle
        {
            get
            {
                return _angle;
            }

            set
            {
                _angle = value;
            }
        }

        internal Point Position
        {
            get
            {
                return _position;
            }

            set
            {
                _position = value;
            }
        }
    }
}
