/*
 * Models a privacy mask as a square grid of cells, each optionally assigned to one masking method
 * identified by an integer id, and converts it to and from xml checked against an embedded schema.
 * PrivacyMask owns a dictionary of methods keyed by id and a CellCollection keyed by "x:y"
 * position. A cell can only be added for a method id that already exists, so methods must be added
 * before their cells, and LoadXml reads them in that order. Every change to methods or cells
 * raises Changed, except while LoadXml runs, when the _loading flag suppresses it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace VideoOS.Management.Common
{
    public class PrivacyMask
    {
        /// <summary>
        /// Methods keyed by their id; AddMethod keeps ids within 0-255 and unique. The capacity of
        /// 10 is only an initial sizing.
        /// </summary>
        private readonly Dictionary<int, MaskingMethod> maskingMethods = new Dictionary<int, MaskingMethod>(10);
        /// <summary>
        /// True only while LoadXml runs, so the many intermediate edits made while parsing raise no
        /// Changed event.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Creates a privacy mask with default size (8x8), no masking and no methods.
        /// </summary>
        public PrivacyMask() : this(GridSize.Grid8X8)
        {
        }

        /// <summary>
        /// Creates a privacy mask with selected grid size.
        /// </summary>
        /// <param name="size">Grid size to use</param>
        public PrivacyMask(GridSize size)
        {
            // The collection gets this mask as owner so that its Add and AddRange can look up
            // method ids here.
            CellList = new CellCollection(size, this);
            // Forwards each cell edit as a mask change; subscribed after construction, so the
            // event the collection raises while initializing itself reaches no handler.
            CellList.Changed += CellsChanged;
        }

        /// <summary>
        /// Gets the current grid size (8x8, 16x16, 32x32 or 64x64)
        /// </summary>
        public GridSize Size { get { return CellList.Size; } }

        public int NumberOfXCells { get { return CellList.NumberOfXCells; } }

        public int NumberOfYCells { get { return CellList.NumberOfYCells; } }

        /// <summary>
        /// Gets the currently defined methods in specified privacy mask.
        /// </summary>
        public IEnumerable<MaskingMethod> Methods { get { return maskingMethods.Values; } }

        /// <summary>
        /// Gets the currently masked cells in privacy mask (cells that have override methods)
        /// </summary>
        public IEnumerable<Cell> Cells { get { return CellList; } }

        /// <summary>
        /// Triggered when anything in the mask configuration changes.
        /// </summary>
        public event EventHandler<EventArgs> Changed;

        /// <summary>
        /// Internal so masking methods can edit cells through it; code outside the assembly sees
        /// cells only as the enumerable Cells.
        /// </summary>
        internal CellCollection CellList { get; private set; }

        /// <summary>
        /// Removes all methods and sets the specified grid size.
        /// Any previously defined mask will be removed.
        /// </summary>
        /// <param name="gridSize">New grid size</param>
        public void Initialize(GridSize gridSize)
        {
            // Cells are cleared first, then methods; this call, CellList.Initialize and OnChanged
            // each raise Changed, giving three events per Initialize when not loading.
            CellList.Clear();
            maskingMethods.Clear();

            // Sets the new size and clears the cells again.
            CellList.Initialize(gridSize);

            OnChanged();
        }

        /// <summary>
        /// Removes all methods from settings and sets default grid size (8x8). Any previously defined mask will be removed.
        /// </summary>
        public void Clear()
        {
            Initialize(GridSize.Grid8X8);
        }

        /// <summary>
        /// Adds a solid masking method.
        /// </summary>
        /// <param name="includeInMotionDetection">Exclude/Include in motion detection</param>
        /// <param name="removable">Removable/Mandatory</param>
        /// <returns></returns>
        public SolidMaskingMethod AddSolidMethod(bool includeInMotionDetection, bool removable)
        {
            // The id is chosen before construction because a method's Id cannot change afterwards.
            var method = new SolidMaskingMethod(this, FindFreeMethodId(), includeInMotionDetection, removable);
            AddMethod(method);
            return method;
        }

        /// <summary>
        /// Adds a blur masking method.
        /// </summary>
        /// <param name="includeInMotionDetection">Exclude/Include in motion detection</param>
        /// <param name="removable">Removable/Mandatory</param>
        /// <param name="level">Blurring level</param>
        /// <returns></returns>
        public BlurMaskingMethod AddBlurMethod(bool includeInMotionDetection, bool removable, int level)
        {
            var method = new BlurMaskingMethod(this, FindFreeMethodId(), includeInMotionDetection, removable, level);
            AddMethod(method);
            return method;
        }

        /// <summary>
        /// Finds first available method id in range 0-255.
        /// </summary>
        /// <returns>First available method id (0-255)</returns>
        byte FindFreeMethodId()
        {
            // Scans upward from 0 and returns the lowest id not in use; with ids 0, 1 and 3 taken
            // it returns 2.
            byte methodId = 0;
            while (maskingMethods.ContainsKey(methodId))
            {
                methodId++;    
            } 
            return methodId;
        }

        /// <summary>
        /// Adds a masking method.
        /// </summary>
        /// <param name="method">Method to add.</param>
        void AddMethod(MaskingMethod method)
        {
            // Checks for a duplicate id first, then the range. Ids from FindFreeMethodId are
            // already in range, so the range check bears on ids read from xml.
            if (maskingMethods.ContainsKey(method.Id))
                 throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Duplicate masking method id not allowed: {0}", method.Id), "method");
            if ((method.Id<0) || (method.Id>255))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Masking method id allowed (0-255): {0}", method.Id), "method");

            maskingMethods.Add(method.Id, method);

            OnChanged();
        }

        /// <summary>
        /// Used by CellCollection only as an existence check before adding cells; it throws
        /// ArgumentException for an unknown id and the returned method is discarded there.
        /// </summary>
        MaskingMethod GetMaskingMethod(int methodId)
        {
            MaskingMethod method;
            if (maskingMethods.TryGetValue(methodId, out method))
                return method;

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown masking method id : {0}", methodId), "methodId");
        }

        void OnChanged()
        {
            // While loading, all notifications are dropped, including those forwarded from the
            // cell collection.
            if (!_loading)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        void CellsChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// Gets the current privacy mask definition as an xml document string.
        /// </summary>
        public string ToXml()
        {
            // Builds the text as a mask element holding methods first and grid second, the order
            // LoadXml reads back.
            var sb = new StringBuilder();
            var writerSettings = new XmlWriterSettings
            {
                Indent = true
            };
            using (var options = new StringWriter(sb, CultureInfo.InvariantCulture))
            using (var writer = XmlWriter.Create(options, writerSettings))
            {
                writer.WriteStartElement("mask");

                WriteMethodsAsXml(writer, maskingMethods.Values);
                WriteGridAsXml(writer, CellList);

                writer.WriteEndElement();
                // Flushes all written output into sb before it is read.
                writer.Close();
            }
            return sb.ToString();
        }

        static void WriteMethodsAsXml(XmlWriter wr, IEnumerable<MaskingMethod> privacyMaskMethods)
        {
            wr.WriteStartElement("methods");

            // Sorting by id makes the output order independent of the dictionary's enumeration
            // order.
            foreach (var method in privacyMaskMethods.OrderBy(m => m.Id))
            {
                switch (method.MaskType)
                {
                    case MaskType.Solid:
                        // The casts hold because the Solid and Blur constructors always pass
                        // MaskType.Solid and MaskType.Blurring to the base.
                        WriteSolidMethodAsXml(wr, (SolidMaskingMethod)method);
                        break;
                    case MaskType.Blurring:
                        WriteBlurringMethodAsXml(wr, (BlurMaskingMethod)method);
                        break;
                }
            }
            wr.WriteEndElement();
        }

        static void WriteSolidMethodAsXml(XmlWriter wr, SolidMaskingMethod method)
        {
            wr.WriteStartElement("solid");
            wr.WriteAttributeString("id", method.Id.ToString(CultureInfo.InvariantCulture));
            // Booleans are written in lowercase, matching what the reader parses with
            // XmlConvert.ToBoolean.
            wr.WriteAttributeString("motionDetection", method.IncludedInMotionDetection == true ? "true" : "false");
            wr.WriteAttributeString("removable", method.Removable == true ? "true" : "false");
            wr.WriteEndElement();
        }

        static void WriteBlurringMethodAsXml(XmlWriter wr, BlurMaskingMethod method)
        {
            wr.WriteStartElement("blur");
            wr.WriteAttributeString("id", method.Id.ToString(CultureInfo.InvariantCulture));
            wr.WriteAttributeString("motionDetection", method.IncludedInMotionDetection == true ? "true" : "false");
            wr.WriteAttributeString("removable", method.Removable == true ? "true" : "false");
            // Blur is the only method kind with a level, written as an invariant-culture integer.
            wr.WriteAttributeString("level", method.Level.ToString(CultureInfo.InvariantCulture));
            wr.WriteEndElement();
        }

        static void WriteGridAsXml(XmlWriter wr, CellCollection cells)
        {
            wr.WriteStartElement("grid");
            // Size is written first among grid attributes; ReadGridElementFromXml expects it as
            // the first attribute.
            wr.WriteAttributeString("size", GridSizeToString(cells.Size));

            wr.WriteStartElement("cells");

            // Cells are grouped by row in ascending y and written with ascending x within each
            // row; cells (3,1), (0,1) and (2,0) are written as (2,0), (0,1), (3,1).
            foreach (var rowCells in from c in cells group c by c.Y into g orderby g.Key select g)
            {
                foreach (var cell in from g in rowCells orderby g.X select g)
                {
                    wr.WriteStartElement("cell");
                    wr.WriteAttributeString("x", cell.X.ToString(CultureInfo.InvariantCulture));
                    wr.WriteAttributeString("y", cell.Y.ToString(CultureInfo.InvariantCulture));
                    wr.WriteAttributeString("methodId", cell.MethodId.ToString(CultureInfo.InvariantCulture));
                    wr.WriteEndElement();
                }
            }

            wr.WriteEndElement();
        }

        /// <summary>
        /// Produces the same strings ReadGridElementFromXml accepts, so size survives a round trip.
        /// </summary>
        static string GridSizeToString(GridSize size)
        {
            switch (size)
            {
                case GridSize.Grid8X8:
                    return "8x8";
                case GridSize.Grid16X16:
                    return "16x16";
                case GridSize.Grid32X32:
                    return "32x32";
                case GridSize.Grid64X64:
                    return "64x64";
                default:
                    throw new ArgumentOutOfRangeException("size", size, null);
            }
        }

        /// <summary>
        /// Reads the schema from a manifest resource in this assembly and compiles it before use by
        /// validating readers.
        /// </summary>
        static XmlSchemaSet LoadPrivacyMaskSchemaSet()
        {
            var set = new XmlSchemaSet();
            using (var reader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Management.Common.VmoObjectXmlParsers.Schemas.PrivacyMask.xsd")))
                set.Add(null, reader);
            set.Compile();
            return set;
        }

        /// <summary>
        /// Color used to paint solid mask areas
        /// </summary>
        public static Color SolidColor { get; set; } = Color.Black;

        /// <summary>
        /// Built on first use and shared by all masks; the default Lazy mode runs the loader only
        /// once even when first used from several threads.
        /// </summary>
        static readonly Lazy<XmlSchemaSet> PrivacyMaskSchemaSet = new Lazy<XmlSchemaSet>(LoadPrivacyMaskSchemaSet);

        /// <summary>
        /// Optional constructor that initializes the privacy mask settings from xml.
        /// </summary>
        /// <param name="xml">Xml document as a string</param>
        public static PrivacyMask FromXml(string xml)
        {
            // Starts from a default 8x8 mask and replaces it with the xml contents.
            var settings = new PrivacyMask();
            settings.LoadXml(xml);
            return settings;
        }

        /// <summary>
        /// Adds privacy mask methods & cell configurations from supplied xml string.
        /// Loads default grid size (8x8) if no xml document is supplied.
        /// </summary>
        /// <param name="xml">Xml document as a string</param>
        public void LoadXml(string xml)
        {
            // The flag suppresses Changed for every step below, including the Clear; finally
            // resets it even when parsing or validation throws, leaving whatever was read so far
            // in place.
            _loading = true;
            try
            {
                // Resets to 8x8 with no methods; for null or empty xml this is the final state.
                Clear();
                // If grid is empty, the xml document return is 'null'
                // The settings then remains initialized with default values.  
                if (!string.IsNullOrEmpty(xml))
                {
                    using (var reader = new StringReader(xml))
                    {
                        // Schema validation rejects nonconforming input as reading proceeds, and a
                        // null XmlResolver keeps the reader from resolving external resources.
                        // Skipping whitespace, comments and processing instructions lets the fixed
                        // Read calls below land on elements.
                        var settings = new XmlReaderSettings
                        {
                            IgnoreComments = true,
                            IgnoreProcessingInstructions = true,
                            IgnoreWhitespace = true,
                            XmlResolver = null,
                            ValidationType = ValidationType.Schema,
                            Schemas = PrivacyMaskSchemaSet.Value
                        };

                        using (var cfgReader = XmlReader.Create(reader, settings))
                        {
                            cfgReader.MoveToContent(); // move to 'mask' element
                            cfgReader.Read(); // move to 'methods' element

                            ReadMethodsTableFromXml(cfgReader, this);

                            // ReadMethodsTableFromXml leaves the reader on </methods> or on an
                            // empty <methods/>, so one Read reaches the grid element.
                            cfgReader.Read(); // move to 'grid' element
                            ReadGridElementFromXml(cfgReader, CellList);
                        }
                    }
                }
            }
            finally
            {
                _loading = false;
            }
        }

        static void ReadMethodsTableFromXml(XmlReader reader, PrivacyMask mask)
        {
            // An empty <methods/> has no end tag, so reading on would run into the grid; returning
            // leaves the reader where the caller's next Read expects it.
            if (reader.IsEmptyElement)
                return;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "methods")
                    break;

                if (reader.NodeType != XmlNodeType.Element)
                    continue;

                switch (reader.Name)
                {
                    case "solid":
                    {
                        var id = 0;
                        var includeInMotionDetection = false;
                        var removable = false;

                        // If the element has no attributes, the reader stays on the element, no
                        // case matches and the loop ends, so a method with id 0 and both flags
                        // false is added.
                        reader.MoveToFirstAttribute();
                        do
                        {
                            switch (reader.Name)
                            {
                                case "id":
                                    id = Convert.ToInt32(reader.Value, NumberFormatInfo.InvariantInfo);
                                    break;
                                case "motionDetection":
                                    includeInMotionDetection = XmlConvert.ToBoolean(reader.Value);
                                    break;
                                case "removable":
                                    removable = XmlConvert.ToBoolean(reader.Value);
                                    break;
                            }
                        } while (reader.MoveToNextAttribute());
                        // AddMethod rejects duplicate or out-of-range ids from the xml; attributes
                        // missing from the element keep the defaults set above.
                        mask.AddMethod(new SolidMaskingMethod(mask, id, includeInMotionDetection, removable));
                    }
                        break;
                    case "blur":
                    {
                        var id = 0;
                        var includeInMotionDetection = false;
                        var removable = false;
                        var level = 0;

                        reader.MoveToFirstAttribute();
                        do
                        {
                            switch (reader.Name)
                            {
                                case "id":
                                    id = Convert.ToInt32(reader.Value, NumberFormatInfo.InvariantInfo);
                                    break;
                                case "motionDetection":
                                    includeInMotionDetection = XmlConvert.ToBoolean(reader.Value);
                                    break;
                                case "removable":
                                    removable = XmlConvert.ToBoolean(reader.Value);
                                    break;
                                case "level":
                                    level = Convert.ToInt32(reader.Value, NumberFormatInfo.InvariantInfo);
                                    break;
                            }

                        } while (reader.MoveToNextAttribute());

                        // A blur element without a level attribute gets level 0.
                        mask.AddMethod(new BlurMaskingMethod(mask, id, includeInMotionDetection, removable, level));
                    }
                        break;
                    default:
                        // Any element other than solid or blur inside methods stops the load with
                        // an exception.
                        throw new ArgumentException("Unrecognized method : " + reader.Name);
                }
            }                
        }

        static void ReadGridElementFromXml(XmlReader reader, CellCollection cells)
        {
            // Relies on size being the grid element's first attribute.
            reader.MoveToFirstAttribute(); // 'size' attribute is the first

            GridSize size;
            switch (reader.Value)
            {
                case "8x8":
                    size = GridSize.Grid8X8;
                    break;
                case "16x16":
                    size = GridSize.Grid16X16;
                    break;
                case "32x32":
                    size = GridSize.Grid32X32;
                    break;
                case "64x64":
                    size = GridSize.Grid64X64;
                    break;
                default:
                    throw new ArgumentException("Unsupported grid size : " + reader.Value);
            }

            // Sets the read size; LoadXml's Clear has already removed all cells.
            cells.Initialize(size);

            reader.MoveToElement(); // move back from attribute to 'grid' element
            reader.Read(); // move to 'cells' element

            // An empty <cells/> means a grid with no masked cells.
            if (reader.IsEmptyElement)
                return;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "cells")
                    break;

                if (reader.NodeType == XmlNodeType.Element && string.Equals(reader.Name, "cell", StringComparison.Ordinal))
                {
                    var x = 0;
                    var y = 0;
                    var methodId = 0;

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
                            case "methodId":
                                methodId = Convert.ToInt32(reader.Value, NumberFormatInfo.InvariantInfo);
                                break;
                        }
                    } while (reader.MoveToNextAttribute());
                    // Missing attributes default to 0. The call validates coordinates against the
                    // size just set, requires the method id to have been read from methods, and
                    // throws on a repeated position.
                    cells.Add(x, y, methodId); 
                }
            }
        }

        /// <summary>
        /// An immutable masked position and the id of the method that masks it.
        /// </summary>
        public class Cell
        {
            internal Cell(int x, int y, int methodId)
            {
                X = x;
                Y = y;
                MethodId = methodId;
            }

            public int X { get; }

            public int Y { get; }

            public int MethodId { get; }

            public static string GetListKey(int x, int y)
            {
                // Joins invariant-culture coordinates with a colon, so (3, 12) gives "3:12". The
                // separator keeps (1, 23) and (12, 3) distinct.
                return x.ToString(CultureInfo.InvariantCulture) + ":" + y.ToString(CultureInfo.InvariantCulture);
            }

            public string ListKey => GetListKey(X, Y);
        }

        /// <summary>
        /// Each value equals the number of cells per side, so casting to int gives the grid
        /// dimension.
        /// </summary>
        public enum GridSize
        {
            Grid8X8 = 8,
            Grid16X16 = 16,
            Grid32X32 = 32,
            Grid64X64 = 64
        }

        /// <summary>
        /// Keyed by "x:y", so a position holds at most one cell and therefore one method.
        /// </summary>
        internal class CellCollection : IEnumerable<Cell>
        {
            private readonly Dictionary<string, Cell> _cells = new Dictionary<string, Cell>();

            internal CellCollection(GridSize size, PrivacyMask owner)
            {
                Owner = owner;
                Initialize(size);
            }

            /// <summary>
            /// Clearing on every size change keeps any cell from lying outside the new grid.
            /// </summary>
            public void Initialize(GridSize size)
            {
                Size = size;

                _cells.Clear();

                OnChanged();
            }

            public GridSize Size { get; private set; }

            /// <summary>
            /// For Grid16X16 this is 16, so valid x values are 0 to 15.
            /// </summary>
            public int NumberOfXCells => (int)Size;

            public int NumberOfYCells => (int)Size;

            private PrivacyMask Owner { get; }

            public event EventHandler<EventArgs> Changed;

            void OnChanged()
            {
                Changed?.Invoke(this, new EventArgs());
            }

            static readonly Lazy<string> AvailableEnumsMessage = new Lazy<string>(CreateSupportedGridSizeIntValuesMessage); 

            /// <summary>
            /// Joins the enum's integer values in ascending order; for 8, 16, 32 and 64 the result
            /// is "8 ,16 ,32 and 64".
            /// </summary>
            static string CreateSupportedGridSizeIntValuesMessage()
            {
                var sb = new StringBuilder();
                var values = Enum.GetValues(typeof(GridSize));
                
                for (var i = 0; i < values.Length; i++)
                {
                    if (i > 0 && i == values.Length - 1)
                    {
                        sb.Append(" and ");
                    }
                    else if (i > 0)
                    {
                        sb.Append(" ,");
                    }
                    sb.Append((int)values.GetValue(i));
                }             
                return sb.ToString();
            }

			static GridSize GridSizeFromInt(int value)
            {
                switch (value)
                {
                    case 8:
                        return GridSize.Grid8X8;
                    case 16:
                        return GridSize.Grid16X16;
                    case 32:
                        return GridSize.Grid32X32;
                    case 64:
                        return GridSize.Grid64X64;
                    default:
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unsupported size : {0}. Accepted values are {1}", value, AvailableEnumsMessage.Value));
                }
            }

            /// <summary>
            /// Removes all cells and sets a new grid size.
            /// </summary>
            /// <param name="numberOfXCells">Horizontal grid size in cells</param>
            /// <param name="numberOfYCells">Vertical grid size in cells</param>
            public void Initialize(int numberOfXCells, int numberOfYCells)
            {
                // Only square grids with a supported side are accepted: (16, 16) gives Grid16X16,
                // (16, 8) throws here and (12, 12) throws in GridSizeFromInt.
                if (numberOfXCells != numberOfYCells)
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Aspect ratios are not supported. Possible size values are {0}", AvailableEnumsMessage.Value));
                       
                var size = GridSizeFromInt(numberOfXCells);

                Initialize(size);
            }

            void ValidateCoordinates(int x, int y)
            {
                const string xCoordinate = "NumberOfXCells";
                const string yCoordinate = "NumberOfYCells";
                // Coordinates are zero-based and must be less than the side; the messages name the
                // property rather than its value.
                if (x < 0 || x >= NumberOfXCells)
                    throw new ArgumentOutOfRangeException("x", string.Format(CultureInfo.InvariantCulture, "Invalid privacy mask cell coordinates. X coordinate must be non-negative and less than '{0}'.",
                        xCoordinate
                        ));
                if (y < 0 || y >= NumberOfYCells)
                    throw new ArgumentOutOfRangeException("y", string.Format(CultureInfo.InvariantCulture, "Invalid privacy mask cell coordinates. Y coordinates must be non-negative and less than '{0}'.",
                        yCoordinate
                        ));
            }

            /// <summary>
            /// Adds a new cell.
            /// </summary>
            /// <param name="x">x coordinate for the new cell</param>
            /// <param name="y">y coordinate for the new cell</param>
            /// <param name="methodId">Method identifier</param>
            public void Add(int x, int y, int methodId)
            {
                ValidateCoordinates(x, y);
                // Called for its exception only: an unknown method id throws ArgumentException
                // before anything is stored.
                Owner.GetMaskingMethod(methodId);
                
                // Throws if the position already holds a cell, even one with the same method id;
                // no Changed is raised then.
                _cells.Add(Cell.GetListKey(x, y), new Cell(x, y, methodId));
                OnChanged();
            }

            /// <summary>
            /// Adds a range of new cells.
            /// </summary>
            /// <param name="cellCoordinates"></param>
            /// <param name="methodId">Method identifier</param>
            public void AddRange(IEnumerable<Point> cellCoordinates, int methodId)
            {
                // The method id is checked once for the whole batch, and a single Changed is
                // raised at the end.
                Owner.GetMaskingMethod(methodId);

                // Check all coordinates before adding any point
                foreach (var p in cellCoordinates)
                {
                    ValidateCoordinates(p.X, p.Y);
                }

                // The sequence is enumerated twice, so it must yield the same points each time. A
                // position already in use throws here, after the earlier points were added and
                // without raising Changed.
                foreach (var p in cellCoordinates)
                {
                    _cells.Add(Cell.GetListKey(p.X, p.Y), new Cell(p.X, p.Y, methodId));
                }

                OnChanged();
            }

            /// <summary>
            /// Removes a mask cell from privacy mask. Has no effect if cell doesn't contain a mask.
            /// </summary>
            /// <param name="x">x coordinate for the cell to remove</param>
            /// <param name="y">y coordinate for the cell to remove</param>
            /// <param name="methodId">Method identifier</param>
            public void Remove(int x, int y, int methodId)
            {
                // Coordinates are not validated; an out-of-range position simply matches no cell.
                var cellId = Cell.GetListKey(x, y);

                Cell cell;
                if (_cells.TryGetValue(cellId, out cell))
                {
                    // Only remove cell if cell methodId matches
                    if (cell.MethodId == methodId)
                    {
                        // Changed is raised only when a cell was actually removed.
                        _cells.Remove(Cell.GetListKey(x, y));
                        OnChanged();
                    }
                }
            }

            /// <summary>
            /// Clears all cells.
            /// </summary>
            public void Clear()
            {
                _cells.Clear();
                OnChanged();
            }

            /// <summary>
            /// Checks does privacy mask contain a mask for specified cell.
            /// </summary>
            /// <param name="x">x coordinate for the cell to check</param>
            /// <param name="y">y coordinate for the cell to check</param>
            /// <returns>True if the privacy mask contains a mask for the cell, otherwise returns false.</returns>
            public bool Contains(int x, int y)
            {
                // Reports any masked cell at the position, whatever its method.
                return _cells.ContainsKey(Cell.GetListKey(x, y));
            }

            public int Count => _cells.Count;

            public Cell this[string cellKey]
            {
                // Takes a key in GetListKey's "x:y" form and throws KeyNotFoundException when no
                // cell has it.
                get { return _cells[cellKey]; }
            }

            public IEnumerator<Cell> GetEnumerator()
            {
                // Enumerates in dictionary order, which is unspecified, so WriteGridAsXml sorts
                // cells itself.
                return _cells.Values.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _cells.Values.GetEnumerator();
            }
        }
    }
}
