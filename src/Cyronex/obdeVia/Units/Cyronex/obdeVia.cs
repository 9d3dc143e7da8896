using Borland.Vcl.Units;
using Borland.Vcl;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using static Borland.Vcl.Units.SysUtils;
using static Borland.Vcl.Units.Classes;

namespace Cyronex.obdeVia.Units.Cyronex
{
    public sealed class obdeVia
    {
        static obdeVia()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(SysUtils).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Classes).TypeHandle);
            // global:: is required here. Without it, obdeVia would bind to the
            // enclosing Cyronex.obdeVia namespace rather than the class of that name.
            RuntimeHelpers.RunClassConstructor(typeof(global::obdeVia.Units.obdeVia).TypeHandle);
            Initialization();
        }

        public static void Initialization()
        {
        }
    }
}
