// Stand-in for Borland's VCL for .NET SysUtils, StrUtils, Math and Types units, written from this
// project's callers; it holds only the members they use. Numbers and dates follow the current
// culture, as Delphi's format settings follow the system locale.
using System;
using System.Globalization;
using System.Text;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Delphi's ffExponent takes Digits as the least number of exponent digits, but this stub
    /// ignores Digits there and always gives the three-digit .NET exponent. Delphi's ffFixed,
    /// ffNumber and ffCurrency switch to scientific form once the integer part has more digits than
    /// Precision, but this stub ignores Precision for those three.
    /// </summary>
    [Flags]
    public enum TReplaceFlags
    {
        rfReplaceAll = 1,
        rfIgnoreCase = 2
    }

    public enum TFloatFormat
    {
        ffGeneral,
        ffExponent,
        ffFixed,
        ffNumber,
        ffCurrency
    }
}

namespace Borland.Vcl.Units
{
    public sealed class SysUtils
    {
        public static string ThousandSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
        public static string ShortDateFormat = ToDelphiFormat(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        public static string LongTimeFormat = ToDelphiFormat(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);

        /// <summary>
        /// Turns a .NET date pattern into Delphi's letters: M month, m minute as n, H hour as h,
        /// tt as ampm.
        /// </summary>
        private static string ToDelphiFormat(string Pattern)
        {
            StringBuilder Result = new StringBuilder();
            foreach (char C in Pattern.Replace("tt", "t"))
                Result.Append(C == 'M' ? "m" : C == 'm' ? "n" : C == 'H' ? "h" : C == 't' ? "ampm" : C.ToString());
            return Result.ToString();
        }

        public static int CompareStr(string S1, string S2)
        {
            return string.CompareOrdinal(S1 ?? "", S2 ?? "");
        }

        public static double StrToFloat(string S)
        {
            double Result;
            if (double.TryParse(S, NumberStyles.Float, CultureInfo.CurrentCulture, out Result) && !double.IsNaN(Result) && !double.IsInfinity(Result))
                return Result;
            throw new EConvertError("'" + S + "' is not a valid floating point value");
        }

        /// <summary>A decimal integer, or hexadecimal after '$' or '0x'.</summary>
        public static int StrToInt(string S)
        {
            string T = (S ?? "").Trim();
            bool Negative = T.StartsWith("-");
            string Digits = T.TrimStart('-', '+');
            uint Hex;
            int Result;
            if (Digits.StartsWith("$") && uint.TryParse(Digits.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out Hex)
                || Digits.StartsWith("0x", StringComparison.OrdinalIgnoreCase) && uint.TryParse(Digits.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out Hex))
                return Negative ? -(int)Hex : (int)Hex;
            if (int.TryParse(T, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out Result))
                return Result;
            throw new EConvertError("'" + S + "' is not a valid integer value");
        }

        public static string IntToHex(int Value, int Digits)
        {
            return Value.ToString("X" + Digits);
        }

        /// <summary>
        /// ffGeneral gives the shortest text with up to Precision significant digits; ffExponent
        /// Precision digits in scientific form; ffFixed, ffNumber and ffCurrency Digits decimals.
        /// </summary>
        public static string FloatToStrF(double Value, TFloatFormat Format, int Precision, int Digits)
        {
            switch (Format)
            {
                // Precision counts all significant digits, but "E" counts only the decimals after
                // the first, hence the minus one: Precision 4 gives "E3", as in 1.235E+003.
                case TFloatFormat.ffExponent: return Value.ToString("E" + (Precision - 1), CultureInfo.CurrentCulture);
                case TFloatFormat.ffFixed: return Value.ToString("F" + Digits, CultureInfo.CurrentCulture);
                case TFloatFormat.ffNumber: return Value.ToString("N" + Digits, CultureInfo.CurrentCulture);
                case TFloatFormat.ffCurrency: return Value.ToString("C" + Digits, CultureInfo.CurrentCulture);
                default: return Value.ToString("G" + Precision, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Formats by a picture of 0 and # digits, '.', ',' for thousands and quoted text; the
        /// last digit is rounded half away from zero.
        /// </summary>
        public static string FormatFloat(string Format, double Value)
        {
            return Value.ToString(Format, CultureInfo.CurrentCulture);
        }

        public static string StringReplace(string S, string OldPattern, string NewPattern, TReplaceFlags Flags)
        {
            if (string.IsNullOrEmpty(S) || string.IsNullOrEmpty(OldPattern))
                return S ?? "";
            StringComparison Comparison = (Flags & TReplaceFlags.rfIgnoreCase) != 0 ? StringComparison.CurrentCultureIgnoreCase : StringComparison.Ordinal;
            StringBuilder Result = new StringBuilder();
            int From = 0;
            int At;
            while ((At = S.IndexOf(OldPattern, From, Comparison)) >= 0)
            {
                Result.Append(S, From, At - From).Append(NewPattern);
                From = At + OldPattern.Length;
                if ((Flags & TReplaceFlags.rfReplaceAll) == 0)
                    break;
            }
            return Result.Append(S, From, S.Length - From).ToString();
        }

        /// <summary>The 1-based position of the last character of S that is in Delimiters, or 0.</summary>
        public static int LastDelimiter(string Delimiters, string S)
        {
            return (S ?? "").LastIndexOfAny(Delimiters.ToCharArray()) + 1;
        }

        /// <summary>The date in ShortDateFormat, then the time in LongTimeFormat unless it is midnight.</summary>
        public static string DateTimeToStr(TDateTime DateTime)
        {
            string Result = null;
            DateTimeToString(ref Result, "c", DateTime);
            return Result;
        }

        /// <summary>
        /// Formats by Delphi's date letters: d, dd, ddd, dddd, ddddd (ShortDateFormat); m, mm,
        /// mmm, mmmm (minutes right after h); yy, yyyy; h, hh; n, nn; s, ss; z, zzz; am/pm, a/p,
        /// ampm; c; / and :; quoted text.
        /// </summary>
        public static void DateTimeToString(ref string Result, string Format, TDateTime DateTime)
        {
            DateTime D = DateTime.ToDateTime();
            DateTimeFormatInfo Info = CultureInfo.CurrentCulture.DateTimeFormat;
            string F = Format ?? "";
            string Lower = F.ToLowerInvariant();
            bool TwelveHour = Lower.Contains("am/pm") || Lower.Contains("a/p") || Lower.Contains("ampm");
            bool AfterHour = false;
            StringBuilder S = new StringBuilder();
            int I = 0;
            while (I < F.Length)
            {
                char C = char.ToLowerInvariant(F[I]);
                // A run of six or more d gives the short date here, where Delphi's dddddd gives
                // LongDateFormat. A t or tt is copied as plain text here, where Delphi gives
                // ShortTimeFormat and LongTimeFormat.
                int N = 1;
                while (I + N < F.Length && char.ToLowerInvariant(F[I + N]) == C)
                    N++;
                if (C == '"' || C == '\'')
                {
                    int Close = F.IndexOf(F[I], I + 1);
                    Close = Close < 0 ? F.Length : Close;
                    S.Append(F, I + 1, Close - I - 1);
                    I = Close + 1;
                    continue;
                }
                bool WasAfterHour = AfterHour;
                AfterHour = AfterHour && (C == '/' || C == ':' || C == ' ');
                if (C == 'a' && (Lower.IndexOf("am/pm", I) == I || Lower.IndexOf("a/p", I) == I || Lower.IndexOf("ampm", I) == I))
                {
                    N = Lower.IndexOf("am/pm", I) == I ? 5 : Lower.IndexOf("a/p", I) == I ? 3 : 4;
                    string Text = N == 4 ? (D.Hour < 12 ? Info.AMDesignator : Info.PMDesignator) : F.Substring(I, N).Split('/')[D.Hour < 12 ? 0 : 1];
                    S.Append(Text);
                }
                else if (C == 'y')
                    S.Append(N <= 2 ? (D.Year % 100).ToString("00") : D.Year.ToString("0000"));
                else if (C == 'm' && !WasAfterHour)
                    S.Append(N == 1 ? D.Month.ToString() : N == 2 ? D.Month.ToString("00") : N == 3 ? Info.GetAbbreviatedMonthName(D.Month) : Info.GetMonthName(D.Month));
                else if (C == 'm' || C == 'n')
                    S.Append(N == 1 ? D.Minute.ToString() : D.Minute.ToString("00"));
                else if (C == 'd')
                    S.Append(N == 1 ? D.Day.ToString() : N == 2 ? D.Day.ToString("00") : N == 3 ? Info.GetAbbreviatedDayName(D.DayOfWeek)
                        : N == 4 ? Info.GetDayName(D.DayOfWeek) : Formatted(ShortDateFormat, D));
                else if (C == 'h')
                {
                    int Hour = TwelveHour ? (D.Hour + 11) % 12 + 1 : D.Hour;
                    S.Append(N == 1 ? Hour.ToString() : Hour.ToString("00"));
                    AfterHour = true;
                }
                else if (C == 's')
                    S.Append(N == 1 ? D.Second.ToString() : D.Second.ToString("00"));
                else if (C == 'z')
                    S.Append(N == 1 ? D.Millisecond.ToString() : D.Millisecond.ToString("000"));
                else if (C == 'c')
                    S.Append(Formatted(ShortDateFormat, D)).Append(D.TimeOfDay.Ticks == 0 ? "" : " " + Formatted(LongTimeFormat, D));
                else if (C == '/')
                    S.Append(Info.DateSeparator);
                else if (C == ':')
                    S.Append(Info.TimeSeparator);
                else
                    S.Append(F, I, N);
                I += N;
            }
            Result = S.ToString();
        }

        private static string Formatted(string Format, DateTime D)
        {
            string Result = null;
            DateTimeToString(ref Result, Format, D.ToOADate());
            return Result;
        }
    }

    public sealed class StrUtils
    {
        public static string LeftStr(string S, int Count)
        {
            return Borland.Delphi.Units.System.Copy(S, 1, Count);
        }
    }

    public sealed class Math
    {
    }

    public sealed class Types
    {
        public static TPoint Point(int X, int Y)
        {
            TPoint Result;
            Result.X = X;
            Result.Y = Y;
            return Result;
        }
    }
}
