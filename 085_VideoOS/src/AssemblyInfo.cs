using System.Reflection;

[assembly: AssemblyVersion("25.3.0.0")]
