using System.Reflection;

[assembly: AssemblyTitle("obdeVia")]
[assembly: AssemblyVersion("1.1.0.1")]
[assembly: AssemblyCulture("")]
