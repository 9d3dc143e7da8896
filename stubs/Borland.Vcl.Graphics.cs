// Stand-in for Borland's VCL for .NET Graphics unit (bitmap, canvas, pen, brush, font), written
// from this project's callers; it holds only the members they use. Drawing is handed on to
// System.Drawing without antialiasing, and text is smoothed only into a mask that decides its
// pixels, so every pixel is a colour the caller asked for.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl.Units;
using Math = System.Math;

namespace Borland.Vcl
{
    /// <summary>A colour as 0x00BBGGRR: red in the low byte.</summary>
    public enum TColor
    {
    }

    public enum TPixelFormat
    {
        pfDevice,
        pf1bit,
        pf4bit,
        pf8bit,
        pf15bit,
        pf16bit,
        pf24bit,
        pf32bit,
        pfCustom
    }

    public enum TBrushStyle
    {
        bsSolid,
        bsClear
    }

    public enum TPenStyle : byte
    {
        psSolid,
        psDash,
        psDot,
        psDashDot,
        psDashDotDot,
        psClear,
        psInsideFrame
    }

    /// <summary>A font style; its ordinal is its bit in TFontStyles.</summary>
    public enum TFontStyle
    {
        fsBold,
        fsItalic,
        fsUnderline,
        fsStrikeOut
    }

    [Flags]
    public enum TFontStyles : byte
    {
        fsBold = 1,
        fsItalic = 2,
        fsUnderline = 4,
        fsStrikeOut = 8
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HPALETTEAttribute : Attribute
    {
    }

    public class EInvalidGraphic : Exception
    {
        public EInvalidGraphic(string Message) : base(Message)
        {
        }
    }

    public class EInvalidOperation : Exception
    {
        public EInvalidOperation(string Message) : base(Message)
        {
        }
    }

    public class TPen
    {
        public TColor Color;
        public int Width = 1;
        public TPenStyle Style;
    }

    /// <summary>A brush; giving a clear brush a colour makes it solid.</summary>
    public class TBrush
    {
        private TColor FColor = (TColor)0xFFFFFF;
        public TBrushStyle Style;

        public TColor Color
        {
            get { return FColor; }
            set
            {
                FColor = value;
                Style = TBrushStyle.bsSolid;
            }
        }
    }

    /// <summary>
    /// A font. Height is in pixels, negative for the character height without internal leading;
    /// Size is in points at 96 pixels per inch. Orientation is in tenths of a degree,
    /// anticlockwise.
    /// </summary>
    public class TFont
    {
        public string Name = "Arial";
        public int Height = -11;
        public TFontStyles Style;
        public TColor Color;
        public int Orientation;

        /// <summary>
        /// Held while fonts are measured or drawn: libgdiplus's font code is not safe to run on two
        /// threads at once.
        /// </summary>
        internal static readonly object FontLock = new object();

        public int Size
        {
            get { return -MulDiv(Height, 72, 96); }
            set { Height = -MulDiv(value, 96, 72); }
        }

        private static int MulDiv(int Number, int Numerator, int Denominator)
        {
            return (int)Math.Round((double)Number * Numerator / Denominator, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A logical font handle from Windows.CreateFontIndirect: the font takes on its face,
        /// height, style and escapement.
        /// </summary>
        public uint Handle
        {
            set
            {
                tagLOGFONT LogFont = (tagLOGFONT)Windows.GetObject(value);
                Name = LogFont.lfFaceName;
                Height = LogFont.lfHeight;
                Orientation = LogFont.lfEscapement;
                Style = (LogFont.lfWeight >= 600 ? TFontStyles.fsBold : 0) | (LogFont.lfItalic != 0 ? TFontStyles.fsItalic : 0)
                    | (LogFont.lfUnderline != 0 ? TFontStyles.fsUnderline : 0) | (LogFont.lfStrikeOut != 0 ? TFontStyles.fsStrikeOut : 0);
            }
        }

        internal FontFamily Family
        {
            get
            {
                try
                {
                    return new FontFamily(Name);
                }
                catch (ArgumentException)
                {
                    return FontFamily.GenericSansSerif;
                }
            }
        }

        /// <summary>
        /// The em size in pixels: -Height, or a positive Height (the cell height) less its leading.
        /// </summary>
        internal float EmSize(FontFamily Family)
        {
            FontStyle NetStyle = (FontStyle)(int)Style;
            if (Height < 0)
                return -Height;
            return (float)Height * Family.GetEmHeight(NetStyle) / (Family.GetCellAscent(NetStyle) + Family.GetCellDescent(NetStyle));
        }

        /// <summary>The font's ascent and descent in pixels, rounded.</summary>
        internal void Metrics(out int Ascent, out int Descent)
        {
            lock (FontLock)
            using (FontFamily F = Family)
            {
                FontStyle NetStyle = (FontStyle)(int)Style;
                float Scale = EmSize(F) / F.GetEmHeight(NetStyle);
                Ascent = (int)Math.Round(F.GetCellAscent(NetStyle) * Scale);
                Descent = (int)Math.Round(F.GetCellDescent(NetStyle) * Scale);
            }
        }

        public void Free()
        {
        }
    }

    /// <summary>
    /// Draws on its bitmap. Rectangle and Ellipse leave out their right and bottom edges, LineTo
    /// leaves out its end point and moves PenPos there, and TextOut places text by the text
    /// alignment that Windows.SetTextAlign gives its Handle.
    /// </summary>
    public class TCanvas
    {
        private readonly TBitmap FBitmap;
        private IntPtr FHandle;
        internal uint FTextAlign;

        public TPen Pen = new TPen();
        public TBrush Brush = new TBrush();
        public TFont Font = new TFont();
        public TPoint PenPos;

        internal TCanvas(TBitmap ABitmap)
        {
            FBitmap = ABitmap;
        }

        internal TBitmap Bitmap
        {
            get { return FBitmap; }
        }

        public IntPtr Handle
        {
            get
            {
                if (FHandle == IntPtr.Zero)
                    FHandle = GCHandle.ToIntPtr(GCHandle.Alloc(this, GCHandleType.Weak));
                return FHandle;
            }
        }

        internal static TCanvas FromHandle(IntPtr DC)
        {
            return (TCanvas)GCHandle.FromIntPtr(DC).Target;
        }

        internal void ReleaseHandle()
        {
            if (FHandle != IntPtr.Zero)
                GCHandle.FromIntPtr(FHandle).Free();
            FHandle = IntPtr.Zero;
        }

        internal static Color ToNet(TColor Colour)
        {
            return Color.FromArgb((byte)Colour, (byte)((int)Colour >> 8), (byte)((int)Colour >> 16));
        }

        private void Paint(Action<System.Drawing.Graphics> Draw)
        {
            if (FBitmap.FImage == null)
                return;
            using (System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(FBitmap.FImage))
            {
                G.SmoothingMode = SmoothingMode.None;
                Draw(G);
            }
        }

        /// <summary>Pixels[X, Y]; reading outside the bitmap gives -1 (CLR_INVALID).</summary>
        public TColor this[int X, int Y]
        {
            get
            {
                Bitmap Image = FBitmap.FImage;
                if (Image == null || X < 0 || Y < 0 || X >= Image.Width || Y >= Image.Height)
                    return (TColor)(-1);
                Color C = Image.GetPixel(X, Y);
                return (TColor)Windows.RGB(C.R, C.G, C.B);
            }
            set
            {
                Bitmap Image = FBitmap.FImage;
                if (Image != null && X >= 0 && Y >= 0 && X < Image.Width && Y < Image.Height)
                    Image.SetPixel(X, Y, ToNet(value));
            }
        }

        public void MoveTo(int X, int Y)
        {
            PenPos = Types.Point(X, Y);
        }

        /// <summary>
        /// Draws from PenPos towards (X, Y) with the pen's colour, width and dash pattern, then
        /// moves PenPos to (X, Y).
        /// </summary>
        public void LineTo(int X, int Y)
        {
            int[] Pattern;
            switch (Pen.Style)
            {
                case TPenStyle.psDash: Pattern = new[] { 18, 6 }; break;
                case TPenStyle.psDot: Pattern = new[] { 3, 3 }; break;
                case TPenStyle.psDashDot: Pattern = new[] { 9, 6, 3, 6 }; break;
                case TPenStyle.psDashDotDot: Pattern = new[] { 9, 3, 3, 3, 3, 3 }; break;
                case TPenStyle.psClear: Pattern = new[] { 0, 1 }; break;
                default: Pattern = new[] { 1, 0 }; break;
            }
            Bitmap Image = FBitmap.FImage;
            Color C = ToNet(Pen.Color);
            int W = Math.Max(Pen.Width, 1);
            int X0 = PenPos.X, Y0 = PenPos.Y;
            int DX = Math.Abs(X - X0), DY = -Math.Abs(Y - Y0), SX = X0 < X ? 1 : -1, SY = Y0 < Y ? 1 : -1;
            int Err = DX + DY, Step = 0, Total = 0;
            foreach (int Length in Pattern)
                Total += Length;
            while (Image != null && (X0 != X || Y0 != Y))
            {
                int Phase = Step++ % Total, Segment = 0;
                while (Phase >= Pattern[Segment])
                    Phase -= Pattern[Segment++];
                if (Segment % 2 == 0)
                {
                    for (int PX = X0 - (W - 1) / 2; PX < X0 - (W - 1) / 2 + W; PX++)
                        for (int PY = Y0 - (W - 1) / 2; PY < Y0 - (W - 1) / 2 + W; PY++)
                            if (PX >= 0 && PY >= 0 && PX < Image.Width && PY < Image.Height)
                                Image.SetPixel(PX, PY, C);
                }
                int E2 = 2 * Err;
                if (E2 >= DY)
                {
                    Err += DY;
                    X0 += SX;
                }
                if (E2 <= DX)
                {
                    Err += DX;
                    Y0 += SY;
                }
            }
            PenPos = Types.Point(X, Y);
        }

        /// <summary>The box with its corners in order, less Shrink at its right and bottom.</summary>
        private static System.Drawing.Rectangle Normalise(int X1, int Y1, int X2, int Y2, int Shrink = 0)
        {
            return System.Drawing.Rectangle.FromLTRB(Math.Min(X1, X2), Math.Min(Y1, Y2), Math.Max(X1, X2) - Shrink, Math.Max(Y1, Y2) - Shrink);
        }

        public void Rectangle(int X1, int Y1, int X2, int Y2)
        {
            System.Drawing.Rectangle R = Normalise(X1, Y1, X2, Y2);
            if (Brush.Style != TBrushStyle.bsClear)
                Paint(G => G.FillRectangle(new SolidBrush(ToNet(Brush.Color)), R));
            TPoint Saved = PenPos;
            MoveTo(R.Left, R.Top);
            LineTo(R.Right - 1, R.Top);
            LineTo(R.Right - 1, R.Bottom - 1);
            LineTo(R.Left, R.Bottom - 1);
            LineTo(R.Left, R.Top);
            PenPos = Saved;
        }

        public void Ellipse(int X1, int Y1, int X2, int Y2)
        {
            System.Drawing.Rectangle R = Normalise(X1, Y1, X2, Y2, 1);
            Paint(G =>
            {
                if (Brush.Style != TBrushStyle.bsClear)
                    G.FillEllipse(new SolidBrush(ToNet(Brush.Color)), R);
                if (Pen.Style != TPenStyle.psClear)
                    G.DrawEllipse(new Pen(ToNet(Pen.Color), Pen.Width), R);
            });
        }

        /// <summary>
        /// The part of the ellipse in the box that runs anticlockwise from the radial through
        /// (X3, Y3) to the radial through (X4, Y4); equal radials give the whole ellipse.
        /// </summary>
        public void Pie(int X1, int Y1, int X2, int Y2, int X3, int Y3, int X4, int Y4)
        {
            System.Drawing.Rectangle R = Normalise(X1, Y1, X2, Y2, 1);
            double CX = R.Left + R.Width / 2.0, CY = R.Top + R.Height / 2.0;
            double Start = Math.Atan2(Y3 - CY, X3 - CX) * 180 / Math.PI;
            double Sweep = Math.Atan2(Y4 - CY, X4 - CX) * 180 / Math.PI - Start;
            if (Sweep >= 0)
                Sweep -= 360;
            Paint(G =>
            {
                if (Brush.Style != TBrushStyle.bsClear)
                    G.FillPie(new SolidBrush(ToNet(Brush.Color)), R, (float)Start, (float)Sweep);
                if (Pen.Style != TPenStyle.psClear)
                    G.DrawPie(new Pen(ToNet(Pen.Color), Pen.Width), R, (float)Start, (float)Sweep);
            });
        }

        private static readonly Bitmap Measurer = new Bitmap(1, 1);

        internal Size TextExtent(string S)
        {
            return TextExtent(S, out int Ascent);
        }

        /// <summary>Width and height of S in the current font, in pixels, and the font's ascent.</summary>
        private Size TextExtent(string S, out int Ascent)
        {
            Font.Metrics(out Ascent, out int Descent);
            lock (TFont.FontLock)
            using (FontFamily F = Font.Family)
            using (System.Drawing.Font NetFont = new System.Drawing.Font(F, Font.EmSize(F), (FontStyle)(int)Font.Style, GraphicsUnit.Pixel))
            using (System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(Measurer))
            {
                StringFormat Format = (StringFormat)StringFormat.GenericTypographic.Clone();
                Format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                int Width = string.IsNullOrEmpty(S) ? 0 : (int)Math.Round(G.MeasureString(S, NetFont, PointF.Empty, Format).Width);
                return new Size(Width, Ascent + Descent);
            }
        }

        public int TextWidth(string S)
        {
            return TextExtent(S).Width;
        }

        public int TextHeight(string S)
        {
            return TextExtent(S).Height;
        }

        /// <summary>
        /// Writes S in the font's colour, turned by Font.Orientation about (X, Y). The text cell is
        /// filled with the brush colour first unless the brush is clear.
        /// </summary>
        public void TextOut(int X, int Y, string S)
        {
            Size Extent = TextExtent(S, out int Ascent);
            float DX = (FTextAlign & 6) == 6 ? -Extent.Width / 2f : (FTextAlign & 6) == 2 ? -Extent.Width : 0;
            float DY = (FTextAlign & 24) == 24 ? -Ascent : (FTextAlign & 24) == 8 ? -Extent.Height : 0;
            float Angle = -Font.Orientation / 10f;
            Paint(G =>
            {
                G.TranslateTransform(X, Y);
                G.RotateTransform(Angle);
                if (Brush.Style != TBrushStyle.bsClear)
                    G.FillRectangle(new SolidBrush(ToNet(Brush.Color)), DX, DY, Extent.Width, Extent.Height);
            });
            if (FBitmap.FImage != null && !string.IsNullOrEmpty(S))
                WriteGlyphs(X, Y, DX, DY, Angle, Extent, S);
            MoveTo(X + Extent.Width, Y);
        }

        /// <summary>
        /// Draws S antialiased into a coverage mask over the turned text box, with a margin for
        /// overhanging glyphs, and sets the pixels at least half covered to the font's colour, so
        /// that text reads clearly and holds no blended colours.
        /// </summary>
        private void WriteGlyphs(int X, int Y, float DX, float DY, float Angle, Size Extent, string S)
        {
            Bitmap Image = FBitmap.FImage;
            float Margin = Extent.Height;
            System.Drawing.Rectangle Box;
            using (GraphicsPath Cell = new GraphicsPath())
            using (Matrix Turn = new Matrix())
            {
                Turn.Translate(X, Y);
                Turn.Rotate(Angle);
                Cell.AddRectangle(new RectangleF(DX - Margin, DY - Margin, Extent.Width + 2 * Margin, Extent.Height + 2 * Margin));
                Box = System.Drawing.Rectangle.Round(Cell.GetBounds(Turn));
            }
            Box.Intersect(new System.Drawing.Rectangle(0, 0, Image.Width, Image.Height));
            if (Box.Width <= 0 || Box.Height <= 0)
                return;
            using (Bitmap Mask = new Bitmap(Box.Width, Box.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                lock (TFont.FontLock)
                using (FontFamily F = Font.Family)
                using (System.Drawing.Font NetFont = new System.Drawing.Font(F, Font.EmSize(F), (FontStyle)(int)Font.Style, GraphicsUnit.Pixel))
                using (System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(Mask))
                {
                    G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    G.TranslateTransform(X - Box.Left, Y - Box.Top);
                    G.RotateTransform(Angle);
                    G.DrawString(S, NetFont, Brushes.White, DX, DY, StringFormat.GenericTypographic);
                }
                // The whole image is locked: libgdiplus writes a locked part back at the image's corner.
                BitmapData Covered = Mask.LockBits(new System.Drawing.Rectangle(Point.Empty, Box.Size), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                BitmapData Surface = Image.LockBits(new System.Drawing.Rectangle(0, 0, Image.Width, Image.Height), ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                int[] Coverage = new int[Box.Width], Row = new int[Box.Width];
                int Colour = ToNet(Font.Color).ToArgb();
                for (int Line = 0; Line < Box.Height; Line++)
                {
                    IntPtr Start = Surface.Scan0 + (Box.Top + Line) * Surface.Stride + Box.Left * 4;
                    Marshal.Copy(Covered.Scan0 + Line * Covered.Stride, Coverage, 0, Box.Width);
                    Marshal.Copy(Start, Row, 0, Box.Width);
                    for (int I = 0; I < Box.Width; I++)
                        if ((Coverage[I] >> 24 & 255) >= 128)
                            Row[I] = Colour;
                    Marshal.Copy(Row, 0, Start, Box.Width);
                }
                Image.UnlockBits(Surface);
                Mask.UnlockBits(Covered);
            }
        }
    }

    /// <summary>
    /// A VCL graphic. Its metaclass TGraphicClass.Instance describes TGraphic itself.
    /// </summary>
    public abstract class TGraphic : MarshalByRefObject
    {
        protected internal virtual void AssignTo(MarshalByRefObject Dest)
        {
            TPersistentHelper.AssignTo(this, Dest);
        }

        public virtual void Assign(MarshalByRefObject Source)
        {
            TPersistentHelper.Assign(this, Source);
        }

        protected internal abstract bool GetEmpty();
        protected internal abstract int GetHeight();
        protected internal abstract void SetHeight(int Value);
        protected internal abstract int GetWidth();
        protected internal abstract void SetWidth(int Value);
        public abstract void SaveToStream(TStream Stream);

        protected internal virtual void Draw(TCanvas ACanvas, [In] TRect Rect)
        {
            throw new EInvalidGraphic("Drawing this graphic on a canvas is not supported");
        }

        public virtual void LoadFromStream(TStream Stream)
        {
            throw new EInvalidGraphic("Loading this graphic is not supported");
        }

        public virtual void LoadFromClipboardFormat(ushort AFormat, int AData, [HPALETTE] uint APalette)
        {
            throw new EInvalidGraphic("Unsupported clipboard format");
        }

        public virtual void SaveToClipboardFormat(ref ushort AFormat, ref int AData, [HPALETTE] ref uint APalette)
        {
            throw new EInvalidGraphic("Unsupported clipboard format");
        }

        public int Width
        {
            get { return GetWidth(); }
            set { SetWidth(value); }
        }

        public int Height
        {
            get { return GetHeight(); }
            set { SetHeight(value); }
        }

        public void SaveToFile(string FileName)
        {
            TMemoryStream Stream = new TMemoryStream();
            SaveToStream(Stream);
            System.IO.File.WriteAllBytes(FileName, Stream.ToArray());
        }

        public void Free()
        {
            TObjectHelper.Free(this);
        }

        public class TGraphicClass : TClass
        {
            public static TGraphicClass Instance = new TGraphicClass();

            public TGraphicClass()
            {
                FInstanceTypeHandle = typeof(TGraphic).TypeHandle;
            }
        }
    }

    /// <summary>
    /// A bitmap drawn in true colour. With a palette format (pf1bit, pf4bit, pf8bit) its pixels are
    /// read through the palette: ScanLine rows hold the index of the nearest palette entry.
    /// </summary>
    public class TBitmap : TGraphic, IDisposable
    {
        internal Bitmap FImage;
        private int FWidth, FHeight;
        private TPixelFormat FPixelFormat = TPixelFormat.pfDevice;
        private uint FPalette;
        internal uint[] FPaletteEntries = new uint[0];
        private TCanvas FCanvas;
        private IntPtr FScanLine;
        private int FScanLineSize;

        public TCanvas Canvas
        {
            get { return FCanvas ?? (FCanvas = new TCanvas(this)); }
        }

        public TPixelFormat PixelFormat
        {
            get { return FPixelFormat; }
            set { FPixelFormat = value; }
        }

        /// <summary>A palette handle from Windows.CreatePalette; its entries are 0x00BBGGRR.</summary>
        public uint Palette
        {
            get { return FPalette; }
            set
            {
                FPalette = value;
                FPaletteEntries = (uint[])((uint[])Windows.GetObject(value)).Clone();
            }
        }

        protected internal override bool GetEmpty()
        {
            return FImage == null;
        }

        protected internal override int GetWidth()
        {
            return FWidth;
        }

        protected internal override int GetHeight()
        {
            return FHeight;
        }

        protected internal override void SetWidth(int Value)
        {
            Resize(Value, FHeight);
        }

        protected internal override void SetHeight(int Value)
        {
            Resize(FWidth, Value);
        }

        /// <summary>New pixels are white; the old ones keep their place from the top left.</summary>
        private void Resize(int NewWidth, int NewHeight)
        {
            Bitmap Old = FImage;
            FWidth = NewWidth;
            FHeight = NewHeight;
            FImage = NewWidth > 0 && NewHeight > 0 ? new Bitmap(NewWidth, NewHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb) : null;
            if (FImage != null)
            {
                using (System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(FImage))
                {
                    G.Clear(Color.White);
                    if (Old != null)
                        G.DrawImageUnscaled(Old, 0, 0);
                }
            }
            if (Old != null)
                Old.Dispose();
        }

        /// <summary>A bitmap handle that Image.FromHbitmap accepts.</summary>
        public IntPtr Handle
        {
            get { return FImage == null ? IntPtr.Zero : FImage.GetHbitmap(); }
        }

        private int BitsPerPixel
        {
            get
            {
                switch (FPixelFormat)
                {
                    case TPixelFormat.pf1bit: return 1;
                    case TPixelFormat.pf4bit: return 4;
                    case TPixelFormat.pf8bit: return 8;
                    case TPixelFormat.pf24bit: return 24;
                    default: return 32;
                }
            }
        }

        private int RowSize
        {
            get { return (FWidth * BitsPerPixel + 31) / 32 * 4; }
        }

        /// <summary>The palette index whose colour is nearest to C.</summary>
        private int NearestEntry(Color C)
        {
            int Best = 0;
            long BestDistance = long.MaxValue;
            for (int I = 0; I < FPaletteEntries.Length; I++)
            {
                Color E = TCanvas.ToNet((TColor)FPaletteEntries[I]);
                long Distance = (long)(E.R - C.R) * (E.R - C.R) + (E.G - C.G) * (E.G - C.G) + (E.B - C.B) * (E.B - C.B);
                if (Distance < BestDistance)
                {
                    Best = I;
                    BestDistance = Distance;
                }
            }
            return Best;
        }

        /// <summary>
        /// ScanLine[Row], counted from the top: the row's pixels in the pixel format, as palette
        /// indices packed from the high bits for palette formats, else as blue, green, red bytes.
        /// The memory is the bitmap's own and is rewritten by the next call.
        /// </summary>
        public IntPtr this[int Row]
        {
            get
            {
                byte[] Line = new byte[RowSize];
                int[] Pixels = new int[FWidth];
                BitmapData Data = FImage.LockBits(new System.Drawing.Rectangle(0, Row, FWidth, 1), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                Marshal.Copy(Data.Scan0, Pixels, 0, FWidth);
                FImage.UnlockBits(Data);
                Dictionary<int, int> Indices = new Dictionary<int, int>();
                int Bits = BitsPerPixel;
                for (int X = 0; X < FWidth; X++)
                {
                    Color C = Color.FromArgb(Pixels[X]);
                    if (Bits <= 8)
                    {
                        if (!Indices.TryGetValue(Pixels[X], out int Index))
                            Indices[Pixels[X]] = Index = NearestEntry(C);
                        Line[X * Bits / 8] |= (byte)(Index << (8 - Bits - X * Bits % 8));
                    }
                    else
                    {
                        Line[X * Bits / 8] = C.B;
                        Line[X * Bits / 8 + 1] = C.G;
                        Line[X * Bits / 8 + 2] = C.R;
                    }
                }
                if (FScanLineSize < Line.Length)
                {
                    Marshal.FreeHGlobal(FScanLine);
                    FScanLine = Marshal.AllocHGlobal(Line.Length);
                    FScanLineSize = Line.Length;
                }
                Marshal.Copy(Line, 0, FScanLine, Line.Length);
                return FScanLine;
            }
        }

        public override void Assign(MarshalByRefObject Source)
        {
            TBitmap Bitmap = Source as TBitmap;
            if (Bitmap == null)
            {
                if (Source is TGraphic Graphic)
                    Graphic.AssignTo(this);
                else
                    base.Assign(Source);
                return;
            }
            Resize(0, 0);
            Resize(Bitmap.FWidth, Bitmap.FHeight);
            if (FImage != null)
                using (System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(FImage))
                    G.DrawImageUnscaled(Bitmap.FImage, 0, 0);
            FPixelFormat = Bitmap.FPixelFormat;
            FPalette = Bitmap.FPalette;
            FPaletteEntries = (uint[])Bitmap.FPaletteEntries.Clone();
        }

        /// <summary>
        /// Writes the bitmap as a BMP file: file header, info header, the palette as RGBQUADs for
        /// palette formats, then the rows from the bottom up.
        /// </summary>
        public override void SaveToStream(TStream Stream)
        {
            int Colours = BitsPerPixel <= 8 ? 1 << BitsPerPixel : 0;
            int Offset = 54 + 4 * Colours;
            System.IO.MemoryStream Data = new System.IO.MemoryStream();
            System.IO.BinaryWriter Writer = new System.IO.BinaryWriter(Data);
            Writer.Write((ushort)0x4D42);
            Writer.Write(Offset + RowSize * FHeight);
            Writer.Write(0);
            Writer.Write(Offset);
            Writer.Write(40);
            Writer.Write(FWidth);
            Writer.Write(FHeight);
            Writer.Write((ushort)1);
            Writer.Write((ushort)BitsPerPixel);
            Writer.Write(0);
            Writer.Write(RowSize * FHeight);
            Writer.Write(3780);
            Writer.Write(3780);
            Writer.Write(Colours);
            Writer.Write(0);
            for (int I = 0; I < Colours; I++)
            {
                Color E = TCanvas.ToNet((TColor)(I < FPaletteEntries.Length ? FPaletteEntries[I] : 0));
                Writer.Write(new byte[] { E.B, E.G, E.R, 0 });
            }
            byte[] Line = new byte[RowSize];
            for (int Row = FHeight - 1; Row >= 0; Row--)
            {
                Marshal.Copy(this[Row], Line, 0, Line.Length);
                Writer.Write(Line);
            }
            Writer.Flush();
            Stream.Write(Data.ToArray(), (int)Data.Length);
        }

        public virtual void Dispose()
        {
            Resize(0, 0);
            Marshal.FreeHGlobal(FScanLine);
            FScanLine = IntPtr.Zero;
            FScanLineSize = 0;
            if (FCanvas != null)
                FCanvas.ReleaseHandle();
        }
    }
}

namespace Borland.Vcl.Units
{
    public sealed class Graphics
    {
        public const TColor clBlack = (TColor)0;

        /// <summary>
        /// Reads a colour written as an integer, for example $00BBGGRR; other text throws
        /// EConvertError.
        /// </summary>
        public static TColor StringToColor(string S)
        {
            return (TColor)SysUtils.StrToInt(S);
        }
    }
}
