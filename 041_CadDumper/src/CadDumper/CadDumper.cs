/*
 * Routes CAD reading by file extension, compared case-insensitively. DWG and DXF go to a
 * DwgDxfCadDumper built fresh on every call. DGN and DWF are rejected as unsupported, and any
 * other extension is rejected as invalid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ThinkGeo.MapSuite.Shapes;
using ThinkGeo.MapSuite.Styles;

namespace CadDumper
{
    public class CadDumper
    {
        private string cadPathFilename;

        /// <summary>
        /// With this empty path, GetExtension returns an empty string, so both methods throw
        /// CadFileNameIsInvalid.
        /// </summary>
        public CadDumper()
            : this(string.Empty)
        { }

        public CadDumper(string cadPathFilename)
        {
            this.cadPathFilename = cadPathFilename;
        }

        public Collection<string> GetInnerLayerNames()
        {
            switch (Path.GetExtension(cadPathFilename).ToUpperInvariant())
            {
                case ".DWG":
                case ".DXF":
                    DwgDxfCadDumper dwgDxfDumper = new DwgDxfCadDumper(cadPathFilename);
                    return dwgDxfDumper.GetInnerLayerNames();

                case ".DGN":
                case ".DWF":
                    // The file name goes in as the exception's parameter name, not as part of its
                    // message.
                    throw new ArgumentException("NotSupport", cadPathFilename);

                default:
                    throw new ArgumentException("CadFileNameIsInvalid", cadPathFilename);
            }
        }

        public Dictionary<Feature, Style> GetCadFeatures()
        {
            switch (Path.GetExtension(cadPathFilename).ToUpperInvariant())
            {
                case ".DWG":
                case ".DXF":
                    DwgDxfCadDumper dwgDxfDumper = new DwgDxfCadDumper(cadPathFilename);
                    return dwgDxfDumper.GetFeatureStyles();

                case ".DGN":
                case ".DWF":
                    throw new ArgumentException("NotSupport", cadPathFilename);

                default:
                    throw new ArgumentException("CadFileNameIsInvalid", cadPathFilename);
            }
        }
    }
}
