/*
 * Checks chart drawing end to end. Each test builds a fresh DrawGraph, adds data, sets display
 * properties and calls DummyGraph to draw. It then reads PixelColor at places worked out from the
 * graph's own layout values, such as OriginX, OriginY, the pixels per unit and the bar positions,
 * rather than fixed coordinates. The static helpers compare colours, count pixels in rectangles
 * and map data values or pie angles to pixels. Most tests change properties and draw again on the
 * same graph, so later checks run with the earlier settings still in force.
 */
using System;
using System.Drawing;
using drawgraphnet;
using Xunit;

namespace obdeVia.Tests
{
    /// <summary>
    /// Draws each chart type through DrawGraph, created as GraphClass creates it, and reads the
    /// drawn pixels at places that the data decides.
    /// </summary>
    public class ChartTests
    {
        internal static DrawGraph NewGraph()
        {
            return new DrawGraph("{81DEFAA9-302F-4A16-9166-829B26678CDB}");
        }

        internal static bool Is(Color Expected, Color Actual)
        {
            // Only the low 24 bits, the red, green and blue, are compared, so a drawn pixel
            // matches whatever its alpha byte holds.
            return (Expected.ToArgb() & 0xFFFFFF) == (Actual.ToArgb() & 0xFFFFFF);
        }

        /// <summary>Counts the pixels of that colour in the rectangle, edges included.</summary>
        internal static int Count(DrawGraph Graph, Color Colour, int X1, int Y1, int X2, int Y2)
        {
            int Result = 0;
            // Both ranges are clamped to the image, so a rectangle that runs off an edge counts
            // only the pixels that exist.
            for (int X = Math.Max(X1, 0); X <= Math.Min(X2, Graph.Width - 1); X++)
                for (int Y = Math.Max(Y1, 0); Y <= Math.Min(Y2, Graph.Height - 1); Y++)
                    if (Is(Colour, Graph.PixelColor(X, Y)))
                        Result++;
            return Result;
        }

        internal static int CountAll(DrawGraph Graph, Color Colour)
        {
            // Width and Height are one past the last pixel, but Count clamps them to Width - 1 and
            // Height - 1, so every pixel is counted once.
            return Count(Graph, Colour, 0, 0, Graph.Width, Graph.Height);
        }

        /// <summary>A point 60 pixels from the pie's centre, Degrees anticlockwise from straight down.</summary>
        private static Color PieAt(DrawGraph Graph, double Degrees)
        {
            // Screen Y grows downward, so at 0 degrees Cos adds 60 to Y (straight down) and at 90
            // degrees Sin adds 60 to X (right). At 45 degrees both offsets are 42.43, and the int
            // cast truncates them to 42.
            double A = Degrees * Math.PI / 180;
            return Graph.PixelColor((int)(Graph.CenterX + Math.Sin(A) * 60), (int)(Graph.CenterY + Math.Cos(A) * 60));
        }

        /// <summary>The middle of the square of legend entry Index, for the default legend.</summary>
        internal static Color LegendSquare(DrawGraph Graph, int Index)
        {
            // The legend entries are taken to be 16 pixels apart, with entry 0 read 10 pixels
            // below LegendY, so entry 2 is read at LegendY + 42.
            return Graph.PixelColor(Graph.LegendX + Graph.Padding + Graph.Square / 2, Graph.LegendY + 10 + 16 * Index);
        }

        [Fact]
        public void PieDrawsSlicesByShareLabelsLegendAndTitle()
        {
            DrawGraph Graph = NewGraph();
            Graph.GraphType = TGraphType.gtPie;
            Graph.Title = "Fruit";
            Graph.TitleColor = Color.Magenta;
            Graph.LabelColor = Color.Orange;
            Graph.AddData("A", 1, Color.Red);
            Graph.AddData("B", 1, Color.Lime);
            // The -2 fills half the pie in the checks below, so its size counts as 2 of a total of
            // 4: red covers 0 to 90 degrees, lime 90 to 180 and blue 180 to 360.
            Graph.AddData("C", -2, Color.Blue);
            Graph.DummyGraph();
            Assert.True(Is(Color.Red, PieAt(Graph, 45)));
            Assert.True(Is(Color.Lime, PieAt(Graph, 135)));
            Assert.True(Is(Color.Blue, PieAt(Graph, 225)));
            Assert.True(Is(Color.Blue, PieAt(Graph, 315)));
            Assert.True(Is(Color.Red, LegendSquare(Graph, 0)));
            Assert.True(Is(Color.Blue, LegendSquare(Graph, 2)));
            // The title must leave magenta pixels in the top-left box, 61 by 16 pixels.
            Assert.True(Count(Graph, Color.Magenta, 0, 0, 60, 15) > 10);
            int Numbers = CountAll(Graph, Color.Orange);
            Graph.ShowPercent = true;
            Graph.DummyGraph();
            // Turning on ShowPercent must add label pixels beyond those of the plain numbers.
            Assert.True(CountAll(Graph, Color.Orange) > Numbers);
            Graph.ShowLabel = false;
            Graph.ShowNumbers = false;
            // A StartAngle of 90 turns every slice by 90 degrees in the direction PieAt measures,
            // so red moves to 90 to 180 and blue to 270 to 450, which covers 45.
            Graph.StartAngle = 90;
            Graph.DummyGraph();
            // With ShowLabel and ShowNumbers off, no label may be drawn, even though ShowPercent
            // is still on from above.
            Assert.Equal(0, CountAll(Graph, Color.Orange));
            Assert.True(Is(Color.Red, PieAt(Graph, 135)));
            Assert.True(Is(Color.Blue, PieAt(Graph, 45)));
        }

        [Fact]
        public void VerticalBarsRiseToTheirValuesWithGridTotalsTrendAndLines()
        {
            DrawGraph Graph = NewGraph();
            Graph.AddData("A", 30, Color.Red);
            Graph.AddData("B", 50, Color.Lime);
            Graph.AddData("C", -10, Color.Blue);
            // GraphType is never set, so this test checks that the default type draws vertical
            // bars.
            Graph.YAxisNegative = 50;
            Graph.ShowGrid = true;
            Graph.GridColor = Color.Gray;
            Graph.LabelColor = Color.Orange;
            Graph.DummyGraph();
            double[] Values = { 30, 50, -10 };
            Color[] Colours = { Color.Red, Color.Lime, Color.Blue };
            for (int I = 0; I < 3; I++)
            {
                int X = Graph.FirstBarPos + I * (Graph.ReadBarGap + Graph.ReadBarWidth);
                int Tip = Graph.OriginY - (int)Math.Round(Values[I] * Graph.YPixelsPerUnit);
                // Inside lies 3 pixels from the tip toward the axis, and Beyond lies 4 pixels past
                // it. For the -10 bar, whose tip is below OriginY, Inside lies above the tip. For
                // example, with OriginY 300 and 2 pixels per unit, 30 gives tip 240, Inside 243
                // and Beyond 236.
                int Inside = Tip + Math.Sign(Values[I]) * 3;
                int Beyond = Tip - Math.Sign(Values[I]) * 4;
                Assert.True(Is(Colours[I], Graph.PixelColor(X, Inside)), "bar " + I);
                Assert.False(Is(Colours[I], Graph.PixelColor(X, Beyond)), "above bar " + I);
            }
            // The first grid line above the axis sits ReadYGrad units up, and at least 11 grey
            // pixels must lie along that row.
            int GridRow = Graph.OriginY - (int)Math.Round(Graph.ReadYGrad * Graph.YPixelsPerUnit);
            Assert.True(Count(Graph, Color.Gray, Graph.OriginX, GridRow, Graph.OriginX + Graph.MaxX, GridRow) > 10);
            int TopOfB = Graph.OriginY - (int)Math.Round(50 * Graph.YPixelsPerUnit);
            int BX = Graph.FirstBarPos + Graph.ReadBarGap + Graph.ReadBarWidth;
            // Before ShowBarTotal is set, the 16 rows above bar B's top must be free of label
            // colour. After it is set, the same box must hold the total.
            Assert.Equal(0, Count(Graph, Color.Orange, BX - 10, TopOfB - 16, BX + 10, TopOfB - 1));
            Graph.ShowBarTotal = true;
            Graph.ShowTrendLine = true;
            Graph.TrendLineColor = Color.Cyan;
            Graph.AddPoint(0, 40, Color.Purple, "Plan");
            Graph.AddPoint(1, 10, Color.Purple, "Plan");
            Graph.ShowLinesWithBars = true;
            Graph.DummyGraph();
            Assert.True(Count(Graph, Color.Orange, BX - 10, TopOfB - 16, BX + 10, TopOfB - 1) > 5);
            Assert.True(CountAll(Graph, Color.Cyan) > 50);
            int LineY = Graph.OriginY - (int)Math.Round(40 * Graph.YPixelsPerUnit);
            // The point at x 0 must lie within a pixel of FirstBarPos at height 40, so a line
            // point's x index lines up with the bars.
            Assert.True(Count(Graph, Color.Purple, Graph.FirstBarPos - 1, LineY - 1, Graph.FirstBarPos + 1, LineY + 1) > 0);
            // The line series follows the three bars in the legend, as its fourth entry.
            Assert.True(Is(Color.Purple, LegendSquare(Graph, 3)));
        }

        [Fact]
        public void HorizontalBarsRunRightToTheirValues()
        {
            DrawGraph Graph = NewGraph();
            Graph.GraphType = TGraphType.gtHBar;
            Graph.AddData("A", 30, Color.Red);
            Graph.AddData("B", 50, Color.Lime);
            Graph.XAxisText = "Fruit";
            Graph.YAxisText = "Sold";
            Graph.AxisTextColor = Color.Teal;
            Graph.DummyGraph();
            // For horizontal bars the axes are swapped: MaxY measures the horizontal extent and
            // MaxX the vertical. The axis text must therefore appear in the strip below the origin
            // as wide as MaxY and in the area left of the origin as tall as MaxX.
            Assert.True(Count(Graph, Color.Teal, Graph.OriginX, Graph.OriginY + 15, Graph.OriginX + Graph.MaxY, Graph.Height) > 10);
            Assert.True(Count(Graph, Color.Teal, 0, Graph.OriginY - Graph.MaxX, Graph.OriginX - 1, Graph.OriginY) > 10);
            double[] Values = { 30, 50 };
            Color[] Colours = { Color.Red, Color.Lime };
            for (int I = 0; I < 2; I++)
            {
                // Each later bar is one step higher on the screen, which means a smaller Y.
                int Y = Graph.FirstBarPos - I * (Graph.ReadBarGap + Graph.ReadBarWidth);
                int End = Graph.OriginX + (int)Math.Round(Values[I] * Graph.XPixelsPerUnit);
                Assert.True(Is(Colours[I], Graph.PixelColor(End - 3, Y)), "bar " + I);
                Assert.False(Is(Colours[I], Graph.PixelColor(End + 4, Y)), "past bar " + I);
            }
            Assert.True(Is(Color.Lime, LegendSquare(Graph, 1)));
        }

        private static Point LinePixel(DrawGraph Graph, double X, double Y)
        {
            // Maps data coordinates to pixels by subtracting the offsets and scaling. For example,
            // with OriginX 50, XOffset 0 and 100 pixels per unit, x 1.5 maps to pixel 200. Y is
            // subtracted because screen rows grow downward.
            return new Point(Graph.OriginX + (int)Math.Round(Graph.XPixelsPerUnit * (X - Graph.XOffset)),
                Graph.OriginY - (int)Math.Round(Graph.YPixelsPerUnit * (Y - Graph.YOffset)));
        }

        [Fact]
        public void LinesJoinTheirOwnPointsWithPointsLegendAndLabels()
        {
            DrawGraph Graph = NewGraph();
            Graph.GraphType = TGraphType.gtLine;
            Graph.AddPoint(1, 2, Color.Red, "Red");
            Graph.AddPoint(1, 1, Color.Blue, "Blue");
            Graph.AddPoint(2, 6, Color.Red, "Red");
            Graph.AddPoint(3, 7, Color.Blue, "Blue");
            Graph.LineWidth = 3;
            Graph.PointStyle = TPointStyle.ptDot;
            Graph.PointSize = 4;
            Graph.AddLineGraphText("peak", 3, 7, 0);
            Graph.LineGraphTextAlign = TTextAlign.taBottomCentre;
            Graph.LineGraphTextBorder = true;
            Graph.LineGraphBorderColor = Color.Green;
            Graph.LineGraphTextLeader = true;
            Graph.LineGraphLeaderColor = Color.Orange;
            Graph.LineGraphTextYOffset = 20;
            Graph.DummyGraph();
            Point A = LinePixel(Graph, 1, 2), B = LinePixel(Graph, 2, 6), Peak = LinePixel(Graph, 3, 7);
            Point Middle = new Point((A.X + B.X) / 2, (A.Y + B.Y) / 2);
            Assert.True(Is(Color.Red, Graph.PixelColor(Middle.X, Middle.Y)));
            // The pixel right of the midpoint must also be red, because LineWidth is 3.
            Assert.True(Is(Color.Red, Graph.PixelColor(Middle.X + 1, Middle.Y)));
            Assert.True(Is(Color.Red, Graph.PixelColor(A.X + 3, A.Y)));
            // If all four points were joined in the order added, the segment from blue (1,1) to
            // red (2,6) would pass through (1.5, 3.5). Blue's own line from (1,1) to (3,7) crosses
            // x 1.5 at y 2.5 instead, so finding no blue near this point shows that each colour
            // joins only its own points.
            Point Gap = LinePixel(Graph, 1.5, 3.5);
            Assert.Equal(0, Count(Graph, Color.Blue, Gap.X - 2, Gap.Y - 2, Gap.X + 2, Gap.Y + 2));
            Assert.True(Is(Color.Red, LegendSquare(Graph, 0)));
            Assert.True(Is(Color.Blue, LegendSquare(Graph, 1)));
            // The leader runs from the peak to the label 20 pixels above it, so its middle, 10
            // pixels up, must be orange.
            Assert.True(Is(Color.Orange, Graph.PixelColor(Peak.X, Peak.Y - 10)));
            int Label = Peak.Y - 20;
            // With taBottomCentre the bordered box sits above its anchor, centred on the peak. So
            // the row 4 pixels above the anchor crosses both sides of the box, and rows 3 to 8
            // below the anchor hold no border.
            Assert.True(Count(Graph, Color.Green, Peak.X - 60, Label - 4, Peak.X - 5, Label - 4) > 0);
            Assert.True(Count(Graph, Color.Green, Peak.X + 5, Label - 4, Peak.X + 60, Label - 4) > 0);
            Assert.Equal(0, Count(Graph, Color.Green, Peak.X - 60, Label + 3, Peak.X + 60, Label + 8));
        }

        [Fact]
        public void LineAxisShowsOwnLabelsAndDates()
        {
            DrawGraph Graph = NewGraph();
            Graph.GraphType = TGraphType.gtLine;
            Graph.AddPoint(1, 1, Color.Red, "Red");
            Graph.AddPoint(4, 4, Color.Red, "Red");
            Graph.XGrad = 1;
            Graph.XTop = 4;
            Graph.LabelColor = Color.Orange;
            Graph.XValuesVertical = false;
            Graph.UseXAxisLabels = true;
            Graph.AddXValue(2, "Feb");
            Graph.DummyGraph();
            Point Two = LinePixel(Graph, 2, 0), Three = LinePixel(Graph, 3, 0);
            Assert.True(Count(Graph, Color.Orange, Two.X - 15, Two.Y + 5, Two.X + 15, Two.Y + 20) > 5);
            // With UseXAxisLabels, only x values added by AddXValue are labelled: tick 2 shows
            // "Feb", and tick 3 shows nothing.
            Assert.Equal(0, Count(Graph, Color.Orange, Three.X - 15, Three.Y + 5, Three.X + 15, Three.Y + 20));
            Graph.ClearAxisLabels();
            Graph.DummyGraph();
            Assert.Equal(0, Count(Graph, Color.Orange, Two.X - 15, Two.Y + 5, Two.X + 15, Two.Y + 20));
            Graph.UseXAxisLabels = false;
            Graph.XValuesVertical = true;
            Graph.UseXAxisDates = true;
            Graph.XOffset = 45000;
            Graph.XTop = 45004;
            Graph.ClearData();
            Graph.AddPoint(45001, 1, Color.Red, "Red");
            Graph.AddPoint(45004, 4, Color.Red, "Red");
            Graph.DateTimeFormat = TDateTimeFormat.dtDate;
            Graph.DateFormatString = "dd/mm/yyyy";
            Graph.DummyGraph();
            // The labels are vertical, so a longer date format reaches further below the axis. The
            // short "d" format must end more than 20 pixels higher than "dd/mm/yyyy".
            int DateRows = LabelDepth(Graph);
            Graph.DateFormatString = "d";
            Graph.DummyGraph();
            Assert.True(LabelDepth(Graph) < DateRows - 20);
        }

        /// <summary>How far below the X axis the rotated tick labels reach.</summary>
        private static int LabelDepth(DrawGraph Graph)
        {
            // Scans upward from the bottom row and returns the distance below OriginY of the
            // lowest row with label colour. It skips the first 10 columns past the axis and gives
            // 0 if no label is found.
            for (int Y = Graph.Height - 1; Y > Graph.OriginY; Y--)
                if (Count(Graph, Color.Orange, Graph.OriginX + 10, Y, Graph.OriginX + Graph.MaxX, Y) > 0)
                    return Y - Graph.OriginY;
            return 0;
        }

        [Fact]
        public void VerticalStackedBarsStackPartsInOrderWithValues()
        {
            DrawGraph Graph = NewGraph();
            Graph.GraphType = TGraphType.gtVStackedBar;
            Graph.AddGroupedData("Q1", "A", 10, Color.Red);
            Graph.AddGroupedData("Q1", "B", 5, Color.Lime);
            Graph.AddGroupedData("Q2", "A", 7, Color.Red);
            Graph.AddGroupedData("Q2", "B", -9, Color.Lime);
            Graph.StackedTextColor = Color.Orange;
            Graph.DummyGraph();
            // Q2's second part was added as -9 but is checked as 9, so its size is stacked above
            // the 7.
            double[,] Parts = { { 10, 5 }, { 7, 9 } };
            for (int K = 0; K < 2; K++)
            {
                // Here FirstBarPos is a bar's centre, so taking half a width and adding 3 reads 3
                // pixels inside the bar's left edge.
                int X = Graph.FirstBarPos + K * (Graph.ReadBarGap + Graph.ReadBarWidth) - Graph.ReadBarWidth / 2 + 3;
                Func<double, int> Y = V => Graph.OriginY - (int)Math.Round(V * Graph.YPixelsPerUnit);
                Assert.True(Is(Color.Red, Graph.PixelColor(X, Y(Parts[K, 0] - 1))), "first part " + K);
                Assert.True(Is(Color.Lime, Graph.PixelColor(X, Y(Parts[K, 0] + 1))), "second part " + K);
                // The stack must end at the sum of its parts: 3 pixels above that height is not
                // lime.
                Assert.False(Is(Color.Lime, Graph.PixelColor(X, Y(Parts[K, 0] + Parts[K, 1]) - 3)), "above " + K);
            }
            Assert.True(Is(Color.Red, LegendSquare(Graph, 0)));
            Assert.True(Is(Color.Lime, LegendSquare(Graph, 1)));
            Assert.Equal(0, CountAll(Graph, Color.Orange));
            Graph.ShowStackedValue = true;
            Graph.DummyGraph();
            // The value of Q1's first part (10) must be written around the midpoint of its
            // segment, at 5 units.
            int Middle = Graph.OriginY - (int)Math.Round(5 * Graph.YPixelsPerUnit);
            Assert.True(Count(Graph, Color.Orange, Graph.FirstBarPos - 10, Middle - 8, Graph.FirstBarPos + 10, Middle + 8) > 5);
            Graph.AddGroupedData("Q2", "", 2, Color.Blue);
            Graph.LegendInvert = true;
            // LegendInvert reverses the legend order. Lime comes first and red second, which also
            // shows that the blue part with an empty name is left out; otherwise it would be
            // first.
            Graph.LegendHideEmptyNames = true;
            Graph.DummyGraph();
            Assert.True(Is(Color.Lime, LegendSquare(Graph, 0)));
            Assert.True(Is(Color.Red, LegendSquare(Graph, 1)));
        }

        [Fact]
        public void HorizontalStackedBarsStackPartsRightwards()
        {
            DrawGraph Graph = NewGraph();
            Graph.GraphType = TGraphType.gtHStackedBar;
            Graph.AddGroupedData("Q1", "A", 10, Color.Red);
            Graph.AddGroupedData("Q1", "B", 5, Color.Lime);
            Graph.AddGroupedData("Q2", "A", 7, Color.Red);
            Graph.AddGroupedData("Q2", "B", 9, Color.Lime);
            Graph.DummyGraph();
            double[,] Parts = { { 10, 5 }, { 7, 9 } };
            for (int K = 0; K < 2; K++)
            {
                // A larger Y is lower on the screen, so adding half a width and taking 3 reads 3
                // pixels above the bar's lower edge.
                int Y = Graph.FirstBarPos - K * (Graph.ReadBarGap + Graph.ReadBarWidth) + Graph.ReadBarWidth / 2 - 3;
                Func<double, int> X = V => Graph.OriginX + (int)Math.Round(V * Graph.XPixelsPerUnit);
                Assert.True(Is(Color.Red, Graph.PixelColor(X(Parts[K, 0] - 1), Y)), "first part " + K);
                Assert.True(Is(Color.Lime, Graph.PixelColor(X(Parts[K, 0] + 1), Y)), "second part " + K);
                // The stack must end at the sum of its parts: 3 pixels to the right of that point
                // is not lime.
                Assert.False(Is(Color.Lime, Graph.PixelColor(X(Parts[K, 0] + Parts[K, 1]) + 3, Y)), "past " + K);
            }
        }

        [Fact]
        public void RotatedTextReadsAtItsAngle()
        {
            DrawGraph Graph = NewGraph();
            Graph.AddData("A", 1, Color.Red);
            Graph.TextColor = Color.Orange;
            Graph.AddText("Upright text", 60, 150, 90);
            Graph.DummyGraph();
            // At 90 degrees the text runs upward from its anchor at (60, 150), filling a column
            // about 15 pixels wide above it. Nothing may lie to the right of the anchor, where
            // unrotated text would be.
            Assert.True(Count(Graph, Color.Orange, 60, 90, 75, 149) > 20);
            Assert.Equal(0, Count(Graph, Color.Orange, 80, 140, 140, 165));
        }

        [Fact]
        public void ExtraLinesAndTextDrawOnTopAndClearDataEmptiesThem()
        {
            DrawGraph Graph = NewGraph();
            Graph.AddData("A", 30, Color.Red);
            Graph.AddExtraLine(10, 280, 390, 280, 3, Borland.Vcl.TPenStyle.psSolid, Color.Purple);
            Graph.AddExtraLine(10, 290, 390, 290, 1, Borland.Vcl.TPenStyle.psDash, Color.Cyan);
            Graph.AddText("Note", 300, 200, 0);
            // TextColor is set after AddText yet is still checked below, so the colour is taken
            // when the graph is drawn.
            Graph.TextColor = Color.Orange;
            Graph.DummyGraph();
            // A solid line of width 3 must cover exactly 3 rows of column 200.
            Assert.Equal(3, Count(Graph, Color.Purple, 200, 275, 200, 285));
            int Dashes = Count(Graph, Color.Cyan, 10, 290, 389, 290);
            // The 380 pixels of the dashed line must be at least 200 cyan but not all cyan, so
            // dashes and gaps both appear.
            Assert.InRange(Dashes, 200, 379);
            Assert.True(Count(Graph, Color.Orange, 300, 200, 340, 215) > 10);
            Graph.ClearData();
            Graph.AddData("B", 30, Color.Red);
            Graph.DummyGraph();
            // ClearData must remove the extra lines and the added text as well as the data.
            Assert.Equal(0, CountAll(Graph, Color.Purple) + CountAll(Graph, Color.Cyan) + CountAll(Graph, Color.Orange));
        }

        [Fact]
        public void DrawingWithNoDataForTheTypeThrows()
        {
            DrawGraph Graph = NewGraph();
            Graph.AddPoint(1, 1, Color.Red, "Line");
            // The default bar type has no bar data, only a point, so drawing must throw.
            Assert.Throws<Borland.Vcl.EInvalidGraphic>(() => Graph.DummyGraph());
            Graph.GraphType = TGraphType.gtLine;
            Graph.DummyGraph();
            Graph.GraphType = TGraphType.gtHStackedBar;
            // Points are not grouped data, so the stacked type has nothing to draw and must throw.
            Assert.Throws<Borland.Vcl.EInvalidGraphic>(() => Graph.DummyGraph());
            Graph.ClearData();
            Graph.GraphType = TGraphType.gtLine;
            Assert.Throws<Borland.Vcl.EInvalidGraphic>(() => Graph.DummyGraph());
        }
    }
}
