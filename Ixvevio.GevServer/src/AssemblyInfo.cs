using System.Reflection;
using System.Runtime.CompilerServices;

// General information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("iCVGEVServer")]
[assembly: AssemblyDescription("iCVGEVServer .NET wrapper")]

[assembly: AssemblyVersion("3.9.0.0")]
[assembly: AssemblyFileVersionAttribute("3.9.0.0")]
[assembly: AssemblyInformationalVersionAttribute("3.9.0.0")]
