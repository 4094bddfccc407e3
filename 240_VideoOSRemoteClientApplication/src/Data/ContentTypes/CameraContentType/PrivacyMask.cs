using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    /// <summary>
    /// Holds the PrivacyMask for a camera
    /// </summary>
    public class PrivacyMask
    {
        private string _privacyMask;
        private readonly string _sizeDelimiter = "x";
        private const string _maskDelimiter = ";";

        /// <summary>
        /// The GridSize of the PrivacyMask
        /// </summary>
        public short GridSize => GetGridSize(_privacyMask);

        /// <summary>
        /// If the PrivacyMask is not a empty string
        /// </summary>
        public bool HasMask => !string.IsNullOrWhiteSpace(_privacyMask);

        /// <summary>
        /// Reads the count before the first "x" as the grid size; "8x8;..." gives 8. Returns -1
        /// when the mask is null or blank, when "x" is absent or first, or when the prefix is not a
        /// valid short.
        /// </summary>
        private short GetGridSize(string mask)
        {
            if (string.IsNullOrWhiteSpace(mask))
                return -1;

            var sizeIndex = mask.IndexOf(_sizeDelimiter, StringComparison.Ordinal);
            if (sizeIndex > 0 &&
                short.TryParse(mask.Substring(0, sizeIndex), out var gridSize))
            {
                return gridSize;
            }
            return -1; ;
        }


        /// <summary>
        /// Gets the PrivacyMask of the camera
        /// </summary>
        /// <param name="imageServerProtocolFormat">If true will return the mask in image server protocol format(eg 1x1;0), if false it will return the cleaned format(eg. 0)</param>
        /// <param name="gridSize">The gridSize of the mask</param>
        /// <returns>An privacy mask in the format of imageServerProtocolFormat</returns>
        public string GetPrivacyMask(bool imageServerProtocolFormat, short gridSize)
        {
            if (imageServerProtocolFormat)
                return _privacyMask;
            return ConvertToImageViewerFormat(_privacyMask, gridSize, GridSize);
        }

        /// <summary>
        /// Joins the rows after the header into one string of cells, reading at most
        /// existingGridSize rows. When there is no mask, returns gridSize*gridSize zeros instead,
        /// so callers always get a full grid of the requested size.
        /// </summary>
        private static string ConvertToImageViewerFormat(string mask, short gridSize, short existingGridSize)
        {
            string newMask = "";
            if (!string.IsNullOrWhiteSpace(mask))
            {
                // We start after the delimiter
                var startIndex = mask.IndexOf(_maskDelimiter, StringComparison.Ordinal) + 1;
                // IndexOf returns -1 when there is no delimiter, so startIndex stays 0 and nothing
                // is copied.
                if (startIndex > 0)
                {
                    for (int k = 0; k < existingGridSize; k++)
                    {
                        var endIndex = mask.IndexOf(_maskDelimiter, startIndex, StringComparison.Ordinal);
                        // Last index is special case
                        if (endIndex == -1)
                        {
                            newMask += mask.Substring(startIndex, mask.Length - startIndex);
                            break;
                        }
                        newMask += mask.Substring(startIndex, endIndex - startIndex);
                        startIndex = endIndex + 1;
                    }
                }
            }
            else
            {
                // The outer loop runs gridSize times because k advances by gridSize, so the total
                // is gridSize*gridSize zeros.
                for (int k = 0; k < gridSize * gridSize; k += gridSize)
                {
                    for (int j = 0; j < gridSize; j++)
                        newMask += "0";
                }
            }
            return newMask;
        }
        /// <summary>
        /// Sets the privacy mask of the camera
        /// </summary>
        /// <param name="privacyMask">The privacy mask to be converted into the format used by image server</param>
        /// <param name="imageServerProtocolFormat">If true the privacyMask param is assumed to be in image server format(eg 1x1;0), it was not it is assumed to be in the format of the image viewer(eg. 0)</param>
        public void SetPrivacyMask(string privacyMask, bool imageServerProtocolFormat)
        {
            if (privacyMask == null)
                throw new ArgumentException("Privacy mask cannot be null");
            if (imageServerProtocolFormat)
            {
                // The pattern is not anchored at the start, so only the tail of the string has to
                // match; the row-length check below supplies the remaining validation.
                var rgx = new Regex("([0-9]+)[x]([0-9]+);([0-1]+;)*([0-1]+)$");
                if (!rgx.IsMatch(privacyMask))
                {
                    throw new ArgumentException("Privacy mask is not formatted correct");
                }

                var gridSize = GetGridSize(privacyMask);
                var delimiterPosition = privacyMask.IndexOf(_maskDelimiter, StringComparison.Ordinal);
                // Subtracts one delimiter per row (gridSize of them, counting the first one) from
                // the text after the first delimiter. For "2x2;01;10" that is 9 - 3 - 2 = 4, which
                // must equal 2*2.
                var totalMaskLength = privacyMask.Length - delimiterPosition - _maskDelimiter.Length * gridSize;
                if (totalMaskLength != gridSize*gridSize)
                {
                    throw new ArgumentException("Length of privacy mask is incorrect");
                }
                _privacyMask = privacyMask;
            }
            else
            {
                // A plain mask must be a perfect square of cells; 16 characters give a 4x4 grid,
                // while 15 truncate to 3 and fail the length check.
                var newGridSize = (short) Math.Sqrt(privacyMask.Length);
                if (privacyMask.Length > 0 && privacyMask.Length == newGridSize*newGridSize)
                {
                    var rgx = new Regex("[0-1]+$");
                    if (!rgx.IsMatch(privacyMask))
                    {
                        throw new ArgumentException("Privacy mask is not formatted correct");
                    }
                    var maskBuilder = string.Format(CultureInfo.InvariantCulture, "{0}x{0}", newGridSize);
                    for (int i = 0; i < newGridSize * newGridSize; i+= newGridSize)
                    {
                        maskBuilder = maskBuilder + _maskDelimiter + privacyMask.Substring(i, newGridSize);
                    }
                    _privacyMask = maskBuilder;
                }
                else if (privacyMask.Length == 0)
                {
                    _privacyMask = null;
                }
                else
                    throw new ArgumentException("Length of privacy mask is incorrect");
            }
        }

        /// <summary>
        /// Clears the PrivacyMask
        /// </summary>
        public void Clear()
        {
            _privacyMask = null;
        }

        /// <summary>
        /// Converts a mask with another grid size
        /// </summary>
        /// <param name="newGridSize"></param>
        internal void ConvertGridMask(short newGridSize)
        {
            if (_privacyMask != null && GridSize > 0)
            {
                var newMask = new char[newGridSize * newGridSize];

                // With ratio 2, old cell (1,1) covers new cells (2..3, 2..3). When shrinking,
                // several old cells land on one new cell, and a '1' there is never overwritten, so
                // any hidden old cell keeps the new cell hidden.
                var ratio = ((double)newGridSize / GridSize);
                var oldMask = GetPrivacyMask(false, GridSize);
                for (int i = 0; i < GridSize; i++)
                {
                    for (int j = 0; j < GridSize; j++)
                    {
                        var oldIndex = i*GridSize + j;
                        var maskValue = oldMask[oldIndex];

                        var startGridX = (int) (i*ratio);
                        var startGridY = (int) (j*ratio);

                        // Because k and l are compared with a double, a ratio of 1.5 runs two
                        // iterations per axis; the overlapping writes are resolved by the '1'
                        // check below.
                        for(int k=0; k < ratio; k++)
                        {
                            for(int l = 0; l < ratio; l++)
                            {
                                var newIndex = (startGridX + k) *newGridSize + startGridY + l;
                                if(newMask[newIndex] != '1')
                                    newMask[newIndex] = maskValue;
                            }
                        }
                    }
                }
                // Rebuilds the mask from the plain grid so that the "NxN" header matches the new
                // size.
                SetPrivacyMask(new string(newMask), false);
            }
        }

        /// <summary>
        /// Check if two objects are equivalent
        /// </summary>
        /// <param name="obj">Object to compare to</param>
        /// <returns>true if the values are equivalent</returns>
        public override bool Equals(object obj)
        {
            var compare = obj as PrivacyMask;

            if (compare == null)
                return false;

            if ((object)compare == this)
                return true;

            // A mask with no '1' cells counts as empty, so a null mask equals an all-zero mask of
            // any size.
            if ((IsPrivacyMaskNullOrEmpty(_privacyMask, GridSize) && !IsPrivacyMaskNullOrEmpty(compare._privacyMask, compare.GridSize))
                ||
                (!IsPrivacyMaskNullOrEmpty(_privacyMask, GridSize) && IsPrivacyMaskNullOrEmpty(compare._privacyMask, compare.GridSize)))
                return false;

            if (_privacyMask == null && compare._privacyMask == null)
                return true;

            // When both masks have cells set, they are equal only when their strings in image
            // server format match exactly, including the grid size.
            if ((_privacyMask != null && compare._privacyMask != null) && !_privacyMask.Equals(compare._privacyMask))
                return false;

            return true;
        }

        private static bool IsPrivacyMaskNullOrEmpty(string mask, short gridZize)
        {
            if (mask != null)
            {
                var convertedMask = ConvertToImageViewerFormat(mask, 0, gridZize);
                // if we find any 1's in the mask we will consider the mask not empty and return false
                if (convertedMask.IndexOf("1", StringComparison.Ordinal) >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the hash code for the object
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            // Uses the reference hash, while Equals compares by value.
            return base.GetHashCode();
        }

        /// <summary>
        /// This method clones this instance of PrivacyMask into a new PrivacyMask object
        /// </summary>
        /// <returns>Returns a new PrivacyMask object</returns>
        public PrivacyMask Clone()
        {
            PrivacyMask privacyMask = new PrivacyMask();

            // Strings are immutable, so sharing the reference lets the clone change independently.
            privacyMask._privacyMask = _privacyMask;

            return privacyMask;
        }
    }
}
