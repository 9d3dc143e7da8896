// Stand-in for Borland's Delphi for .NET runtime (Borland.Delphi and the System unit), written
// from this project's callers; it holds only the members they use.
using System;
using System.Reflection;

namespace Borland.Delphi
{
    /// <summary>
    /// Base of every metaclass: it names the class it describes and, where set, that class's parent
    /// metaclass.
    /// </summary>
    public class TClass
    {
        protected internal RuntimeTypeHandle FInstanceTypeHandle;
        protected internal TClass FClassParent;

        public TClass()
        {
        }

        internal Type InstanceType
        {
            get { return Type.GetTypeFromHandle(FInstanceTypeHandle); }
        }

        /// <summary>
        /// The metaclass of AType: the shared instance of its nested TClass subclass when it declares
        /// one, otherwise a plain metaclass holding its type handle.
        /// </summary>
        internal static TClass Of(Type AType)
        {
            foreach (Type Nested in AType.GetNestedTypes())
            {
                if (!typeof(TClass).IsAssignableFrom(Nested))
                    continue;
                foreach (FieldInfo Field in Nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (Field.FieldType == Nested && Field.GetValue(null) is TClass Meta && Meta.InstanceType == AType)
                        return Meta;
                }
            }
            TClass Result = new TClass();
            Result.FInstanceTypeHandle = AType.TypeHandle;
            return Result;
        }
    }

    /// <summary>
    /// The TObject methods that Delphi classes reach through a class helper.
    /// </summary>
    public static class TObjectHelper
    {
        public static void Free(object Self)
        {
            if (Self is IDisposable Disposable)
                Disposable.Dispose();
        }

        public static TClass ClassType(object Self)
        {
            return TClass.Of(Self.GetType());
        }

        public static string ClassName(TClass Self)
        {
            return Self.InstanceType.Name;
        }

        public static bool ClassNameIs(TClass Self, string Name)
        {
            return string.Equals(ClassName(Self), Name, StringComparison.OrdinalIgnoreCase);
        }

        public static TClass ClassParent(TClass Self)
        {
            if (Self.FClassParent != null)
                return Self.FClassParent;
            Type Parent = Self.InstanceType.BaseType;
            return Parent == null ? null : TClass.Of(Parent);
        }

        public static Type ClassInfo(TClass Self)
        {
            return Self.InstanceType;
        }

        public static bool InheritsFrom(TClass Self, TClass AClass)
        {
            return AClass != null && AClass.InstanceType.IsAssignableFrom(Self.InstanceType);
        }

        public static MemberInfo MethodAddress(TClass Self, string AName)
        {
            return Self.InstanceType.GetMethod(AName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase);
        }

        public static string MethodName(TClass Self, MemberInfo ACode)
        {
            return ACode == null ? "" : ACode.Name;
        }

        /// <summary>
        /// The object held in the instance field of that name, or null when there is none.
        /// </summary>
        public static object FieldAddress(object Self, string AName)
        {
            FieldInfo Field = Self.GetType().GetField(AName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return Field == null ? null : Field.GetValue(Self);
        }

        /// <summary>
        /// Hands the message to the method that handles its id. No class here declares message
        /// handlers, so every message reaches the default handler, which ignores it.
        /// </summary>
        public static void Dispatch(object Self, ref object Message)
        {
        }
    }

    /// <summary>
    /// Compares two strings the way Delphi's = does: nil and '' are the same string.
    /// </summary>
    public static class AnsiString
    {
        public static bool op_Equal(string Left, string Right)
        {
            return string.Equals(Left ?? "", Right ?? "", StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// A date and time held as days since 30 December 1899, the fraction being the time of day.
    /// </summary>
    public struct TDateTime
    {
        public double Value;

        public static implicit operator TDateTime(double Value)
        {
            TDateTime Result;
            Result.Value = Value;
            return Result;
        }

        public DateTime ToDateTime()
        {
            return DateTime.FromOADate(Value);
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TUnitNameAttribute : Attribute
    {
        public readonly string UnitName;

        public TUnitNameAttribute(string UnitName)
        {
            this.UnitName = UnitName;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TMethodAttribute : Attribute
    {
        public readonly uint Kind;

        public TMethodAttribute(uint Kind)
        {
            this.Kind = Kind;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TAliasTypeAttribute : Attribute
    {
        public readonly Type AliasType;

        public TAliasTypeAttribute(Type AliasType)
        {
            this.AliasType = AliasType;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TIdentifierAttribute : Attribute
    {
        public readonly string Identifier;

        public TIdentifierAttribute(string Identifier)
        {
            this.Identifier = Identifier;
        }
    }

    /// <summary>Marks a double that Delphi declared as Extended.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExtendedAttribute : Attribute
    {
    }

    /// <summary>Marks an object that Delphi declared as an interface reference.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class IInterfaceAttribute : Attribute
    {
    }

    /// <summary>Marks an object that Delphi declared as a Variant.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class VariantAttribute : Attribute
    {
    }
}

namespace Borland.Delphi.Units
{

    /// <summary>
    /// Delphi's System unit: the routines the compiler calls for string copies, comparisons,
    /// truncation, interface casts through class helpers, and the exception being handled.
    /// </summary>
    public sealed class System
    {
        /// <summary>
        /// The exception object being handled, set at the start of an except block and cleared at
        /// its end.
        /// </summary>
        public static object ExceptObject;

        /// <summary>
        /// Copy(S, Index, Count): Index is 1-based, and whatever part of the range lies outside S
        /// is left out, so a short or nil string gives a shorter or empty result.
        /// </summary>
        public static string Copy(string S, int Index, int Count)
        {
            if (S == null)
                return "";
            if (Index < 1)
                Index = 1;
            if (Index > S.Length || Count <= 0)
                return "";
            return S.Substring(Index - 1, global::System.Math.Min(Count, S.Length - Index + 1));
        }

        /// <summary>
        /// Ordinal comparison in which nil equals the empty string: 0 when equal, negative when A
        /// sorts first, positive otherwise.
        /// </summary>
        public static int aqu(string A, string B)
        {
            return string.CompareOrdinal(A ?? "", B ?? "");
        }

        public static int CompareString(string A, string B)
        {
            return aqu(A, B);
        }

        /// <summary>
        /// Trunc: drops the fraction, towards zero.
        /// </summary>
        public static long Trunc(double X)
        {
            return (long)global::System.Math.Truncate(X);
        }

        public static double Int(double X)
        {
            return global::System.Math.Truncate(X);
        }

        public static double Sin(double X)
        {
            return global::System.Math.Sin(X);
        }

        public static double Cos(double X)
        {
            return global::System.Math.Cos(X);
        }

        /// <summary>
        /// Casts Obj to an interface that its class helper implements for it. A component that
        /// does not implement the component interface itself gets the helper's adapter.
        /// </summary>
        public static object HelperInterface(object Obj, global::System.Type Helper)
        {
            if (Helper == typeof(Borland.Vcl.TComponentHelper) && Obj is global::System.ComponentModel.Component Component && !(Obj is Borland.Vcl.IComponentMethods))
                return Borland.Vcl.TComponentHelper.GetInterface(Component);
            return Obj;
        }
    }
}
