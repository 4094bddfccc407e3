/*
 * Named container mapping features to their styles; the dictionary starts empty, has no setter,
 * and is filled through the Entities reference.
 */
using System.Collections.Generic;
using ThinkGeo.MapSuite.Shapes;
using ThinkGeo.MapSuite.Styles;

namespace CadDumperWrapper
{
    class DwgDxfBlockReferencer
    {
        string name;
        Dictionary<Feature, Style> entities;

        public DwgDxfBlockReferencer(string name)
        {
            this.name = name;
            entities = new Dictionary<Feature, Style>();
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Dictionary<Feature, Style> Entities
        {
            get { return entities; }
        }
    }
}
