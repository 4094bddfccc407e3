// Plain stand-in for Teigha.TD, the drawing-database half of the Teigha (ODA) .NET wrapper, whose
// native DWG/DXF reader cannot be had here. It opens no drawing: readFile gives no database, so no
// drawing object ever exists, and the members of those objects say so if reached. Only the members
// that CadDumper calls.
using System;
using Teigha.Core;

namespace Teigha.TD
{
    public static class TD_Db
    {
        /// <summary>
        /// Does nothing in this stub, whereas Teigha's odInitialize sets up the ODA runtime before
        /// any drawing can be read.
        /// </summary>
        public static void odInitialize(ExSystemServices systemServices)
        {
        }

        /// <summary>
        /// Does nothing in this stub, whereas Teigha evaluates the drawing's fields here.
        /// </summary>
        public static void oddbEvaluateFields(OdDbDatabase database, int context)
        {
        }

        internal static Exception NoDrawing() => new NotSupportedException("No drawing is open: the DWG/DXF engine is not available here.");
    }

    /// <summary>
    /// readFile gives null for every file name in this stub, whereas Teigha's returns the opened
    /// database or throws when the file cannot be read.
    /// </summary>
    public class ExHostAppServices
    {
        /// <summary>Opens no drawing: there is no engine to read it.</summary>
        public OdDbDatabase readFile(string fileName) => null;
    }

    public enum Visibility
    {
        kVisible = 0,
        kInvisible = 1
    }

    public class OdCmColor
    {
        public byte red() => throw TD_Db.NoDrawing();
        public byte green() => throw TD_Db.NoDrawing();
        public byte blue() => throw TD_Db.NoDrawing();
    }

    public class OdDbObjectId
    {
        public OdDbObject safeOpenObject() => throw TD_Db.NoDrawing();
        public OdDbObject openObject() => throw TD_Db.NoDrawing();
    }

    public class OdDbObject : OdRxObject
    {
        protected OdDbObject()
        {
        }
    }

    public sealed class OdDbDatabase : OdRxObject, IDisposable
    {
        private OdDbDatabase()
        {
        }

        public OdDbObjectId getLayerTableId() => throw TD_Db.NoDrawing();
        public OdDbObjectId getBlockTableId() => throw TD_Db.NoDrawing();

        /// <summary>
        /// Does nothing in this stub, whereas Teigha's database releases its native drawing here.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class OdDbSymbolTableIterator
    {
        public void start() => throw TD_Db.NoDrawing();
        public bool done() => throw TD_Db.NoDrawing();
        public void step() => throw TD_Db.NoDrawing();
        public OdDbObjectId getRecordId() => throw TD_Db.NoDrawing();
    }

    public class OdDbObjectIterator
    {
        public bool done() => throw TD_Db.NoDrawing();
        public void step() => throw TD_Db.NoDrawing();
        public OdDbEntity entity() => throw TD_Db.NoDrawing();
        public OdDbObjectId objectId() => throw TD_Db.NoDrawing();
    }

    public class OdDbSymbolTable : OdDbObject
    {
        public OdDbSymbolTableIterator newIterator() => throw TD_Db.NoDrawing();
    }

    public class OdDbLayerTable : OdDbSymbolTable
    {
    }

    public class OdDbBlockTable : OdDbSymbolTable
    {
    }

    public class OdDbSymbolTableRecord : OdDbObject
    {
        public string getName() => throw TD_Db.NoDrawing();
    }

    public class OdDbLayerTableRecord : OdDbSymbolTableRecord
    {
        public LineWeight lineWeight() => throw TD_Db.NoDrawing();
        public OdCmColor color() => throw TD_Db.NoDrawing();
        public bool isOff() => throw TD_Db.NoDrawing();
        public OdDbObjectId linetypeObjectId() => throw TD_Db.NoDrawing();
    }

    public class OdDbLinetypeTableRecord : OdDbSymbolTableRecord
    {
    }

    public class OdDbTextStyleTableRecord : OdDbSymbolTableRecord
    {
        public void font(ref string typeface, out bool bold, out bool italic, out int charset, out int pitchAndFamily) => throw TD_Db.NoDrawing();
    }

    public class OdDbBlockTableRecord : OdDbSymbolTableRecord
    {
        public OdDbObjectIterator newIterator() => throw TD_Db.NoDrawing();
        public OdGePoint3d origin() => throw TD_Db.NoDrawing();
    }

    public class OdDbEntity : OdDbObject
    {
        public static OdDbEntity cast(OdRxObject obj) => obj as OdDbEntity;

        public Visibility visibility() => throw TD_Db.NoDrawing();
        public string layer() => throw TD_Db.NoDrawing();
        public OdDbObjectId layerId() => throw TD_Db.NoDrawing();
        public OdCmColor color() => throw TD_Db.NoDrawing();
        public LineWeight lineWeight() => throw TD_Db.NoDrawing();
        public string linetype() => throw TD_Db.NoDrawing();
    }

    public class OdDbCurve : OdDbEntity
    {
        public bool isClosed() => throw TD_Db.NoDrawing();
    }

    public class OdDbPolyline : OdDbCurve
    {
        public enum SegType
        {
            kLine,
            kArc,
            kCoincident,
            kPoint,
            kEmpty
        }

        public uint numVerts() => throw TD_Db.NoDrawing();
        public void getPointAt(uint index, OdGePoint3d point) => throw TD_Db.NoDrawing();
        public SegType segType(uint index) => throw TD_Db.NoDrawing();
        public double getBulgeAt(uint index) => throw TD_Db.NoDrawing();
    }

    public class OdDb2dPolyline : OdDbCurve
    {
        public OdDbObjectIterator vertexIterator() => throw TD_Db.NoDrawing();
    }

    public class OdDb3dPolyline : OdDbCurve
    {
        public OdDbObjectIterator vertexIterator() => throw TD_Db.NoDrawing();
    }

    public class OdDb2dVertex : OdDbEntity
    {
        public OdGePoint3d position() => throw TD_Db.NoDrawing();
    }

    public class OdDb3dPolylineVertex : OdDbEntity
    {
        public OdGePoint3d position() => throw TD_Db.NoDrawing();
    }

    public class OdDbCircle : OdDbCurve
    {
        public OdGePoint3d center() => throw TD_Db.NoDrawing();
        public double radius() => throw TD_Db.NoDrawing();
    }

    public class OdDbArc : OdDbCurve
    {
        public OdGePoint3d center() => throw TD_Db.NoDrawing();
        public double startAngle() => throw TD_Db.NoDrawing();
        public double endAngle() => throw TD_Db.NoDrawing();
        public void getStartPoint(OdGePoint3d point) => throw TD_Db.NoDrawing();
        public void getEndPoint(OdGePoint3d point) => throw TD_Db.NoDrawing();
    }

    public class OdDbLine : OdDbCurve
    {
        public OdGePoint3d startPoint() => throw TD_Db.NoDrawing();
        public OdGePoint3d endPoint() => throw TD_Db.NoDrawing();
    }

    public class OdDbSpline : OdDbCurve
    {
        public void getNurbsData(out int degree, out bool rational, out bool closed, out bool periodic, OdGePoint3dArray controlPoints, OdGeDoubleArray knots, OdGeDoubleArray weights, out double knotTol, out double controlPtTol) => throw TD_Db.NoDrawing();
    }

    public class OdDbText : OdDbEntity
    {
        public string textString() => throw TD_Db.NoDrawing();
        public OdGePoint3d position() => throw TD_Db.NoDrawing();
        public OdDbObjectId textStyle() => throw TD_Db.NoDrawing();
        public double height() => throw TD_Db.NoDrawing();
        public double rotation() => throw TD_Db.NoDrawing();
    }

    public class OdDbAttribute : OdDbText
    {
    }

    public class OdDbMText : OdDbEntity
    {
        public void explodeGeometry(OdRxObjectPtrArray entities) => throw TD_Db.NoDrawing();
    }

    public class OdDbHatch : OdDbEntity
    {
        public int numSeedPoints() => throw TD_Db.NoDrawing();
        public OdGePoint2d getSeedPointAt(int index) => throw TD_Db.NoDrawing();
    }

    public class OdDbBlockReference : OdDbEntity
    {
        public OdGePoint3d position() => throw TD_Db.NoDrawing();
        public OdDbObjectId blockTableRecord() => throw TD_Db.NoDrawing();
        public OdGeScale3d scaleFactors() => throw TD_Db.NoDrawing();
        public double rotation() => throw TD_Db.NoDrawing();
        public OdDbObjectIterator attributeIterator() => throw TD_Db.NoDrawing();
        public OdResBuf xData() => throw TD_Db.NoDrawing();
    }

    /// <summary>One item of a chain of typed values (extended data).</summary>
    public class OdResBuf
    {
        public int restype() => throw TD_Db.NoDrawing();
        public OdResBuf next() => throw TD_Db.NoDrawing();
        public string getString() => throw TD_Db.NoDrawing();
        public bool getBool() => throw TD_Db.NoDrawing();
        public sbyte getInt8() => throw TD_Db.NoDrawing();
        public short getInt16() => throw TD_Db.NoDrawing();
        public int getInt32() => throw TD_Db.NoDrawing();
        public double getDouble() => throw TD_Db.NoDrawing();
        public OdGePoint3d getPoint3d() => throw TD_Db.NoDrawing();
        public ulong getHandle() => throw TD_Db.NoDrawing();
    }

    public static class OdDxfCode
    {
        public enum Type
        {
            Unknown,
            Name,
            String,
            Bool,
            Integer8,
            Integer16,
            Integer32,
            Double,
            Point,
            BinaryChunk,
            LayerName,
            Handle,
            ObjectId,
            SoftPointerId,
            HardPointerId,
            SoftOwnershipId,
            HardOwnershipId
        }

        public static Type _getType(int groupCode) => throw TD_Db.NoDrawing();
    }
}
