// Stand-in for the host program: the tests may read what the stand-in keeps (drawn graphics,
// loaded modules, saved files) through its internal members.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("CAMConvert.Tests")]
