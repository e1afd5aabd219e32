using System.Runtime.CompilerServices;

// The tests reach the program's internal classes (command line, task settings).
[assembly: InternalsVisibleTo("Nextimage.Tests")]
