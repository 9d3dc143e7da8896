/*
 * Implements a data-module component that owns non-visual child components, raises create and
 * destroy events, and streams its design-time size and offset as custom filer properties, followed
 * by a .NET license provider that reads a key from a ".lic" file. Construction registers the
 * module through the AddDataModule hook. Dispose runs OnDestroy, deregisters through
 * RemoveDataModule and disposes the base, all under the GlobalNameSpace writer lock. Most other
 * members forward to TComponentHelper, TPersistentHelper or TObjectHelper, passing this.
 * GetLicense finds "<type full name>.lic" beside the assembly or in the web bin directory, reads
 * its first line and lets the virtual IsKeyValid decide whether a license is returned.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;

using Borland.Delphi;
using Borland.Vcl;
using Borland.Delphi.Units;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
        [Borland.Delphi.TUnitName("Borland.Vcl.Classes")]
	    [RootDesignerSerializer("","",false)]
	    [ToolboxItem(false)]
	    public partial class TDataModule : Component, System.IDisposable, IComponentMethods, IPersistentMethods
	    {
	        /// <summary>
	        /// Design size: X holds the width and Y the height. They are filled by
	        /// ReadWidth/ReadHeight and emitted by WriteWidth/WriteHeight through the "Width" and
	        /// "Height" filer properties.
	        /// </summary>
	        internal TPoint FDesignSize;
	        /// <summary>
	        /// Design offset: X is the "HorizontalOffset" and Y the "VerticalOffset" filer
	        /// property.
	        /// </summary>
	        internal TPoint FDesignOffset;
	        /// <summary>
	        /// Holds at most one handler, because the OnCreate event's add accessor replaces this
	        /// value instead of combining delegates.
	        /// </summary>
	        internal TNotifyEvent FOnCreate;
	        internal TNotifyEvent FOnDestroy;
        
	        /// <summary>
	        /// Set at the end of Dispose, so a later Dispose call on the same instance does
	        /// nothing.
	        /// </summary>
	        protected internal bool Disposed_;

	        /// <summary>
	        /// Constructor that does not fire OnCreate. The instance is passed to the AddDataModule
	        /// hook only when that hook is assigned and Dummy is zero or positive, so a negative
	        /// Dummy skips registration.
	        /// </summary>
	        [Borland.Delphi.TIdentifier("CreateNew")]
	        public TDataModule(Component AOwner, [DefaultParameterValue(0)] int Dummy, [In] [DefaultParameterValue(TDataModule.TCreateNewKind.Default)] TDataModule.TCreateNewKind Kind)
	        {
	            // Owner setup runs before the registration hook sees the instance.
	            TComponentHelper.Create(this, AOwner);
	            if (Borland.Vcl.Units.Classes.AddDataModule != null)
	            {
	                if (Dummy >= 0)
	                {
	                    Borland.Vcl.Units.Classes.AddDataModule(this);
	                }
	            }
	        }

	        /// <summary>
	        /// Chains to the CreateNew constructor with Dummy 0, which registers the module when
	        /// the hook is set, and only then fires OnCreate. Handlers therefore run on an already
	        /// registered module.
	        /// </summary>
	        public TDataModule(Component AOwner) : this(AOwner, 0, TCreateNewKind.Default)
	        {
	            DoCreate();
	        }
        
	        [System.ComponentModel.Browsable(false)]
	        public TPoint DesignOffset
	        {
	            get
	            {
	                return FDesignOffset;
	            }
	            set
	            {
	                FDesignOffset = value;
	            }
	        }

	        [System.ComponentModel.Browsable(false)]
	        public TPoint DesignSize
	        {
	            get
	            {
	                return FDesignSize;
	            }
	            set
	            {
	                FDesignSize = value;
	            }
	        }
        
	        /// <summary>
	        /// The accessors lock on the instance (Synchronized), so the event accessors and these
	        /// getters and setters exclude one another.
	        /// </summary>
	        [MethodImpl(MethodImplOptions.Synchronized)]
	        public TNotifyEvent get_OnCreate()
	        {
	            return FOnCreate;
	        }
        
	        [MethodImpl(MethodImplOptions.Synchronized)]
	        public void set_OnCreate(TNotifyEvent Value)
	        {
	            FOnCreate = Value;
	        }

	        /// <summary>
	        /// Subscribing assigns instead of adding, so a second subscriber replaces the first.
	        /// </summary>
	        public event TNotifyEvent OnCreate
	        {
	            [MethodImpl(MethodImplOptions.Synchronized)]
	            add
	            {
	                set_OnCreate(value);
	            }
	            [MethodImpl(MethodImplOptions.Synchronized)]
	            remove
	            {
	                // Removal clears the handler only when the caller passes the very delegate
	                // object that is stored. A separately created delegate for the same method
	                // fails ReferenceEquals and leaves the handler in place.
	                if (object.ReferenceEquals(get_OnCreate(), value))
	                {
	                    set_OnCreate(null);
	                }
	            }
	        }
        
	        [MethodImpl(MethodImplOptions.Synchronized)]
	        public TNotifyEvent get_OnDestroy()
	        {
	            return FOnDestroy;
	        }
        
	        [MethodImpl(MethodImplOptions.Synchronized)]
	        public void set_OnDestroy(TNotifyEvent Value)
	        {
	            FOnDestroy = Value;
	        }

	        /// <summary>
	        /// Same single-slot replace-on-add and reference-match-on-remove behaviour as OnCreate.
	        /// </summary>
	        public event TNotifyEvent OnDestroy
	        {
	            [MethodImpl(MethodImplOptions.Synchronized)]
	            add
	            {
	                set_OnDestroy(value);
	            }
	            [MethodImpl(MethodImplOptions.Synchronized)]
	            remove
	            {
	                if (object.ReferenceEquals(get_OnDestroy(), value))
	                {
	                    set_OnDestroy(null);
	                }
	            }
	        }

	        /// <summary>
	        /// Has no backing field in this class; the value is stored and read through
	        /// TComponentHelper.
	        /// </summary>
	        [System.ComponentModel.Browsable(true)]
	        [Variant]
	        public object Tag
	        {
	            [return: Variant]
	            get
	            {
	                return GetTag();
	            }
	            [param: Variant]
	            set
	            {
	                SetTag(value);
	            }
	        }
        
	        /// <summary>
	        /// Reader for the legacy "OldCreateOrder" property. It consumes the identifier so the
	        /// stream position stays correct, and throws the value away.
	        /// </summary>
	        internal void IgnoreIdent(TReader Reader)
	        {
	            Reader.ReadIdent();
	        }
        
	        /// <summary>
	        /// Each reader fills one coordinate. The filer calls it when the matching named
	        /// property is met while loading.
	        /// </summary>
	        internal void ReadHeight(TReader Reader)
	        {
	            FDesignSize.Y = Reader.ReadInteger();
	        }
        
	        internal void ReadHorizontalOffset(TReader Reader)
	        {
	            FDesignOffset.X = Reader.ReadInteger();
	        }
        
	        internal void ReadVerticalOffset(TReader Reader)
	        {
	            FDesignOffset.Y = Reader.ReadInteger();
	        }
        
	        internal void ReadWidth(TReader Reader)
	        {
	            FDesignSize.X = Reader.ReadInteger();
	        }

	        /// <summary>
	        /// Each writer emits the same coordinate its paired reader fills, so Width, Height and
	        /// the offsets round-trip unchanged.
	        /// </summary>
	        internal void WriteWidth(TWriter Writer)
	        {
	            Writer.WriteInteger(FDesignSize.X);
	        }

	        internal void WriteHorizontalOffset(TWriter Writer)
	        {
	            Writer.WriteInteger(FDesignOffset.X);
	        }

	        internal void WriteVerticalOffset(TWriter Writer)
	        {
	            Writer.WriteInteger(FDesignOffset.Y);
	        }

	        internal void WriteHeight(TWriter Writer)
	        {
	            Writer.WriteInteger(FDesignSize.Y);
	        }

	        /// <summary>
	        /// Runs the OnCreate handler. An exception is published in ExceptObject and offered to
	        /// HandleCreateException. If that returns false the exception is rethrown; if it
	        /// returns true the exception is swallowed and ExceptObject is cleared.
	        /// </summary>
	        protected internal virtual void DoCreate()
	        {
	            if (FOnCreate != null)
	            {
	                try
	                {
	                    FOnCreate(this);
	                }
	                catch (System.Exception E)
	                {
	                    // A thrown value that is not a System.Exception reaches here wrapped in
	                    // RuntimeWrappedException, so the wrapped object itself is what gets
	                    // published.
	                    object Exceptobj = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                        Borland.Delphi.Units.System.ExceptObject = Exceptobj;
	                    if (!HandleCreateException())
	                    {
	                        // "throw;" keeps the original stack trace. On this path ExceptObject
	                        // is not reset and still holds the object.
	                        throw;
	                    }
	                    Borland.Delphi.Units.System.ExceptObject = null;
	                }
	            }
	        }
        
	        /// <summary>
	        /// Runs OnDestroy without ever rethrowing. The exception goes to
	        /// ApplicationHandleException when that hook is set and is otherwise dropped, so
	        /// Dispose always continues to deregistration and base disposal.
	        /// </summary>
	        protected internal virtual void DoDestroy()
	        {
	            if (FOnDestroy != null)
	            {
	                try
	                {
	                    FOnDestroy(this);
	                }
	                catch (System.Exception E)
	                {
	                    object Exceptobj = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                        Borland.Delphi.Units.System.ExceptObject = Exceptobj;
	                    if (Borland.Vcl.Units.Classes.ApplicationHandleException != null)
	                    {
	                        Borland.Vcl.Units.Classes.ApplicationHandleException(this);
	                    }
	                    Borland.Delphi.Units.System.ExceptObject = null;
	                }
	            }
	        }
        
	        /// <summary>
	        /// Adds the four design properties after the inherited ones. Frame.Ancestor is the
	        /// filer's ancestor when that is a TDataModule and null otherwise, which selects the
	        /// comparison used by the Is...Stored functions.
	        /// </summary>
	        protected internal virtual void DefineProperties(TFiler Filer)
	        {
	            TComponentHelper.DefineProperties(this,Filer);
	            DefinePropertiesFrame Frame;
	            Frame.Ancestor = Filer.Ancestor as TDataModule;
	            // The last argument only decides whether the writer emits the property. The reader
	            // is registered either way, so a stream that contains the property is always read.
	            Filer.DefineProperty("Height",new TReaderProc(ReadHeight),new TWriterProc(WriteHeight),IsHeightStored(this,ref Frame));
	            Filer.DefineProperty("HorizontalOffset",new TReaderProc(ReadHorizontalOffset),new TWriterProc(WriteHorizontalOffset),IsHorizontalOffsetStored(this,ref Frame));
	            // No writer and stored false: OldCreateOrder is accepted when present in a stream
	            // but is never written back.
	            Filer.DefineProperty("OldCreateOrder",new TReaderProc(IgnoreIdent),null,false);
	            Filer.DefineProperty("VerticalOffset",new TReaderProc(ReadVerticalOffset),new TWriterProc(WriteVerticalOffset),IsVerticalOffsetStored(this,ref Frame));
	            Filer.DefineProperty("Width",new TReaderProc(ReadWidth),new TWriterProc(WriteWidth),IsWidthStored(this,ref Frame));
	        }
	        void IPersistentMethods.DefineProperties(TFiler Filer)
	        {
	            this.DefineProperties(Filer);
	        }

	        /// <summary>
	        /// Returns true only after the application-wide exception hook has been called. With no
	        /// hook, DoCreate rethrows.
	        /// </summary>
	        protected internal virtual bool HandleCreateException()
	        {
	            bool Result;
	            if (Borland.Vcl.Units.Classes.ApplicationHandleException != null)
	            {
	                Borland.Vcl.Units.Classes.ApplicationHandleException(this);
	                Result = true;
	            }
	            else
	            {
	                Result = false;
	            }
	            return Result;
	        }
        
	        /// <summary>
	        /// Metaclass for TDataModule. Its static constructor creates the single Instance and
	        /// then forces TDataModule's own static constructor to run.
	        /// </summary>
	        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
	        [CLSCompliant(false)]
	        public class TDataModuleMeta : Borland.Delphi.TClass
	        {
	            public static TDataModule.TDataModuleMeta Instance;

			    public TDataModuleMeta()
			    {
			        FInstanceTypeHandle = typeof(TDataModule).TypeHandle;
			    }

			    static TDataModuleMeta()
			    {
			        Instance = new TDataModule.TDataModuleMeta();
			        RuntimeHelpers.RunClassConstructor(typeof(TDataModule).TypeHandle);
			    }

			    /// <summary>
			    /// Uses the one-argument constructor, so OnCreate fires. CreateNewInstance goes
			    /// through CreateNew, which does not fire it.
			    /// </summary>
			    public virtual object CreateInstance(Component AOwner)
			    {
			        return new TDataModule(AOwner);
			    }

			    public virtual object CreateNewInstance(Component AOwner,[DefaultParameterValue(0)] int Dummy,[In] [DefaultParameterValue(TDataModule.TCreateNewKind.Default)] TDataModule.TCreateNewKind Kind)
			    {
			        return new TDataModule(AOwner,Dummy,Kind);
			    }
	
			    protected internal virtual void UpdateRegistry(bool Register,[In] string ClassID,[In] string ProgID)
			    {
			        TComponentHelper.UpdateRegistry(this,Register,ClassID,ProgID);
			    }
	        } // TDataModuleMeta

	        /// <summary>
	        /// Defines only Default; it exists to tell the CreateNew constructor's signature apart.
	        /// </summary>
	        public enum TCreateNewKind : byte
	        {
	            Default = 0,
	        } // TCreateNewKind

	        public void Dispatch(ref object Message)
	        {
	            TObjectHelper.Dispatch(this,ref Message);
	        }

	        public object FieldAddress([In] string AName)
	        {
	            return TObjectHelper.FieldAddress(this,AName);
	        }

	        /// <summary>
	        /// Tears down in a fixed order while holding the writer lock on GlobalNameSpace:
	        /// OnDestroy handlers, then the RemoveDataModule hook, then base disposal. The lock is
	        /// downgraded in finally. Disposed_ is set only after the block completes, so if
	        /// base.Dispose throws the flag stays false.
	        /// </summary>
	        public virtual void Dispose()
	        {
	            if (!Disposed_)
	            {
	                var NameSpaceLock = Borland.Vcl.Units.Classes.GlobalNameSpace;
	                // ReaderWriterLock.UpgradeToWriterLock works whether or not this thread holds
	                // a reader lock. It waits up to int.MaxValue milliseconds and returns the
	                // cookie that DowngradeFromWriterLock needs to restore the prior lock state.
	                LockCookie tLock = NameSpaceLock.UpgradeToWriterLock(int.MaxValue);
                    try
                    {
                        DoDestroy();
                        if (Borland.Vcl.Units.Classes.RemoveDataModule != null)
                        {
                            Borland.Vcl.Units.Classes.RemoveDataModule(this);
                        }
                        base.Dispose();
                    }
                    finally
                    {
                        NameSpaceLock.DowngradeFromWriterLock(ref tLock);
                    }
	                Disposed_ = true;
	            }
	        }
	
	        /// <summary>
	        /// After the helper's own enumeration, and only when Root is this module, hands each
	        /// owned component whose HasParent is false to Proc. Components that report a parent
	        /// are skipped. For example, with three owned components of which one has a parent,
	        /// Proc is called twice here.
	        /// </summary>
	        public virtual void GetChildren(TGetChildProc Proc,Component Root)
	        {
	            TComponentHelper.GetChildren(this,Proc,Root);
	            if (object.Equals(Root,this))
	            {
	                int LastIndex;
	                int StopIndex;
	                Component Child = null;
	                // With zero components LastIndex is -1, the guard below fails and the loop
	                // body never runs.
	                LastIndex = TComponentHelper.get_ComponentCount(this) - 1;
	                int I = 0;
	                if (LastIndex >= I)
	                {
	                    StopIndex = LastIndex + 1;
	                    do
	                    {
	                        Child = TComponentHelper.get_Components(this,I);
	                        // Gets the IComponentMethods view of the child through HelperInterface
	                        // before asking HasParent.
	                        if (!(Borland.Delphi.Units.System.HelperInterface(Child,typeof(TComponentHelper)) as IComponentMethods).HasParent())
	                        {
	                            Proc(Child);
	                        }
	                        I += 1;
	                    } while (I != StopIndex);
	                }
	            }
	        }

	        [return: TComponentName]
	        protected internal string GetName()
	        {
	            return TComponentHelper.GetName(this);
	        }

	        [return: TComponentName]
	        public string get_Name()
	        {
	            return GetName();
	        }

	        protected internal virtual void SetName([In] [TComponentName] string NewName)
	        {
	            TComponentHelper.SetName(this,NewName);
	        }
	        /// <summary>
	        /// Each explicit interface member calls the virtual protected method of the same name,
	        /// so helper code calling through IComponentMethods or IPersistentMethods reaches
	        /// overrides in subclasses.
	        /// </summary>
	        void IComponentMethods.SetName(string NewName)
	        {
	            this.SetName(NewName);
	        }

	        public void set_Name([In] [TComponentName] string NewName)
	        {
	            SetName(NewName);
	        }

	        public bool stored_Name()
	        {
	            return TComponentHelper.stored_Name(this);
	        }

	        /// <summary>
	        /// Tag is kept by the component helper; these two methods back the Tag property.
	        /// </summary>
	        [return: Variant]
	        protected internal object GetTag()
	        {
	            return TComponentHelper.GetTag(this);
	        }

	        protected internal void SetTag([Variant] object Value)
	        {
	            TComponentHelper.SetTag(this,Value);
	        }

	        protected internal void ChangeName([In] [TComponentName] string NewName)
	        {
	            TComponentHelper.ChangeName(this,NewName);
	        }

	        /// <summary>
	        /// Like the other protected virtual members here, this delegates to TComponentHelper
	        /// and is the override point for subclasses.
	        /// </summary>
	        protected internal virtual Component GetChildOwner()
	        {
	            return TComponentHelper.GetChildOwner(this);
	        }
	        Component IComponentMethods.GetChildOwner()
	        {
	            return this.GetChildOwner();
	        }

	        protected internal virtual Component GetChildParent()
	        {
	            return TComponentHelper.GetChildParent(this);
	        }
	        Component IComponentMethods.GetChildParent()
	        {
	            return this.GetChildParent();
	        }

	        protected internal virtual MarshalByRefObject GetOwner()
	        {
	            return TComponentHelper.GetOwner(this);
	        }
	        MarshalByRefObject IPersistentMethods.GetOwner()
	        {
	            return this.GetOwner();
	        }

	        protected internal TComponentSite GetSiteObject()
	        {
	            return TComponentHelper.GetSiteObject(this);
	        }

	        protected internal void HandleDisposed(object Sender,System.EventArgs Args)
	        {
	            TComponentHelper.HandleDisposed(this,Sender,Args);
	        }

	        protected internal virtual void Loaded()
	        {
	            TComponentHelper.Loaded(this);
	        }
	        void IComponentMethods.Loaded()
	        {
	            this.Loaded();
	        }

	        protected internal virtual void Notification(Component AComponent,TOperation Operation)
	        {
	            TComponentHelper.Notification(this,AComponent,Operation);
	        }
	        void IComponentMethods.Notification(Component AComponent,TOperation Operation)
	        {
	            this.Notification(AComponent,Operation);
	        }

	        protected internal virtual void PaletteCreated()
	        {
	            TComponentHelper.PaletteCreated(this);
	        }
	        void IComponentMethods.PaletteCreated()
	        {
	            this.PaletteCreated();
	        }

	        protected internal virtual void ReadState(TReader Reader)
	        {
	            TComponentHelper.ReadState(this,Reader);
	        }
	        void IComponentMethods.ReadState(TReader Reader)
	        {
	            this.ReadState(Reader);
	        }

	        protected internal void SetAncestor(bool Value)
	        {
	            TComponentHelper.SetAncestor(this,Value);
	        }

	        /// <summary>
	        /// SetChildren defaults to true, and the helper receives it unchanged.
	        /// </summary>
	        protected internal void SetDesigning(bool Value,[DefaultParameterValue(true)] bool SetChildren)
	        {
	            TComponentHelper.SetDesigning(this,Value,SetChildren);
	        }

	        protected internal void SetInline(bool Value)
	        {
	            TComponentHelper.SetInline(this,Value);
	        }

	        protected internal void SetDesignInstance(bool Value)
	        {
	            TComponentHelper.SetDesignInstance(this,Value);
	        }

	        protected internal virtual void SetChildOrder(Component Child,int Order)
	        {
	            TComponentHelper.SetChildOrder(this,Child,Order);
	        }
	        void IComponentMethods.SetChildOrder(Component Child,int Order)
	        {
	            this.SetChildOrder(Child,Order);
	        }

	        protected internal virtual void Updating()
	        {
	            TComponentHelper.Updating(this);
	        }
	        void IComponentMethods.Updating()
	        {
	            this.Updating();
	        }

	        protected internal virtual void Updated()
	        {
	            TComponentHelper.Updated(this);
	        }
	        void IComponentMethods.Updated()
	        {
	            this.Updated();
	        }

	        protected internal virtual void ValidateRename(Component AComponent,[In] string CurName,[In] string NewName)
	        {
	            TComponentHelper.ValidateRename(this,AComponent,CurName,NewName);
	        }
	        void IComponentMethods.ValidateRename(Component AComponent,string CurName,string NewName)
	        {
	            this.ValidateRename(AComponent,CurName,NewName);
	        }

	        protected internal virtual void ValidateContainer(Component AComponent)
	        {
	            TComponentHelper.ValidateContainer(this,AComponent);
	        }
	        void IComponentMethods.ValidateContainer(Component AComponent)
	        {
	            this.ValidateContainer(AComponent);
	        }

	        protected internal virtual void ValidateInsert(Component AComponent)
	        {
	            TComponentHelper.ValidateInsert(this,AComponent);
	        }
	        void IComponentMethods.ValidateInsert(Component AComponent)
	        {
	            this.ValidateInsert(AComponent);
	        }

	        protected internal virtual void WriteState(TWriter Writer)
	        {
	            TComponentHelper.WriteState(this,Writer);
	        }
	        void IComponentMethods.WriteState(TWriter Writer)
	        {
	            this.WriteState(Writer);
	        }

	        /// <summary>
	        /// The public component operations from here on forward unchanged to TComponentHelper
	        /// with this as the first argument. Their behaviour lives entirely in that helper.
	        /// </summary>
	        public void DestroyComponents()
	        {
	            TComponentHelper.DestroyComponents(this);
	        }

	        public void Destroying()
	        {
	            TComponentHelper.Destroying(this);
	        }

	        public virtual bool ExecuteAction(TBasicAction Action)
	        {
	            return TComponentHelper.ExecuteAction(this,Action);
	        }

	        public Component FindComponent([In] string AName)
	        {
	            return TComponentHelper.FindComponent(this,AName);
	        }

	        public void FreeNotification(Component AComponent)
	        {
	            TComponentHelper.FreeNotification(this,AComponent);
	        }

	        public void RemoveFreeNotification(Component AComponent)
	        {
	            TComponentHelper.RemoveFreeNotification(this,AComponent);
	        }

	        public TComponentEnumerator GetEnumerator()
	        {
	            return TComponentHelper.GetEnumerator(this);
	        }

	        public virtual Component GetParentComponent()
	        {
	            return TComponentHelper.GetParentComponent(this);
	        }

	        public virtual string GetNamePath()
	        {
	            return TComponentHelper.GetNamePath(this);
	        }

	        public virtual bool HasParent()
	        {
	            return TComponentHelper.HasParent(this);
	        }

	        public void InsertComponent(Component AComponent)
	        {
	            TComponentHelper.InsertComponent(this,AComponent);
	        }

	        public void RemoveComponent(Component AComponent)
	        {
	            TComponentHelper.RemoveComponent(this,AComponent);
	        }

	        public virtual void SetParentComponent(Component Value)
	        {
	            TComponentHelper.SetParentComponent(this,Value);
	        }

	        public void SetSubComponent(bool IsSubComponent)
	        {
	            TComponentHelper.SetSubComponent(this,IsSubComponent);
	        }

	        public virtual bool UpdateAction(TBasicAction Action)
	        {
	            return TComponentHelper.UpdateAction(this,Action);
	        }

	        public bool IsImplementorOf([In] [Borland.Delphi.IInterface] object I)
	        {
	            return TComponentHelper.IsImplementorOf(this,I);
	        }

	        public bool ReferenceInterface([In] [Borland.Delphi.IInterface] object I,TOperation Operation)
	        {
	            return TComponentHelper.ReferenceInterface(this,I,Operation);
	        }

	        public static void ChangeComponentName(Component Instance,[In] string NewName)
	        {
	            TComponentHelper.ChangeComponentName(Instance,NewName);
	        }

	        public static void SetComponentParent(Component Instance,Component Parent)
	        {
	            TComponentHelper.SetComponentParent(Instance,Parent);
	        }
	
	        /// <summary>
	        /// Persistence operations forward to TPersistentHelper. AssignTo is also reachable
	        /// through IPersistentMethods, so overrides apply there too.
	        /// </summary>
	        protected internal virtual void AssignTo(MarshalByRefObject Dest)
	        {
	            TPersistentHelper.AssignTo(this,Dest);
	        }
	        void IPersistentMethods.AssignTo(MarshalByRefObject Dest)
	        {
	            this.AssignTo(Dest);
	        }

	        public virtual void Assign(MarshalByRefObject Source)
	        {
	            TPersistentHelper.Assign(this,Source);
	        }

	        public virtual IDesignerNotify GetRootDesigner()
	        {
	            return TPersistentHelper.GetRootDesigner(this);
	        }

	        /// <summary>
	        /// Object-level operations forward to TObjectHelper.
	        /// </summary>
	        public void Free()
	        {
	            TObjectHelper.Free(this);
	        }

	        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
	        public Borland.Delphi.TClass ClassType()
	        {
	            return TObjectHelper.ClassType(this);
	        }

	        /// <summary>
	        /// Class-level methods are static and take the metaclass as Self, standing in for class
	        /// methods. Each one forwards to TObjectHelper.
	        /// </summary>
	        [Borland.Delphi.TMethodAttribute(4)]
	        public static string ClassName(TDataModule.TDataModuleMeta Self)
	        {
	          return Borland.Delphi.TObjectHelper.ClassName(Self);
	        }
	        [Borland.Delphi.TMethodAttribute(4)]
	        public static bool ClassNameIs(TDataModule.TDataModuleMeta Self,[In] string Name)
	        {
	          return Borland.Delphi.TObjectHelper.ClassNameIs(Self,Name);
	        }
	        [Borland.Delphi.TMethodAttribute(4)]
	        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
	        public static Borland.Delphi.TClass ClassParent(TDataModule.TDataModuleMeta Self)
	        {
	          return Borland.Delphi.TObjectHelper.ClassParent(Self);
	        }
	        [Borland.Delphi.TMethodAttribute(4)]
	        public static System.Type ClassInfo(TDataModule.TDataModuleMeta Self)
	        {
	          return Borland.Delphi.TObjectHelper.ClassInfo(Self);
	        }
	        [Borland.Delphi.TMethodAttribute(4)]
	        public static bool InheritsFrom(TDataModule.TDataModuleMeta Self,Borland.Delphi.TClass AClass)
	        {
	          return Borland.Delphi.TObjectHelper.InheritsFrom(Self,AClass);
	        }
	        [Borland.Delphi.TMethodAttribute(4)]
	        public static System.Reflection.MemberInfo MethodAddress(TDataModule.TDataModuleMeta Self,[In] string AName)
	        {
	          return Borland.Delphi.TObjectHelper.MethodAddress(Self,AName);
	        }
	        [Borland.Delphi.TMethodAttribute(4)]
	        public static string MethodName(TDataModule.TDataModuleMeta Self,System.Reflection.MemberInfo ACode)
	        {
	          return Borland.Delphi.TObjectHelper.MethodName(Self,ACode);
	        }

	        /// <summary>
	        /// Forces the Classes unit's static constructor to run before any TDataModule member is
	        /// used, so the shared state it initialises is in place.
	        /// </summary>
	        static TDataModule()
	        {
	            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Classes).TypeHandle);
	        }
        
	        /// <summary>
	        /// Without an ancestor the width is always written, even when it is 0. With an ancestor
	        /// it is written only when it differs; for example, 400 against an ancestor's 400 gives
	        /// false and nothing is emitted.
	        /// </summary>
	        private static bool IsWidthStored([In] TDataModule Self,[In] ref DefinePropertiesFrame Frame)
	        {
	            bool Result = true;
	            if (Frame.Ancestor != null)
	            {
	                Result = Self.FDesignSize.X != Frame.Ancestor.FDesignSize.X;
	            }
	            return Result;
	        }

	        /// <summary>
	        /// Unlike the size, an offset without an ancestor is written only when nonzero. For
	        /// example, X = 0 emits nothing, and loading then leaves the field at its default.
	        /// </summary>
	        private static bool IsHorizontalOffsetStored([In] TDataModule Self,[In] ref DefinePropertiesFrame Frame)
	        {
	            bool Result;
	            if (Frame.Ancestor != null)
	            {
	                Result = Self.FDesignOffset.X != Frame.Ancestor.FDesignOffset.X;
	            }
	            else
	            {
	                Result = Self.FDesignOffset.X != 0;
	            }
	            return Result;
	        }

	        /// <summary>
	        /// Same rule as the horizontal offset, applied to the Y coordinate.
	        /// </summary>
	        private static bool IsVerticalOffsetStored([In] TDataModule Self,[In] ref DefinePropertiesFrame Frame)
	        {
	            bool Result;
	            if (Frame.Ancestor != null)
	            {
	                Result = Self.FDesignOffset.Y != Frame.Ancestor.FDesignOffset.Y;
	            }
	            else
	            {
	                Result = Self.FDesignOffset.Y != 0;
	            }
	            return Result;
	        }

	        /// <summary>
	        /// Same rule as the width: always written without an ancestor, otherwise only when it
	        /// differs from the ancestor's height.
	        /// </summary>
	        private static bool IsHeightStored([In] TDataModule Self,[In] ref DefinePropertiesFrame Frame)
	        {
	            bool Result = true;
	            if (Frame.Ancestor != null)
	            {
	                Result = Self.FDesignSize.Y != Frame.Ancestor.FDesignSize.Y;
	            }
	            return Result;
	        }
        
        }
}

namespace cslicences
{
    /// <summary>
    /// License provider that replaces the base file lookup with its own path search and calls
    /// IsKeyValid, which subclasses override.
    /// </summary>
    [Borland.Delphi.TUnitName("cslicences")]
    public class csLicenseProvider : System.ComponentModel.LicFileLicenseProvider
    {
        /// <summary>
        /// Returns null for a null context. AllowExceptions is not read here, so a null result is
        /// left for the licensing caller to act on.
        /// </summary>
        public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext Context,System.Type AType,object Instance,bool AllowExceptions)
        {
            csLicense Result = null;
            System.IO.StreamReader Stream = null;
            System.ComponentModel.License GetLicense;
            System.IO.FileStream LStream = null;
            string Path = default(string);
            string Dir = default(string);
            System.ComponentModel.Design.ITypeResolutionService TypeResolution = null;
            string Lic = default(string);
            // K is never assigned, so the runtime branch below hands out and saves the variable's
            // default value.
            string K = default(string);
            if (Context == null)
            {
                GetLicense = null;
            }
            else
            {
                // At runtime, when no HTTP request is current, a license is returned and its key
                // saved without reading any file or calling IsKeyValid.
                if (Context.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime && System.Web.HttpContext.Current == null)
                {
                    Result = new csLicense(this,K);
                    Context.SetSavedLicenseKey(AType,K);
                    GetLicense = Result;
                    return GetLicense;
                }

                // At design time the type resolution service, when offered, gives the assembly's
                // file path.
                TypeResolution = (System.ComponentModel.Design.ITypeResolutionService)Context.GetService(typeof(System.ComponentModel.Design.ITypeResolutionService));
                if (TypeResolution != null)
                {
                    Path = TypeResolution.GetPathOfAssembly(AType.Assembly.GetName());
                }
                // Falls back to the module's fully qualified file name when the aqu comparison of
                // Path against null yields 0, which covers a missing resolution service.
                if (Borland.Delphi.Units.System.aqu(Path,null) == 0)
                {
                    Path = AType.Module.FullyQualifiedName;
                }
                Dir = System.IO.Path.GetDirectoryName(Path);
                // The license file sits beside the assembly and is named after the type. For type
                // "Charts.Graph" in "C:\bin" the path is "C:\bin\Charts.Graph.lic". The separator
                // is a hard-coded backslash.
                Path = Dir + "\\" + AType.FullName + ".lic";
                if (System.IO.File.Exists(Path))
                {
                    // Only the first line is used as the key. Closing the StreamReader also closes
                    // the FileStream it wraps.
                    LStream = new System.IO.FileStream(Path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                    Stream = new System.IO.StreamReader(LStream);
                    Lic = Stream.ReadLine();
                    Stream.Close();
                    // The license is created and its key saved only when the override accepts the
                    // key. Otherwise Result stays null.
                    if (this.IsKeyValid(Lic,AType))
                    {
                        Result = new csLicense(this,Lic);
                        Context.SetSavedLicenseKey(AType,Lic);
                    }
                }
                else
                {
                    // The web bin directory is tried only when the first file does not exist. If
                    // the first file exists but its key is rejected, this path is never checked.
                    Dir = System.Web.HttpRuntime.BinDirectory;
                    Path = Dir + "\\" + AType.FullName + ".lic";
                    if (System.IO.File.Exists(Path))
                    {
                        LStream = new System.IO.FileStream(Path,System.IO.FileMode.Open,System.IO.FileAccess.Read,System.IO.FileShare.Read);
                        Stream = new System.IO.StreamReader(LStream);
                        Lic = Stream.ReadLine();
                        Stream.Close();
                        if (this.IsKeyValid(Lic,AType))
                        {
                            Result = new csLicense(this,Lic);
                            Context.SetSavedLicenseKey(AType,Lic);
                        }
                    }
                }
                // Null when neither file exists or the key is rejected.
                GetLicense = Result;
            }
            return GetLicense;
        }
        /// <summary>
        /// Forces the cslicences unit's static constructor to run before the provider is used.
        /// </summary>
        static csLicenseProvider()
        {
            RuntimeHelpers.RunClassConstructor(typeof(cslicences.Units.cslicences).TypeHandle);
        }
        /// <summary>
        /// Metaclass for the provider. Its static constructor creates Instance and then runs the
        /// provider's static constructor.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [CLSCompliant(false)]
        public class csLicenseProviderMeta : Borland.Delphi.TClass
        {
            public static csLicenseProvider.csLicenseProviderMeta Instance;

		    public csLicenseProviderMeta()
		    {
		        FInstanceTypeHandle = typeof(csLicenseProvider).TypeHandle;
		    }

		    static csLicenseProviderMeta()
		    {
		        Instance = new csLicenseProvider.csLicenseProviderMeta();
		        RuntimeHelpers.RunClassConstructor(typeof(csLicenseProvider).TypeHandle);
		    }

		    public virtual object CreateInstance()
		    {
		        return new csLicenseProvider();
		    }
        }
    }
    /// <summary>
    /// License object that keeps the issuing provider and the key string. LicenseKey returns that
    /// key as given.
    /// </summary>
    [Borland.Delphi.TUnitName("cslicences")]
    public class csLicense : System.ComponentModel.License
    {
	    internal csLicenseProvider FOwner;
	    internal string FKey;

	    public csLicense(csLicenseProvider Owner,string Key)
	    {
	        FOwner = Owner;
	        FKey = Key;
	    }

	    [System.ComponentModel.BrowsableAttribute(false)]
	    public override string LicenseKey
	    {
	        get
	        {
	            return FKey;
	        }
	    }

	    /// <summary>
	    /// Empty because the license holds no disposable resource of its own.
	    /// </summary>
	    public override void Dispose()
	    {
	    }

	    static csLicense()
	    {
	        RuntimeHelpers.RunClassConstructor(typeof(cslicences.Units.cslicences).TypeHandle);
	    }
	    /// <summary>
	    /// Metaclass for csLicense, built the same way as the provider's metaclass.
	    /// </summary>
	    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
	    [CLSCompliant(false)]
	    public class csLicenseMeta : Borland.Delphi.TClass
	    {
	        public static csLicense.csLicenseMeta Instance;

		    public csLicenseMeta()
		    {
		        FInstanceTypeHandle = typeof(csLicense).TypeHandle;
		    }

		    static csLicenseMeta()
		    {
		        Instance = new csLicense.csLicenseMeta();
		        RuntimeHelpers.RunClassConstructor(typeof(csLicense).TypeHandle);
		    }

		    public virtual object CreateInstance(csLicenseProvider Owner,string Key)
		    {
		        return new csLicense(Owner,Key);
		    }
	    } // csLicenseMeta
    }
    [Borland.Delphi.TUnitName("cslicences")]
    public class csASPNetGraphLicenseProvider : csLicenseProvider
    {
        /// <summary>
        /// Accepts a key only when the aqu comparison against the fixed string yields 0. Any other
        /// first line makes GetLicense return null.
        /// </summary>
        protected override bool IsKeyValid(string Key,System.Type AType)
        {
            bool IsKeyValid;
            if (Borland.Delphi.Units.System.aqu(Key,"{LICENSE-KEY-PLACEHOLDER}") == 0)
            {
                IsKeyValid = true;
            }
            else
            {
                IsKeyValid = false;
            }
            return IsKeyValid;
        }
        static csASPNetGraphLicenseProvider()
        {
            RuntimeHelpers.RunClassConstructor(typeof(cslicences.Units.cslicences).TypeHandle);
        }
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [CLSCompliant(false)]
        public class csASPNetGraphLicenseProviderMeta : csLicenseProvider.csLicenseProviderMeta
        {
            /// <summary>
            /// "new" hides the base metaclass's Instance, so each metaclass keeps its own
            /// singleton.
            /// </summary>
            public static new csASPNetGraphLicenseProvider.csASPNetGraphLicenseProviderMeta Instance;

		    public csASPNetGraphLicenseProviderMeta()
		    {
		        FInstanceTypeHandle = typeof(csASPNetGraphLicenseProvider).TypeHandle;
		        // Links to the base provider's metaclass singleton as the class parent. Reading
		        // that Instance runs the base metaclass's static constructor if it has not run
		        // yet.
		        FClassParent = csLicenseProvider.csLicenseProviderMeta.Instance;
		    }

		    static csASPNetGraphLicenseProviderMeta()
		    {
		        Instance = new csASPNetGraphLicenseProvider.csASPNetGraphLicenseProviderMeta();
		        RuntimeHelpers.RunClassConstructor(typeof(csASPNetGraphLicenseProvider).TypeHandle);
		    }

		    /// <summary>
		    /// Hides the base CreateInstance rather than overriding it, and builds the derived
		    /// provider.
		    /// </summary>
		    public virtual object CreateInstance()
		    {
		        return new csASPNetGraphLicenseProvider();
		    }
        }
    }
}
