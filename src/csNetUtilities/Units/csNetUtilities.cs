/*
 * Converts colours between VCL TColor, System.Drawing.Color and six-digit hex strings. It also
 * copies a .NET Font's settings into a VCL TFont, rounds floating values to whole numbers with a
 * chosen tie rule, and reads the text after the last '=' of a string-list line. The static
 * constructor first runs the class constructors of the Delphi runtime and VCL units, then calls an
 * empty Initialization. A TColor keeps red in the low byte, then green, then blue. Both string
 * parsers rebuild the hex pairs in that order as a "$00BBGGRR" literal for StringToColor. Any
 * exception during parsing becomes black.
 */
using Borland.Vcl.Units;
using Borland.Vcl;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using static Borland.Vcl.Units.Graphics;
using static Borland.Vcl.Units.SysUtils;
using static Borland.Vcl.TFontStyles;
using static Borland.Vcl.Units.Windows;
using static Borland.Vcl.Units.Classes;
using static Borland.Vcl.Units.Math;
using static Borland.Vcl.TReplaceFlags;

namespace csNetUtilities.Units
{
    public sealed class csNetUtilities
    {
        static csNetUtilities()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Graphics).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(SysUtils).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Classes).TypeHandle);
            Initialization();
        }

        /// <summary>
        /// The byte casts keep bits 0–7, 8–15 and 16–23 and drop the top byte. For example,
        /// $00336699 gives R=0x99, G=0x66, B=0x33. FromArgb with three values leaves alpha at 255.
        /// </summary>
        public static System.Drawing.Color DelphiColourToNetColour(TColor Colour)
        {
            return System.Drawing.Color.FromArgb((byte)(Colour), (byte)((int)Colour >> 8), (byte)((int)Colour >> 16));
        }

        /// <summary>
        /// Alpha is dropped, because Windows.RGB packs only red, green and blue.
        /// </summary>
        public static TColor NetColourToDelphiColour(System.Drawing.Color Colour)
        {
            return (TColor)(Windows.RGB(Colour.R, Colour.G, Colour.B));
        }

        /// <summary>
        /// Produces RRGGBB with two hex digits per channel and no prefix. For example, R=255, G=0,
        /// B=16 gives "FF0010", which StringToDelphiColour can read back.
        /// </summary>
        public static string NetColourToString(System.Drawing.Color Colour)
        {
            var HexRed = IntToHex(Colour.R, 2);
            var HexGreen = IntToHex(Colour.G, 2);
            var HexBlue = IntToHex(Colour.B, 2);
            return HexRed + HexGreen + HexBlue;
        }

        /// <summary>
        /// Orientation is reset and each of the four style flags is set or cleared to match
        /// NetFont. A flag left over from AFont's earlier state is therefore never kept.
        /// System.Math.Round rounds halves to even, so 10.5 pt becomes 10 and 11.5 pt becomes 12.
        /// </summary>
        public static void NetFontToDelphiFont(TFont AFont, System.Drawing.Font NetFont)
        {
            AFont.Orientation = 0;
            AFont.Name = NetFont.Name;
            AFont.Size = (int)(System.Math.Round(NetFont.SizeInPoints));
            if (NetFont.Bold)
            {
                AFont.Style = AFont.Style | TFontStyles.fsBold;
            }
            else
            {
                AFont.Style = AFont.Style & ~fsBold;
            }
            if (NetFont.Underline)
            {
                AFont.Style = AFont.Style | TFontStyles.fsUnderline;
            }
            else
            {
                AFont.Style = AFont.Style & ~fsUnderline;
            }
            if (NetFont.Italic)
            {
                AFont.Style = AFont.Style | TFontStyles.fsItalic;
            }
            else
            {
                AFont.Style = AFont.Style & ~fsItalic;
            }
            if (NetFont.Strikeout)
            {
                AFont.Style = AFont.Style | TFontStyles.fsStrikeOut;
            }
            else
            {
                AFont.Style = AFont.Style & ~fsStrikeOut;
            }
        }

        /// <summary>
        /// Copy is 1-based, so Copy(Colour, 2, Length - 1) drops only the first character;
        /// "#ff0033" becomes "ff0033". A one-character string keeps its first character. Afterwards
        /// every 'o' or 'O' becomes '0', so "$ffoo33" ends up as "ff0033".
        /// </summary>
        public static string RemoveHash(string Colour)
        {
            string Result = Colour;
            if ((Colour?.Length ?? 0) > 1)
            {
                if (Colour[0] == '#' || Colour[0] == '$')
                {
                    Result = Borland.Delphi.Units.System.Copy(Colour, 2, Colour.Length - 1);
                }
            }
            Result = StringReplace(Result, "o", "0", rfReplaceAll | rfIgnoreCase);
            return Result;
        }

        /// <summary>
        /// Whole values are returned unchanged. Other values are truncated toward zero and the
        /// fraction is compared with .5. With RoundUp, an exact half goes up (2.5 gives 3); without
        /// it, only fractions above .5 go up (2.5 gives 2, 2.6 gives 3). Negatives use the
        /// truncated part, so -2.5 gives -2 either way.
        /// </summary>
        public static long RoundUpDown(float X, bool RoundUp)
        {
            int IntX;
            long Result;
            var I = Borland.Delphi.Units.System.Trunc(X);
            // A value equal to its own truncation is already whole, and Trunc returns it as a long
            // without passing through the int IntX.
            if (X == (double)(I))
            {
                Result = Borland.Delphi.Units.System.Trunc(X);
            }
            else
            {
                IntX = (int)(Borland.Delphi.Units.System.Trunc(X));
                if (RoundUp)
                {
                    if (X >= (IntX + 0.5))
                    {
                        Result = IntX + 1;
                    }
                    else
                    {
                        Result = IntX;
                    }
                }
                else if (X > (IntX + 0.5))
                {
                    Result = IntX + 1;
                }
                else
                {
                    Result = IntX;
                }
            }
            return Result;
        }

        /// <summary>
        /// Same tie rules as the float overload, applied to a double.
        /// </summary>
        public static long RoundUpDown(double X, bool RoundUp)
        {
            int IntX;
            long Result;
            var I = Borland.Delphi.Units.System.Trunc(X);
            if (X == (double)(I))
            {
                Result = Borland.Delphi.Units.System.Trunc(X);
            }
            else
            {
                IntX = (int)(Borland.Delphi.Units.System.Trunc(X));
                if (RoundUp)
                {
                    if (X >= (IntX + 0.5))
                    {
                        Result = IntX + 1;
                    }
                    else
                    {
                        Result = IntX;
                    }
                }
                else if (X > (IntX + 0.5))
                {
                    Result = IntX + 1;
                }
                else
                {
                    Result = IntX;
                }
            }
            return Result;
        }

        /// <summary>
        /// Same tie rules again, for a value marked Extended.
        /// </summary>
        public static long RoundUpDownExtended([Extended]double X, bool RoundUp)
        {
            int IntX;
            long Result;
            var I = Borland.Delphi.Units.System.Trunc(X);
            if (X == (double)(I))
            {
                Result = Borland.Delphi.Units.System.Trunc(X);
            }
            else
            {
                IntX = (int)(Borland.Delphi.Units.System.Trunc(X));
                if (RoundUp)
                {
                    if (X >= (IntX + 0.5))
                    {
                        Result = IntX + 1;
                    }
                    else
                    {
                        Result = IntX;
                    }
                }
                else if (X > (IntX + 0.5))
                {
                    Result = IntX + 1;
                }
                else
                {
                    Result = IntX;
                }
            }
            return Result;
        }

        /// <summary>
        /// Copy clamps to the string, so each piece may be short or empty. For "ff8000", R="ff",
        /// G="80" and B="00" build "$000080ff", which puts red in the low byte. ExceptObject holds
        /// the exception only while the black fallback is chosen.
        /// </summary>
        public static TColor StringToDelphiColour(string Colour)
        {
            TColor Result;
            Colour = RemoveHash(Colour);
            try
            {
                string R = Borland.Delphi.Units.System.Copy(Colour, 1, 2);
                string G = Borland.Delphi.Units.System.Copy(Colour, 3, 2);
                string B = Borland.Delphi.Units.System.Copy(Colour, 5, 2);
                Result = StringToColor("$00" + B + G + R);
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.ExceptObject = E;
                Result = clBlack;
                Borland.Delphi.Units.System.ExceptObject = null;
            }
            return Result;
        }

        /// <summary>
        /// Unlike StringToDelphiColour, this does not call RemoveHash, so the pairs are read from
        /// the very first character. The TColor built from "$00BBGGRR" is then split back into
        /// bytes, with red taken from the low byte.
        /// </summary>
        public static System.Drawing.Color StringToNetColour(string Colour)
        {
            TColor DelphiColour;
            byte red, green, blue;
            System.Drawing.Color Result;
            try
            {
                string R = Borland.Delphi.Units.System.Copy(Colour, 1, 2);
                string G = Borland.Delphi.Units.System.Copy(Colour, 3, 2);
                string B = Borland.Delphi.Units.System.Copy(Colour, 5, 2);
                DelphiColour = StringToColor("$00" + B + G + R);
                red = (byte)((int)DelphiColour & 0xFF);
                green = (byte)((int)DelphiColour >> 8 & 0xFF);
                blue = (byte)((int)DelphiColour >> 16 & 0xFF);
                Result = System.Drawing.Color.FromArgb(red, green, blue);
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.ExceptObject = E;
                Result = System.Drawing.Color.Black;
                Borland.Delphi.Units.System.ExceptObject = null;
            }
            return Result;
        }

        /// <summary>
        /// LastDelimiter gives the 1-based position of the last '=', or 0 when there is none. pos
        /// therefore points at the first character after it, and the length runs to the end of the
        /// line. For "a=b=c", the delimiter is at 4 and pos is 5, giving "c". A line without '=' is
        /// returned whole.
        /// </summary>
        public static string GetListValue([In] TStringList StringList, int Index)
        {
            int pos = LastDelimiter("=", StringList.get_Strings(Index)) + 1;
            string Line = StringList.get_Strings(Index);
            return Borland.Delphi.Units.System.Copy(Line, pos, (Line?.Length ?? 0) - pos + 1);
        }

        public static void Initialization()
        {
        }

        private static class UnitTypes
        {
            private static byte[] ByteArray;
        }
    }
}
