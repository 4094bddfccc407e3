/*
 * Plain holder for a font's face name, bold and italic flags, charset and pitch-and-family; the
 * parameterless form gives an empty face, both flags off and zeros.
 */
namespace CadDumper
{
    class CadFontStyle
    {
        public string TypeFace;
        public bool Bold;
        public bool Iitalic;
        public int Charset;
        public int PitchAndFamily;

        public CadFontStyle() : this(string.Empty, false, false, 0, 0)
        {

        }
        
        public CadFontStyle(string typeFace, bool bold, bool iitalic,int charset,int pitchAndFamily) 
        {
            TypeFace = typeFace;
            Bold = bold;
            Iitalic = iitalic;
            Charset = charset;
            PitchAndFamily = pitchAndFamily;
        }
    }
}
