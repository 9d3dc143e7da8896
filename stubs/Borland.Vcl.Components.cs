// Stand-in for Borland's VCL for .NET component model (TComponent's and TPersistent's class helpers,
// the component site, filers), written from this project's callers; it holds only what they use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Borland.Delphi;

namespace Borland.Vcl
{
    public enum TOperation
    {
        opInsert,
        opRemove
    }

    public delegate void TReaderProc(TReader Reader);

    public delegate void TWriterProc(TWriter Writer);

    public delegate void TGetChildProc(Component Child);

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TComponentNameAttribute : Attribute
    {
    }

    /// <summary>
    /// The ancestor that TDataModule's Is*Stored checks compare against.
    /// </summary>
    public struct DefinePropertiesFrame
    {
        public TDataModule Ancestor;
    }

    /// <summary>
    /// A designer that a host hangs on a root component's site.
    /// </summary>
    public interface IDesignerNotify
    {
    }

    /// <summary>
    /// TComponent's virtual methods, so that calls reach a descendant's override.
    /// </summary>
    public interface IComponentMethods
    {
        bool HasParent();
        void SetName(string NewName);
        Component GetChildOwner();
        Component GetChildParent();
        void Loaded();
        void Notification(Component AComponent, TOperation Operation);
        void PaletteCreated();
        void ReadState(TReader Reader);
        void SetChildOrder(Component Child, int Order);
        void Updating();
        void Updated();
        void ValidateRename(Component AComponent, string CurName, string NewName);
        void ValidateContainer(Component AComponent);
        void ValidateInsert(Component AComponent);
        void WriteState(TWriter Writer);
    }

    /// <summary>
    /// TPersistent's virtual methods.
    /// </summary>
    public interface IPersistentMethods
    {
        void DefineProperties(TFiler Filer);
        MarshalByRefObject GetOwner();
        void AssignTo(MarshalByRefObject Dest);
    }

    /// <summary>
    /// A component's VCL state: owner, owned components in order, name, tag, parent, state flags,
    /// the components to notify when it is freed, and the root's designer.
    /// </summary>
    public class TComponentSite
    {
        [Flags]
        public enum TState
        {
            Loading = 1,
            Updating = 2,
            Destroying = 4,
            Ancestor = 8,
            Designing = 16,
            Inline = 32,
            DesignInstance = 64,
            SubComponent = 128
        }

        public Component Owner;
        public Component Parent;
        public readonly List<Component> Components = new List<Component>();
        public readonly List<Component> FreeNotifies = new List<Component>();
        public string Name = "";
        public object Tag;
        public TState State;
        public IDesignerNotify Designer;
        internal bool Freed;
    }

    /// <summary>
    /// An action; its handlers receive the target component it is executed or updated for.
    /// </summary>
    public class TBasicAction : Component
    {
        public TNotifyEvent OnExecute;
        public TNotifyEvent OnUpdate;
    }

    public class TComponentEnumerator
    {
        private readonly Component FComponent;
        private int FIndex = -1;

        public TComponentEnumerator(Component AComponent)
        {
            FComponent = AComponent;
        }

        public Component Current
        {
            get { return TComponentHelper.get_Components(FComponent, FIndex); }
        }

        public bool MoveNext()
        {
            FIndex++;
            return FIndex < TComponentHelper.get_ComponentCount(FComponent);
        }
    }

    /// <summary>
    /// Streams properties as a name (a length byte and UTF-8 text) followed by a value: an integer
    /// is its byte count (1, 2 or 4) then its bytes, low first; an identifier is TagIdent then its
    /// text as a name is written.
    /// </summary>
    public abstract class TFiler
    {
        protected const byte TagIdent = 7;
        public readonly TStream Stream;
        public MarshalByRefObject Ancestor;

        protected TFiler(TStream Stream)
        {
            this.Stream = Stream;
        }

        public abstract void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData);
    }

    public class TWriter : TFiler
    {
        public TWriter(TStream Stream) : base(Stream)
        {
        }

        /// <summary>
        /// Writes the name and then the value when HasData says the property is stored.
        /// </summary>
        public override void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData)
        {
            if (HasData && WriteData != null)
            {
                byte[] Bytes = Encoding.UTF8.GetBytes(Name);
                Stream.Write((byte)Bytes.Length, 1);
                Stream.Write(Bytes, Bytes.Length);
                WriteData(this);
            }
        }

        /// <summary>
        /// Uses the fewest bytes of 1, 2 and 4 that hold Value.
        /// </summary>
        public void WriteInteger(int Value)
        {
            int Count = Value == (sbyte)Value ? 1 : Value == (short)Value ? 2 : 4;
            Stream.Write((byte)Count, 1);
            Stream.Write(BitConverter.GetBytes(Value), Count);
        }
    }

    public class TReader : TFiler
    {
        // The name read from the stream that no DefineProperty has claimed yet.
        private string FPropName;

        public TReader(TStream Stream) : base(Stream)
        {
        }

        /// <summary>
        /// Reads the next name unless one is waiting, and hands the value to ReadData when the name
        /// is this property's (case-insensitive). Properties are read in the order they are defined.
        /// </summary>
        public override void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData)
        {
            if (FPropName == null && Stream.Position < Stream.Size)
                FPropName = ReadString();
            if (ReadData != null && string.Equals(FPropName, Name, StringComparison.OrdinalIgnoreCase))
            {
                FPropName = null;
                ReadData(this);
            }
        }

        public int ReadInteger()
        {
            byte Count = 0;
            Stream.Read(ref Count, 1);
            if (Count != 1 && Count != 2 && Count != 4)
                throw new InvalidDataException("Invalid property value");
            byte[] Bytes = new byte[4];
            Stream.Read(ref Bytes, Count);
            int Shift = 32 - 8 * Count;
            return BitConverter.ToInt32(Bytes, 0) << Shift >> Shift;
        }

        public string ReadIdent()
        {
            byte Tag = 0;
            Stream.Read(ref Tag, 1);
            if (Tag != TagIdent)
                throw new InvalidDataException("Invalid property value");
            return ReadString();
        }

        private string ReadString()
        {
            byte Length = 0;
            Stream.Read(ref Length, 1);
            byte[] Bytes = new byte[Length];
            Stream.Read(ref Bytes, Length);
            return Encoding.UTF8.GetString(Bytes);
        }
    }

    /// <summary>
    /// TComponent's methods for any System.ComponentModel.Component; its state lives in its
    /// TComponentSite.
    /// </summary>
    public static class TComponentHelper
    {
        private static readonly ConditionalWeakTable<Component, TComponentSite> Sites = new ConditionalWeakTable<Component, TComponentSite>();

        /// <summary>
        /// Gives Self's IComponentMethods: Self itself when it implements it, else one that forwards here.
        /// </summary>
        private static IComponentMethods Intf(Component Self)
        {
            return Self as IComponentMethods ?? GetInterface(Self);
        }

        internal static IComponentMethods GetInterface(Component Self)
        {
            return new Adapter(Self);
        }

        /// <summary>
        /// Made on first use; from then on disposing Self runs HandleDisposed.
        /// </summary>
        public static TComponentSite GetSiteObject(Component Self)
        {
            TComponentSite Result;
            if (!Sites.TryGetValue(Self, out Result))
            {
                Result = new TComponentSite();
                Sites.Add(Self, Result);
                Self.Disposed += (Sender, Args) => HandleDisposed(Self, Sender, Args);
            }
            return Result;
        }

        private static void SetState(Component Self, TComponentSite.TState Flag, bool Value)
        {
            TComponentSite Site = GetSiteObject(Self);
            Site.State = Value ? Site.State | Flag : Site.State & ~Flag;
        }

        public static void Create(Component Self, Component AOwner)
        {
            GetSiteObject(Self);
            if (AOwner != null)
                InsertComponent(AOwner, Self);
        }

        /// <summary>
        /// Runs once per component: notifies its free-notification partners, frees the components
        /// it owns and leaves its owner.
        /// </summary>
        public static void HandleDisposed(Component Self, object Sender, EventArgs Args)
        {
            TComponentSite Site = GetSiteObject(Self);
            if (Site.Freed)
                return;
            Site.Freed = true;
            Destroying(Self);
            foreach (Component C in Site.FreeNotifies.ToArray())
            {
                RemoveFreeNotification(Self, C);
                Intf(C).Notification(Self, TOperation.opRemove);
            }
            DestroyComponents(Self);
            if (Site.Owner != null)
                RemoveComponent(Site.Owner, Self);
        }

        public static void DestroyComponents(Component Self)
        {
            List<Component> Owned = GetSiteObject(Self).Components;
            while (Owned.Count > 0)
            {
                Component C = Owned[Owned.Count - 1];
                RemoveComponent(Self, C);
                TObjectHelper.Free(C);
            }
        }

        public static void Destroying(Component Self)
        {
            TComponentSite Site = GetSiteObject(Self);
            if ((Site.State & TComponentSite.TState.Destroying) != 0)
                return;
            Site.State |= TComponentSite.TState.Destroying;
            foreach (Component C in Site.Components)
                Destroying(C);
        }

        public static int get_ComponentCount(Component Self)
        {
            return GetSiteObject(Self).Components.Count;
        }

        public static Component get_Components(Component Self, int Index)
        {
            return GetSiteObject(Self).Components[Index];
        }

        public static TComponentEnumerator GetEnumerator(Component Self)
        {
            return new TComponentEnumerator(Self);
        }

        public static void InsertComponent(Component Self, Component AComponent)
        {
            Intf(AComponent).ValidateContainer(Self);
            Intf(Self).ValidateRename(AComponent, null, GetName(AComponent));
            GetSiteObject(Self).Components.Add(AComponent);
            GetSiteObject(AComponent).Owner = Self;
            Intf(Self).Notification(AComponent, TOperation.opInsert);
        }

        public static void RemoveComponent(Component Self, Component AComponent)
        {
            Intf(Self).Notification(AComponent, TOperation.opRemove);
            GetSiteObject(Self).Components.Remove(AComponent);
            GetSiteObject(AComponent).Owner = null;
        }

        /// <summary>
        /// A component going away drops its free-notification link with Self; the notice is passed
        /// on to every owned component.
        /// </summary>
        public static void Notification(Component Self, Component AComponent, TOperation Operation)
        {
            if (Operation == TOperation.opRemove && AComponent != null)
                RemoveFreeNotification(Self, AComponent);
            foreach (Component C in GetSiteObject(Self).Components.ToArray())
                Intf(C).Notification(AComponent, Operation);
        }

        /// <summary>
        /// Links Self and AComponent both ways: whichever is freed first notifies the other.
        /// </summary>
        public static void FreeNotification(Component Self, Component AComponent)
        {
            List<Component> Mine = GetSiteObject(Self).FreeNotifies;
            List<Component> Theirs = GetSiteObject(AComponent).FreeNotifies;
            if (!Mine.Contains(AComponent))
                Mine.Add(AComponent);
            if (!Theirs.Contains(Self))
                Theirs.Add(Self);
        }

        public static void RemoveFreeNotification(Component Self, Component AComponent)
        {
            GetSiteObject(Self).FreeNotifies.Remove(AComponent);
            GetSiteObject(AComponent).FreeNotifies.Remove(Self);
        }

        public static string GetName(Component Self)
        {
            return GetSiteObject(Self).Name;
        }

        /// <summary>
        /// The owner (or Self, when it has none) validates the new name before it is taken.
        /// </summary>
        public static void SetName(Component Self, string NewName)
        {
            TComponentSite Site = GetSiteObject(Self);
            if (Site.Name == NewName)
                return;
            if (Site.Owner != null)
                Intf(Site.Owner).ValidateRename(Self, Site.Name, NewName);
            else
                Intf(Self).ValidateRename(null, Site.Name, NewName);
            ChangeName(Self, NewName);
        }

        public static bool stored_Name(Component Self)
        {
            return !string.IsNullOrEmpty(GetName(Self));
        }

        public static void ChangeName(Component Self, string NewName)
        {
            GetSiteObject(Self).Name = NewName;
        }

        public static void ChangeComponentName(Component Instance, string NewName)
        {
            ChangeName(Instance, NewName);
        }

        /// <summary>
        /// Refuses a name that another component owned by Self already has (case-insensitive).
        /// </summary>
        public static void ValidateRename(Component Self, Component AComponent, string CurName, string NewName)
        {
            if (AComponent != null && !string.Equals(CurName, NewName, StringComparison.OrdinalIgnoreCase) && FindComponent(Self, NewName) != null)
                throw new ArgumentException("A component named " + NewName + " already exists");
        }

        public static Component FindComponent(Component Self, string AName)
        {
            if (string.IsNullOrEmpty(AName))
                return null;
            return GetSiteObject(Self).Components.Find(C => string.Equals(GetName(C), AName, StringComparison.OrdinalIgnoreCase));
        }

        public static string GetNamePath(Component Self)
        {
            return GetName(Self);
        }

        public static object GetTag(Component Self)
        {
            return GetSiteObject(Self).Tag;
        }

        public static void SetTag(Component Self, object Value)
        {
            GetSiteObject(Self).Tag = Value;
        }

        public static MarshalByRefObject GetOwner(Component Self)
        {
            return GetSiteObject(Self).Owner;
        }

        /// <summary>
        /// Null: children read into Self belong to the root being read.
        /// </summary>
        public static Component GetChildOwner(Component Self)
        {
            return null;
        }

        public static Component GetChildParent(Component Self)
        {
            return Self;
        }

        public static Component GetParentComponent(Component Self)
        {
            return GetSiteObject(Self).Parent;
        }

        public static bool HasParent(Component Self)
        {
            return GetSiteObject(Self).Parent != null;
        }

        public static void SetParentComponent(Component Self, Component Value)
        {
            GetSiteObject(Self).Parent = Value;
        }

        public static void SetComponentParent(Component Instance, Component Parent)
        {
            SetParentComponent(Instance, Parent);
        }

        /// <summary>
        /// Moves Child to position Order among Self's owned components, the order GetChildren uses.
        /// </summary>
        public static void SetChildOrder(Component Self, Component Child, int Order)
        {
            List<Component> Owned = GetSiteObject(Self).Components;
            if (Owned.Remove(Child))
                Owned.Insert(Math.Min(Order, Owned.Count), Child);
        }

        /// <summary>
        /// A bare component streams no pseudo-properties of its own; descendants define theirs.
        /// </summary>
        public static void DefineProperties(Component Self, TFiler Filer)
        {
        }

        /// <summary>
        /// A bare component has no children of its own; descendants hand on theirs.
        /// </summary>
        public static void GetChildren(Component Self, TGetChildProc Proc, Component Root)
        {
        }

        /// <summary>
        /// Reads Self's properties; Self stays Loading until Loaded is called.
        /// </summary>
        public static void ReadState(Component Self, TReader Reader)
        {
            SetState(Self, TComponentSite.TState.Loading, true);
            (Self as IPersistentMethods)?.DefineProperties(Reader);
        }

        public static void WriteState(Component Self, TWriter Writer)
        {
            (Self as IPersistentMethods)?.DefineProperties(Writer);
        }

        public static void Loaded(Component Self)
        {
            SetState(Self, TComponentSite.TState.Loading, false);
        }

        /// <summary>
        /// Called when a component is dropped from the palette; a bare component needs no set-up.
        /// </summary>
        public static void PaletteCreated(Component Self)
        {
        }

        public static void Updating(Component Self)
        {
            SetState(Self, TComponentSite.TState.Updating, true);
        }

        public static void Updated(Component Self)
        {
            SetState(Self, TComponentSite.TState.Updating, false);
        }

        public static void SetAncestor(Component Self, bool Value)
        {
            SetState(Self, TComponentSite.TState.Ancestor, Value);
            foreach (Component C in GetSiteObject(Self).Components)
                SetAncestor(C, Value);
        }

        public static void SetDesigning(Component Self, bool Value, bool SetChildren)
        {
            SetState(Self, TComponentSite.TState.Designing, Value);
            if (SetChildren)
            {
                foreach (Component C in GetSiteObject(Self).Components)
                    SetDesigning(C, Value, true);
            }
        }

        public static void SetInline(Component Self, bool Value)
        {
            SetState(Self, TComponentSite.TState.Inline, Value);
        }

        public static void SetDesignInstance(Component Self, bool Value)
        {
            SetState(Self, TComponentSite.TState.DesignInstance, Value);
        }

        public static void SetSubComponent(Component Self, bool IsSubComponent)
        {
            SetState(Self, TComponentSite.TState.SubComponent, IsSubComponent);
        }

        /// <summary>
        /// Asks AComponent whether it accepts Self as its owner.
        /// </summary>
        public static void ValidateContainer(Component Self, Component AComponent)
        {
            Intf(AComponent).ValidateInsert(Self);
        }

        /// <summary>
        /// A bare component accepts any component; descendants refuse what they cannot own.
        /// </summary>
        public static void ValidateInsert(Component Self, Component AComponent)
        {
        }

        public static bool ExecuteAction(Component Self, TBasicAction Action)
        {
            if (Action.OnExecute == null)
                return false;
            Action.OnExecute(Self);
            return true;
        }

        public static bool UpdateAction(Component Self, TBasicAction Action)
        {
            if (Action.OnUpdate == null)
                return false;
            Action.OnUpdate(Self);
            return true;
        }

        public static bool IsImplementorOf(Component Self, object I)
        {
            return I == Self || (I is Adapter A && A.Self == Self);
        }

        /// <summary>
        /// Links (opInsert) or unlinks Self with the component behind I for free notification.
        /// </summary>
        public static bool ReferenceInterface(Component Self, object I, TOperation Operation)
        {
            Component Target = I as Component ?? (I as Adapter)?.Self;
            if (Target == null)
                return false;
            if (Operation == TOperation.opInsert)
                FreeNotification(Target, Self);
            else
                RemoveFreeNotification(Target, Self);
            return true;
        }

        /// <summary>
        /// COM server classes record themselves in the registry; a plain component class has no
        /// registration.
        /// </summary>
        public static void UpdateRegistry(TClass Self, bool Register, string ClassID, string ProgID)
        {
        }

        private sealed class Adapter : IComponentMethods
        {
            internal readonly Component Self;

            internal Adapter(Component Self)
            {
                this.Self = Self;
            }

            public bool HasParent() { return TComponentHelper.HasParent(Self); }
            public void SetName(string NewName) { TComponentHelper.SetName(Self, NewName); }
            public Component GetChildOwner() { return TComponentHelper.GetChildOwner(Self); }
            public Component GetChildParent() { return TComponentHelper.GetChildParent(Self); }
            public void Loaded() { TComponentHelper.Loaded(Self); }
            public void Notification(Component AComponent, TOperation Operation) { TComponentHelper.Notification(Self, AComponent, Operation); }
            public void PaletteCreated() { TComponentHelper.PaletteCreated(Self); }
            public void ReadState(TReader Reader) { TComponentHelper.ReadState(Self, Reader); }
            public void SetChildOrder(Component Child, int Order) { TComponentHelper.SetChildOrder(Self, Child, Order); }
            public void Updating() { TComponentHelper.Updating(Self); }
            public void Updated() { TComponentHelper.Updated(Self); }
            public void ValidateRename(Component AComponent, string CurName, string NewName) { TComponentHelper.ValidateRename(Self, AComponent, CurName, NewName); }
            public void ValidateContainer(Component AComponent) { TComponentHelper.ValidateContainer(Self, AComponent); }
            public void ValidateInsert(Component AComponent) { TComponentHelper.ValidateInsert(Self, AComponent); }
            public void WriteState(TWriter Writer) { TComponentHelper.WriteState(Self, Writer); }
        }
    }

    /// <summary>
    /// TPersistent's methods for any MarshalByRefObject.
    /// </summary>
    public static class TPersistentHelper
    {
        /// <summary>
        /// Asks Source to copy itself into Self.
        /// </summary>
        public static void Assign(MarshalByRefObject Self, MarshalByRefObject Source)
        {
            if (Source is IPersistentMethods P)
                P.AssignTo(Self);
            else
                AssignTo(Source, Self);
        }

        /// <summary>
        /// Reached when no class knows how to copy Self into Dest.
        /// </summary>
        public static void AssignTo(MarshalByRefObject Self, MarshalByRefObject Dest)
        {
            throw new EConvertError("Cannot assign a " + (Self == null ? "nil" : Self.GetType().Name) + " to a " + (Dest == null ? "nil" : Dest.GetType().Name));
        }

        /// <summary>
        /// The designer on the site of the root of Self's owner chain.
        /// </summary>
        public static IDesignerNotify GetRootDesigner(MarshalByRefObject Self)
        {
            MarshalByRefObject Owner = Self is IPersistentMethods P ? P.GetOwner() : Self is Component C ? TComponentHelper.GetOwner(C) : null;
            if (Owner != null)
                return GetRootDesigner(Owner);
            return Self is Component Root ? TComponentHelper.GetSiteObject(Root).Designer : null;
        }
    }
}
