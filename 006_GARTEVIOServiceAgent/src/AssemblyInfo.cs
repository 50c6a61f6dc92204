// The session's test hooks (Now, Delay, SetToken, ResetForTests) are internal to the tests.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Backend.Tests")]
