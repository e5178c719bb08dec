using System.Reflection;

[assembly: AssemblyTitle("PrireRexOS")]
[assembly: AssemblyProduct("PrireRexOS")]
[assembly: AssemblyVersion("4.2.0.0")]
[assembly: AssemblyFileVersion("4.2.0.0")]
