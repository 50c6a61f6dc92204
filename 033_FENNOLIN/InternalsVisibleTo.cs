// Lets the tests reach the render agent's internal seams (job loading, blank-page remover) and input list.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Backend.Tests")]
