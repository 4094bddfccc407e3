/*
 * Reads a DWG or DXF drawing through Teigha and turns the visible entities of its model space into
 * MapSuite features, each paired with a drawing style. GetFeatureStyles runs Dump, which opens the
 * file, evaluates fields and walks model space through dumpBlocks and dumpEntity. dumpEntity picks
 * a converter by entity class; line-like shapes go through DumpPolylineCore into the shared
 * featureStyles dictionary, while text is first gathered in texts and turned into filled polygons
 * by ConverTextToGeometry once the walk ends. Block references recurse into their block's
 * entities, passing a DwgDxfCadBlockReferenceAttributes whose offset, scale, colour, weight and
 * rotation every converter applies. GetInnerLayerNames separately lists layer names, and both
 * public methods open and close a Teigha memory transaction around their work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using ThinkGeo.MapSuite.Drawing;
using ThinkGeo.MapSuite.Shapes;
using ThinkGeo.MapSuite.Styles;
using Teigha.Core;
using Teigha.TD;

namespace CadDumper
{
    /// <summary>
    /// Each instance is bound to one drawing path for its lifetime, and every public call reopens
    /// that file.
    /// </summary>
    class DwgDxfCadDumper
    {
        /// <summary>
        /// Chains to the public constructor with an empty path, so callers outside the class must
        /// always supply a path.
        /// </summary>
        private DwgDxfCadDumper() : this(string.Empty) { }

        /// <summary>
        /// Passed to readFile by both Dump and GetInnerLayerNames.
        /// </summary>
        private string dwgDxfCadPathFilename;
        /// <summary>
        /// Text entities found during the walk; they are turned into polygons only after all blocks
        /// have been visited, because ConverTextToGeometry runs last in Dump.
        /// </summary>
        private Collection<CadText> texts;
        /// <summary>
        /// Output of the dump; every converter adds to it, and Dump then replaces it with a new
        /// dictionary that also holds the text polygons.
        /// </summary>
        Dictionary<Feature, Style> featureStyles;
        /// <summary>
        /// Symbol size for the diamond point style drawn at hatch seed points.
        /// </summary>
        private int defatultPointSize = 5;

        public DwgDxfCadDumper(string dwgCadPathFilename)
        {
            this.dwgDxfCadPathFilename = dwgCadPathFilename;
            featureStyles = new Dictionary<Feature, Style>();
            texts = new Collection<CadText>();
        }

        /// <summary>
        /// Runs the full dump before returning, so each call reads and converts the file again; the
        /// caller receives the field itself rather than a separate copy.
        /// </summary>
        public Dictionary<Feature, Style> GetFeatureStyles()
        {
            Dump();
            return featureStyles;
        }

        /// <summary>
        /// Reads only the layer table, not any entity, and returns the name of each layer record in
        /// table order, including layers that are switched off.
        /// </summary>
        public Collection<string> GetInnerLayerNames()
        {
            // The transaction is started before Teigha is initialised and is stopped in the
            // finally block, together with all other transactions, whether the read succeeds or
            // throws.
            MemoryTransaction mt = MemoryManager.GetMemoryManager().StartTransaction();
            TD_Db.odInitialize(new ExSystemServices());
            ExHostAppServices appServices = new ExHostAppServices();
            Collection<string> layerNames = new Collection<string>();

            try
            {
                // The using block disposes the database before the finally block runs, so the
                // garbage collection there happens after the database is released.
                using (OdDbDatabase db = appServices.readFile(dwgDxfCadPathFilename))
                {
                    if (db != null)
                    {
                        OdDbLayerTable layerTable = db.getLayerTableId().safeOpenObject() as OdDbLayerTable;
                        if (layerTable != null)
                        {
                            OdDbSymbolTableIterator symIterator = layerTable.newIterator();
                            symIterator.start();

                            while (!symIterator.done())
                            {
                                OdDbSymbolTableRecord symbolRecord = symIterator.getRecordId().safeOpenObject() as OdDbSymbolTableRecord;

                                if (symbolRecord != null)
                                {
                                    layerNames.Add(symbolRecord.getName());
                                }
                                // Step runs even when the record cast fails; otherwise the loop
                                // would stay on the same record forever.
                                symIterator.step();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Forcing a collection and waiting for finalizers before stopping the transaction
                // lets wrapper objects that are no longer referenced be finalized while the memory
                // manager still tracks them.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                MemoryManager.GetMemoryManager().StopTransaction(mt);
                MemoryManager.GetMemoryManager().StopAll();
            }

            return layerNames;
        }

        /// <summary>
        /// Order matters: the database is read, fields are evaluated, model space is walked, which
        /// fills featureStyles and texts, and only then are the texts converted and merged in.
        /// </summary>
        private void Dump()
        {
            MemoryTransaction mt = MemoryManager.GetMemoryManager().StartTransaction();

            TD_Db.odInitialize(new ExSystemServices());
            ExHostAppServices appServices = new ExHostAppServices();

            try
            {
                using (OdDbDatabase db = appServices.readFile(dwgDxfCadPathFilename))
                {
                    if (db != null)
                    {
                        // Fields are evaluated before any entity is read, so the text strings
                        // picked up later by dumpText come after that evaluation.
                        TD_Db.oddbEvaluateFields(db, 1);
                        dumpBlocks(db);
                        // Text polygons are appended after all line, area and point features;
                        // ToDictionary throws an ArgumentException if two entries ever share the
                        // same key.
                        IEnumerable<KeyValuePair<Feature, Style>> feaureStyleItems = featureStyles.Concat(ConverTextToGeometry());
                        featureStyles = feaureStyleItems.ToDictionary(x => x.Key, x => x.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                MemoryManager.GetMemoryManager().StopTransaction(mt);
                MemoryManager.GetMemoryManager().StopAll();
            }
        }

        /// <summary>
        /// Entities on a layer that is off, or marked invisible, produce nothing. Every other
        /// entity is dispatched by class name; any type not listed in the switch, for example
        /// multiline text, is dropped silently.
        /// </summary>
        void dumpEntity(OdDbObjectId id, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            OdDbEntity pEntity = OdDbEntity.cast(id.openObject());

            if (pEntity != null)
            {
                if (CheckAssociatedLayerOffOrNot(pEntity)) return;
                if (pEntity.visibility() == Teigha.TD.Visibility.kInvisible) return;

                // The runtime class name is upper-cased so that, for example, a name of
                // AcDbPolyline matches the ACDBPOLYLINE case.
                string typeName = id.openObject().isA().name().ToUpperInvariant();

                switch (typeName)
                {
                    case "ACDBPOLYLINE":
                        // Lightweight polylines and arcs are always passed true here, so bulge
                        // segments and arcs are approximated by line segments.
                        dumpPolyLine((OdDbPolyline)pEntity, parentAttributes, true);
                        break;
                    case "ACDBCIRCLE":
                        dumpCircle((OdDbCircle)pEntity, parentAttributes);
                        break;
                    case "ACDB3DPOLYLINE":
                        dump3DPolyLine((OdDb3dPolyline)pEntity, parentAttributes);
                        break;
                    case "ACDB2DPOLYLINE":
                        dump2DPolyLine((OdDb2dPolyline)pEntity, parentAttributes);
                        break;
                    case "ACDBLINE":
                        dumpLine((OdDbLine)pEntity, parentAttributes);
                        break;
                    case "ACDBTEXT":
                        dumpText((OdDbText)pEntity, parentAttributes);
                        break;
                    case "ACDBARC":
                        dumpArc((OdDbArc)pEntity, parentAttributes, true);
                        break;
                    case "ACDBBLOCKREFERENCE":
                        // Recursion point: the entities of the referenced block are dumped with
                        // that reference's own position, scale, weight and rotation.
                        dumpBlockRefence((OdDbBlockReference)pEntity, parentAttributes);
                        break;
                    case "ACDBHATCH":
                        dumpHatch((OdDbHatch)pEntity, parentAttributes);
                        break;
                    case "ACDBSPLINE":
                        dumpSpline((OdDbSpline)pEntity, parentAttributes);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// A hatch is represented only by a diamond point at its first seed point; the boundary is
        /// not drawn, and a hatch with no seed points yields no feature. Unlike line features, the
        /// point is scaled and offset but not rotated around the block position.
        /// </summary>
        private void dumpHatch(OdDbHatch hatch, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            GeoColor color = GetColor(hatch, parentAttributes.Color);

            if (hatch.numSeedPoints() > 0)
            {
                OdGePoint2d point = hatch.getSeedPointAt(0);
                PointShape pointShape = new PointShape(GetActualPosition(point.x, point.y, parentAttributes));
                PointStyle pointstyle = PointStyles.CreateSimplePointStyle(PointSymbolType.Diamond2, color, defatultPointSize);
                Dictionary<string, string> columnValues = new Dictionary<string, string>();
                columnValues.Add("LayerName", hatch.layer());
                Feature feature = new Feature(pointShape, columnValues);
                featureStyles.Add(feature, pointstyle);
            }
        }

        /// <summary>
        /// The centre is scaled and offset, then rotated about the block position; the radius is
        /// scaled by the absolute x scale only. Example: radius 3 with a block x scale of -2 gives
        /// 6, and a y scale never changes the radius.
        /// </summary>
        private void dumpCircle(OdDbCircle circle, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            Vertex centerPoint = GetActualPosition(circle.center().x, circle.center().y, parentAttributes);
            // The second vertex is the pivot itself, so rotating this two-point line moves only
            // the first vertex, which then holds the rotated centre.
            LineShape temp = new LineShape(new Collection<Vertex>() { centerPoint, new Vertex(parentAttributes.Position.x, parentAttributes.Position.y) });
            temp.Rotate(new PointShape(parentAttributes.Position.x, parentAttributes.Position.y), parentAttributes.Rotation);
            // Vertices[0] is the centre after rotation, because the pivot vertex stays fixed.
            EllipseShape ellipseShape = new EllipseShape(new PointShape(temp.Vertices[0]), circle.radius() * Math.Abs(parentAttributes.Scale3D.sx));
            float lineWeight = GetLineWeight(circle, parentAttributes.LineWeight);
            // Only a pen is given, so the circle outline is drawn without a fill.
            AreaStyle areaStyle = new AreaStyle(new GeoPen(GetColor(circle, parentAttributes.Color), lineWeight));
            Dictionary<string, string> columnValues = new Dictionary<string, string>();
            columnValues.Add("LayerName", circle.layer());
            Feature feature = new Feature(ellipseShape, columnValues);
            featureStyles.Add(feature, areaStyle);
        }

        /// <summary>
        /// Each vertex's segment type decides what is added: a straight or point segment adds the
        /// scaled and offset vertex, an arc segment adds the segments approximating it, and any
        /// other type adds no vertex.
        /// </summary>
        private void dumpPolyLine(OdDbPolyline polyLine, DwgDxfCadBlockReferenceAttributes parentAttributes, bool convertArcToLineSegments)
        {
            Collection<Vertex> vertices = new Collection<Vertex>();

            for (uint i = 0; i < polyLine.numVerts(); i++)
            {
                OdGePoint3d point = new OdGePoint3d();
                polyLine.getPointAt(i, point);

                if (polyLine.segType(i) == OdDbPolyline.SegType.kLine || polyLine.segType(i) == OdDbPolyline.SegType.kPoint)
                {
                    vertices.Add(GetActualPosition(point.x, point.y, parentAttributes));
                }
                else if (polyLine.segType(i) == OdDbPolyline.SegType.kArc)
                {
                    // An arc needs a following vertex; an arc segment on the last vertex, which is
                    // the closing segment of a closed polyline, falls to the else branch and only
                    // its start is added.
                    if (convertArcToLineSegments && i + 1 < polyLine.numVerts())
                    {
                        OdGePoint3d centerPoint = new OdGePoint3d();
                        // Despite its name, centerPoint receives vertex i+1, the end of the arc
                        // segment; the curvature comes from the bulge value passed to
                        // ArcToLineSegments.
                        polyLine.getPointAt(i + 1, centerPoint);
                        Vertex startPoint = GetActualPosition(point.x, point.y, parentAttributes);
                        Vertex endPoint = GetActualPosition(centerPoint.x, centerPoint.y, parentAttributes);
                        Collection<Vertex> vertexs = ArcToLineSegmentsHelper.ArcToLineSegments(startPoint, endPoint, polyLine.getBulgeAt(i));

                        foreach (Vertex vertex in vertexs)
                        {
                            vertices.Add(vertex);
                        }
                    }
                    else
                    {
                        vertices.Add(GetActualPosition(point.x, point.y, parentAttributes));
                    }
                }
            }

            // A closed polyline repeats its first vertex at the end so the line shape joins back
            // to the start; the count check skips this when no vertex was added.
            if (polyLine.isClosed() && vertices.Count > 0)
            {
                vertices.Add(new Vertex(vertices[0].X, vertices[0].Y));
            }

            DumpPolylineCore(vertices, polyLine, parentAttributes);
        }

        /// <summary>
        /// An arc whose start and end points coincide yields an empty vertex list, which
        /// DumpPolylineCore then ignores because it needs at least two vertices.
        /// </summary>
        private void dumpArc(OdDbArc arc, DwgDxfCadBlockReferenceAttributes parentAttributes, bool convertArcToLineSegments)
        {
            Collection<Vertex> arcVertices = new Collection<Vertex>();

            OdGePoint3d startPoint = new OdGePoint3d();
            arc.getStartPoint(startPoint);
            OdGePoint3d endPoint = new OdGePoint3d();
            arc.getEndPoint(endPoint);
            if ((startPoint.x != endPoint.x) || (startPoint.y != endPoint.y))
            {
                if (convertArcToLineSegments)
                {
                    // Start, end and centre are scaled and offset before the approximation, while
                    // the start and end angles are passed as stored in the arc.
                    arcVertices = ArcToLineSegmentsHelper.ArcToLineSegments(GetActualPosition(startPoint.x, startPoint.y, parentAttributes),
                                                                            GetActualPosition(endPoint.x, endPoint.y, parentAttributes),
                                                                            arc.startAngle(), arc.endAngle(),
                                                                            GetActualPosition(arc.center().x, arc.center().y, parentAttributes));
                }
                else
                {
                    // Just draw a straight line between the start and end points, don't convert the arc to a bunch of line segments
                    arcVertices.Add(GetActualPosition(startPoint.x, startPoint.y, parentAttributes));
                    arcVertices.Add(GetActualPosition(endPoint.x, endPoint.y, parentAttributes));
                }
            }

            DumpPolylineCore(arcVertices, arc, parentAttributes);
        }

        /// <summary>
        /// Only OdDb3dPolylineVertex entities contribute, and each one contributes its x and y; z
        /// is dropped, so the polyline is flattened onto the map plane.
        /// </summary>
        private void dump3DPolyLine(OdDb3dPolyline polyline3d, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            Collection<Vertex> vertices = new Collection<Vertex>();

            OdDbObjectIterator iter = polyline3d.vertexIterator();
            int actual = 0;

            while (!iter.done())
            {
                OdDb3dPolylineVertex vertex = iter.entity() as OdDb3dPolylineVertex;

                if (vertex != null)
                {
                    vertices.Add(GetActualPosition(vertex.position().x, vertex.position().y, parentAttributes));
                }

                actual++;
                iter.step();
            }

            // A closed polyline repeats its first vertex so the drawn line returns to the start.
            if (polyline3d.isClosed())
            {
                vertices.Add(new Vertex(vertices[0].X, vertices[0].Y));
            }

            DumpPolylineCore(vertices, polyline3d, parentAttributes);
        }

        /// <summary>
        /// Only the vertex positions are read, so consecutive vertices are joined by straight lines
        /// whatever bulge they carry.
        /// </summary>
        private void dump2DPolyLine(OdDb2dPolyline polyline2d, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            Collection<Vertex> vertices = new Collection<Vertex>();

            OdDbObjectIterator iter = polyline2d.vertexIterator();
            int vert = 0;

            while (!iter.done())
            {
                OdDb2dVertex vertex = iter.entity() as OdDb2dVertex;

                if (vertex != null)
                {
                    vertices.Add(GetActualPosition(vertex.position().x, vertex.position().y, parentAttributes));
                }

                vert++;
                iter.step();
            }

            // Closing repeats the first vertex, as for the other polyline types.
            if (polyline2d.isClosed())
            {
                vertices.Add(new Vertex(vertices[0].X, vertices[0].Y));
            }

            DumpPolylineCore(vertices, polyline2d, parentAttributes);
        }

        /// <summary>
        /// Builds a line feature the same way DumpPolylineCore does, but fills the LineShape in
        /// place from the spline's control points.
        /// </summary>
        private void dumpSpline(OdDbSpline spline, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            LineShape lineShape = new LineShape();

            int degree;
            bool rational = false;
            bool closed = false;
            bool periodic = false;
            OdGePoint3dArray controlPts = new OdGePoint3dArray();
            OdGeDoubleArray weights = new OdGeDoubleArray();
            OdGeDoubleArray knots = new OdGeDoubleArray();
            double knotTol, ctrlTol;
            spline.getNurbsData(out degree, out rational, out closed, out periodic, controlPts, knots, weights, out knotTol, out ctrlTol);
            // Spline control points are used directly as the line's vertices, so the drawn line
            // follows the control polygon rather than the curve; block scale and offset are
            // applied to them.
            for (int i = 0; i < controlPts.Count; i++)
            {
                Vertex vertex = GetActualPosition(controlPts[i].x, controlPts[i].y, parentAttributes);
                lineShape.Vertices.Add(vertex);
            }

            // A spline with fewer than two control points produces no feature.
            if (lineShape.Vertices.Count > 1)
            {
                // Rotation is applied after scaling and offset, about the block position, so at
                // model-space level, where rotation is 0, the shape is unchanged.
                lineShape.Rotate(new PointShape(parentAttributes.Position.x, parentAttributes.Position.y), parentAttributes.Rotation);
                float lineWeight = GetLineWeight(spline, parentAttributes.LineWeight);
                LineStyle lineStyle = LineStyles.CreateSimpleLineStyle(GetColor(spline, parentAttributes.Color), lineWeight, GetLineDashStyle(spline), false);
                Dictionary<string, string> columnValues = new Dictionary<string, string>();
                columnValues.Add("LayerName", spline.layer());
                Feature feature = new Feature(lineShape, columnValues);
                featureStyles.Add(feature, lineStyle);
            }
        }

        /// <summary>
        /// Two-point line from the start and end points; z is ignored.
        /// </summary>
        private void dumpLine(OdDbLine line, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            Collection<Vertex> vertices = new Collection<Vertex>();
            vertices.Add(GetActualPosition(line.startPoint().x, line.startPoint().y, parentAttributes));
            vertices.Add(GetActualPosition(line.endPoint().x, line.endPoint().y, parentAttributes));

            DumpPolylineCore(vertices, line, parentAttributes);
        }

        /// <summary>
        /// Final step for every line-like entity: scaled and offset vertices are rotated about the
        /// block position by the block rotation, and the shape is styled from the entity's resolved
        /// colour, weight and dash pattern. Fewer than two vertices produce no feature. The layer
        /// name is stored as the LayerName column so features can be filtered by layer.
        /// </summary>
        private void DumpPolylineCore(Collection<Vertex> vertexs, OdDbEntity entity, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            LineShape lineShape = new LineShape(vertexs);

            if (lineShape.Vertices.Count > 1)
            {
                lineShape.Rotate(new PointShape(parentAttributes.Position.x, parentAttributes.Position.y), parentAttributes.Rotation);
                float lineWeight = GetLineWeight(entity, parentAttributes.LineWeight);
                LineStyle lineStyle = LineStyles.CreateSimpleLineStyle(GetColor(entity, parentAttributes.Color), lineWeight, GetLineDashStyle(entity), false);
                Dictionary<string, string> columnValues = new Dictionary<string, string>();
                columnValues.Add("LayerName", entity.layer());
                Feature feature = new Feature(lineShape, columnValues);
                featureStyles.Add(feature, lineStyle);
            }
        }

        /// <summary>
        /// Resolves the entity's weight before converting it: the default setting becomes 0.25mm,
        /// by-block takes the weight passed down from the enclosing reference, and by-layer reads
        /// the layer record, again treating its default as 0.25mm.
        /// </summary>
        private float GetLineWeight(OdDbEntity line, LineWeight weight)
        {
            LineWeight lineWeight = line.lineWeight();

            switch ((int)lineWeight)
            {
                case (int)LineWeight.kLnWtByLwDefault:
                    lineWeight = LineWeight.kLnWt025;  // Defaults to common width setting of 0.25mm
                    break;
                case (int)LineWeight.kLnWtByBlock:
                    lineWeight = weight;
                    break;
                case (int)LineWeight.kLnWtByLayer:
                    OdDbLayerTableRecord layer = (OdDbLayerTableRecord)line.layerId().safeOpenObject();
                    lineWeight = layer.lineWeight();

                    if (lineWeight == LineWeight.kLnWtByLwDefault)
                    {
                        lineWeight = LineWeight.kLnWt025;  // Defaults to common width setting of 0.25mm
                    }
                    break;
            }

            // Worked numbers: kLnWt025 is 25, giving 25 / 25 = 1.0, and kLnWt050 gives 2.0.
            float returnValue = Convert.ToSingle((int)lineWeight) / Convert.ToSingle(25);  // Value given in 100th's of millimeter, so divide by 25 to get width value.
            // Any zero or negative result becomes 0.1. For example, a by-block weight at
            // model-space level receives kLnWt000, which is 0, so it gets 0.1; a by-layer weight
            // still unresolved after reading the layer also ends up here.
            returnValue = (float)(returnValue <= 0 ? Convert.ToSingle(.1) : returnValue);
            return returnValue;
        }

        private LineDashStyle GetLineDashStyle(OdDbEntity entity)
        {
            string linetype = entity.linetype();

            // By-layer takes the linetype of the entity's layer, as the colour and weight do.
            if (linetype.ToUpperInvariant().Equals("BYLAYER"))
            {
                OdDbLayerTableRecord layer = (OdDbLayerTableRecord)entity.layerId().safeOpenObject();
                linetype = ((OdDbLinetypeTableRecord)layer.linetypeObjectId().safeOpenObject()).getName();
            }

            // Linetypes are matched by their usual names; any other, such as CONTINUOUS, is solid.
            linetype = linetype.ToUpperInvariant();
            // Longer names are tested first because DASHDOTDOT also contains DASHDOT, DASH and
            // DOT; for example, DASHDOT2 fails this test and matches the next one. A by-block
            // linetype contains none of these names, so it is drawn solid.
            if (linetype.Contains("DASHDOTDOT") || linetype.Contains("DIVIDE")) return LineDashStyle.DashDotDot;
            if (linetype.Contains("DASHDOT") || linetype.Contains("CENTER")) return LineDashStyle.DashDot;
            if (linetype.Contains("DASH") || linetype.Contains("HIDDEN")) return LineDashStyle.Dash;
            if (linetype.Contains("DOT")) return LineDashStyle.Dot;
            return LineDashStyle.Solid;
        }

        /// <summary>
        /// Any non-default colour passed in wins outright, so every entity inside a block reference
        /// takes the colour resolved for that reference. Only when the incoming colour equals a new
        /// GeoColor(), as at model-space level or for block attributes, is the entity's own or its
        /// layer's colour used.
        /// </summary>
        private GeoColor GetColor(OdDbEntity entity, GeoColor color)
        {
            if (color == new GeoColor())
            {
                // The colour is recognised as by-layer through its string form; any other colour,
                // by-block included, uses the entity's stored red, green and blue values.
                if (entity.color().ToString().ToUpperInvariant().Equals("BYLAYER"))
                {
                    OdDbLayerTableRecord layer = (OdDbLayerTableRecord)entity.layerId().safeOpenObject();
                    color = new GeoColor(layer.color().red(), layer.color().green(), layer.color().blue());
                }
                else
                {
                    color = new GeoColor(entity.color().red(), entity.color().green(), entity.color().blue());
                }

                if (color.RedComponent == 255 && color.GreenComponent == 255 && color.BlueComponent == 255)
                // If white, set equal to black temporarily until we can come up with a better solution. White would not show on a white map.
                {
                    color = new GeoColor(0, 0, 0);
                }
            }

            return color;
        }

        /// <summary>
        /// Cleans the text and queues it as a CadText instead of adding a feature; the polygons are
        /// built later by ConverTextToGeometry, which uses the parent position and rotation stored
        /// here as its rotation pivot.
        /// </summary>
        private void dumpText(OdDbText text, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            if (text != null)
            {
                // Control codes are matched regardless of case, and labels keep their original
                // case.
                string textString = text.textString().Trim();

                // Handle special strings
                if (textString.IndexOf("%%d", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // The control codes %%d, %%p and %%c become U+00B0, U+00B1 and U+2205
                    // respectively; a triple percent sign then becomes a single one.
                    textString = Regex.Replace(textString, "%%d", "\u00B0", RegexOptions.IgnoreCase);
                }

                if (textString.IndexOf("%%p", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    textString = Regex.Replace(textString, "%%p", "\u00B1", RegexOptions.IgnoreCase);
                }

                if (textString.IndexOf("%%c", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    textString = Regex.Replace(textString, "%%c", "\u2205", RegexOptions.IgnoreCase);
                }

                if (textString.Contains("%%%"))
                {
                    textString = textString.Replace("%%%", "%");
                }

                // Text that is empty after trimming and replacement adds nothing.
                if (!textString.Equals(string.Empty))
                {
                    OdGePoint3d odPoint = text.position();
                    // The font face, bold, italic, character set and pitch are read from the text
                    // style record and stored with the text.
                    OdDbTextStyleTableRecord textStyle = (OdDbTextStyleTableRecord)text.textStyle().safeOpenObject();
                    string typeface = string.Empty;
                    bool bold, italic;
                    int charset, pitch;
                    textStyle.font(ref typeface, out bold, out italic, out charset, out pitch);
                    CadFontStyle cadFontStyle = new CadFontStyle(typeface, bold, italic, charset, pitch);
                    // The position is offset by the block position but not scaled, and the height
                    // is passed unscaled, unlike geometry that goes through GetActualPosition.
                    CadText t = new CadText(textString, odPoint.x + parentAttributes.Position.x, odPoint.y + parentAttributes.Position.y, text.height(), text.rotation(), GetColor(text, parentAttributes.Color), cadFontStyle);
                    t.ParentX = parentAttributes.Position.x;
                    t.ParentY = parentAttributes.Position.y;
                    t.ParentRotation = parentAttributes.Rotation;
                    texts.Add(t);
                }
            }
        }

        /// <summary>
        /// Explodes multiline text into its pieces and passes each one to dumpText with the same
        /// parent attributes.
        /// </summary>
        private void dumpMText(OdDbMText text, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            OdRxObjectPtrArray entities = new OdRxObjectPtrArray();
            text.explodeGeometry(entities);

            for (int i = 0; i < entities.Count; i++)
            {
                dumpText((OdDbText)(entities[i]), parentAttributes);
            }
        }

        /// <summary>
        /// Scales first, then offsets, with no rotation; callers rotate afterwards. Example: the
        /// point (2,3) with scale (2,-1) and position (10,20) becomes (2*2+10, 3*-1+20) = (14,17).
        /// </summary>
        private Vertex GetActualPosition(double x, double y, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            return new Vertex(x * parentAttributes.Scale3D.sx + parentAttributes.Position.x, y * parentAttributes.Scale3D.sy + parentAttributes.Position.y);
        }

        /// <summary>
        /// Reads the layer record on every call and returns its off flag, which dumpEntity uses to
        /// skip the entity.
        /// </summary>
        private bool CheckAssociatedLayerOffOrNot(OdDbEntity entity)
        {
            OdDbLayerTableRecord layer = (OdDbLayerTableRecord)entity.layerId().safeOpenObject();
            return layer.isOff();
        }

        /// <summary>
        /// Dumps the referenced block's entities and then the reference's attribute texts. The
        /// attributes built here come only from this reference, except the colour, which keeps any
        /// colour passed down from outer references.
        /// </summary>
        private void dumpBlockRefence(OdDbBlockReference blockReference, DwgDxfCadBlockReferenceAttributes parentAttributes)
        {
            OdGePoint3d position = blockReference.position();
            GeoColor parentColor = GetColor(blockReference, parentAttributes.Color);
            OdGeExtents3d extents = new OdGeExtents3d();
            OdDbBlockTableRecord record = blockReference.blockTableRecord().openObject() as OdDbBlockTableRecord;

            // When the insertion point matches the block origin within 0.00001 in both x and y,
            // the offset becomes zero. Example: origin (5,5) inserted at (5,5) gives offset (0,0).
            // Otherwise the full insertion point is used as the offset.
            if (Math.Abs(record.origin().x - position.x) < .00001 && Math.Abs(record.origin().y - position.y) < .00001)
            {
                position = new OdGePoint3d(0, 0, 0);
            }

            OdDbObjectIterator iter = record.newIterator();
            while (!iter.done())
            {
                // A fresh attributes object is built for each entity, with the rotation converted
                // by RadiusToDegree before it is passed down.
                dumpEntity(iter.objectId(), new DwgDxfCadBlockReferenceAttributes(position, blockReference.scaleFactors(), parentColor, blockReference.lineWeight(), ArcToLineSegmentsHelper.RadiusToDegree(blockReference.rotation())));
                iter.step();
            }

            OdDbObjectIterator attrIter = blockReference.attributeIterator();
            while (!attrIter.done())
            {
                var define = attrIter.entity() as OdDbAttribute;
                if (define != null)
                {
                    // Attribute text gets a zero position and a default colour, so its stored
                    // position is used unshifted, its own colour is resolved, and
                    // ConverTextToGeometry later rotates it about the origin by the block
                    // rotation.
                    dumpText(define, new DwgDxfCadBlockReferenceAttributes(new OdGePoint3d(0d, 0d, 0d), blockReference.scaleFactors(), new GeoColor(), blockReference.lineWeight(), ArcToLineSegmentsHelper.RadiusToDegree(blockReference.rotation())));
                }
                attrIter.step();
            }
        }

        /// <summary>
        /// Only the block record named *MODEL_SPACE (compared without case) is walked directly.
        /// Other block definitions are reached only through the references that use them, and
        /// paper-space layouts are not walked.
        /// </summary>
        private void dumpBlocks(OdDbDatabase database)
        {
            OdDbSymbolTableIterator iter = ((OdDbBlockTable)database.getBlockTableId().safeOpenObject()).newIterator();
            iter.start();

            while (!iter.done())
            {
                OdDbBlockTableRecord block = (OdDbBlockTableRecord)iter.getRecordId().safeOpenObject();

                if(block.getName().ToUpperInvariant().Equals("*MODEL_SPACE"))
                {
                    OdDbObjectIterator blockIterator = block.newIterator();

                    while (!blockIterator.done())
                    {
                        // Identity attributes for model space: zero offset, unit scale, default
                        // colour so each entity resolves its own, zero weight, and no rotation.
                        dumpEntity(blockIterator.objectId(), new DwgDxfCadBlockReferenceAttributes(new OdGePoint3d(0, 0, 0), new OdGeScale3d(1, 1, 1), new GeoColor(), LineWeight.kLnWt000, 0));
                        blockIterator.step();
                    }
                }

                iter.step();
            }
        }

        /// <summary>
        /// Walks model space without the field evaluation, memory transaction or text conversion
        /// that Dump adds.
        /// </summary>
        private void dump(OdDbDatabase pDb)
        {
            dumpBlocks(pDb);
        }

        /// <summary>
        /// Walks the reference's extended-data chain, turning each item into a string according to
        /// its DXF type, and returns false if any item's value is exactly HATCH (case-sensitive);
        /// with no extended data it returns true.
        /// </summary>
        private bool Display(OdDbBlockReference blockReference)
        {
            bool returnValue = true;

            OdResBuf buf = blockReference.xData();
            if (buf != null)
            {
                while (buf != null)
                {
                    string value;
                    switch (OdDxfCode._getType(buf.restype()))
                    {
                        default:
                            value = "Unknown";
                            break;
                        case OdDxfCode.Type.Name:
                        case OdDxfCode.Type.String:
                        case OdDxfCode.Type.LayerName:
                            value = buf.getString();
                            break;
                        case OdDxfCode.Type.Bool:
                            value = buf.getBool().ToString();
                            break;
                        case OdDxfCode.Type.Integer8:
                            value = buf.getInt8().ToString();
                            break;
                        case OdDxfCode.Type.Integer16:
                            value = buf.getInt16().ToString();
                            break;
                        case OdDxfCode.Type.Integer32:
                            value = buf.getInt32().ToString();
                            break;
                        case OdDxfCode.Type.Double:
                            value = buf.getDouble().ToString();
                            break;
                        case OdDxfCode.Type.Point:
                            value = buf.getPoint3d().ToString();
                            break;
                        case OdDxfCode.Type.BinaryChunk:
                            value = "<Binary Data>";
                            break;
                        case OdDxfCode.Type.Handle:
                        case OdDxfCode.Type.ObjectId:
                        case OdDxfCode.Type.SoftPointerId:
                        case OdDxfCode.Type.HardPointerId:
                        case OdDxfCode.Type.SoftOwnershipId:
                        case OdDxfCode.Type.HardOwnershipId:
                            value = buf.getHandle().ToString();
                            break;
                    }
                    if (value == "HATCH")
                    {
                        returnValue = false;
                    }

                    buf = buf.next();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Builds polygon outlines for each queued text, skips texts that yield no polygons, and
        /// rotates the rest about the stored parent position by the parent rotation. The result is
        /// filled with the text colour and has no outline pen. These features carry no LayerName
        /// column.
        /// </summary>
        private Dictionary<Feature, Style> ConverTextToGeometry()
        {
            Dictionary<Feature, Style> returnValue = new Dictionary<Feature, Style>();

            foreach (CadText text in texts)
            {
                DwgDxfCadTextToGeometryConverter converter = new DwgDxfCadTextToGeometryConverter(new Point(text.X, text.Y), text.TextString, text.FontStyle, text.Height, text.Rotation);
                MultipolygonShape multiPolygon = converter.BuildMultiPolygonShape();

                if (multiPolygon.Polygons.Count > 0)
                {
                    multiPolygon.Rotate(new PointShape(text.ParentX, text.ParentY), Convert.ToSingle(text.ParentRotation));
                    AreaStyle areaStyle = new AreaStyle(new GeoSolidBrush(text.Color));
                    returnValue.Add(new Feature(multiPolygon), areaStyle);
                }
            }

            return returnValue;
        }
    }
}
