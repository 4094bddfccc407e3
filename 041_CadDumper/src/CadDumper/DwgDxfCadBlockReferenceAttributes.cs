/*
 * Holds how one block reference is placed and drawn: a Teigha 3D point, a 3D scale, a map colour,
 * a line weight and a float rotation. The constructor fills all five values and each property
 * reads or replaces one of them, with no checks or conversion.
 */
using Teigha.Core;

namespace CadDumper
{
    class DwgDxfCadBlockReferenceAttributes
    {
        private OdGePoint3d position;
        private OdGeScale3d scale3D;
        private ThinkGeo.MapSuite.Drawing.GeoColor color;
        private LineWeight lineWeight;
        private float rotation;

        /// <summary>
        /// Every argument is stored exactly as given; nothing is range-checked, so callers must
        /// supply values already in the units they expect.
        /// </summary>
        public DwgDxfCadBlockReferenceAttributes(OdGePoint3d position, OdGeScale3d scale3D, ThinkGeo.MapSuite.Drawing.GeoColor color, LineWeight lineWeight, float rotation)
        {
            this.position = position;
            this.scale3D = scale3D;
            this.color = color;
            this.lineWeight = lineWeight;
            this.rotation = rotation;
        }

        public OdGePoint3d Position
        {
            get { return position; }
            set { position = value; }
        }

        public OdGeScale3d Scale3D
        {
            get { return scale3D; }
            set { scale3D = value; }
        }

        public ThinkGeo.MapSuite.Drawing.GeoColor Color
        {
            get { return color; }
            set { color = value; }
        }

        public LineWeight LineWeight
        {
            get { return lineWeight; }
            set { lineWeight = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
    }
}
