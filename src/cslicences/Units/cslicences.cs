/*
 * A static constructor runs the Borland.Delphi System unit's class constructor, then calls the
 * empty Initialization method.
 */
using cslicences.Units;

namespace cslicences.Units {

    public sealed class cslicences {
        static cslicences() {
            // The System type initializer runs first, so its static setup is complete before
            // Initialization runs.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Delphi.Units.System).TypeHandle);
            Initialization();
        }
        public static void Initialization() {
        }

        private static class UnitTypes {
            private static csLicenseProvider csLicenseProvider;
            private static csLicense csLicense;
            private static csASPNetGraphLicenseProvider csASPNetGraphLicenseProvider;
        }
    }
}
