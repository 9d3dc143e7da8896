/*
 * Defines an exception with public fields for a short message, file name and line number, and a
 * nested metaclass whose static Instance builds the exception through virtual Create overloads.
 * Static constructors force the System unit's and the exception's type initialization first.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Borland.Delphi
{
  [TUnitName("Borland.Delphi.System")]
  public class EAssertionFailed : Exception
  {
    public string ShortMessage;
    public string Filename;
    public int LineNumber;

    static EAssertionFailed()
    {
      // Running the System unit's class constructor ensures its static setup has completed before
      // this type is used.
      RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
    }

    public EAssertionFailed()
    {
    }

    public EAssertionFailed(string message) : base( message)
    {
    }

    public EAssertionFailed(string message, Exception innerException) : base( message, innerException)
    {
    }

    [ComVisible(false), CLSCompliant(false)]
    public class MetaEAssertionFailed : TClass
    {
      public static MetaEAssertionFailed Instance;
      
      public MetaEAssertionFailed()
      {
        // Records which type this metaclass describes.
        FInstanceTypeHandle = typeof(EAssertionFailed).TypeHandle;
      }

      static MetaEAssertionFailed()
      {
        // Instance is assigned before EAssertionFailed's initializer is forced to run.
        Instance = new MetaEAssertionFailed();
        RuntimeHelpers.RunClassConstructor(typeof(EAssertionFailed).TypeHandle);
      }

      /// <summary>
      /// These overloads are virtual, so subclasses can override them to return another type.
      /// </summary>
      public virtual object Create()
      {
        return new EAssertionFailed();
      }

      public virtual object Create(string message)
      {
        return new EAssertionFailed(message);
      }

      public virtual object Create(string message, Exception innerException)
      {
        return new EAssertionFailed(message, innerException);
      }
    }
  }
}
