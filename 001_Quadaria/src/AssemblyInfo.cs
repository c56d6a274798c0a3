using System.Reflection;

[assembly:AssemblyFileVersionAttribute("2.2.0.18")]
[assembly: AssemblyVersion("2.2.0.18")]
