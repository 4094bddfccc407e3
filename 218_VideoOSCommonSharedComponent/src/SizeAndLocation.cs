/*
 * Holds one grid slot of a view layout: where it sits, how large it is and its index in the
 * layout's item list. ViewData.ViewItemsInfo creates one for each view item that has a matching
 * slot.
 */
using System.Drawing;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Used to abstract information about how to layout the view grid
    /// </summary>
    public class SizeAndLocation
    {
        private Point _location;
        private Size _size;
        private int _positionNumber;

        /// <summary>
        /// Contains the location of the position in the grid
        /// </summary>
        public Point Location
        {
            get { return _location; }
            set { _location = value; }
        }

        /// <summary>
        /// The dimension of the grid position
        /// </summary>
        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// The position as an index in a list
        /// </summary>
        public int PositionNumber
        {
            get { return _positionNumber; }
            set { _positionNumber = value; }
        }

        /// <summary>
        /// Contructor of SizeAndLocation
        /// </summary>
        /// <param name="size"></param>
        /// <param name="location"></param>
        /// <param name="positionNumber"></param>
        public SizeAndLocation(Size size, Point location, int positionNumber)
        {
            _size = size;
            _location = location;
            // ViewData sets the position number to the index shared by the layout slot and the
            // view item, so 0 is the first slot.
            _positionNumber = positionNumber;
        }
    }
}
