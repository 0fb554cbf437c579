using System.Runtime.CompilerServices;

// The front end (the program Evlalix.Cafe) and the tests call the internal members (Session.SendSale).
[assembly: InternalsVisibleTo("Evlalix.Cafe")]
[assembly: InternalsVisibleTo("Evlalix.Tests")]
