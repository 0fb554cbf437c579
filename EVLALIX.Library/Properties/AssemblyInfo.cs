using System.Runtime.CompilerServices;

// EVLALIX.Core sets the internal setters of the models when it converts its entities.
[assembly: InternalsVisibleTo("EVLALIX.Core")]
