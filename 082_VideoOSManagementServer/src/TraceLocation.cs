using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Where a request's trace timing was taken: area, layer and method. The default value is the
    /// empty slot of the timing array (IsInitialized false).
    /// </summary>
    internal struct TraceLocation : IEquatable<TraceLocation>
    {
        public TraceLocation(string area, string layer, string methodName)
        {
            Area = area;
            Layer = layer;
            MethodName = methodName;
            IsInitialized = true;
        }

        public string Area { get; }

        public string Layer { get; }

        public string MethodName { get; }

        public bool IsInitialized { get; }

        public bool Equals(TraceLocation other)
        {
            return IsInitialized == other.IsInitialized && Area == other.Area && Layer == other.Layer && MethodName == other.MethodName;
        }

        public override bool Equals(object obj)
        {
            return obj is TraceLocation other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (Area, Layer, MethodName).GetHashCode();
        }

        public override string ToString()
        {
            return Area + "." + Layer + "." + MethodName;
        }
    }
}
