using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Text;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Generic class for creating a grid area of fillable regions. Supports both single and multi-select to enable actions 
    /// in two directions instead of just one. As a consequence we get a rectangle shape instead of a line (on single select)
    /// as a result. Can be used with different properties to create a grid for e.g. a motion detection area that can be 
    /// editged by the user.
    /// </summary>
    public class FillableGridArea
    {
        private const string CONFIGSECTION = "config";
        private const string XREGIONS = "xregions";
        private const string YREGIONS = "yregions";
        private const string REGIONPOINTS = "regionpoints";
        private const string POINT = "point";
        private const string XVALUE = "x";
        private const string YVALUE = "y";

        /// <summary>
        /// Where all the active cells are stored. 0 represents an empty cell and only 1 represents an active 
        /// cell in each respective byte. Only 1 and 0 is possible to store in the bytes.
        /// A clean, empty, grid will always have 0 in all bytes.
        /// </summary>
        byte[] _regions { get; set; }

        /// <summary>
        /// X Dimension of the regions.
        /// </summary>
        public int RegionsXAxis { get; set; }

        /// <summary>
        /// Y Dimension of the regions.
        /// </summary>
        public int RegionsYAxis { get; set; }

        /// <summary>
        /// Number of regions, automatically calculated.
        /// </summary>
        public int NumberOfRegions { get => _regions.Length; }


        /// <summary>
        /// Main constructor for this class. Creates a grid object that can be used in configurations (and validations).
        /// Will create a grid with 0 active regions. The grid will have some dimension of X and Y axis regions:
        /// Where the properties RegionXAxis and RegionYAxis will be assigned with the same values.   
        /// </summary>
        /// <param name="regionsXAxis"></param>
        /// <param name="regionsYAxis"></param>
        public FillableGridArea(int regionsXAxis, int regionsYAxis)
        {
            // Both dimensions are taken as given; the cell array has regionsXAxis times
            // regionsYAxis entries, all zero.
            InitializeGridArea(regionsXAxis, regionsYAxis);
        }

        /// <summary>
        /// Copy constructor for this class. 
        /// </summary>
        /// <param name="gridArea"></param>
        public FillableGridArea(FillableGridArea gridArea)
        {
            // The copy shares no storage with the source: a new array is allocated and the filled
            // cells are set one by one.
            if (gridArea == null)
            {
                throw new ArgumentNullException("gridArea");
            }

            InitializeGridArea(gridArea.RegionsXAxis, gridArea.RegionsYAxis);

            for (int x = 0; x < RegionsXAxis; x++)
            {
                for (int y = 0; y < RegionsYAxis; y++)
                {
                    if (gridArea.IsRegionFilled(x, y))
                    {
                        SetRegion(x, y, true);
                    }
                }
            }
        }

        /// <summary>
        /// Reveals if the cell collection has at least one active area
        /// </summary>
        public bool HasFilledCell => _regions.Any(cell => cell == 1);

        /// <summary>
        /// Initializes the grid area with the regions (and the properties for the grid area).
        /// Will clear all filled regions. 
        /// </summary>
        /// <param name="regionsXAxis">The amount of regions on the regions X-axis</param>
        /// <param name="regionsYAxis">The amount of regions on the regions Y-axis</param>
        public void InitializeGridArea(int regionsXAxis, int regionsYAxis)
        {
            RegionsXAxis = regionsXAxis;
            RegionsYAxis = regionsYAxis;

            // Always a new array, so any array obtained earlier from GetRegionsAsByteArray no
            // longer reflects this grid.
            _regions = new byte[RegionsXAxis * RegionsYAxis];
        }

        /// <summary>
        /// Clear the grid, leaving no filled cells in the grid.
        /// </summary>
        public void ClearGridArea()
        {
            // Re-initialize the grid using same dimensions as before, will then be empty grid.
            InitializeGridArea(RegionsXAxis, RegionsYAxis);
        }

        /// <summary>
        /// Set a specific boolean value to a grid cell based on row and column position.
        /// </summary>
        /// <param name="x">X column of the grid to set the boolean value for</param>
        /// <param name="y">Y row of the grid to set the boolean value for</param>
        /// <param name="filled">Boolean value to set for the grid cell</param>
        public void SetRegion(int x, int y, bool filled)
        {
            // Cells are stored row by row. In a 4 by 3 grid, cell (1, 2) is at index 2 * 4 + 1 =
            // 9. There is no bounds check: x at or beyond RegionsXAxis addresses a cell in a later
            // row, and an index past the end throws IndexOutOfRangeException.
            _regions[y * RegionsXAxis + x] = filled ? (byte)1 : (byte)0;
        }

        /// <summary>
        /// Will fill a or several regions around the origin from the middle point and the specified area radius.
        /// The radius determines how many cells will be filled around the middle point. 
        /// The area that will be filled is rectangular with the middle point as it's center point.
        /// 
        /// Returns true if region was changed.
        /// </summary>
        /// <param name="xMiddle">X start region to fill from. The centered point between the radius.</param>
        /// <param name="yMiddle">Y start region to fill from. The centered point between the radius.</param>
        /// <param name="radius">Dimensions of how large the area would be, width and height</param>
        /// <param name="filled">FilledFilter true or false for the cells</param>
        /// <returns>True if region was changed</returns>
        public bool SetRegion(int xMiddle, int yMiddle, int radius, bool filled)
        {
            // The filled square has a side of 2 * radius - 1. Radius 1 is the single middle cell;
            // radius 2 around (5, 5) covers x and y from 4 to 6.
            int xStart, xEnd, yStart, yEnd;
            bool changed = false;

            if (radius <= 0)
            {
                throw new ArgumentException("Radius parameter must be greater than zero.");
            }

            // Since it is the Middle point I am using as origin, I need to subtract and add the radius minus one to get the starting points for X and Y
            xStart = xMiddle - (radius - 1);
            xEnd = xMiddle + (radius - 1);

            yStart = yMiddle - (radius - 1);
            yEnd = yMiddle + (radius - 1);

            // Loop through all values in the 2D grid
            for (int x = xStart; x < xEnd + 1; x++)
            {
                for (int y = yStart; y < yEnd + 1; y++)
                {
                    // Validate so that we do not exceed the bounderies of the region axes and only fill when current state is different from the one that shall be set.
                    if (x >= 0 && x < RegionsXAxis && y >= 0 && y < RegionsYAxis && IsRegionFilled(x, y) != filled)
                    {
                        // The result is true only when at least one cell actually changed state.
                        changed = true;
                        
                        SetRegion(x, y, filled); 
                    }
                }
            }

            return changed;
        }

        /// <summary>
        /// Determines if the given cell (according to it's X and Y cordinates) is filled or not
        /// </summary>
        /// <param name="x">X cordinate in the grid</param>
        /// <param name="y">Y cordinate in the grid</param>
        /// <returns>True if sell is filled, false otherwise</returns>
        public bool IsRegionFilled(int x, int y)
        {
            // Any non-zero byte counts as filled.
            if (_regions[y * RegionsXAxis + x] != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Increase the size (such as amount of regions) of the grid using a specified increase factor.
        /// Will keep all the already set/filled regions but stretch them out so that they get consistent with the 
        /// new grid area and size. 
        /// </summary>
        /// <param name="increaseFactor">
        /// Multiplier number, such as the adjustment multiplies the grid to increase it, a factor of 
        /// two will mean the grid is twice as large
        /// </param>
        public void IncreaseNumberOfRegions(int increaseFactor)
        {
            if (increaseFactor <= 0)
            {
                throw new ArgumentOutOfRangeException("increaseFactor", "Increase factor must be non-negative in FillableGridArea.IncreaseNumberOfRegions().");
            }

            // Copy the old grid to store it but also to use that grid for storing the old, modified, grid
            FillableGridArea oldGridArea = new FillableGridArea(this);

            // Re-initialize current grid with new X and Y regions axis dimensions according to the specified increase factor
            InitializeGridArea(RegionsXAxis * increaseFactor, RegionsYAxis * increaseFactor);

            for (int x = 0; x < oldGridArea.RegionsXAxis; x++)
            {
                for (int y = 0; y < oldGridArea.RegionsYAxis; y++)
                {
                    // Fill the new up-sized grid with the old grid values (with the increase factor added)
                    if (oldGridArea.IsRegionFilled(x, y))
                    {
                        for (int increaseCounter1 = 0; increaseCounter1 < increaseFactor; increaseCounter1++)
                        {
                            for (int increaseCounter2 = 0; increaseCounter2 < increaseFactor; increaseCounter2++)
                            {
                                // Each old cell becomes a factor-by-factor block. With factor 2,
                                // cell (1, 0) fills (2, 0), (3, 0), (2, 1) and (3, 1). Factor 1
                                // leaves the grid unchanged.
                                SetRegion(
                                    x * increaseFactor + increaseCounter1,
                                    y * increaseFactor + increaseCounter2,
                                    true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merge area1 and area2 into one grid area. 
        /// Requirements for this is that they are of same aspect ratio and that the size differences of the X and Y regions axes are all multiples of 
        /// a corresponding integer value (such as no decimal numbers come out as a result). 
        /// </summary>
        /// <param name="area1"></param>
        /// <param name="area2"></param>
        /// <exception cref="ArgumentException">Is thrown if all requirements is not fullfilled</exception>
        /// <returns></returns>
        public static FillableGridArea MergeGridAreas(FillableGridArea area1, FillableGridArea area2)
        {
            if (area1 == null && area2 == null)
            {
                throw new ArgumentException("Both fillable grid area parameters cannot be null when merging.", "area2");
            }
            else if (area1 == null)
            {
                return new FillableGridArea(area2);
            }
            else if (area2 == null)
            {
                return new FillableGridArea(area1);
            }

            // A grid with zero cells counts as empty, and a copy of the other grid is returned
            // without checking its shape.
            if (area1.NumberOfRegions == 0)
            {
                return new FillableGridArea(area2);
            }
            else if (area2.NumberOfRegions == 0)
            {
                return new FillableGridArea(area1);
            }

            FillableGridArea returnArea = null;
            FillableGridArea otherArea = null;

            // Check the aspect ratio for both areas, and if both of them don't have the same value throw an exception

            if (((float)area1.RegionsXAxis) / ((float)area1.RegionsYAxis) != ((float)area2.RegionsXAxis) / ((float)area2.RegionsYAxis))
            {
                throw new ArgumentException("The two fillable grid areas must have the same aspect ratio to be merged.", "area2");
            }

            // Determine which one of the areas that are larger and then increase regions accordingly in order to align it to the other merged values
            if (area1.RegionsXAxis > area2.RegionsXAxis)
            {
                // Divisibility is checked on the X axis only. With equal aspect ratios, the same
                // factor is then applied to Y; 16 by 12 and 8 by 6 give factor 2.
                if (area1.RegionsXAxis % area2.RegionsXAxis > 0)
                {
                    throw new ArgumentException("The size difference (X/Y regions divided) of the privacy mask and motion exclude regions must be an integer (no decimals) when merging them.", "area2");
                }

                // The smaller grid is copied and scaled up to the larger one's size, so the source
                // areas are never modified.
                returnArea = new FillableGridArea(area2);

                returnArea.IncreaseNumberOfRegions(area1.RegionsXAxis / area2.RegionsXAxis);
                otherArea = area1;
            }
            else if (area2.RegionsXAxis > area1.RegionsXAxis)
            {
                if (area2.RegionsXAxis % area1.RegionsXAxis > 0)
                {
                    throw new ArgumentException("The size difference (X/Y regions divided) of the privacy mask and motion exclude regions must be an integer (no decimals) when merging them.", "area2");
                }

                returnArea = new FillableGridArea(area1);

                returnArea.IncreaseNumberOfRegions(area2.RegionsXAxis / area1.RegionsXAxis);
                otherArea = area2;
            }
            else
            {
                returnArea = new FillableGridArea(area1);
                otherArea = area2;
            }

            // The result is the union of both grids: a cell is filled when it is filled in either
            // area.
            for (int x = 0; x < otherArea.RegionsXAxis; x++)
            {
                for (int y = 0; y < otherArea.RegionsYAxis; y++)
                {
                    if (otherArea.IsRegionFilled(x, y))
                    {
                        returnArea.SetRegion(x, y, true);
                    }
                }
            }

            return returnArea;
        }

        /// <summary>
        /// Get the regions array (one byte array) of this specific grid.
        /// </summary>
        /// <returns></returns>
        public byte[] GetRegionsAsByteArray()
        {
            // Returns the live array, so writes to it change the grid directly.
            return _regions;
        }

        /// <summary>
        /// Get the active grid area as a byte array and it's copy (independent from the original)
        /// </summary>
        /// <returns></returns>
        public byte[] GetRegionsAsByteArrayCopy()
        {
            byte[] regions = new byte[_regions.Length];
            
            Array.Copy(_regions, regions, _regions.Length);
            
            return regions;
        }

        /// <summary>
        /// Gets the current grid area as a boolean array. So that a string value of "True" will be the same as TRUE
        /// and the value False will be FALSE. If this boolean array is used as settings for e.g. an output (such as the
        /// GetMaskData.RegionsAsBooleanArray()) then it is important to consider how TRUE/FALSE is used (such as not
        /// all settings are consistent when using these. If this FillableGridArea is for instance the 
        /// MotionDetectionSetting/Settings.ExcludeRegions then FALSE/False mean inactive grid area and TRUE/True means
        /// filled or active grid area.
        /// The parameter "invert" may be used to revert this return array, the grid area array will be reverted in what 
        /// the boolean values stand for.
        /// </summary>
        /// <returns></returns>
        public bool[] GetRegionsAsBooleanArray(bool invert)
        {
            bool[] booleanRegions = new bool[_regions.Length];

            for (int i = 0; i < _regions.Length; i++)
            {
                // Without invert, a filled cell is true. With invert, a filled cell is false and
                // an empty cell is true.
                booleanRegions[i] = _regions[i] == 0 ? invert : !invert;
            }

            return booleanRegions;
        }

        /// <summary>
        /// Will load a specific XML-format string into an actual grid area. Useful in different scenarios where the 
        /// grid area as a byte array actually is stored in the configuration as a XML-formatted string.
        /// 
        /// Will replace the grid with the new configuration (clear grid first and then update the order dimensions etc.).
        /// </summary>
        /// <param name="xml"></param>
        public void LoadGridAreaFromXml(string xml)
        { 
            // Null or empty input leaves the current grid and dimensions unchanged.
            if (!string.IsNullOrEmpty(xml))
            {
                using (XmlTextReader xmlReader = new XmlTextReader(new StringReader(xml)))
                {
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    xmlReader.XmlResolver = null;

                    while (xmlReader.Read())
                    {
                        XmlNodeType nodeType = xmlReader.NodeType;

                        if (nodeType == XmlNodeType.Element)
                        {
                            string element = xmlReader.Name;

                            switch (element)
                            {
                                // xregions and yregions must appear before regionpoints. The grid
                                // is only resized at regionpoints, and point elements need the new
                                // size.
                                case (XREGIONS):
                                    RegionsXAxis = Convert.ToInt32(xmlReader.ReadString(), CultureInfo.InvariantCulture);
                                    break;
                                case (YREGIONS):
                                    RegionsYAxis = Convert.ToInt32(xmlReader.ReadString(), CultureInfo.InvariantCulture);
                                    break;
                                case (REGIONPOINTS):
                                    // Initialize the grid again using the new values, which will reset all regions and set the correct dimensions.
                                    InitializeGridArea(RegionsXAxis, RegionsYAxis);
                                    break;
                                case (POINT):
                                    // A point with a missing attribute reads as 0 for that
                                    // coordinate, since Convert.ToInt32 maps null to 0.
                                    int x = Convert.ToInt32(xmlReader.GetAttribute(XVALUE), CultureInfo.InvariantCulture);
                                    int y = Convert.ToInt32(xmlReader.GetAttribute(YVALUE), CultureInfo.InvariantCulture);

                                    SetRegion(x, y, true);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the grid as a XML-string; the XML-format string may then be stored in the configuration and later be
        /// loaded using LoadGridAreaFromXml if it shall be replaced.
        /// </summary>
        /// <returns></returns>
        public string GetGridAreaAsXml()
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Invariant culture keeps the numbers free of locale-specific formatting, matching the
            // invariant parsing in LoadGridAreaFromXml.
            using (XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture)))
            {
                xmlWriter.WriteStartElement(CONFIGSECTION);

                xmlWriter.WriteElementString(XREGIONS, RegionsXAxis.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(YREGIONS, RegionsYAxis.ToString(CultureInfo.InvariantCulture));

                xmlWriter.WriteStartElement(REGIONPOINTS);

                // Points are written column by column (x outer, y inner) and only for filled
                // cells, so an empty grid writes an empty regionpoints element.
                for (int i = 0; i < RegionsXAxis; i++)
                {
                    for (int j = 0; j < RegionsYAxis; j++)
                    {
                        if (IsRegionFilled(i, j))
                        {
                            xmlWriter.WriteStartElement(POINT);
                            xmlWriter.WriteAttributeString(XVALUE, Convert.ToString(i, CultureInfo.InvariantCulture));
                            xmlWriter.WriteAttributeString(YVALUE, Convert.ToString(j, CultureInfo.InvariantCulture));
                            xmlWriter.WriteEndElement();
                        }
                    }
                }

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();

                // Read inside the using block; the elements were all closed explicitly just above.
                return stringBuilder.ToString();
            }
        }
    }
}
