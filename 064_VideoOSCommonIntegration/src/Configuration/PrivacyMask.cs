namespace VideoOS.Common.Integration.Configuration
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// PrivacyMask is a class to hold the privacy mask (a grid where each cell can be masked or not).
    /// </summary>
    public class PrivacyMask
    {
        private const string PrivacyMaskXmlRootName = "PrivacyMask";

        /// <summary>
        /// The list of cells that are part of the privacy mask
        /// </summary>
        public CellList Cells { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the privacy mask is enabled. I.e. should it be applied in viewing?
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the privacy mask cells should be visible in the administration (hence to the operator if the user has the above permission)
        /// </summary>
        /// <value><c>true</c> if show cells; otherwise, <c>false</c>.</value>
        public bool ShowCells { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the privacy mask grid lines should be visible in the administration (hence to the operator if the user has the above permission)
        /// </summary>
        /// <value><c>true</c> if show grid; otherwise, <c>false</c>.</value>
        public bool ShowGrid { get; set; }

        /// <summary>
        /// Gets or sets the size of the pen for drawing the privacy mask grid in the administration (hence to the operator if the user has the above permission)
        /// </summary>
        /// <value>The size of the pen.</value>
        public int PenSize { get; set; }

        /// <summary>
        /// Returns <code>true</code> if mask is enables and if atleast one cell is defined, <code>false</code> otherwise.
        /// </summary>
        public bool IsMaskDefined
        {
            get
            {
                // A mask with cells counts as undefined while disabled, and an enabled mask with
                // no cells also counts as undefined.
                return Enabled && Cells.Count > 0;
            }
        }

        /// <summary>
        /// Initializes privacy mask with explicitly specified settings and no cells.
        /// </summary>
        /// <param name="enabled">If set, mask is enabled.</param>
        /// <param name="showCells">If set, cells are shown on the camera view.</param>
        /// <param name="showGrid">If set, grid is shown on the camera view.</param>
        /// <param name="penSize">Cell pen size in pixels.</param>
        /// <param name="noOfXCells">Number of cells in horizontal direction.</param>
        /// <param name="noOfYCells">Number of cells in vertical direction.</param>
        public PrivacyMask(
            bool enabled,
            bool showCells,
            bool showGrid,
            int penSize,
            int noOfXCells,
            int noOfYCells)
        {
            Enabled = enabled;
            ShowCells = showCells;
            ShowGrid = showGrid;
            PenSize = penSize;

            // The grid starts empty. The dimensions must be non-negative or CellList throws.
            Cells = new PrivacyMask.CellList(noOfXCells, noOfYCells);
        }

        /// <summary>
        /// Initializes privacy with default settings and numer of cells explicitly specified.
        /// </summary>
        /// <param name="noOfXCells">Number of cells in horizontal direction.</param>
        /// <param name="noOfYCells">Number of cells in vertical direction.</param>
        public PrivacyMask(int noOfXCells, int noOfYCells) :
            this(true, true, true, 1, noOfXCells, noOfYCells)
        {
        }

        /// <summary>
        /// Default privacy mask: no cells, disabled.
        /// </summary>
        public PrivacyMask() :
            this(false, true, true, 1, 0, 0)
        {
        }

        /// <summary>
        /// Creates a copy of supplied PrivacyMask object.
        /// </summary>
        /// <param name="privacyMask">Privacy mask to copy.</param>
        public PrivacyMask(PrivacyMask privacyMask) :
            this(privacyMask.Enabled, privacyMask.ShowCells, privacyMask.ShowGrid, privacyMask.PenSize, privacyMask.Cells.NumberOfXCells, privacyMask.Cells.NumberOfYCells)
        {
            // Cells are copied as new coordinates into a new list, so the copy shares no Cell
            // instances with the source.
            foreach (PrivacyMask.Cell cell in privacyMask.Cells)
            {
                Cells.Add(cell.X, cell.Y);
            }
        }

        private static void WriteCellsAsXml(XmlWriter wr, PrivacyMask.CellList cells)
        {
            wr.WriteStartElement("Cells");
            // Attribute names use "noof…" spelling, which must match the reader and the schema.
            wr.WriteAttributeString("noofXCells", cells.NumberOfXCells.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            wr.WriteAttributeString("noofYCells", cells.NumberOfYCells.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            foreach (PrivacyMask.Cell cell in cells)
            {
                wr.WriteStartElement("Cell");
                wr.WriteAttributeString("x", cell.X.ToString(CultureInfo.InvariantCulture));
                wr.WriteAttributeString("y", cell.Y.ToString(CultureInfo.InvariantCulture));
                wr.WriteEndElement();
            }
            wr.WriteEndElement();
        }

        /// <summary>
        /// Creates xml representation of privacy mask.
        /// </summary>
        /// <param name="privacyMask">Privacy mask .</param>
        /// <returns>XML representation of PrivacyMask instance.</returns>
        public static string GetPrivacyMaskAsXml(PrivacyMask privacyMask)
        {
            // A null mask is written as the default: disabled, no cells, a 0x0 grid.
            if (privacyMask == null)
            {
                privacyMask = new PrivacyMask();
            }
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            // Invariant culture keeps numbers free of locale formatting, so the XML parses on any
            // machine.
            using (XmlWriter writer = XmlWriter.Create(new StringWriter(sb, CultureInfo.InvariantCulture), settings))
            {
                writer.WriteStartElement(PrivacyMaskXmlRootName);
                writer.WriteAttributeString("enabled", privacyMask.Enabled ? "true" : "false");
                writer.WriteAttributeString("showCells", privacyMask.ShowCells ? "true" : "false");
                writer.WriteAttributeString("showGrid", privacyMask.ShowGrid ? "true" : "false");
                writer.WriteAttributeString("penSize", privacyMask.PenSize.ToString(CultureInfo.InvariantCulture));
                WriteCellsAsXml(writer, privacyMask.Cells);
                writer.WriteEndElement();
                writer.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Creates PrivacyMask instance from supplied XML.
        /// </summary>
        /// <param name="xml">XML describing privacy mask.</param>
        /// <returns>PrivacyMask instance described by the supplied XML.</returns>
        public static PrivacyMask GetPrivacyMaskFromXml(string xml)
        {
            if (xml == null)
            {
                return new PrivacyMask();
            }
            // The defaults stand for any attribute missing from the XML.
            PrivacyMask result = new PrivacyMask();

            using (StringReader sr = new StringReader(xml))
            {
                System.Xml.Schema.XmlSchemaSet schemas = new System.Xml.Schema.XmlSchemaSet();
                using (Stream xsd = Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Common.Integration.Configuration.Schemas.PrivacyMask.xsd"))
                {
                    // The schema comes from an embedded resource. If the resource name changes,
                    // GetManifestResourceStream returns null and loading fails.
                    schemas.Add(null, XmlReader.Create(xsd));
                }

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true; // default false, ignore comment
                settings.IgnoreProcessingInstructions = true; // default false, ignore processing instructions
                settings.IgnoreWhitespace = true; // default false
                // A null resolver stops external entities and DTDs from being fetched while
                // parsing.
                settings.XmlResolver = null; // default XmlUrlResolver
                settings.ValidationType = ValidationType.Schema; // default ValidationType.None
                settings.Schemas = schemas;

                using (XmlReader reader = XmlReader.Create(sr, settings))
                {
                    reader.MoveToContent();

                    // Read attributes
                    reader.MoveToFirstAttribute();
                    // A do/while assumes the root has at least one attribute. The switch rejects
                    // any attribute it does not name, other than xmlns.
                    do
                    {
                        switch (reader.Name)
                        {
                            case "xmlns":
                                // skip
                                break;
                            case "enabled":
                                result.Enabled = XmlConvert.ToBoolean(reader.Value);
                                break;
                            case "showCells":
                                result.ShowCells = XmlConvert.ToBoolean(reader.Value);
                                break;
                            case "showGrid":
                                result.ShowGrid = XmlConvert.ToBoolean(reader.Value);
                                break;
                            case "penSize":
                                result.PenSize = XmlConvert.ToInt32(reader.Value);
                                break;
                            default:
                                throw new System.Exception("Invalid attribute to the 'PrivacyMask' element: '" + reader.Name + "'.");
                        }
                    }
                    while (reader.MoveToNextAttribute());

                    reader.MoveToElement();

                    // Read Cells element
                    int noofXCells = 0;
                    int noofYCells = 0;
                    // This step relies on Cells being the first child of the root, since
                    // whitespace is ignored.
                    reader.Read();
                    reader.MoveToFirstAttribute();
                    do
                    {
                        switch (reader.Name)
                        {
                            case "noofXCells":
                                noofXCells = Convert.ToInt32(reader.Value, NumberFormatInfo.InvariantInfo);
                                break;
                            case "noofYCells":
                                noofYCells = Convert.ToInt32(reader.Value, NumberFormatInfo.InvariantInfo);
                                break;
                        }
                    }
                    while (reader.MoveToNextAttribute());
                    // Initialize (reset) cell list with proper dimensions
                    result.Cells.Initialize(noofXCells, noofYCells);

                    // Read Cell elements
                    int x = 0, y = 0;
                    reader.MoveToElement();
                    while (reader.Read())
                    {
                        // Reading stops at the first node that is not a Cell, including the end
                        // tag of Cells. If x or y is missing, the value from the previous cell is
                        // reused.
                        if (!string.Equals(reader.Name, "Cell", StringComparison.Ordinal))
                        {
                            break;
                        }
                        reader.MoveToFirstAttribute();
                        do
                        {
                            switch (reader.Name)
                            {
                                case "x":
                                    x = Convert.ToInt32(reader.Value, NumberFormatInfo.InvariantInfo);
                                    break;
                                case "y":
                                    y = Convert.ToInt32(reader.Value, NumberFormatInfo.InvariantInfo);
                                    break;
                            }
                        }
                        while (reader.MoveToNextAttribute());
                        result.Cells.Add(x, y);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Class for one privacy mask cell.
        /// </summary>
        public class Cell
        {
            /// <summary>
            /// Gets the x cell grid coordinate.
            /// </summary>
            public int X { get; private set; }

            /// <summary>
            /// Gets the y cell grid coordinate.
            /// </summary>
            public int Y { get; private set; }

            /// <summary>
            /// Initializes a new instance of the Cell class.
            /// </summary>
            /// <param name="x">X coordinate for the cell.</param>
            /// <param name="y">Y coordinate for the cell.</param>
            public Cell(int x, int y)
            {
                X = x;
                Y = y;
            }

            /// <summary>
            /// Gets string key for corresponding cell in the cell list.
            /// </summary>
            /// <param name="x">X coordinate.</param>
            /// <param name="y">Y coordinate.</param>
            /// <returns>String key for a cell defined by specified parameters.</returns>
            public static string GetListKey(int x, int y)
            {
                // The key is "x:y", for example (3,12) gives "3:12". Coordinates are unique, so
                // the key is too.
                return x.ToString(CultureInfo.InvariantCulture) + ":" + y.ToString(CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Gets key for this Cell instance in Cells list.
            /// </summary>
            public string ListKey
            {
                get { return PrivacyMask.Cell.GetListKey(X, Y); }
            }
        }

        /// <summary>
        /// Class that defines enumeration of cells used in privacy mask.
        /// </summary>
        public class CellList : IEnumerable<PrivacyMask.Cell>
        {
            /// <summary>
            /// Keyed by Cell.GetListKey, which prevents duplicates and makes Contains O(1).
            /// Enumeration order follows the dictionary and is not sorted.
            /// </summary>
            private Dictionary<string, PrivacyMask.Cell> _cells;

            /// <summary>
            /// Gets number of cells in the grid in horizontal direction.
            /// </summary>
            public int NumberOfXCells { get; private set; }

            /// <summary>
            /// Gets number of cells in the grid in vertical direction.
            /// </summary>
            public int NumberOfYCells { get; private set; }

            internal CellList(int numberOfXCells, int numberOfYCells)
            {
                Initialize(numberOfXCells, numberOfYCells);
            }

            /// <summary>
            /// Initializes cells.
            /// </summary>
            /// <param name="numberOfXCells">Number of cells in horizontal direction.</param>
            /// <param name="numberOfYCells">Number of cells in the vertical direction.</param>
            public void Initialize(int numberOfXCells, int numberOfYCells)
            {
                if (numberOfXCells < 0)
                {
                    throw new ArgumentOutOfRangeException("numberOfXCells", "Invalid privacy mask cell boundary. 'numberOfXCells' must be non-negative.");
                }
                if (numberOfYCells < 0)
                {
                    throw new ArgumentOutOfRangeException("numberOfYCells", "Invalid privacy mask cell boundary. 'numberOfYCells' must be non-negative.");
                }
                // Any existing cells are discarded, so a resize always empties the list.
                _cells = new Dictionary<string, Cell>();
                NumberOfXCells = numberOfXCells;
                NumberOfYCells = numberOfYCells;
            }

            private void ValidateCoordinates(int x, int y)
            {
                if (x < 0 || x >= NumberOfXCells)
                {
                    throw new ArgumentOutOfRangeException("x", "Invalid privacy mask cell coordinates. X coordinate must be non-negative and less than 'NoofXCells'.");
                }
                if (y < 0 || y >= NumberOfYCells)
                {
                    throw new ArgumentOutOfRangeException("y", "Invalid privacy mask cell coordinates. Y coordinates must be non-negative and less than 'NoofYCells'.");
                }
            }

            /// <summary>
            /// Checks if the number of cells in both horizontal and vertical direction is the same.
            /// </summary>
            /// <value><c>true</c> if this instance is square grid; otherwise, <c>false</c>.</value>
            public bool IsSquareGrid
            {
                get { return NumberOfXCells == NumberOfYCells; }
            }

            /// <summary>
            /// Adds cell to the cell list.
            /// </summary>
            /// <param name="x">X-coordinate for the cell in the grid.</param>
            /// <param name="y">Y-coordinate for the cell in the grid.</param>
            public void Add(int x, int y)
            {
                ValidateCoordinates(x, y);
                // A cell added twice throws ArgumentException. Set and AddBlock check Contains
                // first to avoid this.
                _cells.Add(PrivacyMask.Cell.GetListKey(x, y), new PrivacyMask.Cell(x, y));
            }

            /// <summary>
            /// Adds cell to the cell list.
            /// </summary>
            /// <param name="cell">Cell to be added to the list.</param>
            public void Add(PrivacyMask.Cell cell)
            {
                if (cell == null)
                {
                    throw new ArgumentNullException("cell", "Adding null to PrivacyMask.CellList is not allowed.");
                }
                ValidateCoordinates(cell.X, cell.Y);
                _cells.Add(cell.ListKey, cell);
            }

            /// <summary>
            /// Adds block of cells centered at <c>(xMiddle, yMiddle)</c> to the list.
            /// </summary>
            /// <param name="xMiddle">X Grid coordinate for the center of the block.</param>
            /// <param name="yMiddle">Y Grid coordinate for the center of the block.</param>
            /// <param name="radius">Radius of the block in cells.</param>
            /// <remarks>
            /// Radius of 1 cell is a single cell.
            /// Radius 2 cell is a square of 3x3 cells.
            /// Radius 3 cell is a square of 5x5 cells.
            /// etc.
            /// 
            /// No errors are thrown when the block is crossing the image area (cells that are outside of the image area are simply not added)
            /// Negative block coordinates are allowed. You should however not count npn existent cells on.
            /// </remarks>
            public void AddBlock(int xMiddle, int yMiddle, int radius)
            {
                if (radius <= 0)
                {
                    throw new ArgumentOutOfRangeException("radius", "Radius parameter must be greater than zero.");
                }

                // The block spans radius-1 cells on each side. For example, radius 3 at (5,5)
                // covers x and y from 3 to 7, which is 5x5. Cells outside the grid are skipped
                // silently.
                int xFrom = xMiddle - (radius - 1);
                int xTo = xMiddle + (radius - 1);
                int yFrom = yMiddle - (radius - 1);
                int yTo = yMiddle + (radius - 1);
                for (int x = xFrom; x < xTo + 1; ++x)
                {
                    for (int y = yFrom; y < yTo + 1; ++y)
                    {
                        if (x >= 0 && x < NumberOfXCells && y >= 0 && y < NumberOfYCells && !Contains(x, y))
                        {
                            Add(x, y);
                        }
                    }
                }
            }

            /// <summary>
            /// Removes cell from the list.
            /// </summary>
            /// <param name="x">X coordinate for the cell to remove from the list.</param>
            /// <param name="y">Y coordinate for the cell to remove from the list.</param>
            /// <returns>True if the cell existed and was removed, false if the cell did not exist in the list.</returns>
            public bool Remove(int x, int y)
            {
                // No coordinate check is done here, so removing an out-of-range cell simply
                // returns false.
                return _cells.Remove(PrivacyMask.Cell.GetListKey(x, y));
            }

            /// <summary>
            /// Removes block of cells centered at <c>(xMiddle, yMiddle)</c> from the list.
            /// </summary>
            /// <param name="xMiddle">X Grid coordinate for the center of the block.</param>
            /// <param name="yMiddle">Y Grid coordinate for the center of the block.</param>
            /// <param name="radius">Radius of the block in cells.</param>
            /// <remarks>
            /// Radius of 1 cell is a single cell.
            /// Radius 2 cell is a square of 3x3 cells.
            /// Radius 3 cell is a square of 5x5 cells.
            /// etc.
            /// 
            /// No errors are thrown when the block is crossing the image area (count of all non existent cells are simply ignored).
            /// Negative block coordinates are allowed. You should however not count on non existent cells.
            /// </remarks>
            public void RemoveBlock(int xMiddle, int yMiddle, int radius)
            {
                if (radius <= 0)
                {
                    throw new ArgumentOutOfRangeException("radius", "Radius parameter must be greater than zero.");
                }

                int xFrom = xMiddle - (radius - 1);
                int xTo = xMiddle + (radius - 1);
                int yFrom = yMiddle - (radius - 1);
                int yTo = yMiddle + (radius - 1);
                for (int x = xFrom; x < xTo + 1; ++x)
                {
                    for (int y = yFrom; y < yTo + 1; ++y)
                    {
                        if (x >= 0 && x < NumberOfXCells && y >= 0 && y < NumberOfYCells)
                        {
                            Remove(x, y);
                        }
                    }
                }
            }

            /// <summary>
            /// Adds or removes cell from the list, i.e. makes it present or absent in the list.
            /// </summary>
            /// <param name="x">X coordinate for the cell to alter.</param>
            /// <param name="y">Y coordinate for the cell to alter.</param>
            /// <param name="present">When true, cell is added, otherwise it is removed from the list.</param>
            public void Set(int x, int y, bool present)
            {
                if (present)
                {
                    if (!Contains(x, y))
                    {
                        Add(x, y);
                    }
                }
                else
                {
                    Remove(x, y);
                }
            }

            /// <summary>
            /// Increases number of cells and adjust all cells in the list to keep their positions constant.
            /// </summary>
            /// <param name="increaseFactor">Increase factor for number of cells both down (horizontal and vertical).</param>
            /// <remarks>
            /// When invoking this with <code>increaseFactor</code> = 2, the cell list will be transformed according to the following:
            /// (0, 0) -> (0, 0)
            /// (0, 1) -> (0, 2)
            /// (1, 0) -> (2, 0)
            /// (1, 1) -> (2, 2)
            /// (3, 2) -> (6, 4)
            /// ... and correspondingly the NumberOfXCells and NumberOfYCells are modified.
            ///
            /// Clearly, this does not work correctly if increase factor is < 1.
            /// </remarks>
            public void IncreaseNumberOfCells(int increaseFactor)
            {
                if (increaseFactor <= 0)
                {
                    throw new ArgumentOutOfRangeException("increaseFactor", "Increase factor must be non-negative in CellList.IncreaseNoofCells().");
                }

                // The old dictionary is kept because Initialize replaces _cells. Each old cell
                // becomes a factor x factor block. For example, with factor 2, cell (1,0) becomes
                // (2,0), (3,0), (2,1) and (3,1). Dimensions multiply without an overflow check.
                Dictionary<string, Cell> oldCells = _cells;
                Initialize(NumberOfXCells * increaseFactor, NumberOfYCells * increaseFactor);
                foreach (Cell cell in oldCells.Values)
                {
                    for (int xcount = 0; xcount < increaseFactor; ++xcount)
                    {
                        for (int ycount = 0; ycount < increaseFactor; ++ycount)
                        {
                            Add(cell.X * increaseFactor + xcount, cell.Y * increaseFactor + ycount);
                        }
                    }
                }
            }

            /// <summary>
            /// Checks if the cell exists in the list.
            /// </summary>
            /// <param name="x">X coordinate for the cell to check.</param>
            /// <param name="y">Y coordinate for the cell to check.</param>
            /// <returns>True if the cell is in the list, false otherwise.</returns>
            public bool Contains(int x, int y)
            {
                return _cells.ContainsKey(PrivacyMask.Cell.GetListKey(x, y));
            }

            /// <summary>
            /// Gets the number of cells in the list.
            /// </summary>
            public int Count
            {
                get { return _cells.Count; }
            }

            /// <summary>
            /// Clears contents of the cell list.
            /// </summary>
            public void Clear()
            {
                _cells.Clear();
            }

            /// <summary>
            /// Gets the cell on specified key from the cell list.
            /// </summary>
            /// <param name="cellKey">Key of the cell defined by concatenation of x,y coordinates concatenated with ":" character (x:y).</param>
            /// <returns>Requested cell if the list contains it, exception is thrown otherwise.</returns>
            public Cell this[string cellKey] 
            {
                // An unknown key throws KeyNotFoundException. The key must use the "x:y" form with
                // invariant digits.
                get { return _cells[cellKey]; }
            }

            /// <summary>
            /// Typed enumerator for cells collection.
            /// </summary>
            /// <returns>Strongly typed enumerator for cells collection.</returns>
            public IEnumerator<Cell> GetEnumerator()
            {
                return _cells.Values.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _cells.Values.GetEnumerator();
            }
        }
    }
}
