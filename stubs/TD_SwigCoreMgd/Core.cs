// Plain stand-in for Teigha.Core, the core half of the Teigha (ODA) .NET wrapper, whose native
// drawing engine cannot be had here. The memory manager keeps no native memory; the geometry types
// are plain values. Only the members that CadDumper calls.
namespace Teigha.Core
{
    public class MemoryTransaction
    {
    }

    /// <summary>Tracks the transactions that wrap native objects; here there are none to release.</summary>
    public class MemoryManager
    {
        private static readonly MemoryManager Instance = new MemoryManager();

        public static MemoryManager GetMemoryManager() => Instance;

        public MemoryTransaction StartTransaction() => new MemoryTransaction();

        public void StopTransaction(MemoryTransaction transaction)
        {
        }

        public void StopAll()
        {
        }
    }

    /// <summary>Services that the engine is initialised with.</summary>
    public class ExSystemServices
    {
    }

    /// <summary>Line weights in hundredths of a millimetre, and the inherited kinds.</summary>
    public enum LineWeight
    {
        kLnWt000 = 0,
        kLnWt025 = 25,
        kLnWtByLayer = -1,
        kLnWtByBlock = -2,
        kLnWtByLwDefault = -3
    }

    public class OdGePoint2d
    {
        public double x;
        public double y;
    }

    public class OdGePoint3d
    {
        public OdGePoint3d()
        {
        }

        public OdGePoint3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double x;
        public double y;
        public double z;
    }

    public class OdGeScale3d
    {
        public OdGeScale3d(double sx, double sy, double sz)
        {
            this.sx = sx;
            this.sy = sy;
            this.sz = sz;
        }

        public double sx;
        public double sy;
        public double sz;
    }

    public class OdGeExtents3d
    {
    }

    public class OdGePoint3dArray : System.Collections.Generic.List<OdGePoint3d>
    {
    }

    public class OdGeDoubleArray : System.Collections.Generic.List<double>
    {
    }

    /// <summary>The runtime class of a wrapped object.</summary>
    public class OdRxClass
    {
        private readonly string className;

        public OdRxClass(string className)
        {
            this.className = className;
        }

        public string name() => className;
    }

    /// <summary>The base of all wrapped engine objects; its runtime class is named after its type.</summary>
    public class OdRxObject
    {
        public OdRxClass isA() => new OdRxClass("Ac" + GetType().Name.Substring(2));
    }

    public class OdRxObjectPtrArray : System.Collections.Generic.List<OdRxObject>
    {
    }
}
