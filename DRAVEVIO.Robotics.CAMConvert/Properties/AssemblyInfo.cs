/*
 * The add-in assembly's title, version and copyright, which About and the licence check read.
 */
using System.Reflection;

[assembly: AssemblyTitle("DRAVEVIO.Robotics.CAMConvert")]
[assembly: AssemblyCopyright("Copyright © 2026 the CAMConvert developers")]
[assembly: AssemblyVersion("1.0.0.0")]
