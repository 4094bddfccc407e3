/*
 * Checks which drawing files CadDumper accepts. Only names ending in .dwg or .dxf, in any letter
 * case, get through, and an accepted file that cannot be opened yields empty layer and feature
 * lists instead of an error.
 */
using System;
using Xunit;

namespace VideoOS.Tests.Gis
{
    public class CadDumperTests
    {
        [Fact]
        public void ADrawingThatCannotBeOpenedGivesNoLayersAndNoFeatures()
        {
            // The DWG/DXF engine is a plain stand-in here: it opens no drawing.
            var dumper = new CadDumper.CadDumper("/tmp/no-such-plan.dwg");

            Assert.Empty(dumper.GetInnerLayerNames());
            Assert.Empty(dumper.GetCadFeatures());
            // The extension check ignores case, so "site.DxF" is accepted like ".dxf".
            Assert.Empty(new CadDumper.CadDumper("site.DxF").GetInnerLayerNames());
        }

        [Theory]
        [InlineData("plan.dgn", "NotSupport")]
        [InlineData("plan.DWF", "NotSupport")]
        [InlineData("plan.pdf", "CadFileNameIsInvalid")]
        [InlineData("", "CadFileNameIsInvalid")]
        public void OnlyDwgAndDxfFilesAreRead(string file, string message)
        {
            // Other names throw ArgumentException with the file name as ParamName. The dgn and dwf
            // extensions give a message starting "NotSupport", while other extensions and the
            // empty name give "CadFileNameIsInvalid".
            var layers = Assert.Throws<ArgumentException>(() => new CadDumper.CadDumper(file).GetInnerLayerNames());
            Assert.StartsWith(message, layers.Message);
            Assert.Equal(file, layers.ParamName);
            Assert.StartsWith(message, Assert.Throws<ArgumentException>(() => new CadDumper.CadDumper(file).GetCadFeatures()).Message);
        }
    }
}
