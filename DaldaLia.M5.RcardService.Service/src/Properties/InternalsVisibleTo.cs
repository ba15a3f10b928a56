using System.Runtime.CompilerServices;

// The loopback example host (the host's example) and the tests open the service's own host and container.
[assembly: InternalsVisibleTo("DaldaLia.M5.RcardService.LoopbackHost")]
[assembly: InternalsVisibleTo("RcardService.Tests")]
[assembly: InternalsVisibleTo("DrawingLogic.Tests")]
