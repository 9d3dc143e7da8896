/*
 * Static class whose constructor initialises the Delphi runtime, csNetUtilities, drawgraphnet,
 * cslicences and Graphics, in that order, before an empty Initialization runs. Cyronex.obdeVia
 * starts this constructor from its own. UnitTypes declares a single GraphClass field.
 */
using Borland.Vcl.Units;
using Borland.Vcl;
using System.Runtime.CompilerServices;
using drawgraphnet.Units;
using static Borland.Vcl.Units.Graphics;
using Borland.Delphi;
using static Borland.Vcl.Units.StrUtils;
using static Borland.Vcl.Units.Classes;

namespace obdeVia.Units
{
    public sealed class obdeVia
    {
        static obdeVia()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(csNetUtilities.Units.csNetUtilities).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(drawgraphnet.Units.drawgraphnet).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(cslicences.Units.cslicences).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Graphics).TypeHandle);
            Initialization();
        }

        public static void Initialization()
        {
        }

        private static class UnitTypes
        {
            private static GraphClass GraphClass;
        }
    }
}
