using System.Runtime.CompilerServices;

// The front end (the program Evlalix.Cafe) and the tests call the internal managers.
[assembly: InternalsVisibleTo("Evlalix.Cafe")]
[assembly: InternalsVisibleTo("Evlalix.Tests")]
