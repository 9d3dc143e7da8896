// Stand-in for Borland's VCL for .NET Windows unit (the GDI calls and records), written from this
// project's callers; it holds only the members they use. A device context is a TCanvas's Handle,
// and fonts and palettes are logical objects kept in a handle table.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Borland.Vcl
{
    [StructLayout(LayoutKind.Sequential)]
    public struct TPoint
    {
        public int X;
        public int Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>A logical font; escapement and orientation are in tenths of a degree.</summary>
    public struct tagLOGFONT
    {
        public int lfHeight;
        public int lfEscapement;
        public int lfOrientation;
        public int lfWeight;
        public byte lfItalic;
        public byte lfUnderline;
        public byte lfStrikeOut;
        public string lfFaceName;
    }

    public struct tagTEXTMETRIC
    {
        public int tmHeight;
        public int tmAscent;
        public int tmDescent;
    }

    public struct tagRGBQUAD
    {
        public byte rgbBlue;
        public byte rgbGreen;
        public byte rgbRed;
        public byte rgbReserved;
    }

    /// <summary>A logical palette of up to 256 entries, each 0x00BBGGRR.</summary>
    public struct TMaxLogPalette
    {
        public ushort palVersion;
        public ushort palNumEntries;
        public uint[] palPalEntry;

        public void __Initialize__()
        {
            palPalEntry = new uint[256];
        }
    }
}

namespace Borland.Vcl.Units
{
    public sealed class Windows
    {
        public const int RASTERCAPS = 38;
        public const int RC_PALETTE = 0x100;
        private const int RC_BITBLT = 1, RC_DI_BITMAP = 0x80, RC_STRETCHBLT = 0x800;
        private const uint DT_CALCRECT = 1024;

        private static readonly Dictionary<uint, object> Objects = new Dictionary<uint, object>();
        private static uint LastHandle;

        public static uint RGB(byte R, byte G, byte B)
        {
            return (uint)(R | G << 8 | B << 16);
        }

        private static uint AddObject(object Value)
        {
            lock (Objects)
            {
                Objects[++LastHandle] = Value;
                return LastHandle;
            }
        }

        /// <summary>The object a handle stands for: a tagLOGFONT or an array of palette entries.</summary>
        internal static object GetObject(uint Handle)
        {
            lock (Objects)
                return Objects[Handle];
        }

        public static bool DeleteObject(uint Handle)
        {
            lock (Objects)
                return Objects.Remove(Handle);
        }

        public static uint CreateFontIndirect(ref tagLOGFONT LogFont)
        {
            return AddObject(LogFont);
        }

        public static uint CreatePalette(ref TMaxLogPalette LogPalette)
        {
            uint[] Entries = new uint[LogPalette.palNumEntries];
            Array.Copy(LogPalette.palPalEntry, Entries, Entries.Length);
            return AddObject(Entries);
        }

        /// <summary>Every device here is a true-colour display.</summary>
        public static int GetDeviceCaps(IntPtr DC, int Index)
        {
            return Index == RASTERCAPS ? RC_BITBLT | RC_DI_BITMAP | RC_STRETCHBLT : 0;
        }

        /// <summary>
        /// Copies Count entries from Start of the palette of the bitmap drawn on by DC into Colors,
        /// as RGBQUADs (blue in the low byte), and gives how many it copied.
        /// </summary>
        public static uint GetDIBColorTable(IntPtr DC, uint Start, uint Count, uint[] Colors)
        {
            uint[] Entries = TCanvas.FromHandle(DC).Bitmap.FPaletteEntries;
            uint Copied = 0;
            for (uint I = Start; I < Start + Count && I < Entries.Length; I++, Copied++)
                Colors[I - Start] = (Entries[I] & 0xFF) << 16 | (Entries[I] & 0xFF00) | (Entries[I] >> 16 & 0xFF);
            return Copied;
        }

        public static uint GetTextAlign(IntPtr DC)
        {
            return TCanvas.FromHandle(DC).FTextAlign;
        }

        /// <summary>
        /// Sets how TextOut and DrawText place text on their point: TA_RIGHT 2 or TA_CENTER 6,
        /// TA_BOTTOM 8 or TA_BASELINE 24, left and top by default. Gives the previous alignment.
        /// </summary>
        public static uint SetTextAlign(IntPtr DC, uint Align)
        {
            TCanvas Canvas = TCanvas.FromHandle(DC);
            uint Old = Canvas.FTextAlign;
            Canvas.FTextAlign = Align;
            return Old;
        }

        public static bool GetTextMetrics(IntPtr DC, out tagTEXTMETRIC Metrics)
        {
            TCanvas.FromHandle(DC).Font.Metrics(out Metrics.tmAscent, out Metrics.tmDescent);
            Metrics.tmHeight = Metrics.tmAscent + Metrics.tmDescent;
            return true;
        }

        /// <summary>
        /// With DT_CALCRECT, sets Rect's right and bottom to fit the text; otherwise writes the
        /// text at Rect's top left by the text alignment. Gives the text height.
        /// </summary>
        public static int DrawText(IntPtr DC, string S, int Count, ref TRect Rect, uint Format)
        {
            TCanvas Canvas = TCanvas.FromHandle(DC);
            if (Count >= 0 && S != null && Count < S.Length)
                S = S.Substring(0, Count);
            System.Drawing.Size Extent = Canvas.TextExtent(S);
            if ((Format & DT_CALCRECT) != 0)
            {
                Rect.Right = Rect.Left + Extent.Width;
                Rect.Bottom = Rect.Top + Extent.Height;
            }
            else
            {
                TPoint Saved = Canvas.PenPos;
                Canvas.TextOut(Rect.Left, Rect.Top, S);
                Canvas.PenPos = Saved;
            }
            return Extent.Height;
        }

        public static int DrawTextEx(IntPtr DC, string S, int Count, ref TRect Rect, uint Format, IntPtr Params)
        {
            return DrawText(DC, S, Count, ref Rect, Format);
        }
    }
}
