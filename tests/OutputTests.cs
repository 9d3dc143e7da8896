/*
 * Renders charts and checks each output route: files chosen by extension, arrays and streams
 * chosen by an image type number, bitmaps, the browser response, and the GIF writer used directly.
 * Lossless results are compared pixel by pixel against the chart's own PixelColor, while JPEG is
 * checked by size only. A small LZW decoder reads GIF image data back to check where code widths
 * grow. A captured ASP.NET worker request records the body and content type that GraphToBrowser
 * sends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using drawgraphnet;
using gifoutput;
using Xunit;
using static obdeVia.Tests.ChartTests;

namespace obdeVia.Tests
{
    /// <summary>
    /// Writes charts in each format and to each target and reads them back with System.Drawing.
    /// </summary>
    public class OutputTests
    {
        /// <summary>
        /// Three bars of 30, 50 and 20 in red, lime and blue. The read-back test depends on exactly
        /// these values.
        /// </summary>
        private static DrawGraph BarChart()
        {
            DrawGraph Graph = NewGraph();
            Graph.AddData("A", 30, Color.Red);
            Graph.AddData("B", 50, Color.Lime);
            Graph.AddData("C", 20, Color.Blue);
            return Graph;
        }

        /// <summary>How many pixels of Image differ from the chart's own.</summary>
        private static int Differences(DrawGraph Graph, Bitmap Image)
        {
            // A size mismatch fails here, before any pixel is counted.
            Assert.Equal(Graph.Width, Image.Width);
            Assert.Equal(Graph.Height, Image.Height);
            int Result = 0;
            for (int X = 0; X < Image.Width; X++)
                for (int Y = 0; Y < Image.Height; Y++)
                    if (!Is(Graph.PixelColor(X, Y), Image.GetPixel(X, Y)))
                        Result++;
            return Result;
        }

        private static Bitmap Load(byte[] Bytes, ImageFormat Format)
        {
            // Checking RawFormat proves the bytes are really in the expected format, not just
            // decodable by some codec.
            Bitmap Image = new Bitmap(new MemoryStream(Bytes));
            Assert.Equal(Format.Guid, Image.RawFormat.Guid);
            return Image;
        }

        [Fact]
        public void GraphToFilePicksTheFormatByExtension()
        {
            DrawGraph Graph = BarChart();
            string Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Dir);
            // The extension is matched without regard to case (".GIF"), and ".jpg" and ".jpeg"
            // both give JPEG.
            var Cases = new (string, ImageFormat)[] { (".GIF", ImageFormat.Gif), (".png", ImageFormat.Png), (".jpg", ImageFormat.Jpeg), (".tiff", ImageFormat.Tiff), (".jpeg", ImageFormat.Jpeg), (".bmp", ImageFormat.Bmp) };
            foreach (var (Extension, Format) in Cases)
            {
                string File = Path.Combine(Dir, "chart" + Extension);
                Graph.GraphToFile(File);
                Bitmap Image = Load(System.IO.File.ReadAllBytes(File), Format);
                // JPEG is lossy, so only the width is compared.
                if (Format == ImageFormat.Jpeg)
                    Assert.Equal(Graph.Width, Image.Width);
                else
                    Assert.Equal(0, Differences(Graph, Image));
            }
            Directory.Delete(Dir, true);
        }

        [Fact]
        public void ArrayStreamAndBitmapHoldTheChartByImageType()
        {
            DrawGraph Graph = BarChart();
            // Type 0 and the unknown type 9 both give BMP. Type 3, JPEG, is checked separately by
            // width only.
            var Cases = new (int, ImageFormat)[] { (1, ImageFormat.Gif), (2, ImageFormat.Png), (4, ImageFormat.Tiff), (0, ImageFormat.Bmp), (9, ImageFormat.Bmp) };
            foreach (var (ImageType, Format) in Cases)
            {
                Assert.Equal(0, Differences(Graph, Load(Graph.GraphToArray(ImageType), Format)));
                MemoryStream Stream = Graph.GraphToStream(ImageType);
                Assert.Equal(0, Differences(Graph, Load(Stream.ToArray(), Format)));
            }
            Assert.Equal(Graph.Width, Load(Graph.GraphToArray(3), ImageFormat.Jpeg).Width);
            Assert.Equal(0, Differences(Graph, Graph.GraphToBitmap()));
        }

        [Fact]
        public void GifFromFourAndEightBitChartsDecodesToTheChart()
        {
            DrawGraph Graph = BarChart();
            byte[] Gif = Graph.GraphToArray(1);
            // Byte 10 is the screen descriptor's packed field. A low three-bit value of N means a
            // colour table of 2^(N+1) entries, so 3 is 16 colours and 7 is 256.
            Assert.Equal(3, Gif[10] & 7);
            Assert.Equal(0, Differences(Graph, Load(Gif, ImageFormat.Gif)));
            Graph.ClearData();
            Graph.UseRNDColour = true;
            Graph.MaxX = 330;
            // Forty random-coloured bars need more than 16 colours, so the writer must switch to
            // the 8-bit table.
            for (int I = 0; I < 40; I++)
                Graph.AddData("I" + I, I + 1, Color.Red);
            Gif = Graph.GraphToArray(1);
            Assert.Equal(7, Gif[10] & 7);
            Assert.Equal(0, Differences(Graph, Load(Gif, ImageFormat.Gif)));
            // The background and the lines over bars keep their own colours.
            Graph = BarChart();
            Graph.BGColor = Color.FromArgb(200, 180, 40);
            Graph.AddPoint(0, 40, Color.Purple, "Plan");
            Graph.AddPoint(2, 10, Color.Purple, "Plan");
            Graph.ShowLinesWithBars = true;
            // The coloured background and the purple line drawn over the bars must come through
            // exactly, not be mapped onto bar colours.
            Assert.Equal(0, Differences(Graph, Load(Graph.GraphToArray(1), ImageFormat.Gif)));
        }

        [Fact]
        public void ChartOfMoreThan256ColoursIsSavedAsGifBySystemDrawing()
        {
            DrawGraph Graph = NewGraph();
            Graph.ShowLabel = false;
            for (int I = 0; I < 300; I++)
                Graph.AddData("I" + I, 1, Color.FromArgb(I % 256, I / 256 * 100, 50));
            Bitmap Image = Load(Graph.GraphToArray(1), ImageFormat.Gif);
            Assert.Equal(Graph.Height, Image.Height);
        }

        [Fact]
        public void TransparentColourIsClearInPngAndGif()
        {
            DrawGraph Graph = BarChart();
            Graph.Transparent = true;
            Graph.TransColor = Color.White;
            // The sampled point is horizontally central and 5 pixels above the origin, on a bar
            // that must stay opaque. Pixel (1,1) is white background, which must become clear.
            int BarX = Graph.OriginX + Graph.MaxX / 2, BarY = Graph.OriginY - 5;
            foreach (int ImageType in new[] { 1, 2 })
            {
                Bitmap Image = new Bitmap(new MemoryStream(Graph.GraphToArray(ImageType)));
                Assert.Equal(0, Image.GetPixel(1, 1).A);
                Assert.Equal(255, Image.GetPixel(BarX, BarY).A);
            }
            Graph.Transparent = false;
            // With Transparent off, the same corner comes back opaque.
            Assert.Equal(255, new Bitmap(new MemoryStream(Graph.GraphToArray(2))).GetPixel(1, 1).A);
        }

        [Fact]
        public void GifOutRefusesOtherDepthsAndPaletteIndicesOutOfRange()
        {
            TGIFOut Gif = new TGIFOut("{CA18C347-C83B-458C-8599-9E2134556EAE}");
            Borland.Vcl.TBitmap Bitmap = new Borland.Vcl.TBitmap();
            Bitmap.Width = 4;
            Bitmap.Height = 4;
            Bitmap.PixelFormat = Borland.Vcl.TPixelFormat.pf24bit;
            Assert.Equal("Invalid assignment - wrong colour depth.", Assert.Throws<Borland.Vcl.EInvalidGraphic>(() => Gif.Assign(Bitmap)).Message);
            TGIFOut Other = new TGIFOut("{CA18C347-C83B-458C-8599-9E2134556EAE}");
            Assert.Equal("Invalid assignment.", Assert.Throws<Borland.Vcl.EInvalidGraphic>(() => Gif.Assign(Other)).Message);
            Bitmap.PixelFormat = Borland.Vcl.TPixelFormat.pf4bit;
            Gif.Assign(Bitmap);
            // A 4-bit image has indices 0 to 15, so 15 is accepted and 16 is refused.
            Gif.TransColour = 15;
            Assert.Equal("Index out of range", Assert.Throws<Borland.Vcl.EInvalidGraphic>(() => Gif.TransColour = 16).Message);
            // Any GUID other than the class's own is refused.
            Assert.Throws<Borland.Vcl.EInvalidOperation>(() => new TGIFOut("{00000000-0000-0000-0000-000000000000}"));
        }

        /// <summary>
        /// The palette indices in a GIF's image data, decoded as the GIF rules read its LZW codes:
        /// the code width grows once the next free entry reaches it, and the data must end with
        /// the end code.
        /// </summary>
        private static List<int> DecodeGif(byte[] Gif)
        {
            // Skips the 13-byte header, plus the global colour table when bit 0x80 is set: 3 bytes
            // per entry times 2^(N+1) entries. For example, N of 3 gives 3 << 4, which is 48
            // bytes.
            int Pos = 13 + ((Gif[10] & 0x80) != 0 ? 3 << ((Gif[10] & 7) + 1) : 0);
            // Each extension block starts with 0x21. The introducer and label are stepped over,
            // then each sub-block by its length until the zero terminator, which the outer Pos++
            // passes.
            for (; Gif[Pos] == 0x21; Pos++)
                for (Pos += 2; Gif[Pos] != 0; Pos += Gif[Pos] + 1) ;
            // Passes the 10-byte image descriptor. A local colour table is not allowed for here.
            Pos += 10;
            // Codes start at one bit wider than the minimum code size. Bit is the running bit
            // offset into the joined data.
            int MinSize = Gif[Pos++], Width = MinSize + 1, Bit = 0;
            List<byte> Data = new List<byte>();
            // Joins the data sub-blocks until the zero-length block that ends them.
            for (; Gif[Pos] != 0; Pos += Gif[Pos] + 1)
                Data.AddRange(Gif.Skip(Pos + 1).Take(Gif[Pos]));
            List<List<int>> Table = null;
            List<int> Previous = null, Result = new List<int>();
            while (true)
            {
                int Code = 0;
                for (int I = 0; I < Width; I++, Bit++)
                    Code |= (Data[Bit / 8] >> Bit % 8 & 1) << I;
                // The clear code rebuilds the table: one entry for each value, plus the clear and
                // end codes. It also resets the width and forgets the previous entry.
                if (Code == 1 << MinSize)
                {
                    Table = Enumerable.Range(0, Code + 2).Select(I => new List<int> { I }).ToList();
                    Width = MinSize + 1;
                    Previous = null;
                    continue;
                }
                if (Code == (1 << MinSize) + 1)
                    return Result;
                // A code may be at most the next free entry, which is the case handled on the next
                // line.
                Assert.True(Code <= Table.Count);
                // A code equal to the next free entry stands for the previous entry plus that
                // entry's own first value.
                List<int> Entry = Code < Table.Count ? Table[Code] : Previous.Concat(new[] { Previous[0] }).ToList();
                if (Previous != null)
                {
                    Table.Add(Previous.Concat(new[] { Entry[0] }).ToList());
                    // The width grows once the table size reaches 2^Width, and never beyond 12
                    // bits.
                    if (Table.Count == 1 << Width && Width < 12)
                        Width++;
                }
                Result.AddRange(Entry);
                Previous = Entry;
            }
        }

        [Fact]
        public void GifCodesWidenWhereTheDecoderWidensThem()
        {
            // A row of distinct pixels adds a table entry for each pixel after the first; 15 and
            // 16 of them leave the last entry one below and at the 5-bit code limit.
            Borland.Vcl.TMaxLogPalette LogPalette = new Borland.Vcl.TMaxLogPalette();
            LogPalette.__Initialize__();
            LogPalette.palNumEntries = 16;
            for (int I = 0; I < 16; I++)
                LogPalette.palPalEntry[I] = (uint)(I * 16);
            foreach (int Width in new[] { 15, 16 })
            {
                Borland.Vcl.TBitmap Bitmap = new Borland.Vcl.TBitmap();
                Bitmap.PixelFormat = Borland.Vcl.TPixelFormat.pf4bit;
                Bitmap.Palette = Borland.Vcl.Units.Windows.CreatePalette(ref LogPalette);
                Bitmap.Width = Width;
                Bitmap.Height = 1;
                for (int X = 0; X < Width; X++)
                    Bitmap.Canvas[X, 0] = (Borland.Vcl.TColor)(X * 16);
                TGIFOut Gif = new TGIFOut("{CA18C347-C83B-458C-8599-9E2134556EAE}");
                Gif.Assign(Bitmap);
                Borland.Vcl.TMemoryStream Stream = new Borland.Vcl.TMemoryStream();
                Gif.SaveToStream(Stream);
                // Copies the whole TMemoryStream into an array so DecodeGif can index it.
                byte[] Bytes = new byte[(int)Stream.Size];
                Stream.Position = 0;
                Stream.Read(ref Bytes, Bytes.Length);
                Assert.Equal(Enumerable.Range(0, Width), DecodeGif(Bytes));
            }
        }

        /// <summary>An ASP.NET request that keeps what the response sends.</summary>
        private class CapturedRequest : SimpleWorkerRequest
        {
            /// <summary>
            /// Collects every byte the response sends through SendResponseFromMemory.
            /// </summary>
            public readonly MemoryStream Body = new MemoryStream();
            public string ContentType;

            public CapturedRequest() : base("/", Path.GetTempPath(), "chart.aspx", "", TextWriter.Null)
            {
            }

            public override void SendResponseFromMemory(byte[] Data, int Length)
            {
                Body.Write(Data, 0, Length);
            }

            public override void SendKnownResponseHeader(int Index, string Value)
            {
                // Only the Content-Type header is kept; the others are ignored.
                if (Index == HeaderContentType)
                    ContentType = Value;
            }
        }

        [Fact]
        public void GraphToBrowserSendsTheImageWithItsContentType()
        {
            DrawGraph Graph = BarChart();
            // Type 7 gives BMP here as well.
            var Cases = new (int, string, ImageFormat)[] { (1, "image/gif", ImageFormat.Gif), (2, "image/png", ImageFormat.Png), (3, "image/jpeg", ImageFormat.Jpeg), (4, "image/tiff", ImageFormat.Tiff), (7, "image/bmp", ImageFormat.Bmp) };
            foreach (var (ImageType, ContentType, Format) in Cases)
            {
                CapturedRequest Request = new CapturedRequest();
                HttpContext.Current = new HttpContext(Request);
                try
                {
                    Graph.GraphToBrowser(ImageType);
                    // Flush pushes the buffered response into the worker request, so Body holds
                    // the image before the context is cleared.
                    HttpContext.Current.Response.Flush();
                }
                finally
                {
                    HttpContext.Current = null;
                }
                Assert.Equal(ContentType, Request.ContentType);
                Assert.Equal(Graph.Width, Load(Request.Body.ToArray(), Format).Width);
            }
        }

        [Fact]
        public void ReadBackValuesDescribeTheDrawnChart()
        {
            DrawGraph Graph = BarChart();
            Graph.DummyGraph();
            // For bars of 30, 50 and 20, the axis top is 50 with steps of 10. Bars are 43 pixels
            // wide with 42-pixel gaps, so XPixelsPerUnit is 43 + 42 = 85. Bar positions run from
            // 90 to 260, two steps of 85 apart, and each Y unit is 4 pixels.
            Assert.Equal(50, Graph.ReadYTop);
            Assert.Equal(10, Graph.ReadYGrad);
            Assert.Equal(43, Graph.ReadBarWidth);
            Assert.Equal(42, Graph.ReadBarGap);
            Assert.Equal(90, Graph.FirstBarPos);
            Assert.Equal(260, Graph.LastBarPos);
            Assert.Equal(4, Graph.YPixelsPerUnit);
            Assert.Equal(85, Graph.XPixelsPerUnit);
            // One step right of the first bar is bar B. Its top is at 4 × 50 pixels above the
            // origin, and sampling 2 pixels below that top must give lime.
            Assert.True(Is(Color.Lime, Graph.PixelColor(Graph.FirstBarPos + 85, Graph.OriginY - 4 * 50 + 2)));
            Graph.ClearData();
            Graph.GraphType = TGraphType.gtLine;
            Graph.AddPoint(2, 30, Color.Red, "Line");
            Graph.AddPoint(8, 70, Color.Red, "Line");
            Graph.DummyGraph();
            // For a line chart the axis tops follow the largest point, (8,70).
            Assert.Equal(8, Graph.ReadXTop);
            Assert.Equal(70, Graph.ReadYTop);
            Assert.True(Graph.ReadXGrad > 0 && Graph.ReadYGrad > 0);
            int X = Graph.OriginX + (int)Math.Round(8 * Graph.XPixelsPerUnit);
            int Y = Graph.OriginY - (int)Math.Round(70 * Graph.YPixelsPerUnit);
            // GraphX and GraphY reverse the pixel mapping to within one decimal place.
            Assert.Equal(8, Graph.GraphX(X), 1);
            Assert.Equal(70, Graph.GraphY(Y), 1);
            // (5,50) lies on the straight segment from (2,30) to (8,70): the slope is 40/6, so 3
            // units along gives 30 + 20 = 50. That pixel must be red.
            Assert.True(Is(Color.Red, Graph.PixelColor(Graph.OriginX + (int)Math.Round(5 * Graph.XPixelsPerUnit), Graph.OriginY - (int)Math.Round(50 * Graph.YPixelsPerUnit))));
        }
    }
}
