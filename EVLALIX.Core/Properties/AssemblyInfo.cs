using System.Runtime.CompilerServices;

// The tests call DataAccessHelper.CreateDataBaseIfNotExist, which belongs to a program's start.
[assembly: InternalsVisibleTo("Evlalix.Tests")]
