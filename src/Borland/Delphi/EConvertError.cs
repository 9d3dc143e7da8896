/*
 * An exception type whose three constructors pass an optional message and inner exception straight
 * to Exception, plus a nested metaclass whose shared Instance builds new ones through virtual
 * Create overloads. Each static constructor forces another type's class constructor to run first.
 */
using System;

namespace Borland.Delphi
{
    [TUnitName("Borland.Delphi.System")]
    public class EConvertError : Exception
    {
        static EConvertError()
        {
            // RunClassConstructor runs the Units.System type initializer if it has not already
            // run, so that type is set up before this exception is first used.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
        }

        public EConvertError()
        { }

        public EConvertError(string message) : base(message)
        { }

        public EConvertError(string message, Exception innerException) : base(message, innerException)
        { }

        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public class MetaEConvertError : Borland.Delphi.TClass
        {
            public static Borland.Delphi.EConvertError.MetaEConvertError Instance;

            public MetaEConvertError()
            {
                // Records the exception's type handle in the inherited FInstanceTypeHandle field.
                FInstanceTypeHandle = typeof(Borland.Delphi.EConvertError).TypeHandle;
            }

            static MetaEConvertError()
            {
                // The shared Instance is assigned before the exception's class constructor is
                // forced.
                Instance = new Borland.Delphi.EConvertError.MetaEConvertError();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.EConvertError).TypeHandle);
            }

            /// <summary>
            /// Each Create overload returns a new EConvertError typed as object, using the
            /// constructor with matching parameters.
            /// </summary>
            public virtual object Create()
            {
                return new Borland.Delphi.EConvertError();
            }

            public virtual object Create(string message)
            {
                return new Borland.Delphi.EConvertError(message);
            }

            public virtual object Create(string message, System.Exception innerException)
            {
                return new Borland.Delphi.EConvertError(message, innerException);
            }

        } /* End of class MetaEConvertError */

    } /* End of class EConvertError */

}
