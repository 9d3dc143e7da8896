/*
 * Checks that the chart's HTML image map matches what was drawn, and tests the colour and font
 * conversion helpers, half rounding and the random palette. Map areas are pulled out of
 * ImageMapText with a regular expression, and their coordinates are used to sample rendered
 * pixels. The sampling uses Is, NewGraph and LegendSquare, which come from ChartTests.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using Borland.Vcl;
using drawgraphnet;
using Xunit;
using static obdeVia.Tests.ChartTests;
using Utilities = csNetUtilities.Units.csNetUtilities;

namespace obdeVia.Tests
{
    public class MapAndColourTests
    {
        /// <summary>The coordinates of each area of that shape, in the order they were written.</summary>
        private static int[][] Areas(DrawGraph Graph, string Shape)
        {
            // Only areas written with shape before coords are matched. Coordinates may be
            // negative, and each area's numbers come back in written order.
            return Regex.Matches(Graph.ImageMapText, "<area shape=\"" + Shape + "\" coords=\"([0-9,-]+)\"").Cast<Match>()
                .Select(M => M.Groups[1].Value.Split(',').Select(int.Parse).ToArray()).ToArray();
        }

        [Fact]
        public void ImageMapHasAnAreaWhereEachSliceBarPointLegendAndLabelWasDrawn()
        {
            DrawGraph Graph = NewGraph();
            Graph.GraphType = TGraphType.gtPie;
            Graph.IMName = "fruit";
            // The extra text is placed last, immediately before the closing map tag.
            Graph.ImageMapExtra = "<area shape=\"default\" />";
            Graph.AddData("A", 1, Color.Red);
            Graph.AddData("B", 3, Color.Lime);
            // The ampersands are HTML-encoded in both href and title, the title is repeated as
            // alt, and the extra attributes are inserted between the two.
            Graph.AddMapArea("a.htm?x=1&y=2", "Apple & co", "class=\"x\"");
            Graph.AddMapArea("", "B", "");
            Graph.DummyGraph();
            string Map = Graph.ImageMapText;
            Assert.StartsWith("<map name=\"fruit\" id=\"fruit\" ><area", Map);
            Assert.EndsWith("<area shape=\"default\" /></map>", Map);
            Assert.Contains("href=\"a.htm?x=1&amp;y=2\" title=\"Apple &amp; co\" class=\"x\" alt=\"Apple &amp; co\" />", Map);
            int[][] Slices = Areas(Graph, "poly");
            Assert.Equal(2, Slices.Length);
            Color[] Colours = { Color.Red, Color.Lime };
            for (int I = 0; I < 2; I++)
                Assert.True(Is(Colours[I], Graph.PixelColor((Slices[I][2] + Slices[I][8]) / 2, (Slices[I][3] + Slices[I][9]) / 2)), "slice " + I);
            int[][] Rects = Areas(Graph, "rect");
            // With legend and label areas on by default, the two-slice pie yields six rectangles;
            // index 4 lies on slice B's lime.
            Assert.Equal(6, Rects.Length);
            Assert.True(Is(Color.Lime, Graph.PixelColor((Rects[4][0] + Rects[4][2]) / 2, (Rects[4][1] + Rects[4][3]) / 2)));
            Graph.IMLabel = false;
            Graph.IMLegend = false;
            Graph.DummyGraph();
            // Turning off both kinds removes every rectangle, so all six came from legends and
            // labels.
            Assert.Empty(Areas(Graph, "rect"));

            Graph.GraphType = TGraphType.gtVBar;
            Graph.DummyGraph();
            Rects = Areas(Graph, "rect");
            // A bar chart gives one rectangle per bar, in data order, so index 0 is the red bar A.
            Assert.Equal(2, Rects.Length);
            Assert.True(Is(Color.Red, Graph.PixelColor((Rects[0][0] + Rects[0][2]) / 2, (Rects[0][1] + Rects[0][3]) / 2)));

            Graph.ClearData();
            Graph.GraphType = TGraphType.gtLine;
            Graph.PointSize = 3;
            Graph.AddPoint(1, 2, Color.Red, "L");
            Graph.AddPoint(3, 4, Color.Red, "L");
            Graph.AddMapArea("p1", "P1", "");
            Graph.DummyGraph();
            int[][] Points = Areas(Graph, "circle");
            Assert.Single(Points);
            // The circle is centred on the first point (1,2) in pixels, and its radius is 6, twice
            // the PointSize of 3. Only one map area was added, so only one circle is written even
            // though there are two points.
            Assert.Equal(new[] { Graph.OriginX + (int)Math.Round(Graph.XPixelsPerUnit), Graph.OriginY - (int)Math.Round(2 * Graph.YPixelsPerUnit), 6 }, Points[0]);
            Graph.IMDataArea = false;
            Graph.DummyGraph();
            // With IMDataArea off, no data-point areas are written.
            Assert.Empty(Areas(Graph, "circle"));
        }

        [Fact]
        public void ColourStringsConvertBothWaysAndBadTextGivesBlack()
        {
            Color Orange = Color.FromArgb(255, 128, 0);
            // Text without a hash is read as RRGGBB, so "FF8000" is orange, and the reverse
            // conversion gives the same upper-case text.
            Assert.Equal(Orange.ToArgb(), Utilities.StringToNetColour("FF8000").ToArgb());
            Assert.Equal("FF8000", Utilities.NetColourToString(Orange));
            // RemoveHash drops the leading hash and the non-hex letter in the middle, but a lone
            // hash comes back unchanged.
            Assert.Equal("ff0000", Utilities.RemoveHash("#ff0o00"));
            Assert.Equal("#", Utilities.RemoveHash("#"));
            // Delphi colours keep the bytes in reverse order: "$ff8000" becomes 0x0080FF. When
            // converting back, the top byte 0x7F is ignored.
            Assert.Equal((TColor)0x0080FF, Utilities.StringToDelphiColour("$ff8000"));
            Assert.Equal(Orange.ToArgb(), Utilities.DelphiColourToNetColour((TColor)0x7F0080FF).ToArgb());
            Assert.Equal((TColor)0x0080FF, Utilities.NetColourToDelphiColour(Orange));
            // Unreadable text gives 0 as a Delphi colour. A leading hash makes the .NET conversion
            // give black.
            Assert.Equal((TColor)0, Utilities.StringToDelphiColour("#zzzzzz"));
            Assert.Equal(Color.Black.ToArgb(), Utilities.StringToNetColour("#FF8000").ToArgb());
        }

        [Fact]
        public void NetFontSetsEveryStyleAndRoundsTheSizeToEven()
        {
            TFont Font = new TFont();
            Font.Style = TFontStyles.fsUnderline | TFontStyles.fsStrikeOut;
            Font.Orientation = 900;
            // The incoming style replaces the existing one and Orientation is reset to 0. Sizes
            // round half to even: 10.5 gives 10 and 11.5 gives 12.
            Utilities.NetFontToDelphiFont(Font, new Font("Arial", 10.5f, FontStyle.Bold | FontStyle.Italic));
            Assert.Equal(TFontStyles.fsBold | TFontStyles.fsItalic, Font.Style);
            Assert.Equal(10, Font.Size);
            Assert.Equal(0, Font.Orientation);
            Utilities.NetFontToDelphiFont(Font, new Font("Arial", 11.5f, FontStyle.Underline));
            Assert.Equal(TFontStyles.fsUnderline, Font.Style);
            Assert.Equal(12, Font.Size);
        }

        [Fact]
        public void RoundUpDownDecidesOnlyTheExactHalf()
        {
            // The flag only decides an exact half, so 2.5 gives 3 or 2. Values such as 2.7 and 2.2
            // round normally whatever the flag, and -4.0 stays -4.
            Assert.Equal(3, Utilities.RoundUpDown(2.5, true));
            Assert.Equal(2, Utilities.RoundUpDown(2.5, false));
            Assert.Equal(3, Utilities.RoundUpDown(2.7f, false));
            Assert.Equal(2, Utilities.RoundUpDownExtended(2.2, true));
            Assert.Equal(-4, Utilities.RoundUpDown(-4.0, true));
        }

        [Fact]
        public void RandomColoursComeFromThePaletteInTurnAndBadIndicesAreIgnored()
        {
            DrawGraph Graph = NewGraph();
            Graph.GraphType = TGraphType.gtPie;
            Graph.UseRNDColour = true;
            Graph.RNDColor = 10;
            // Out-of-range values such as 211 and -1 are ignored, leaving the 10 set before.
            Graph.RNDColor = 211;
            Graph.RNDColor = -1;
            Assert.Equal(10, Graph.RNDColor);
            Graph.AddData("A", 1, Color.Black);
            Graph.AddData("B", 1, Color.Black);
            // Each AddData with UseRNDColour on advances RNDColor, so two additions starting from
            // 10 leave it at 106.
            Assert.Equal(106, Graph.RNDColor);
            Graph.DummyGraph();
            // The legend squares show the palette colours chosen in turn, not the Black passed to
            // AddData.
            Assert.True(Is(Utilities.StringToNetColour("cc3399"), LegendSquare(Graph, 0)));
            Assert.True(Is(Utilities.StringToNetColour("666699"), LegendSquare(Graph, 1)));
        }
    }
}
