/*
 * Holds a fixed palette of hex colour strings, and a static constructor that initialises the
 * Delphi runtime, VCL units, csNetUtilities and gifoutput before calling an empty Initialization.
 * Each palette entry is six lowercase hex digits in red, green, blue order with no '#' or '$'.
 * This is the form that csNetUtilities' StringToDelphiColour and StringToNetColour split into
 * pairs. UnitTypes declares one static field for each graph-related type, each named after its own
 * type.
 */
using Borland.Vcl.Units;
using Borland.Vcl;
using System;
using System.Runtime.CompilerServices;
using gifoutput.Units;
using Borland.Delphi;
using static Borland.Vcl.Units.Math;
using static Borland.Vcl.Units.StrUtils;
using static Borland.Vcl.TFontStyles;
using static Borland.Vcl.Units.Windows;
using static Borland.Vcl.Units.Classes;
using static Borland.Vcl.Units.SysUtils;
using static Borland.Vcl.TReplaceFlags;

namespace drawgraphnet.Units
{
    public sealed class drawgraphnet
    {
        /// <summary>
        /// The listed class constructors run in this order before Initialization. The two helper
        /// units come last and, in turn, initialise their own dependencies.
        /// </summary>
        static drawgraphnet()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Graphics).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Classes).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(SysUtils).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Math).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(StrUtils).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Types).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(csNetUtilities.Units.csNetUtilities).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(gifoutput.Units.gifoutput).TypeHandle);
            Initialization();
        }

        /// <summary>
        /// readonly fixes only the array reference; code inside the assembly can still overwrite
        /// single entries. Entries can go straight to StringToDelphiColour without RemoveHash doing
        /// any work beyond replacing 'o'.
        /// </summary>
        internal static readonly string[] ColourArray = new string[]{
		"990033",
		"ff3366",
		"cc0033",
		"ff0033",
		"ff9999",
		"cc3366",
		"ffccff",
		"cc6699",
		"993366",
		"660033",
		"cc3399",
		"ff99cc",
		"ff66cc",
		"ff99ff",
		"ff6699",
		"cc0066",
		"ff0066",
		"ff3399",
		"ff0099",
		"ff33cc",
		"ff00cc",
		"ff66ff",
		"ff33ff",
		"ff00ff",
		"cc0099",
		"990066",
		"cc66cc",
		"cc33cc",
		"cc99ff",
		"cc66ff",
		"cc33ff",
		"993399",
		"cc00cc",
		"cc00ff",
		"9900cc",
		"990099",
		"cc99cc",
		"996699",
		"663366",
		"660099",
		"9933cc",
		"660066",
		"9900ff",
		"9933ff",
		"9966cc",
		"330033",
		"663399",
		"6633cc",
		"6600cc",
		"9966ff",
		"330066",
		"6600ff",
		"6633ff",
		"ccccff",
		"9999ff",
		"9999cc",
		"6666cc",
		"6666ff",
		"666699",
		"333366",
		"333399",
		"330099",
		"3300cc",
		"3300ff",
		"3333ff",
		"3333cc",
		"0066ff",
		"0033ff",
		"3366ff",
		"3366cc",
		"000066",
		"000033",
		"0000ff",
		"000099",
		"0033cc",
		"0000cc",
		"336699",
		"0066cc",
		"99ccff",
		"6699ff",
		"003366",
		"6699cc",
		"006699",
		"3399cc",
		"0099cc",
		"66ccff",
		"3399ff",
		"003399",
		"0099ff",
		"33ccff",
		"00ccff",
		"99ffff",
		"66ffff",
		"33ffff",
		"00ffff",
		"00cccc",
		"009999",
		"669999",
		"99cccc",
		"ccffff",
		"33cccc",
		"66cccc",
		"339999",
		"336666",
		"006666",
		"003333",
		"00ffcc",
		"33ffcc",
		"33cc99",
		"00cc99",
		"66ffcc",
		"99ffcc",
		"00ff99",
		"339966",
		"006633",
		"336633",
		"669966",
		"66cc66",
		"99ff99",
		"66ff66",
		"339933",
		"99cc99",
		"66ff99",
		"33ff99",
		"33cc66",
		"00cc66",
		"66cc99",
		"009966",
		"009933",
		"33ff66",
		"00ff66",
		"ccffcc",
		"ccff99",
		"99ff66",
		"99ff33",
		"00ff33",
		"33ff33",
		"00cc33",
		"33cc33",
		"66ff33",
		"00ff00",
		"66cc33",
		"006600",
		"003300",
		"009900",
		"33ff00",
		"66ff00",
		"99ff00",
		"66cc00",
		"00cc00",
		"33cc00",
		"339900",
		"99cc66",
		"669933",
		"99cc33",
		"336600",
		"669900",
		"99cc00",
		"ccff66",
		"ccff33",
		"ccff00",
		"999900",
		"cccc00",
		"cccc33",
		"333300",
		"666600",
		"999933",
		"cccc66",
		"666633",
		"999966",
		"cccc99",
		"ffffcc",
		"ffff99",
		"ffff66",
		"ffff33",
		"ffff00",
		"ffcc00",
		"ffcc66",
		"ffcc33",
		"cc9933",
		"996600",
		"cc9900",
		"ff9900",
		"cc6600",
		"993300",
		"cc6633",
		"663300",
		"ff9966",
		"ff6633",
		"ff9933",
		"ff6600",
		"cc3300",
		"996633",
		"330000",
		"663333",
		"996666",
		"cc9999",
		"993333",
		"cc6666",
		"ffcccc",
		"ff3333",
		"cc3333",
		"ff6666",
		"660000",
		"990000",
		"cc0000",
		"ff0000",
		"ff3300",
		"cc9966",
		"ffcc99",
		"cccccc",
	};

        public static void Initialization()
        {
        }

        /// <summary>
        /// One static field per type, each declared with the type of the same name.
        /// </summary>
        private static class UnitTypes
        {
            private static TGraphType TGraphType;
            private static TPointStyle TPointStyle;
            private static TTextAlign TTextAlign;
            private static TStackedTextAlign TStackedTextAlign;
            private static TDateTimeFormat TDateTimeFormat;
            private static TTextItem TTextItem;
            private static DrawGraph DrawGraph;
        }
    }
}
