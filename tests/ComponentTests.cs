/*
 * Tests a chart component's licence checks and the data-module base class beneath it. The areas
 * covered are creation under an expired trial, validation by web and design-time context, and
 * registration through the global Classes hooks. They also cover child listing, streaming of
 * design size and offset, routing of OnCreate and OnDestroy failures, and the metaclass factories.
 * xUnit builds a new instance for every test, so the constructor clears every hook and the shared
 * Handler first. Tests that change HttpContext.Current or LicenseManager.CurrentContext restore
 * them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Text;
using System.Web;
using Borland.Delphi;
using Borland.Vcl;
using cslicences;
using drawgraphnet;
using gifoutput;
using obdeVia;
using Xunit;
using Hooks = Borland.Vcl.Units.Classes;
using Types = Borland.Vcl.Units.Types;

namespace obdeVia.Tests;

// One class: its tests never run in parallel, since the Classes hooks and LicenseManager's
// context are global.
public class ComponentTests
{
    // Stands in for a module whose streamed OnCreate is Handler.
    class Module : TDataModule
    {
        /// <summary>
        /// Static, so every Module shares it. DoCreate reads it while the module is being
        /// constructed, so a test must set it before calling the constructor.
        /// </summary>
        public static TNotifyEvent Handler;
        public Module(Component AOwner) : base(AOwner) { }
        /// <summary>
        /// The tests pass 0 here, and -1 once. Dummy is forwarded unchanged to the base constructor
        /// with TCreateNewKind.Default.
        /// </summary>
        public Module(Component AOwner, int Dummy) : base(AOwner, Dummy, TCreateNewKind.Default) { }
        /// <summary>
        /// Handler is installed as OnCreate just before base.DoCreate fires the event, so a handler
        /// set after construction has no effect on that instance.
        /// </summary>
        protected override void DoCreate() { set_OnCreate(Handler); base.DoCreate(); }
    }

    /// <summary>
    /// Runs before each test and resets the global hooks and Handler, so no test inherits another
    /// test's hooks.
    /// </summary>
    public ComponentTests()
    {
        Hooks.AddDataModule = null;
        Hooks.RemoveDataModule = null;
        Hooks.ApplicationHandleException = null;
        Module.Handler = null;
    }

    [Fact]
    public void TrialHasExpired()
    {
        var Container = new Container();
        // Each of the three creation paths must fail with the expiry error: parameterless, into a
        // container, and through the metaclass's RecreateComponent. The exception type is compared
        // by name only.
        foreach (Func<object> Make in new Func<object>[] { () => new GraphClass(), () => new GraphClass(Container), () => GraphClass._DelphiClass.Create.RecreateComponent() })
        {
            Exception E = Record.Exception(Make);
            Assert.Equal("EExpiryError", E.GetType().Name);
            Assert.Equal("The csASPNetGraph trial period has expired. Visit www.cyronex.example to buy the full version.", E.Message);
        }
        // The container route still adds the instance before the error is thrown, so exactly one
        // component is left behind.
        Assert.IsType<GraphClass>(Assert.Single(Container.Components));
        // The half-built instance can still be disposed.
        Container.Dispose();
    }

    [Fact]
    public void LicenceGrantedOnlyAtRunTimeOutsideAWebRequest()
    {
        // A null instance would validate the base classes instead; the provider ignores it.
        License Granted = LicenseManager.Validate(typeof(GraphClass), new object());
        // At run time with no web request, the provider grants a csLicense whose key is null.
        Assert.IsType<csLicense>(Granted);
        Assert.Null(Granted.LicenseKey);
        // Elsewhere the licence file beside the assembly must hold the key.
        LicenseContext Saved = LicenseManager.CurrentContext;
        // The licence file sits in the assembly's directory and is named after the full type name
        // plus ".lic". It is filled with text that is not the key, so both validations below must
        // fail.
        string LicFile = Path.GetDirectoryName(typeof(GraphClass).Module.FullyQualifiedName) + "\\" + typeof(GraphClass).FullName + ".lic";
        File.WriteAllText(LicFile, "not the key\n");
        try
        {
            // A current HTTP request alone is enough to make Validate demand the key from the
            // file.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(GraphClass)));
            HttpContext.Current = null;
            // With no request but a design-time context, the key is demanded too.
            LicenseManager.CurrentContext = new DesigntimeLicenseContext();
            Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(GraphClass)));
        }
        finally
        {
            // This runs in finally so that a failed assertion does not leave a request, a
            // design-time context or the file behind for later tests.
            HttpContext.Current = null;
            LicenseManager.CurrentContext = Saved;
            File.Delete(LicFile);
        }
    }

    [Fact]
    public void ModulesRegisterAndHandOnTheirChildren()
    {
        // Created before AddDataModule is set, so it never appears in Added.
        new Module(null, 0); // no hook set: not registered
        var Added = new List<TDataModule>();
        Hooks.AddDataModule = Added.Add;
        var Owner = new Module(null, 0);
        // Creation through the metaclass also registers, which is why Created follows Owner in
        // Added.
        var Created = (TDataModule)TDataModule.TDataModuleMeta.Instance.CreateInstance(Owner);
        var Unregistered = new Module(Owner, -1);
        Assert.Equal(new[] { Owner, Created }, Added);

        var Parented = new Component();
        Owner.InsertComponent(Parented);
        // Parented is owned by Owner and given Owner as its parent. It is absent from the children
        // listed at the end, so a component with a parent set is not reported.
        TDataModule.SetComponentParent(Parented, Owner);
        Created.set_Name("Data");
        // "DATA" finds the component named "Data", so the name lookup ignores case.
        Assert.Same(Created, Owner.FindComponent("DATA"));
        var Children = new List<Component>();
        // With Created as root nothing is listed. With Owner as root, the owned modules come back
        // in insertion order.
        Owner.GetChildren(Children.Add, Created);
        Assert.Empty(Children);
        Owner.GetChildren(Children.Add, Owner);
        Assert.Equal(new Component[] { Created, Unregistered }, Children);
    }

    [Fact]
    public void DesignSizeAndOffsetStream()
    {
        var Source = new Module(null, 0) { DesignSize = Types.Point(300, 70000), DesignOffset = Types.Point(0, 0) };
        // Read starts the target at size (1,1) and offset (1,9). Any value still equal to these
        // afterwards was not in the stream.
        TDataModule Copy = Read(Write(Source, null), Types.Point(1, 1), Types.Point(1, 9));
        Assert.Equal(Types.Point(300, 70000), Copy.DesignSize);
        // Without an ancestor a zero offset is not written.
        Assert.Equal(Types.Point(1, 9), Copy.DesignOffset);
        // With one, only what differs from it is written.
        var Ancestor = new Module(null, 0) { DesignSize = Types.Point(300, 70000), DesignOffset = Types.Point(0, 4) };
        // The ancestor has the same size, so the size is not written and stays (1,1). The offsets
        // differ only in Y (0 against 4), so only Y is written, giving (1,0).
        Copy = Read(Write(Source, Ancestor), Types.Point(1, 1), Types.Point(1, 9));
        Assert.Equal(Types.Point(1, 1), Copy.DesignSize);
        Assert.Equal(Types.Point(1, 0), Copy.DesignOffset);
        // An OldCreateOrder entry (an ident, in the stand-in filer's format) is skipped.
        var Old = new TMemoryStream();
        // The assertion below expects the width entry that follows the skipped entry to set
        // DesignSize.X to 10.
        byte[] Bytes = Encoding.ASCII.GetBytes("\u000eOldCreateOrder\u0007\u0005False\u0005Width\u0001\u000a");
        Old.Write(Bytes, Bytes.Length);
        Assert.Equal(10, Read(Old, Types.Point(1, 1), Types.Point(1, 1)).DesignSize.X);
    }

    /// <summary>
    /// Runs the module's DefineProperties through a TWriter. With a null Ancestor every defined
    /// value is compared against no ancestor.
    /// </summary>
    static TMemoryStream Write(TDataModule Module, TDataModule Ancestor)
    {
        var Stream = new TMemoryStream();
        ((IPersistentMethods)Module).DefineProperties(new TWriter(Stream) { Ancestor = Ancestor });
        return Stream;
    }

    /// <summary>
    /// Builds a fresh module with the given starting values, then reads the stream into it through
    /// DefineProperties. Values missing from the stream keep those starting values.
    /// </summary>
    static TDataModule Read(TMemoryStream Stream, TPoint Size, TPoint Offset)
    {
        var Result = new Module(null, 0) { DesignSize = Size, DesignOffset = Offset };
        // The writer left Position at the end, so without this rewind the reader would see no
        // data.
        Stream.Position = 0;
        ((IPersistentMethods)Result).DefineProperties(new TReader(Stream));
        return Result;
    }

    [Fact]
    public void OnCreateFailureIsRethrownUnlessHandled()
    {
        var Failure = new InvalidOperationException("boom");
        // With no ApplicationHandleException hook set, construction rethrows the very exception
        // object that OnCreate threw.
        Module.Handler = Sender => throw Failure;
        Assert.Same(Failure, Record.Exception(() => new Module(null)));
        var Handled = new List<object>();
        // Once the hook is set, the OnCreate failure and then the OnDestroy failure go to it
        // instead. Each is captured through ExceptObject, so the list holds the same exception
        // twice.
        Hooks.ApplicationHandleException = Sender => Handled.Add(Borland.Delphi.Units.System.ExceptObject);
        var M = new Module(null);
        M.OnDestroy += Sender => throw Failure;
        M.Dispose();
        Assert.Equal(new object[] { Failure, Failure }, Handled);
    }

    [Fact]
    public void DisposeRunsOnDestroyUnregistersAndFreesOwnedOnce()
    {
        var Owner = new Module(null, 0);
        var Owned = new Module(Owner, 0);
        // Unhandled OnDestroy failures are dropped.
        Owned.OnDestroy += Sender => throw new InvalidOperationException();
        var Destroyed = new List<object>();
        Owner.OnDestroy += Destroyed.Add;
        var Removed = new List<TDataModule>();
        Hooks.RemoveDataModule = Removed.Add;
        Owner.Dispose();
        // The second Dispose does nothing. OnDestroy fires once, and each module is removed once,
        // owner before owned.
        Owner.Dispose();
        Assert.Equal(new object[] { Owner }, Destroyed);
        Assert.Equal(new[] { Owner, Owned }, Removed);
    }

    [Fact]
    public void MetaclassesCreateTheirInstances()
    {
        // Each metaclass Instance creates its own class. The exception metaclasses pass the text
        // through as the message.
        Assert.Equal("bad", ((EConvertError)EConvertError.MetaEConvertError.Instance.Create("bad")).Message);
        Assert.Equal("bad", ((EAssertionFailed)EAssertionFailed.MetaEAssertionFailed.Instance.Create("bad")).Message);
        Assert.IsType<TGIFOutput>(TGIFOutput.TGIFOutputClass.Instance.CreateInstance());
        Assert.IsType<csLicenseProvider>(csLicenseProvider.csLicenseProviderMeta.Instance.CreateInstance());
        Assert.IsType<csASPNetGraphLicenseProvider>(csASPNetGraphLicenseProvider.csASPNetGraphLicenseProviderMeta.Instance.CreateInstance());
        Assert.Equal("K", ((csLicense)csLicense.csLicenseMeta.Instance.CreateInstance(null, "K")).LicenseKey);
        // DrawGraph and TGIFOut each accept only their own GUID string; swapping the two throws
        // EInvalidOperation.
        Assert.IsType<DrawGraph>(DrawGraph.DrawGraphClass.Instance.CreateInstance("{81DEFAA9-302F-4A16-9166-829B26678CDB}"));
        Assert.IsType<TGIFOut>(TGIFOut.TGIFOutClass.Instance.CreateInstance("{CA18C347-C83B-458C-8599-9E2134556EAE}"));
        Assert.Throws<EInvalidOperation>(() => DrawGraph.DrawGraphClass.Instance.CreateInstance("{CA18C347-C83B-458C-8599-9E2134556EAE}"));
        Assert.Throws<EInvalidOperation>(() => TGIFOut.TGIFOutClass.Instance.CreateInstance("{81DEFAA9-302F-4A16-9166-829B26678CDB}"));
    }
}
