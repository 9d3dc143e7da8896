/*
 * Plain struct holding counters, two doubles and a string; LayoutKind.Auto lets the runtime choose
 * the field order.
 */
namespace Borland.Delphi
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Auto)]
    internal struct NumberParseFrame
    {
        public int I;
        public int Len;
        public int K;
        public double LDouble;
        public string S;
        public int Digit;
        public double LResult;
    }
}
