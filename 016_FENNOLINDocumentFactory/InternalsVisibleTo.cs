// Lets the tests reach the internal CCITT probe and PDF emitter.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Backend.Tests")]
