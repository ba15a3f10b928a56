using System.Runtime.CompilerServices;

// The message, firmware-header and store classes are internal; their tests are in ODM.Tests.
[assembly: InternalsVisibleTo("ODM.Tests")]
