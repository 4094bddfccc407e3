/*
 * Carries one text item: its string, position, height, rotation, color and font, stored as private
 * fields behind properties. It also has an outline polygon and a parent position and rotation that
 * are filled in after construction.
 */
using ThinkGeo.MapSuite.Drawing;
using ThinkGeo.MapSuite.Shapes;

namespace CadDumper
{
    class CadText
    {
        private string textString;
        private double x;
        private double y;
        private double height;
        private double rotation;
        private GeoColor color;
        private PolygonShape occupiedPolygon;
        private CadFontStyle fontStyle;
        private double parentX;
        private double parentY;
        private double parentRotation;

        /// <summary>
        /// OccupiedPolygon stays null and ParentX, ParentY and ParentRotation stay 0 until set
        /// through their properties.
        /// </summary>
        public CadText(string textString, double x, double y, double height, double rotation, GeoColor color, CadFontStyle fontStyle)
        {
            this.textString = textString;
            this.x = x;
            this.y = y;
            this.height = height;
            this.rotation = rotation;
            this.color = color;
            this.fontStyle = fontStyle;
        }

        public string TextString
        {
            get { return textString; }
            set { textString = value; }
        }

        public double X
        {
            get { return x; }
            set { x = value; }
        }

        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public GeoColor Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Null until assigned; nothing here derives it from the text's size or position.
        /// </summary>
        public PolygonShape OccupiedPolygon
        {
            get { return occupiedPolygon; }
            set { occupiedPolygon = value; }
        }

        /// <summary>
        /// Getter only, so the font object is fixed at construction, but its public fields can
        /// still be changed through the returned reference.
        /// </summary>
        public CadFontStyle FontStyle
        {
            get { return fontStyle; }
        }

        public double ParentX
        {
            get { return parentX; }
            set { parentX = value; }
        }

        public double ParentY
        {
            get { return parentY; }
            set { parentY = value; }
        }

        public double ParentRotation
        {
            get { return parentRotation; }
            set { parentRotation = value; }
        }
    }
}
